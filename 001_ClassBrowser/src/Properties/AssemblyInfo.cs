using System.Runtime.CompilerServices;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

// The class browser window is served to the start (TogetherInterop2.GetClassBrowser).
[assembly: TogetherService(typeof(IClassBrowserService), typeof(Elrevia.Together.ClassBrowser.Impl.ClassBrowserService), true, false)]
[assembly: TogetherPlugin(typeof(Elrevia.Together.ClassBrowser.ClassBrowserModule))]
[assembly: InternalsVisibleTo("ClassBrowser.Tests")]
