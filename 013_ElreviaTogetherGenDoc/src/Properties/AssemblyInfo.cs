using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.GenDoc.GenDocModule))]
[assembly: InternalsVisibleTo("Elrevia.Together.GenDoc.Tests")]
