using System.Runtime.CompilerServices;
using Elrevia.Together.OpenAPI3.ServiceProvider;

[assembly: TogetherPlugin(typeof(Elrevia.Together.DesignModel.DSModel.Impl.DSModelModule))]
[assembly: InternalsVisibleTo("Elrevia.Together.DesignModel.DSModel.Tests")]
