using System.Collections.Generic;
using System.Linq;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Together.ModelPerformers.Basics;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.Together.ModelPerformers.Tests
{
    // The create performers make their code through SciUtils: a new type is made by the source
    // model's factory and pasted into the unit.
    public class SciUtilsTests
    {
        const string Unit1 =
            "unit Unit1;\r\n" +
            "\r\n" +
            "interface\r\n" +
            "\r\n" +
            "type\r\n" +
            "  TShape = class(TObject)\r\n" +
            "  public\r\n" +
            "    procedure Draw;\r\n" +
            "  end;\r\n" +
            "\r\n" +
            "implementation\r\n" +
            "\r\n" +
            "procedure TShape.Draw;\r\n" +
            "begin\r\n" +
            "end;\r\n" +
            "\r\n" +
            "end.\r\n";

        static SciProject Open(Mock<PlatformFile> file, string text)
        {
            SciModelImpl.Init();
            file.SetupProperty(f => f.Text, text);
            file.Setup(f => f.FullName).Returns("Unit1.pas");
            file.Setup(f => f.Name).Returns("Unit1.pas");
            file.Setup(f => f.IsSource).Returns(true);
            var pp = new Mock<PlatformProject>();
            pp.Setup(p => p.Files).Returns(new[] { file.Object });
            pp.Setup(p => p.AllFileNames).Returns(new[] { "Unit1.pas" });
            pp.Setup(p => p.Defines).Returns(new string[0]);
            pp.Setup(p => p.DefaultNamespace).Returns("");
            pp.Setup(p => p.Language).Returns("delphi");
            pp.Setup(p => p.Name).Returns("Project1");
            pp.Setup(p => p.References).Returns(new List<PlatformReference>());
            pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager());
            file.Setup(f => f.Project).Returns(pp.Object);
            DelphiProject project = new DelphiProject(pp.Object);
            project.EnsureProjectLoaded();
            return project;
        }

        [Fact]
        public void NewClassIsWrittenIntoTheUnit()
        {
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciNamespace unit = project.FindClass("Unit1.TShape").ContainingNamespace;

            SciClass created = SciUtils.AddNewType(unit, SciElementKind.CLASS, null);

            Assert.NotNull(created);
            Assert.Contains(created, unit.Classes.Cast<SciClass>());
            Assert.Contains(created.Name + " = class", file.Object.Text);
        }

        [Fact]
        public void NewTypeInAMemberIsRefused()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciElement draw = (SciElement)project.FindClass("Unit1.TShape").Methods.Cast<object>().First();

            Assert.Null(SciUtils.AddNewType(draw, SciElementKind.CLASS, null));
        }
    }
}
