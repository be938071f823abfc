using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramClass.DiagramModule))]
[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramCommon.DiagramModule))]
[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramComponent.DiagramModule))]
[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramDeployment.DiagramModule))]
