using System.Text.RegularExpressions;
using Elrevia.SCI;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.Delphi.Tests
{
    [Collection("SciModel")]
    public class PasteTests
    {
        const string Unit1 =
            "unit Unit1;\r\n\r\ninterface\r\n\r\ntype\r\n" +
            "  TUser = class\r\n" +
            "  private\r\n" +
            "    FName: string;\r\n" +
            "  public\r\n" +
            "    constructor Create;\r\n" +
            "    procedure Rename;\r\n" +
            "  end;\r\n\r\n" +
            "implementation\r\n\r\n" +
            "constructor TUser.Create;\r\nbegin\r\n  FName := 'nobody';\r\nend;\r\n\r\n" +
            "procedure TUser.Rename;\r\nbegin\r\n  FName := 'somebody';\r\nend;\r\n\r\nend.\r\n";

        static SciProject Open(Mock<PlatformFile> file)
        {
            new Services();
            SciProject project = DelphiModelTests.Open(file, Unit1);
            ((DelphiProject)project).EnsureProjectLoaded();
            return project;
        }

        [Fact]
        public void ConstructorAddedBesideOneWithoutParenthesesTakesAParameter()
        {
            var file = new Mock<PlatformFile>();
            SciClass user = Open(file).FindClass("Unit1.TUser");

            // as the diagram's Add constructor / Create constructor
            user.Paste(user.Project.GetFactory().NewMember(SciElementKind.Constructor), null, false);

            Assert.Contains("constructor Create(Param1: Integer); overload;", file.Object.Text);
            Assert.Contains("constructor TUser.Create(Param1: Integer);", file.Object.Text);
        }

        [Fact]
        public void ClassCopiedAndPastedIntoItsUnitKeepsItsMethodBodies()
        {
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file);

            // as the model view's Copy of the class and Paste on its unit
            ((SciContainer)project.FindNamespace("Unit1")).Paste(project.FindClass("Unit1.TUser"), null, false);

            string text = file.Object.Text;
            Assert.Matches(@"procedure TUser1\.Rename;\s*begin\s*FName := 'somebody';\s*end;", text);
            Assert.Matches(@"constructor TUser1\.Create;\s*begin\s*FName := 'nobody';\s*end;", text);
        }
    }
}
