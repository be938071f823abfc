using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Xunit;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.MDL;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.MDLImport.Tests
{
    /// <summary>
    /// The IDE's services as the importer looks them up; the conversion tool is a script installed
    /// where the importer looks for it (plugins\mdlimport under the installation folder).
    /// </summary>
    class Services : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
    {
        public readonly Dictionary<Type, object> Map = new Dictionary<Type, object>();
        public readonly Mock<IIdeOutputPane> Pane = new Mock<IIdeOutputPane>();
        public readonly Mock<IIdeProject> Project = new Mock<IIdeProject>();
        public readonly Mock<IIdeProjectManager> Projects = new Mock<IIdeProjectManager>();
        public readonly string Root = Path.Combine(Path.GetTempPath(), "mdlimport-" + Guid.NewGuid().ToString("N"));

        public Services(string tool)
        {
            Directory.CreateDirectory(Path.Combine(Root, "plugins", "mdlimport"));
            if (tool != null)
            {
                string exe = Path.Combine(Root, "plugins", "mdlimport", "mdlimport.exe");
                File.WriteAllText(exe, "#!/bin/sh\n" + tool);
                System.Diagnostics.Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            }
            var config = new Mock<IPluginConfig>();
            config.Setup(c => c.GetInstallationDirectory()).Returns(Root);
            Map[typeof(IPluginConfig)] = config.Object;
            var output = new Mock<IIdeOutput>();
            output.Setup(o => o.DefaultPane).Returns(Pane.Object);
            Map[typeof(IIdeOutput)] = output.Object;
            Map[typeof(IIdeService)] = new Mock<IIdeService>().Object;
            Map[typeof(IIdeClientService)] = new Mock<IIdeClientService>().Object;
            var provider = new Mock<IResProvider>();
            provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => key);
            var resources = new Mock<IResManager>();
            resources.Setup(r => r.CallerResourceProvider()).Returns(provider.Object);
            Map[typeof(IResManager)] = resources.Object;
            var group = new Mock<IIdeProjectGroup>();
            group.Setup(g => g.GetProject("Shop")).Returns(Project.Object);
            Projects.Setup(p => p.IdeGroup).Returns(group.Object);
            Map[typeof(IIdeProjectManager)] = Projects.Object;
            Project.Setup(p => p.ModelSupportFolderName).Returns("ModelSupport_Shop");
        }

        public string ToolFolder { get { return Path.Combine(Root, "plugins", "mdlimport"); } }

        public override object GetService(Type serviceType)
        {
            object service;
            return Map.TryGetValue(serviceType, out service) ? service : null;
        }
    }

    public class MDLImportTests
    {
        // The tool keeps its arguments, writes the log it is told to, and a diagram into the model
        // support folder of the project folder given with -d.
        const string Tool =
            "echo \"$@\" > args.txt\n" +
            "while [ $# -gt 0 ]; do\n" +
            "  case \"$1\" in\n" +
            "    -logfile) echo \"1 diagram imported\" > \"$2\";;\n" +
            "    -d) mkdir -p \"$2/ModelSupport_Shop\"; echo \"<diagram/>\" > \"$2/ModelSupport_Shop/default.txvpck\";;\n" +
            "  esac\n" +
            "  shift\n" +
            "done\n";

        [Fact]
        public void MdxImportRunsTheToolOnTheChosenFileAndAddsWhatItMadeToTheProject()
        {
            var services = new Services(Tool);
            string projectFolder = Path.Combine(services.Root, "Shop");
            // An earlier import with a diagram opened left its view settings file in the model folder.
            Directory.CreateDirectory(Path.Combine(projectFolder, "ModelSupport_Shop"));
            File.WriteAllText(Path.Combine(projectFolder, "ModelSupport_Shop", "default_diagram.tvsconfig"), "");
            // The service as the plug-in manager makes it: from the assembly's registration.
            var registration = typeof(MDLImporter).Assembly.GetCustomAttributes(typeof(Elrevia.Together.OpenAPI3.ServiceProvider.TogetherServiceAttribute), false)
                .Cast<Elrevia.Together.OpenAPI3.ServiceProvider.TogetherServiceAttribute>().Single(a => a.Interfaces[0] == typeof(IMDLImporterService));
            var importer = (IMDLImporterService)Activator.CreateInstance(registration.Description.ImplementerType);

            // The user picks the model file and clicks Finish in the wizard.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form wizard = Application.OpenForms.OfType<MDXImportWizard>().FirstOrDefault();
                if (wizard == null) return;
                timer.Stop();
                Control path = wizard.Controls.Find("mdxfilepath", true)[0];
                path.Text = "/models/shop.mdx";
                ((Button)wizard.Controls.Find("Finish", true)[0]).PerformClick();
            };
            timer.Start();
            string result = importer.RunMDXImport("Shop.csproj", projectFolder, Path.Combine(projectFolder, "Shop.csproj"));
            timer.Dispose();

            Assert.Equal(Path.Combine(projectFolder, "Shop.csproj"), result);
            string args = File.ReadAllText(Path.Combine(services.ToolFolder, "args.txt"));
            Assert.Contains("-model ModelSupport_Shop -p -project Shop -scale 0.3", args);
            Assert.Contains("-modelfile /models/shop.mdx", args);
            services.Pane.Verify(p => p.OutputText("1 diagram imported\n", true));
            services.Project.Verify(p => p.IncludeFile(Path.Combine(projectFolder, "ModelSupport_Shop", "default.txvpck")));
            services.Project.Verify(p => p.IncludeFile(It.Is<string>(f => f.EndsWith(".tvsconfig"))), Times.Never());
            services.Projects.Verify(p => p.AddProjectSupport(services.Project.Object), Times.Exactly(3));
        }

        [Fact]
        public void MdlImportPassesTheAliasesFileAndDeletesItAfterTheRun()
        {
            var services = new Services(Tool);
            string argsFile = Path.Combine(services.Root, "java args.txt");
            File.WriteAllText(argsFile, "-x");
            var importer = new MDLImporter();
            importer.SetLogFileName(Path.Combine(services.Root, "mdlimport.log"));

            bool ok = importer.ExecuteImport(new ArrayList { "-f", "\"" + argsFile + "\"", "-logfile", importer.GetLogFileName() });

            Assert.True(ok);
            Assert.False(File.Exists(argsFile));
            // The tool is given the arguments file after -f.
            Assert.Contains("-f " + argsFile, File.ReadAllText(Path.Combine(services.ToolFolder, "args.txt")));
            services.Pane.Verify(p => p.OutputText("1 diagram imported\n", true));
        }

        [Fact]
        public void AFolderPickedInTheSortedAliasesGridGoesToTheAliasClicked()
        {
            new Services(null);
            var aliases = new ArrayList { new object[] { "SHAPES", null }, new object[] { "PARTS", null } };
            var dialog = new Aliases(aliases);
            dialog.Show();
            var grid = dialog.Controls.OfType<DataGrid>().Single();
            // the folder dialog is answered with its first folder
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog && f.Visible && AllControls(f).OfType<TreeView>().Any());
                if (box == null) return;
                timer.Stop();
                TreeView folders = AllControls(box).OfType<TreeView>().First();
                folders.SelectedNode = folders.Nodes[0];
                AllControls(box).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();

            // the user sorts by alias (a click on its header), then clicks the path of the top row, PARTS
            System.Drawing.Rectangle alias = grid.GetCellBounds(0, 0), path;
            Mouse(grid, "OnMouseDown", alias.X + 10, alias.Y - 6);
            Mouse(grid, "OnMouseUp", alias.X + 10, alias.Y - 6);
            path = grid.GetCellBounds(0, 1);
            Mouse(grid, "OnMouseDown", path.X + 10, path.Y + 5);
            timer.Dispose();
            dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            dialog.Close();

            Assert.Equal("", ((object[])aliases[0])[1]);
            Assert.NotEqual("", ((object[])aliases[1])[1]);
        }

        static IEnumerable<Control> AllControls(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        static void Mouse(Control control, string handler, int x, int y)
        {
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        // The converter the build ships beside the parts, installed where the importer looks for it.
        static Services WithConverter()
        {
            var services = new Services(null);
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(MDLImportTests).Assembly.Location), "plugins", "mdlimport", "mdlimport.exe"),
                Path.Combine(services.ToolFolder, "mdlimport.exe"));
            return services;
        }

        [Fact]
        public void AModelTheConverterCannotReadFailsTheImportAndShowsWhy()
        {
            var services = WithConverter();
            string mdl = Path.Combine(services.Root, "broken.mdl");
            File.WriteAllText(mdl, "(object Petal version 50");
            var importer = new MDLImporter();
            importer.SetLogFileName(Path.Combine(services.Root, "mdlimport.log"));
            // the error box the importer shows is closed as the user would
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "MDLImport.error.java.notrun.caption");
                if (box != null) box.Close();
            };
            timer.Start();
            bool ok = importer.ExecuteImport(new ArrayList { "-d", "\"" + services.Root + "\"", "-logfile", "\"" + importer.GetLogFileName() + "\"", "-modelfile", "\"" + mdl + "\"" });
            timer.Dispose();

            Assert.False(ok);
            services.Pane.Verify(p => p.OutputText("MDLImport.error.java.notrun.text"));
            services.Pane.Verify(p => p.OutputText(It.Is<string>(log => log.Contains("broken.mdl") && log.StartsWith("Error")), true));
        }

        [Fact]
        public void ImportWithoutTheToolInstalledFails()
        {
            new Services(null);
            var importer = new MDLImporter();

            Assert.ThrowsAny<Exception>(() => importer.ExecuteImportMDX(new ArrayList { "-p" }));
        }
    }
}
