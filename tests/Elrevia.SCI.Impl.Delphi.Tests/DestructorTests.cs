using System.Linq;
using Elrevia.SCI;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.SCI.Impl.Delphi.Tests
{
    [Collection("SciModel")]
    public class DestructorTests
    {
        const string Unit1 =
            "unit Unit1;\r\n\r\ninterface\r\n\r\ntype\r\n" +
            "  TShape = class\r\n" +
            "  public\r\n" +
            "    constructor Create;\r\n" +
            "    destructor Destroy; override;\r\n" +
            "    procedure Draw;\r\n" +
            "  end;\r\n\r\n" +
            "implementation\r\n\r\n" +
            "constructor TShape.Create;\r\nbegin\r\n  Draw;\r\nend;\r\n\r\n" +
            "destructor TShape.Destroy;\r\nbegin\r\n  inherited Destroy;\r\nend;\r\n\r\n" +
            "procedure TShape.Draw;\r\nbegin\r\nend;\r\n\r\nend.\r\n";

        [Fact]
        public void ADestructorIsAMemberOfItsClassAndTheFactoryMakesOne()
        {
            new Services();
            SciProject project = DelphiModelTests.Open(new Mock<PlatformFile>(), Unit1);
            ((DelphiProject)project).EnsureProjectLoaded();

            SciClass shape = project.FindClass("Unit1.TShape");
            SciElement destroy = shape.Members.Cast<SciElement>().Single(m => m.Name == "Destroy");
            Assert.Equal(SciElementKind.Destructor, destroy.Kind);
            // the diagram's "Create destructor" asks the factory for one before it offers itself
            SciMember made = project.GetFactory().NewMember(SciElementKind.Destructor);
            Assert.Equal(SciElementKind.Destructor, made.Kind);
        }

        [Fact]
        public void AUseInAConstructorsBodyIsFound()
        {
            new Services();
            SciProject project = DelphiModelTests.Open(new Mock<PlatformFile>(), Unit1);
            ((DelphiProject)project).EnsureProjectLoaded();
            SciClass shape = project.FindClass("Unit1.TShape");
            SciMember create = shape.Members.Cast<SciMember>().Single(m => m.Name == "Create");
            SciElement draw = shape.Members.Cast<SciElement>().Single(m => m.Name == "Draw");
            int found = -1;

            // as a search for usages walks the references of the class's members
            create.VisitReferences(r => { if (r != null && r.ReferencedElement == draw) found = ((SciObject)r).Positions.StartOffset; });

            Assert.Equal(Unit1.IndexOf("Draw;\r\nend;"), found);
        }
    }
}
