using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Elrevia.Together.OpenAPI3.MDL;

namespace Elrevia.Together.MDLImport.Tests
{
    public class LogFileTests
    {
        // The tool writes its log where -logfile tells it to.
        const string Tool =
            "while [ $# -gt 0 ]; do\n" +
            "  case \"$1\" in\n" +
            "    -logfile) echo \"done\" > \"$2\";;\n" +
            "  esac\n" +
            "  shift\n" +
            "done\n";

        // Both wizards, given the project folder as the IDE gives it (no trailing separator), write the log inside it.
        [Fact]
        public void TheImportLogIsWrittenInsideTheProjectFolder()
        {
            var services = new Services(Tool);
            string projectFolder = Path.Combine(services.Root, "Shop");
            Directory.CreateDirectory(projectFolder);
            var registration = typeof(MDLImporter).Assembly.GetCustomAttributes(typeof(Elrevia.Together.OpenAPI3.ServiceProvider.TogetherServiceAttribute), false)
                .Cast<Elrevia.Together.OpenAPI3.ServiceProvider.TogetherServiceAttribute>().Single(a => a.Interfaces[0] == typeof(IMDLImporterService));
            var importer = (IMDLImporterService)System.Activator.CreateInstance(registration.Description.ImplementerType);
            var answered = new System.Collections.Generic.List<Form>();

            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form wizard = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f is MDLImportWizard || f is MDXImportWizard) && !answered.Contains(f));
                if (wizard == null) return;
                answered.Add(wizard);
                Control path = wizard is MDXImportWizard ? wizard.Controls.Find("mdxfilepath", true)[0] : wizard.Controls.OfType<TextBox>().First();
                path.Text = "/models/shop.mdl";
                ((Button)(wizard is MDXImportWizard ? wizard.Controls.Find("Finish", true)[0] : (Control)wizard.AcceptButton)).PerformClick();
            };
            timer.Start();
            importer.RunMDLImport("Shop.dproj", projectFolder, Path.Combine(projectFolder, "Shop.dproj"));
            importer.RunMDXImport("Shop.dproj", projectFolder, Path.Combine(projectFolder, "Shop.dproj"));
            timer.Dispose();

            Assert.True(File.Exists(Path.Combine(projectFolder, "mdlimport.log")));
            Assert.True(File.Exists(Path.Combine(projectFolder, "mdximport.log")));
        }
    }
}
