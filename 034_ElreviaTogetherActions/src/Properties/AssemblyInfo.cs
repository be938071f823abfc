using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Menu;
using Elrevia.Together.OpenAPI3.Actions.Toolbar;

// The services ServiceProviderBase registers from this assembly.
[assembly: TogetherService(typeof(IActionRegistry), typeof(Elrevia.Together.Actions.ActionRegistry), true, false)]
[assembly: TogetherService(typeof(IActionContextCreator), typeof(Elrevia.Together.Actions.Context.ActionContextCreator), true, false)]
[assembly: TogetherService(typeof(IActionMenuBuilder), typeof(Elrevia.Together.Actions.Menu.ActionMenuBuilder), true, false)]
[assembly: TogetherService(typeof(IActionToolbarBuilder), typeof(Elrevia.Together.Actions.Toolbar.ActionToolbarBuilder), true, false)]
