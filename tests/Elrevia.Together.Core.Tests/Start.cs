using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Elrevia.Together.Actions;
using Elrevia.Together.Core;
using Elrevia.Together.Core.Plugin;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

[assembly: TogetherPlugin(typeof(Elrevia.Together.Core.Tests.CountingPlugin))]

namespace Elrevia.Together.Core.Tests
{
    /// <summary>A module of this test assembly that counts the calls the plugin manager makes.</summary>
    public class CountingPlugin : TogetherPlugin
    {
        public static int Preloads, Loads, Postloads;
        public override void OnPreload() { Preloads++; base.OnPreload(); }
        public override void OnLoad() { Loads++; }
        public override void OnPostload() { Postloads++; base.OnPostload(); }
    }

    /// <summary>
    /// Starts the core once, as the IDE registration does: the host's services, the services on the
    /// plugin list, the action manager, the plugin manager's start and launch. The install folder is
    /// this test's output folder, which holds the shipped Config/Plugins.config; the list used is
    /// that file plus a missing assembly (as service and plugin) and this test assembly.
    /// </summary>
    public class Start
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(Start).Assembly.Location);

        public Start()
        {
            XmlDocument list = new XmlDocument();
            list.Load(Path.Combine(Bin, "Config", "Plugins.config"));
            Add(list, "Service", "Missing.dll", true);
            Add(list, "Plugin", "Missing.dll", false);
            Add(list, "Plugin", Path.GetFileName(typeof(Start).Assembly.Location), false);
            list.Save(Path.Combine(Bin, "Config", "Test.config"));
            PluginManager.SetPluginsConfig("Test.config");

            IServiceProviderManager manager = (IServiceProviderManager)TogetherCore.GetServiceProvider();
            manager.AddService(typeof(IPluginConfig), Mock.Of<IPluginConfig>(c => c.GetInstallationDirectory() == Bin));
            var ide = new Mock<IIdeService> { DefaultValue = DefaultValue.Mock };
            ide.Setup(i => i.CurrentCulture).Returns(CultureInfo.InvariantCulture);
            manager.AddService(typeof(IIdeService), ide.Object);
            manager.AddService(typeof(IModelAccessor), Model());
            // The licence stand-in refuses: modelling is off, so only EnableForAppmethod entries load.
            LicenseManagerAccess.LicenseManager = Mock.Of<ILicenseManager>();
            manager.Startup();
            new ActionManager();
            TogetherCore.Start();
            PluginManager.Launch();
        }

        private static void Add(XmlDocument list, string element, string path, bool first)
        {
            XmlElement e = list.CreateElement(element);
            e.SetAttribute("RelativePath", path);
            e.SetAttribute("EnableForAppmethod", "True");
            if (first)
                list.DocumentElement.PrependChild(e);
            else
                list.DocumentElement.AppendChild(e);
        }

        // The model part is not in these tests: its transaction helper just runs the batch.
        private static IModelAccessor Model()
        {
            var helper = new Mock<ModelTransactionHelper>();
            helper.Setup(h => h.ExecuteBatchProcess(It.IsAny<ModelBatch>(), It.IsAny<object[]>()))
                .Returns((ModelBatch batch, object[] data) => batch(data));
            var model = new Mock<Model>();
            model.Setup(m => m.getTransactionHelper()).Returns(helper.Object);
            return Mock.Of<IModelAccessor>(a => a.Instance == model.Object);
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<Start> { }
}
