using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherService(typeof(IPatternManager), typeof(Elrevia.Together.DesignPatterns.PatternManager), true, false)]
[assembly: TogetherPlugin(typeof(Elrevia.Together.DesignPatterns.PatternModule))]
[assembly: InternalsVisibleTo("Elrevia.Together.DesignPatterns.Tests")]
