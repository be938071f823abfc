using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.SCI.Impl.Delphi.DelphiSCIModule))]
