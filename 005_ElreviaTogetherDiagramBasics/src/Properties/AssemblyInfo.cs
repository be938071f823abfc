using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.Diagram.Basics.DiagramBasicsModule))]
[assembly: InternalsVisibleTo("Elrevia.Together.Diagram.Basics.Tests")]
