using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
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
            // A project config writes an option's type without its assembly: an enum of OpenAPI3 is found again.
            config.CreateItem("Gendoc.NavigationViewType", typeof(NavigationViewType), NavigationViewType.Diagram, "Generate Documentation");
            config.Save();
            Configs.DeleteConfig(file);

            IDesignerConfig reread = Configs.CreateConfig(file, null, "project");

            Assert.Equal(8, reread.Items["Diagram.GridSize"].Value);
            Assert.Equal(NavigationViewType.Diagram, reread.Items["Gendoc.NavigationViewType"].Value);
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        [Fact]
        public void ASettingDeletedAndCreatedAgainIsSaved()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            IDesignerConfig config = Configs.CreateConfig(file, null, "project");
            config.CreateItem("Diagram.GridSize", typeof(int), 8, "Diagram");
            config.Save();
            config.DeleteItem("Diagram.GridSize");
            config.CreateItem("Diagram.GridSize", typeof(int), 16, "Diagram");
            config.Save();
            Configs.DeleteConfig(file);

            IDesignerConfig reread = Configs.CreateConfig(file, null, "project");

            Assert.Equal(16, reread.Items["Diagram.GridSize"].Value);
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        [Fact]
        public void AStringOptionTypedInItsGridIsSet()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(file, "<TgConfig Version=\"3\"><Option Name=\"Gendoc.DocTitle\" Type=\"System.String\" Value=\"\" Category=\"Generate Documentation\" /></TgConfig>");
            IDesignerConfig config = Configs.CreateConfig(file, null, "default");

            using (Form form = new Form())
            {
                form.Controls.Add(new DesignerConfigPropetySheetControl(config, "Generate Documentation", "Default") { Dock = DockStyle.Fill });
                form.Show();
                Application.DoEvents();
                // The user types into the grid's text box and presses Enter.
                TextBox box = All(form).OfType<TextBox>().First(b => b.Visible);
                box.Text = "Shop manual";
                typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { Keys.Enter });
            }

            Assert.Equal("Shop manual", config.Items["Gendoc.DocTitle"].Value);
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        [Fact]
        public void AnEnumOptionIsShownAndListedByItsOwnNames()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(file, "<TgConfig Version=\"3\"><Option Name=\"Gendoc.NavigationViewType\" Type=\"Elrevia.Together.OpenAPI3.Config.NavigationViewType, Elrevia.Together.OpenAPI3\" Value=\"Package\" Category=\"Generate Documentation\" /></TgConfig>");
            IDesignerConfig config = Configs.CreateConfig(file, null, "default");

            using (DesignerConfigPropetySheetControl page = new DesignerConfigPropetySheetControl(config, "Generate Documentation", "Default"))
            {
                object options = page.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                PropertyDescriptor option = TypeDescriptor.GetProperties(options)[0];
                TypeConverter shown = option.Converter;

                Assert.Equal("General", option.Category);
                Assert.Equal("Package", shown.ConvertToString(option.GetValue(options)));
                Assert.Equal(new[] { "Package", "Diagram" }, shown.GetStandardValues().Cast<object>().Select(v => shown.ConvertToString(v)));
            }
            Configs.DeleteConfig(file);
            File.Delete(file);
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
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
