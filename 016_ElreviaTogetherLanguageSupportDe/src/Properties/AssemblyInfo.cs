using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.LanguageSupport.Delphi.DelphiModule))]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Elrevia.Together.LanguageSupport.Delphi.Tests")]
