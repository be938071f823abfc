using Elrevia.Together.Core.Plugin;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Xunit;

namespace Elrevia.Together.Core.Tests
{
    [Collection("Core")]
    public class PluginManagerTests
    {
        [Fact]
        public void LaunchRunsOnLoadAndOnPostloadOncePerGroup()
        {
            PluginManager.Launch();
            PluginManager.LaunchSciPlugins();

            Assert.Equal(1, CountingPlugin.Preloads);
            Assert.Equal(1, CountingPlugin.Loads);
            Assert.Equal(1, CountingPlugin.Postloads);
        }

        [Fact]
        public void AMissingAssemblyOnTheListIsSkippedAndTheNextEntriesLoad()
        {
            // Missing.dll is the first Service entry; the services of 002 and 034 follow it.
            Assert.NotNull(ServiceProvider.Instance.GetService(typeof(IActionRegistry)));
        }
    }
}
