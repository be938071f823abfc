using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramModule))]
[assembly: TogetherPlugin(typeof(Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.DiagramModule))]
