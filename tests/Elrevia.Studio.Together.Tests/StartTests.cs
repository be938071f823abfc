using System.Collections;
using System.IO;
using System.Linq;
using Branetec.Studio.LBVis;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.ModelView;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    [Collection("Start")]
    public class StartTests
    {
        private readonly Start start;

        public StartTests(Start start)
        {
            this.start = start;
        }

        private static object Service(System.Type type)
        {
            return ServiceProvider.Instance.GetService(type);
        }

        [Fact]
        public void TheStartRegistersTheIdeServicesAndThoseOnThePluginList()
        {
            Assert.IsType<Elrevia.Studio.Together.Impl.QUAVABEXIdeServiceImpl>(Service(typeof(IIdeService)));
            Assert.NotNull(Service(typeof(IPluginConfig)));
            Assert.NotNull(Service(typeof(ITogetherConfigManager)));
            // From the plugin list: the action registry (034), the formatter (038), the class browser (001).
            Assert.NotNull(Service(typeof(IActionRegistry)));
            Assert.NotNull(Service(typeof(IFormatterService)));
            Assert.NotNull(Service(typeof(IClassBrowserService)));
            // The logic-block drawing the host registers with the IDE (047).
            Assert.NotNull(ElreviaIDE.GetService(typeof(ILBDrawing)));
        }

        [Fact]
        public void TheOpenedProjectAndItsFilesAreSeen()
        {
            IIdeProject project = IdeCoreAccess.ProjectManager.IdeGroup.Projects.Cast<IIdeProject>().Single();

            Assert.Equal("Shapes", project.Name);
            Assert.True(project.Contains(start.Unit));
            // The project lists its files by their names as given (a case-sensitive file system finds them).
            Assert.Contains(start.Unit, project.AllFileNames.Cast<string>());
        }

        [Fact]
        public void WithTheLicenceRefusedTheProjectGetsNoModelSupportAndNoModelView()
        {
            Assert.False(LicenseManagerAccess.LicenseManager.IsModelingEnabled());
            Assert.Equal(0, IdeCoreAccess.ProjectManager.SupportedGroup.ProjectCount);
            // The model view is a licensed entry of the plugin list: the plug-in hands out none.
            Assert.Null(Service(typeof(IModelViewService)));
            Assert.Null(start.Host.Interop.GetModelView());
        }

        [Fact]
        public void AUnitReadFromDiskIsStampedNoEarlierThanItsFileWasWritten()
        {
            VFS.PlatformFile unit = Elrevia.Studio.Together.Impl.Project.Cashe.GetProject((IOTAProject)ElreviaIDE.ModuleServices.FindModule(start.ProjectFile)).GetFile(start.Unit);

            Assert.Contains("TShape", unit.Text);
            // 031's offline cache keeps a unit's tree while its file on disk is not newer than this stamp.
            Assert.True(unit.TimeStamp >= File.GetLastWriteTimeUtc(start.Unit).ToFileTime());
        }

        private static bool Seen(string name)
        {
            return IdeCoreAccess.ProjectManager.IdeGroup.ContainsProject(name);
        }

        [Fact]
        public void AClosedProjectLeavesTheModel()
        {
            string file = Path.Combine(start.Folder, "Second.dproj");
            File.WriteAllText(file, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n  <ItemGroup><DCCReference Include=\"Shapes.pas\" /></ItemGroup>\n</Project>\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(file);
            Assert.True(Seen("Second"));

            project.Close(true);

            Assert.False(Seen("Second"));
            Assert.True(Seen("Shapes"));
        }

        [Fact]
        public void AProjectOfAPersonalityTheModelDoesNotReadIsNotTakenIn()
        {
            string file = Path.Combine(start.Folder, "Native.cbproj");
            File.WriteAllText(Path.Combine(start.Folder, "main.cpp"), "int main() { return 0; }\n");
            File.WriteAllText(file, "main.cpp\n");
            IOTAModule project = ElreviaIDE.ModuleServices.OpenModule(file);
            try
            {
                Assert.NotNull(ElreviaIDE.ModuleServices.FindModule(file));
                Assert.False(Seen("Native"));
            }
            finally
            {
                project.Close(true);
            }
        }
    }
}
