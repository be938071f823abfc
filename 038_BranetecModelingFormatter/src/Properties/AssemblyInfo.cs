using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Branetec.Modeling.Formatter.FormatterModule))]
[assembly: TogetherService(typeof(IFormatterService), typeof(Branetec.Modeling.Formatter.FormatterService), true, false)]
