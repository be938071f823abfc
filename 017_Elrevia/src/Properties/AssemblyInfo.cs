using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.MDLImport.MDLImportModule))]
[assembly: TogetherService(typeof(Elrevia.Together.OpenAPI3.MDL.IMDLImporterService), typeof(Elrevia.Together.MDLImport.MDLImporterService), true, false)]
