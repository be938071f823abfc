using System.Collections.Generic;
using System.Linq;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using VFS;
using Xunit;

namespace Elrevia.Together.ModelPerformers.Tests
{
    // The performers bind the source model's elements to the model through descriptors made by SciUtils.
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
        public void ClassOfTheUnitGetsAClassDescriptor()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);

            UniqueNameDescriptor descriptor = SciUtils.CreateUNDescriptor(project.FindClass("Unit1.TShape"));

            Assert.Equal("Class", descriptor.getMetaclass());
            Assert.Equal("TShape", descriptor.getName());
        }

        [Fact]
        public void TheUnitsGlobalsClassGetsAClassDescriptor()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciElement globals = project.FindNamespace("Unit1").Objects.OfType<SciElement>().Single(e => e.Kind == SciElementKind.UnitClass);

            UniqueNameDescriptor descriptor = SciUtils.CreateUNDescriptor(globals);

            Assert.Equal("Class", descriptor.getMetaclass());
            Assert.Equal("globals Unit1", descriptor.getName());
        }

        [Fact]
        public void ADocCommentPropertyWithAnAmpersandReadsBackAsSet()
        {
            new Elrevia.SCI.Impl.Delphi.Tests.Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciElement shape = project.FindClass("Unit1.TShape");

            SciUtils.SetDocCommentProperty(shape, "author", "Smith & Sons");

            Assert.Equal("Smith & Sons", SciUtils.GetDocCommentProperty(shape, "author"));
            Assert.Contains("<author>Smith &amp; Sons</author>", file.Object.Text);
            SciUtils.SetDocCommentProperty(shape, "author", "<A> & B");
            Assert.Contains("<author>&lt;A&gt; &amp; B</author>", file.Object.Text);
        }

        private class ClassMembers : Elrevia.Together.ModelPerformers.Children.ClassChildNodesPerformer
        {
            public bool Lists(SciMember member) { return !isSkipRequiredForMember(member); }
        }

        [Fact]
        public void AClassListsItsFieldsMethodsAndPropertiesAsModelChildren()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("  public\r\n",
                "  private\r\n    FTag: Integer;\r\n  public\r\n    property Tag: Integer read FTag;\r\n"));
            ClassMembers children = new ClassMembers();

            string[] listed = project.FindClass("Unit1.TShape").Members.Cast<SciMember>().Where(children.Lists).Select(m => m.Name).ToArray();

            Assert.Equal(new[] { "Draw", "FTag", "Tag" }, listed.OrderBy(n => n, System.StringComparer.Ordinal).ToArray());
        }

        private class Generalization : Elrevia.Together.ModelPerformers.Link.GeneralizationLinkPerformer
        {
            public bool Set(Entity link, Entity source, Entity dest) { return SetParticipants(link, source, dest); }
        }

        /// <summary>Moves a link's end through its performer, the SCI helper finding the link's reference and the new end's element.</summary>
        private static bool Retarget(System.Func<Entity, Entity, Entity, bool> set, SciElement reference, SciElement target)
        {
            var link = new Mock<Entity>();
            var dest = new Mock<Entity>();
            var helper = new Mock<Elrevia.Together.OpenAPI3.SCI.SciHelper>();
            helper.Setup(h => h.FindSciElement(link.Object)).Returns(reference);
            helper.Setup(h => h.FindSciElement(dest.Object)).Returns(target);
            Elrevia.Together.OpenAPI3.SCI.SciHelper old = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper;
            Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = helper.Object;
            try
            {
                return set(link.Object, new Mock<Entity>().Object, dest.Object);
            }
            finally
            {
                Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper = old;
            }
        }

        [Fact]
        public void AGeneralizationMovedToATargetItCannotTakeKeepsItsOldBase()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("class(TObject)", "class(TBase)")
                .Replace("type\r\n", "type\r\n  TBase = class(TObject)\r\n  end;\r\n  TRec = record\r\n    X: Integer;\r\n  end;\r\n"));
            SciClass shape = project.FindClass("Unit1.TShape");
            SciInheritance inheritance = shape.ExtendsList.Inheritences.Cast<SciInheritance>().Single();

            Assert.False(Retarget(new Generalization().Set, (SciElement)inheritance, (SciElement)project.FindClass("Unit1.TRec")));

            Assert.Equal("TBase", shape.ExtendsList.Inheritences.Cast<SciReference>().Single().ReferenceText);
        }

        [Fact]
        public void ASetterWithoutParametersIsSyncedWithAPropertyWithoutParameters()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciFunction setter = project.FindClass("Unit1.TShape").Members.OfType<SciFunction>().Single(m => m.Name == "Draw");
            var property = new Mock<SciFunction>();
            property.Setup(p => p.ParameterList.Parameters).Returns(new object[0]);

            Elrevia.Together.ModelPerformers.Properties.ParamsUtil.syncParameterList(property.Object, null, setter);

            Assert.Empty(setter.ParameterList.Parameters.Cast<object>());
        }

        private class Implementation : Elrevia.Together.ModelPerformers.Link.ImplementationLinkPerformer
        {
            public bool Set(Entity link, Entity source, Entity dest) { return SetParticipants(link, source, dest); }
        }

        [Fact]
        public void AnImplementationMovedToATargetItCannotTakeKeepsItsOldInterface()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("class(TObject)", "class(TObject, IFoo)")
                .Replace("type\r\n", "type\r\n  IFoo = interface\r\n  end;\r\n  TRec = record\r\n    X: Integer;\r\n  end;\r\n"));
            SciClass shape = project.FindClass("Unit1.TShape");
            SciInheritance inheritance = shape.ImplementsList.Inheritences.Cast<SciInheritance>().Single();

            Assert.False(Retarget(new Implementation().Set, (SciElement)inheritance, (SciElement)project.FindElement("Unit1.TRec")));

            Assert.Equal("IFoo", shape.ImplementsList.Inheritences.Cast<SciReference>().Single().ReferenceText);
        }

        private class NodePaste : Elrevia.Together.ModelPerformers.CopyPaste.SciPasteNodePerformer
        {
            public SciElement Move(SciContainer to, SciElement subject) { return MoveSciElement(to, subject); }
        }

        [Fact]
        public void AnElementTheTargetRefusesIsNotCutByAMove()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("    procedure Draw;\r\n",
                "    procedure Draw;\r\n    destructor Destroy; override;\r\n  end;\r\n  TBox = class(TObject)\r\n    destructor Destroy; override;\r\n"));
            SciClass box = project.FindClass("Unit1.TBox");
            SciElement destructor = project.FindClass("Unit1.TShape").Members.Cast<SciElement>().Single(m => m.Name == "Destroy");

            Assert.Null(new NodePaste().Move((SciContainer)box, destructor));

            Assert.Single(project.FindClass("Unit1.TShape").Members.Cast<SciElement>(), m => m.Name == "Destroy");
        }

        [Fact]
        public void ANestedNamespaceGetsItsCopyFromItsParentsCopy()
        {
            var nested = new Mock<SciNamespace>();
            var parent = new Mock<SciNamespace>();
            var nestedCopy = new Mock<SciNamespace>();
            var parentCopy = new Mock<SciNamespace>();
            nested.Setup(n => n.ParentNamespace()).Returns(parent.Object);
            parent.Setup(n => n.Copy()).Returns(parentCopy.Object);
            parent.Setup(n => n.Namespaces).Returns(new[] { nested.Object });
            parentCopy.Setup(n => n.Namespaces).Returns(new[] { nestedCopy.Object });
            SciElement copy = null;

            Retarget((link, source, dest) => (copy = Elrevia.Together.ModelPerformers.Properties.Inplace.SciInplaceUtils.CreateMemberCopy(link)) != null, nested.Object, null);

            Assert.Same(nestedCopy.Object, copy);
        }

        private class ClassCreate : Elrevia.Together.ModelPerformers.Create.CreateClassPerformer
        {
            public UniqueNameDescriptor Create(SciElement parent) { return CreateUNDescriptor(parent, null); }
        }

        [Fact]
        public void AClassMadeAtTheProjectsRootIsTheNewUnitItWentIntoForTheModel()
        {
            new Elrevia.SCI.Impl.Delphi.Tests.Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            var unit = new Mock<PlatformFile>();
            unit.SetupProperty(f => f.Text, "");
            unit.Setup(f => f.FullName).Returns("Namespace1.pas");
            unit.Setup(f => f.Name).Returns("Namespace1.pas");
            unit.Setup(f => f.IsSource).Returns(true);
            unit.Setup(f => f.Project).Returns(file.Object.Project);
            Mock<PlatformProject> pp = Mock.Get(file.Object.Project);
            pp.Setup(p => p.Folder).Returns(System.IO.Path.GetTempPath());
            pp.Setup(p => p.CreateFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Namespace1"))).Returns(unit.Object);
            ((DelphiProject)project).EnsureProjectLoaded();

            UniqueNameDescriptor made = new ClassCreate().Create((SciElement)project.RootNamespace);

            Assert.Equal("Package", made.getMetaclass());
            Assert.Equal("Namespace1", made.getName());
        }
    }
}
