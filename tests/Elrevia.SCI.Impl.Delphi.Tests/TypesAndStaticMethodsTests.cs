using System.Linq;
using Elrevia.SCI;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.Delphi.Tests
{
    [Collection("SciModel")]
    public class TypesAndStaticMethodsTests
    {
        const string Unit1 =
            "unit Unit1;\r\n\r\ninterface\r\n\r\ntype\r\n" +
            "  IShape = interface\r\n" +
            "    procedure Draw;\r\n" +
            "  end;\r\n\r\n" +
            "  TDog = class\r\n" +
            "  public\r\n" +
            "    class procedure Reset; static;\r\n" +
            "    procedure Paint(S: IShape);\r\n" +
            "  end;\r\n\r\n" +
            "implementation\r\n\r\n" +
            "class procedure TDog.Reset;\r\nbegin\r\n  WriteLn('reset');\r\nend;\r\n\r\n" +
            "procedure TDog.Paint(S: IShape);\r\nbegin\r\n  S.Draw;\r\nend;\r\n\r\nend.\r\n";

        static SciClass Class(SciProject project, string name)
        {
            ((DelphiProject)project).EnsureProjectLoaded();
            return project.FindClass(name);
        }

        [Fact]
        public void AUnitWithProceduralTypesHasTheTypesAsDelegatesAndItsClassesWithTheirMembers()
        {
            SciProject project = DelphiModelTests.Open(new Mock<PlatformFile>(), Unit1.Replace("  IShape", "  TNotify = procedure(Sender: TObject) of object;\r\n  TFunc = function(X: Integer): Integer;\r\n\r\n  IShape")
                .Replace("  public\r\n", "  private\r\n    FOnBark: TNotify;\r\n  public\r\n    property OnBark: TNotify read FOnBark write FOnBark;\r\n"));

            Assert.Equal(SciElementKind.Delegate, Class(project, "Unit1.TNotify").Kind);
            Assert.Equal(SciElementKind.Delegate, Class(project, "Unit1.TFunc").Kind);
            Assert.Equal(new[] { "FOnBark", "OnBark", "Reset", "Paint" }, Class(project, "Unit1.TDog").Members.Cast<SciElement>().Select(m => m.Name).ToArray());
        }

        [Fact]
        public void ACallThroughAnInterfaceParameterIsAUseOfTheInterfacesMethod()
        {
            SciProject project = DelphiModelTests.Open(new Mock<PlatformFile>(), Unit1);
            SciElement draw = Class(project, "Unit1.IShape").Methods.Cast<SciElement>().Single();
            int found = -1;

            // as a search for usages walks the references of the classes' members
            Class(project, "Unit1.TDog").Members.Cast<SciMember>().Single(m => m.Name == "Paint")
                .VisitReferences(r => { if (r != null && r.ReferencedElement == draw) found = ((SciObject)r).Positions.StartOffset; });

            Assert.Equal(Unit1.IndexOf("S.Draw") + 2, found);
        }

        [Fact]
        public void AStaticClassMethodHasTheBodyOfItsImplementation()
        {
            SciProject project = DelphiModelTests.Open(new Mock<PlatformFile>(), Unit1);

            SciMethod reset = Class(project, "Unit1.TDog").Methods.Cast<SciMethod>().Single(m => m.Name == "Reset");

            Assert.NotNull(reset.Body);
        }
    }
}
