using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Moq;
using VFS;
using Xunit;
using Xunit.Abstractions;

namespace Elrevia.SCI.Impl.Delphi.Tests
{
    [Collection("SciModel")]
    public class DelphiModelTests
    {
        const string Unit1 =
            "unit Unit1;\r\n" +
            "\r\n" +
            "interface\r\n" +
            "\r\n" +
            "type\r\n" +
            "  TColor = (clRed, clGreen, clBlue);\r\n" +
            "\r\n" +
            "  TPoint = record\r\n" +
            "    X: Integer;\r\n" +
            "    Y: Integer;\r\n" +
            "  end;\r\n" +
            "\r\n" +
            "  TShape = class(TObject, IInterface)\r\n" +
            "  private\r\n" +
            "    FColor: TColor;\r\n" +
            "    FOrigin: TPoint;\r\n" +
            "  public\r\n" +
            "    procedure Draw;\r\n" +
            "    function Area: Double;\r\n" +
            "    property Color: TColor read FColor write FColor;\r\n" +
            "  end;\r\n" +
            "\r\n" +
            "implementation\r\n" +
            "\r\n" +
            "procedure TShape.Draw;\r\n" +
            "begin\r\n" +
            "end;\r\n" +
            "\r\n" +
            "function TShape.Area: Double;\r\n" +
            "begin\r\n" +
            "  Result := 0;\r\n" +
            "end;\r\n" +
            "\r\n" +
            "end.\r\n";

        readonly ITestOutputHelper output;
        public DelphiModelTests(ITestOutputHelper output) { this.output = output; }

        internal static SciProject Open(Mock<PlatformFile> file, string text)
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
            var manager = new ProjectParseManager();
            pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(manager);
            file.Setup(f => f.Project).Returns(pp.Object);
            return new DelphiProject(pp.Object);
        }

        void Dump(SciContainer c, string indent)
        {
            foreach (object o in c.Objects)
            {
                var e = o as SciElement;
                output.WriteLine(indent + o.GetType().Name + " " + (e != null ? e.Kind + " " + e.QualifiedName : ""));
                if (o is SciContainer && indent.Length < 12) Dump((SciContainer)o, indent + "  ");
            }
        }

        [Fact]
        public void Explore()
        {
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            try {
            var h = ((DelphiProject)project).Helper;
            var pr = h.ParseWithoutBody("Unit1.pas", Unit1, new string[0]);
            output.WriteLine("root " + pr.RootNode + " " + Elrevia.SCI.Impl.Delphi.NewParserHelperAccess.Kind(pr.RootNode));
            var l = h.ChildPerformer.FileOrNamespaceElements(pr.RootNode);
            output.WriteLine("children " + l.Count);
            foreach (object o in l) { output.WriteLine(" c " + Elrevia.SCI.Impl.Delphi.NewParserHelperAccess.Kind((Elrevia.SCI.Impl.Common.INode)o)); foreach (object o2 in h.ChildPerformer.FileOrNamespaceElements((Elrevia.SCI.Impl.Common.INode)o)) output.WriteLine("  cc " + Elrevia.SCI.Impl.Delphi.NewParserHelperAccess.Kind((Elrevia.SCI.Impl.Common.INode)o2)); }
            } catch (Exception ex) { output.WriteLine(ex.ToString()); }
            ((DelphiProject)project).EnsureProjectLoaded();
            output.WriteLine("file " + project.FindFile("Unit1.pas"));
            try { var sf = ((DelphiProject)project).Helper.IElementFactory.CreateSourceFile(file.Object, (DelphiProject)project); output.WriteLine("sf " + sf); var ch = ((SciContainer)sf).Objects; foreach (object o in ch) output.WriteLine(" child " + o); } catch (Exception ex) { output.WriteLine(ex.ToString()); }
            Dump(project.RootNamespace, "");
            Assert.True(false);
        }
    }
}
