using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.DiagramExtensions.DiagramModule))]
[assembly: InternalsVisibleTo("Elrevia.Together.DiagramExtensions.Tests")]
