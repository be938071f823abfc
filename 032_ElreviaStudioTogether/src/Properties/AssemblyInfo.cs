using Elrevia.Together.OpenAPI3.ServiceProvider;

// The module PluginManager creates from this assembly: it registers the IDE's actions (model support, source formatting).
[assembly: TogetherPlugin(typeof(Elrevia.Studio.Together.IdeModule))]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Elrevia.Studio.Together.Tests")]
