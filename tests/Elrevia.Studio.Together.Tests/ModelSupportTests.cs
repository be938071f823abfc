using System.IO;
using Elrevia.Studio.Together.Impl.Project;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    [Collection("Start")]
    public class ModelSupportTests
    {
        private readonly Start start;

        public ModelSupportTests(Start start)
        {
            this.start = start;
        }

        [Fact]
        public void SavingAProjectWithoutSupportStoresThatInItsFile()
        {
            ElreviaIDE.ModuleServices.FindModule(start.ProjectFile).Save(false, false);

            Assert.Contains("<ModelSupport>False</ModelSupport>", File.ReadAllText(start.ProjectFile));
        }

        [Fact]
        public void AProjectWhoseFileRequiresSupportGetsItOnOpeningOthersDoNot()
        {
            string file = Path.Combine(start.Folder, "Required.dproj");
            File.WriteAllText(file, "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\">\n" +
                "  <ItemGroup><DCCReference Include=\"Shapes.pas\" /></ItemGroup>\n" +
                "  <ProjectExtensions><ModelSupport>Required</ModelSupport></ProjectExtensions>\n</Project>\n");
            IOTAModule module = ElreviaIDE.ModuleServices.OpenModule(file);
            try
            {
                IIdeProjectGroup group = IdeCoreAccess.ProjectManager.IdeGroup;
                Assert.True(ModelSupportHelper.Instance.CheckForSupport(group.GetProject("Required")));
                Assert.False(ModelSupportHelper.Instance.CheckForSupport(group.GetProject("Shapes")));
            }
            finally
            {
                module.Close(true);
            }
        }
    }
}
