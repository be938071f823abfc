using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.Core.Config.UI;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Xunit;

namespace Elrevia.Together.Core.Tests
{
    [Collection("Core")]
    public class DesignerConfigTests
    {
        private static IDesignerConfigManager Configs =>
            (IDesignerConfigManager)ServiceProvider.Instance.GetService(typeof(IDesignerConfigManager));

        [Fact]
        public void ASettingSavedIsReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            IDesignerConfig config = Configs.CreateConfig(file, null, "project");
            config.CreateItem("Diagram.GridSize", typeof(int), 8, "Diagram");
            config.Save();
            Configs.DeleteConfig(file);

            IDesignerConfig reread = Configs.CreateConfig(file, null, "project");

            Assert.Equal(8, reread.Items["Diagram.GridSize"].Value);
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        [Fact]
        public void AnOptionThatNamesNoSubcategoryIsShownUnderGeneral()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(file, "<TgConfig Version=\"3\"><Option Name=\"General.DeleteConfirmation\" Type=\"System.Boolean\" Value=\"True\" Category=\"General\" /></TgConfig>");
            IDesignerConfig config = Configs.CreateConfig(file, null, "default");

            using (DesignerConfigPropetySheetControl page = new DesignerConfigPropetySheetControl(config, "General", "Default"))
            {
                PropertyGrid grid = page.Controls.OfType<PropertyGrid>().Single();
                Assert.Equal("General", TypeDescriptor.GetProperties(grid.SelectedObject)[0].Category);
            }
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        [Fact]
        public void AnUnknownSettingIsNotFound()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            IDesignerConfig config = Configs.CreateConfig(file, null, "project");

            Assert.Null(config.Items["No.Such.Option"]);
            Configs.DeleteConfig(file);
            File.Delete(file);
        }
    }
}
