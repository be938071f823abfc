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
            "    Y: string;\r\n" +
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
            "  if FColor = clRed then\r\n" +
            "    Area;\r\n" +
            "  while Area < 1 do\r\n" +
            "    FColor := clBlue;\r\n" +
            "end;\r\n" +
            "\r\n" +
            "function TShape.Area: Double;\r\n" +
            "begin\r\n" +
            "  Result := 0;\r\n" +
            "end;\r\n" +
            "\r\n" +
            "end.\r\n";

        // every project opened, which the precompiled units' singleton keeps as its dependants
        static readonly List<SciProject> Opened = new List<SciProject>();

        internal static SciProject Open(Mock<PlatformFile> file, string text)
        {
            SciModelImpl.Init();
            // as the program does at start: the Delphi language plugin registered with the model
            Elrevia.SCI.Impl.Delphi.Delphi.Init();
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
            // as the program's project does when the IDE has no refactoring engine: the rename is accepted
            pp.Setup(p => p.NotifyRename(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(),
                It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns(true);
            var manager = new ProjectParseManager();
            pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(manager);
            file.Setup(f => f.Project).Returns(pp.Object);
            Opened.Add(new DelphiProject(pp.Object));
            return Opened[Opened.Count - 1];
        }

        static SciClass Class(SciProject project, string name)
        {
            ((DelphiProject)project).EnsureProjectLoaded();
            return project.FindClass(name);
        }

        static string[] Names(IEnumerable elements)
        {
            return elements.Cast<SciElement>().Select(e => e.Name).ToArray();
        }

        [Fact]
        public void UnitIsReadIntoTheModel()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);

            SciClass shape = Class(project, "Unit1.TShape");
            Assert.Equal(new[] { "FColor", "FOrigin" }, Names(shape.Fields));
            Assert.Equal(new[] { "Draw", "Area" }, Names(shape.Methods));
            SciElement color = shape.Members.Cast<SciElement>().Single(m => m.Name == "Color");
            Assert.Equal(SciElementKind.Property, color.Kind);
            Assert.Equal(new[] { "TObject", "IInterface" }, shape.Inheritances.Cast<SciReference>().Select(i => i.ReferenceText).ToArray());
            Assert.Equal(new[] { false, true }, shape.Inheritances.Cast<SciInheritance>().Select(i => i.Implementation).ToArray());
            SciClass colors = Class(project, "Unit1.TColor");
            Assert.Equal(SciElementKind.Enum, colors.Kind);
            Assert.Equal(new[] { "clRed", "clGreen", "clBlue" }, Names(colors.Fields));
            SciClass point = Class(project, "Unit1.TPoint");
            Assert.Equal(new[] { "X", "Y" }, Names(point.Fields));
            Assert.Equal("Integer", ((SciVariable)point.Fields.Cast<object>().First()).Type.GetText());
        }

        [Fact]
        public void AClassOfTheInterfaceSectionIsPublicAndOneOfTheImplementationPrivate()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("implementation\r\n", "implementation\r\n\r\ntype\r\n  THidden = class\r\n  end;\r\n"));

            Assert.True(Class(project, "Unit1.TShape").SciProperties[SciProperty.Public]);
            Assert.True(Class(project, "Unit1.THidden").SciProperties[SciProperty.Private]);
        }

        [Fact]
        public void ABaseClassOfTheUnitIsTheReferencedElementOfItsInheritance()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("implementation", "  TCircle = class(TShape)\r\n  end;\r\n\r\nimplementation"));

            SciClass circle = Class(project, "Unit1.TCircle");
            Assert.Same(Class(project, "Unit1.TShape"), circle.Inheritances.Cast<SciReference>().Single().ReferencedElement);
        }

        [Fact]
        public void MethodAddedThroughTheModelIsWrittenIntoTheUnit()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciMethod method = project.GetFactory().NewMethod(true);
            method.Name = "Clear";

            shape.Paste(method, null, false);

            string text = file.Object.Text;
            Assert.Contains("procedure Clear;", text);
            Assert.InRange(text.IndexOf("procedure Clear;"), text.IndexOf("TShape = class"), text.IndexOf("implementation"));
            Assert.Contains("procedure TShape.Clear;", text);
        }

        [Fact]
        public void FunctionAddedThroughTheModelKeepsItsReturnType()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciMethod method = project.GetFactory().NewMethod(false);
            method.Name = "Perimeter";

            shape.Paste(method, null, false);

            string text = file.Object.Text;
            Assert.Contains("function Perimeter: Integer;", text);
            Assert.Contains("function TShape.Perimeter: Integer;", text);
            Assert.Equal("Double", ((SciFunction)shape.Methods.Cast<SciElement>().Single(m => m.Name == "Area")).ReturnType.GetText());
        }

        [Fact]
        public void PropertyPastedThroughTheModelIsWrittenIntoTheClass()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciMember property = project.GetFactory().NewMember(SciElementKind.Property);
            property.Name = "Width";

            shape.Paste(property, null, false);

            string text = file.Object.Text;
            Assert.InRange(text.IndexOf("property Width"), text.IndexOf("TShape = class"), text.IndexOf("implementation"));
        }

        [Fact]
        public void PropertyFromTheClassBrowserAddsTheFieldItReads()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            // the settings the class browser's New Property dialog hands the language helper
            var settings = new Hashtable();
            settings.Add("createGetter", "");
            settings.Add("getterReference", "FWidth");
            settings.Add("createSetter", "");
            settings.Add("setterReference", "SetWidth");
            settings.Add("name", "Width");
            settings.Add("type", "Integer");
            settings.Add("addfield", "FWidth");
            settings.Add("createAssignment", "");

            project.GetLanguageHelper().PasteNewMember(SciElementKind.SCI_PROPERTY, shape, settings);

            string text = file.Object.Text;
            Assert.Contains("property Width: Integer read FWidth write SetWidth;", text);
            // the field and the setter it names are private, the setter written with its body
            Assert.InRange(text.IndexOf("FWidth: Integer;"), text.IndexOf("private"), text.IndexOf("public"));
            Assert.InRange(text.IndexOf("procedure SetWidth(Val: Integer);"), text.IndexOf("private"), text.IndexOf("public"));
            Assert.Contains("procedure TShape.SetWidth(Val: Integer);\nbegin\n  FWidth := Val;\nend;", text);

            // then given an index: the setter takes it before its value, the field it reads stays as it is
            ((SciFunction)shape.Members.Cast<SciElement>().Single(m => m.Name == "Width")).ParameterList.Text = "I: Integer";

            Assert.Contains("property Width[I: Integer]: Integer read FWidth write SetWidth;", file.Object.Text);
            Assert.Contains("procedure SetWidth(I: Integer; Val: Integer);", file.Object.Text);
        }

        /// <summary>
        /// A method typed into a class that has fields, as in the editor: the model reads the
        /// unit again and the class keeps its members and gains the method (a field had no
        /// signature and the update threw, leaving the class with none).
        /// </summary>
        [Fact]
        public void MethodTypedIntoAClassWithFieldsJoinsItsMembers()
        {
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            Assert.Equal(new[] { "FColor", "FOrigin", "Draw", "Area", "Color" }, Names(shape.Members));

            file.Object.Text = Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw;\r\n    procedure Clear;\r\n");
            ((Elrevia.SCI.Impl.Common.Source.SourceFile)((SciObject)shape.Parts[0]).ContainingFile).MarkChanged();
            ((SciProjectExt)project).SynchronizeSource();

            Assert.Equal(new[] { "FColor", "FOrigin", "Draw", "Clear", "Area", "Color" }, Names(Class(project, "Unit1.TShape").Members));
        }

        [Fact]
        public void FieldAddedAndDeletedThroughTheModelChangesTheClass()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciField field = (SciField)project.GetFactory().NewMember(SciElementKind.Field);
            field.Name = "FWidth";

            ((SciField)shape.Paste(field, null, false)).Type.SetText("Integer");
            shape.Fields.Cast<SciElement>().Single(f => f.Name == "FOrigin").Delete();

            string text = file.Object.Text;
            Assert.Contains("FWidth: Integer;", text);
            Assert.InRange(text.IndexOf("FWidth"), text.IndexOf("TShape = class"), text.IndexOf("implementation"));
            Assert.DoesNotContain("FOrigin", text);
            Assert.Equal(new[] { "FColor", "FWidth" }, Names(Class(project, "Unit1.TShape").Fields));
        }

        [Fact]
        public void FieldsTypedWithAClassDeclaredBelowTakeOneForwardOfIt()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation", "  TBarn = class\r\n  end;\r\n\r\nimplementation"));
            SciClass shape = Class(project, "Unit1.TShape");

            foreach (string name in new[] { "FBarn", "FOther" })
            {
                SciField field = (SciField)project.GetFactory().NewMember(SciElementKind.Field);
                field.Name = name;
                ((SciField)shape.Paste(field, null, false)).Type.ReferencedElement = Class(project, "Unit1.TBarn");
            }

            string text = file.Object.Text;
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(text, "TBarn = class;"));
            Assert.InRange(text.IndexOf("TBarn = class;"), 0, text.IndexOf("TShape = class"));
        }

        [Fact]
        public void ATagOfTheClassesDocCommentIsReadAndDeletedFromTheUnit()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("  TShape = class", "  /// <url>http://example.com</url>\r\n  TShape = class"));
            SciTag link = Class(project, "Unit1.TShape").TagList.GetTag("url");

            Assert.Equal("http://example.com", link.Value);
            link.Delete();

            Assert.DoesNotContain("<url>", file.Object.Text);
            Assert.Contains("  TShape = class", file.Object.Text);
        }

        [Fact]
        public void ClassPastedIntoTheProjectsRootIsWrittenIntoANewUnit()
        {
            new Services();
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

            SciClass pasted = (SciClass)((SciContainer)project.RootNamespace).Paste(project.GetFactory().NewClass(SciElementKind.Class), null, false);

            Assert.Equal("Namespace1.Class1", pasted.QualifiedName);
            Assert.StartsWith("unit Namespace1;", unit.Object.Text);
            Assert.InRange(unit.Object.Text.IndexOf("Class1 = class"), unit.Object.Text.IndexOf("interface"), unit.Object.Text.IndexOf("implementation"));
        }

        [Fact]
        public void ATagAddedToAMethodIsWrittenAboveItsDeclarationWhichKeepsItsIndent()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciTagList tags = Class(project, "Unit1.TShape").Methods.Cast<SciMethod>().First(m => m.Name == "Draw").TagList;

            // as 037's performer adds a hyperlink's "@url" property to the method
            SciTag link = (SciTag)tags.Paste(project.GetFactory().NewTag(), null, false);
            link.Name = "url";
            link.Value = "http://example.com";

            Assert.Contains("  public\n    /// <url>http://example.com</url>\n    procedure Draw;\n", file.Object.Text.Replace("\r\n", "\n"));
        }

        [Fact]
        public void ClassDeletedTakesItsAndItsNestedTypesMethodImplementations()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("  private\r\n", "  type\r\n    TInner = class\r\n      procedure Grow;\r\n    end;\r\n  private\r\n")
                .Replace("end.", "procedure TShape.TInner.Grow;\r\nbegin\r\nend;\r\n\r\nend."));

            ((SciElement)Class(project, "Unit1.TShape")).Delete();

            string text = file.Object.Text;
            Assert.DoesNotContain("TShape", text);
            Assert.DoesNotContain("begin", text);
            Assert.Contains("TPoint = record", text);
        }

        /// <summary>
        /// A unit removed from the project, as Undo of Rename namespace... removes the renamed one:
        /// its namespace goes with it (it stayed with no declaration, so the model kept its package).
        /// </summary>
        [Fact]
        public void UnitRemovedFromTheProjectTakesItsNamespace()
        {
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            Assert.NotNull(project.FindNamespace("Unit1"));

            var listener = (EntityListener)Mock.Get(file.Object.Project).Invocations.Single(i => i.Method.Name == "AddEntityListener").Arguments[0];
            listener.EntityRemoved(file.Object);

            Assert.Null(project.FindNamespace("Unit1"));
        }

        /// <summary>
        /// Rename namespace... of a unit the program declares a variable of: the IDE rewrites the .dpr's uses entry
        /// when the file is renamed; the variable's type is written where it now stands (it was written at its offset
        /// before that rewrite, "STShapepe;").
        /// </summary>
        [Fact]
        public void UnitRenamedKeepsTheProgramsVariableOfItsClass()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            var dpr = new Mock<PlatformFile>();
            dpr.SetupProperty(f => f.Text, "program Project1;\r\n\r\nuses\r\n  Unit1 in 'Unit1.pas';\r\n\r\nvar\r\n  S: TShape;\r\nbegin\r\nend.\r\n");
            dpr.Setup(f => f.FullName).Returns("Project1.dpr");
            dpr.Setup(f => f.Name).Returns("Project1.dpr");
            dpr.Setup(f => f.IsSource).Returns(true);
            dpr.Setup(f => f.Project).Returns(file.Object.Project);
            Mock<PlatformProject> pp = Mock.Get(file.Object.Project);
            pp.Setup(p => p.Files).Returns(new[] { file.Object, dpr.Object });
            ((DelphiProject)project).EnsureProjectLoaded();
            var listener = (EntityListener)pp.Invocations.Single(i => i.Method.Name == "AddEntityListener").Arguments[0];
            // as the IDE does when 032 renames the file: the .dpr's uses entry takes the new name, and 032 tells the change
            file.SetupSet(f => f.Name = It.IsAny<string>()).Callback<string>(name =>
            {
                dpr.Object.Text = dpr.Object.Text.Replace("Unit1 in 'Unit1.pas'", name + " in '" + name + ".pas'");
                listener.EntityChangedExternaly(dpr.Object);
            });

            // as the rename's search for references reads the program's variables first; the file's parse is held
            // weakly, so a collection is made before, not in between
            GC.Collect();
            Assert.Equal(new[] { "S" }, Names(project.FindNamespace("Project1").Classes.Cast<SciClass>().Single().Members));

            ((SciElement)project.FindNamespace("Unit1")).Name = "Shapes";

            Assert.Equal("program Project1;\r\n\r\nuses\r\n  Shapes in 'Shapes.pas';\r\n\r\nvar\r\n  S: TShape;\r\nbegin\r\nend.\r\n", dpr.Object.Text);
        }

        /// <summary>
        /// One Delphi project of two leaving the model, as Reload of a group's project does first: the
        /// precompiled units the other still depends on are not told removed (the model dropped DelphiWin32).
        /// </summary>
        [Fact]
        public void AProjectOfTwoRemovedLeavesThePrecompiledUnitsInTheModel()
        {
            SciModelImpl.Init();
            Elrevia.SCI.Impl.Delphi.Delphi.Init();
            var pps = new[] { new Mock<PlatformProject>(), new Mock<PlatformProject>() };
            foreach (var pp in pps)
            {
                pp.Setup(p => p.Language).Returns("delphi");
                pp.Setup(p => p.DefaultNamespace).Returns("");
                pp.Setup(p => p.Files).Returns(new PlatformFile[0]);
                pp.Setup(p => p.References).Returns(new List<PlatformReference>());
                SciModelImpl.Instance.AddProject(pp.Object);
            }
            SciProject units = SciModelAccess.Model.GetDependencies(SciModelImpl.Instance.FindProject(pps[1].Object)).Cast<SciProject>().Single();
            var changes = new List<SciProjectChange>();
            SciModelAccess.Model.Changed += delegate(IEnumerable c) { changes.AddRange(c.Cast<SciProjectChange>()); };

            SciModelImpl.Instance.RemoveProject(pps[0].Object);
            SciModelAccess.Model.CommitChanges();

            Assert.DoesNotContain(changes, c => c.Project == units && c.Kind == SciChangeKind.Removed);
        }

        /// <summary>
        /// The precompiled System unit leaving with the project that read it first, after a uses entry
        /// no compiled unit answers (GetDCU read the unit list again): the other project keeps it.
        /// </summary>
        [Fact]
        public void TheSystemUnitStaysForTheOtherProjectWhenTheProjectThatReadItLeaves()
        {
            // the other tests' projects leave first, so the first project here is the one that reads System
            Opened.ForEach(p => ((SciProjectExt)p).OnDelete());
            SciProject first = Open(new Mock<PlatformFile>(), Unit1.Replace("interface\r\n", "interface\r\n\r\nuses Classes;\r\n"));
            SciProject second = Open(new Mock<PlatformFile>(), Unit1);
            SciFile unit = Class(first, "Unit1.TShape").ContainingFile;
            SciProject units = SciModelAccess.Model.GetDependencies(second).Cast<SciProject>().Single();
            Assert.NotNull(units.FindNamespace("System"));
            Assert.Null(unit.Objects.OfType<SciUsesDirective>().Single(d => d.Text == "Classes").ReferencedFile);

            ((SciProjectExt)first).OnDelete();

            Assert.NotNull(units.FindNamespace("System"));
        }

        /// <summary>
        /// A unit of routines only deleted from the model view leaves no empty namespace of its name
        /// behind, which Undo's unit would join unseen by the model view.
        /// </summary>
        [Fact]
        public void UnitOfRoutinesDeletedLeavesNoNamespaceOfItsName()
        {
            SciProject project = Open(new Mock<PlatformFile>(), "unit Unit1;\r\n\r\ninterface\r\n\r\nfunction Twice(X: Integer): Integer;\r\n\r\n" +
                "implementation\r\n\r\nfunction Twice(X: Integer): Integer;\r\nbegin\r\n  Result := X * 2;\r\nend;\r\n\r\nend.\r\n");

            ((SciElement)project.FindNamespace("Unit1")).Delete();

            Assert.Null(project.FindNamespace("Unit1"));
        }

        [Fact]
        public void ClassMovedIntoAClassIsDeclaredInItsTypeSection()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation", "  TSquare = class(TShape)\r\n  end;\r\n\r\nimplementation"));
            SciClass shape = Class(project, "Unit1.TShape");

            // as 037's paste performer moves a class dropped on a class in a diagram
            ((SciElement)Class(project, "Unit1.TSquare")).MoveTo((SciContainer)shape, null, false);

            string text = file.Object.Text;
            Assert.StartsWith("unit Unit1;", text);
            Assert.InRange(text.IndexOf("TSquare = class(TShape)"), text.IndexOf("TShape = class"), text.IndexOf("private"));
            Assert.Contains("type", text.Substring(text.IndexOf("TShape = class"), text.IndexOf("TSquare") - text.IndexOf("TShape = class")));
        }

        [Fact]
        public void ClassMovedIntoAClassKeepsItsMethodBodiesUnderTheNestedName()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation\r\n", "  TSquare = class(TShape)\r\n    procedure Grow;\r\n  end;\r\n\r\nimplementation\r\n\r\nprocedure TSquare.Grow;\r\nbegin\r\n  Draw;\r\nend;\r\n"));

            ((SciElement)Class(project, "Unit1.TSquare")).MoveTo((SciContainer)Class(project, "Unit1.TShape"), null, false);

            string text = file.Object.Text;
            Assert.DoesNotContain("TSquare.Grow", text.Replace("TShape.TSquare.Grow", ""));
            Assert.Matches(@"procedure TShape\.TSquare\.Grow;\s*begin\s*Draw;\s*end;", text);
        }

        [Fact]
        public void ClassMovedIntoAClassWhoseFieldsHaveNoVisibilityKeepsThemFields()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation", "  TForm1 = class\r\n    Button1: TPoint;\r\n  end;\r\n\r\n  TSquare = class\r\n    FSide: Integer;\r\n  end;\r\n\r\nimplementation"));

            ((SciElement)Class(project, "Unit1.TSquare")).MoveTo((SciContainer)Class(project, "Unit1.TForm1"), null, false);

            // the nested type section that now opens the class is closed before the field
            string text = file.Object.Text;
            Assert.InRange(text.IndexOf("var", text.IndexOf("TSquare")), 0, text.IndexOf("Button1: TPoint;"));
            Assert.Equal(new[] { "Button1" }, Names(Class(project, "Unit1.TForm1").Fields));
        }

        [Fact]
        public void MemberRenamedChangesTheText()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciClass shape = Class(project, "Unit1.TShape");

            shape.Fields.Cast<SciElement>().First().Name = "FFill";

            Assert.Contains("FFill: TColor;", file.Object.Text);
            Assert.DoesNotContain("FColor:", file.Object.Text);
        }

        /// <summary>
        /// A method renamed in place tells the platform, whose refactoring engine renames its calls.
        /// </summary>
        [Fact]
        public void MethodRenamedTellsThePlatform()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);

            Class(project, "Unit1.TShape").Methods.Cast<SciElement>().First(m => m.Name == "Area").Name = "Size";

            Assert.Contains("function TShape.Size: Double;", file.Object.Text);
            Mock.Get(file.Object.Project).Verify(p => p.NotifyRename("Unit1.pas", "Unit1", "Area", "Size", "SY_METHOD", "method", "TShape", "", ""));
        }

        [Fact]
        public void MethodStatementsReachTheModel()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciMethod draw = (SciMethod)Class(project, "Unit1.TShape").Methods.Cast<SciElement>().First(m => m.Name == "Draw");
            var kinds = new List<SciStatementKind>();
            var expressions = new List<string>();

            draw.Body.VisitStatements(s => kinds.Add(s.Kind));
            draw.Body.VisitExpressions(e => expressions.Add(e.Kind + " " + Unit1.Substring(e.Positions.StartOffset, e.Positions.EndOffset - e.Positions.StartOffset)));

            Assert.Equal(new[] { SciStatementKind.skBlock, SciStatementKind.If, SciStatementKind.Expression, SciStatementKind.skWhile, SciStatementKind.Expression }, kinds.ToArray());
            Assert.Contains(SciExpressionKind.METHOD_INVOCATION + " Area", expressions);
            // named without parentheses in the loop's condition, Area is called there too
            Assert.Equal(SciExpressionKind.METHOD_INVOCATION + " Area", expressions[expressions.FindIndex(e => e.EndsWith(" Area < 1")) + 1]);
            Assert.Contains(SciExpressionKind.akAssign + " FColor := clBlue", expressions);
        }

        [Fact]
        public void NamesInMethodBodiesResolveToTheirDeclarations()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciElement color = shape.Fields.Cast<SciElement>().First(f => f.Name == "FColor");
            SciElement area = shape.Methods.Cast<SciElement>().First(m => m.Name == "Area");
            var uses = new List<string>();

            // as a rename or a search for usages walks the references of the classes' members
            foreach (SciMember member in shape.Members.Cast<SciMember>().Concat(Class(project, "Unit1.TPoint").Members.Cast<SciMember>()))
                member.VisitReferences(r =>
                {
                    if (r != null && (r.ReferencedElement == color || r.ReferencedElement == area))
                        uses.Add(r.ReferencedElement.Name + "@" + ((SciObject)r).Positions.StartOffset);
                });

            Assert.Contains("FColor@" + Unit1.IndexOf("FColor = clRed"), uses);
            Assert.Contains("FColor@" + Unit1.IndexOf("FColor := clBlue"), uses);
            Assert.Contains("Area@" + Unit1.IndexOf("Area;"), uses);
            Assert.Contains("Area@" + Unit1.IndexOf("Area < 1"), uses);
        }

        [Fact]
        public void ARoutineDeclaredInTheInterfaceIsInTheUnitClassAndItsCallsReferToIt()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("    Area;\r\n", "    Rate(3);\r\n")
                .Replace("implementation\r\n", "function Rate(N: Integer): Integer;\r\n\r\nimplementation\r\n\r\nfunction Rate(N: Integer): Integer;\r\nbegin\r\n  Result := N;\r\nend;\r\n"));
            SciMember draw = Class(project, "Unit1.TShape").Methods.Cast<SciMember>().First(m => m.Name == "Draw");
            SciMember rate = null;

            draw.VisitReferences(r => { if (r != null && r.ReferencedElement != null && r.ReferencedElement.Name == "Rate") rate = (SciMember)r.ReferencedElement; });

            Assert.NotNull(rate);
            Assert.Single(rate.ContainingClass.Methods.Cast<SciElement>().Where(m => m.Name == "Rate"));
        }

        [Fact]
        public void ARoutineDeclaredInTheInterfacePastedIntoItsUnitIsWrittenAsACopyWithItsBody()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation\r\n", "function Rate(N: Integer): Integer;\r\n\r\nimplementation\r\n\r\nfunction Rate(N: Integer): Integer;\r\nbegin\r\n  Result := N;\r\nend;\r\n"));
            SciClass globals = Class(project, "Unit1.@unitclass");

            // as the model view's Copy and Paste of the routine onto its unit's globals node
            globals.Paste(globals.Methods.Cast<SciElement>().Single(m => m.Name == "Rate"), null, false);

            string text = file.Object.Text;
            Assert.Matches(@"function Rate1\(N: Integer\): Integer;\s+begin\s+Result := N;\s+end;", text.Substring(text.IndexOf("implementation")));
        }

        [Fact]
        public void AConstructorQualifiedByItsUnitMakesAnObject()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("    procedure Draw;\r\n", "    constructor Create;\r\n    procedure Draw;\r\n")
                .Replace("    Area;\r\n", "    FCopy := Unit1.TShape.Create;\r\n").Replace("    FOrigin: TPoint;\r\n", "    FOrigin: TPoint;\r\n    FCopy: TShape;\r\n").Replace("procedure TShape.Draw;", "constructor TShape.Create;\r\nbegin\r\nend;\r\n\r\nprocedure TShape.Draw;"));
            SciMethod draw = (SciMethod)Class(project, "Unit1.TShape").Methods.Cast<SciElement>().First(m => m.Name == "Draw");
            var kinds = new List<SciExpressionKind>();

            draw.Body.VisitExpressions(e => kinds.Add(e.Kind));

            Assert.Contains(SciExpressionKind.ClassCreationExp, kinds);
        }

        [Fact]
        public void PropertyAccessorsAreUsesOfTheFieldAndMethodTheyName()
        {
            string text = Unit1.Replace("    function Area: Double;\r\n", "    function Area: Double;\r\n    property Size: Double read Area;\r\n");
            SciProject project = Open(new Mock<PlatformFile>(), text);
            SciClass shape = Class(project, "Unit1.TShape");
            SciElement color = shape.Fields.Cast<SciElement>().First(f => f.Name == "FColor");
            SciElement area = shape.Methods.Cast<SciElement>().First(m => m.Name == "Area");
            var uses = new List<string>();

            // as a search for usages or Safe Delete walks the references of the class's members
            foreach (SciMember member in shape.Members)
                member.VisitReferences(r =>
                {
                    if (r != null && (r.ReferencedElement == color || r.ReferencedElement == area))
                        uses.Add(r.ReferencedElement.Name + "@" + ((SciObject)r).Positions.StartOffset);
                });

            Assert.Contains("FColor@" + (text.IndexOf("read FColor") + 5), uses);
            Assert.Contains("FColor@" + (text.IndexOf("write FColor") + 6), uses);
            Assert.Contains("Area@" + (text.IndexOf("read Area") + 5), uses);
        }

        [Fact]
        public void ObjectAtPositionFindsTheMemberOrRoutineBodyUnderTheOffset()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);
            SciClass shape = Class(project, "Unit1.TShape");
            SciFile file = ((SciObject)shape.Parts[0]).ContainingFile;

            SciObject field = file.ObjectAtPosition(SciObjectAtPositionLevel.Member, Unit1.IndexOf("FOrigin") + 1);
            SciObject body = file.ObjectAtPosition(SciObjectAtPositionLevel.Class, Unit1.IndexOf("Result := 0") + 1);

            Assert.Equal("FOrigin", ((SciElement)field).Name);
            Assert.IsAssignableFrom<SciMemberDefinition>(body);
        }

        [Fact]
        public void AUsesEntryFromTheFactoryIsWrittenIntoTheUnitAndReadBackByItsUnitName()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("interface\r\n", "interface\r\n\r\nuses Classes;\r\n"));
            SciFile unit = Class(project, "Unit1.TShape").ContainingFile;

            // as 037's SciUtils.AddUsing adds the unit a stub's body needs
            SciUsesDirective uses = (SciUsesDirective)project.GetFactory().NewDirective(SciDirectiveKind.Uses);
            uses.Text = "SysUtils";
            unit.Paste(uses, null, false);

            Assert.Contains("uses SysUtils, Classes;", file.Object.Text);
            Assert.Equal(new[] { "SysUtils", "Classes" }, unit.Objects.OfType<SciUsesDirective>().Where(d => d.Kind == SciDirectiveKind.Uses).Select(d => d.Text).ToArray());
        }

        [Fact]
        public void GenericFactoryMakesElementsFromText()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1);

            SciClass made = project.GetGenericFactory().NewClass("TCircle = class(TShape)\r\n    FRadius: Double;\r\n  end;");
            SciMember member = project.GetGenericFactory().NewMember("procedure Grow(By: Integer);", null);

            Assert.Equal("TCircle", made.Name);
            Assert.Equal(new[] { "FRadius" }, Names(made.Fields));
            Assert.Equal("Grow", member.Name);
            Assert.Equal(SciElementKind.Method, member.Kind);
        }

        [Fact]
        public void BrokenUnitGivesAnEmptyModel()
        {
            SciProject project = Open(new Mock<PlatformFile>(), "unit Broken;\r\ninterface\r\ntype\r\n  TX = class(\r\nend.");

            ((DelphiProject)project).EnsureProjectLoaded();

            Assert.Null(project.FindClass("Broken.TX"));
        }

        [Fact]
        public void FieldOfAnAssociationOpensAPrivateSectionThatEndsBeforeTheClassEnd()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1.Replace("implementation", "  TCircle = class(TShape)\r\n  public\r\n    procedure Grow;\r\n  end;\r\n\r\n  TSquare = class\r\n  end;\r\n\r\nimplementation"));
            SciClass shape = Class(project, "Unit1.TShape");

            // as an association drawn from each class to TShape: a field typed by the target
            foreach (string name in new[] { "Unit1.TCircle", "Unit1.TSquare" })
            {
                SciField field = (SciField)project.GetFactory().NewMember(SciElementKind.Field);
                field.Name = "FShape";
                ((SciField)Class(project, name).Paste(field, null, false)).Type.ReferencedElement = shape;
            }

            string[] lines = file.Object.Text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            int circle = Array.IndexOf(lines, "  TCircle = class(TShape)");
            Assert.Equal(new[] { "  public", "    procedure Grow;", "  private", "    FShape: TShape;", "  end;", "", "  TSquare = class", "  private", "    FShape: TShape;", "  end;" },
                lines.Skip(circle + 1).Take(10).ToArray());
        }

        [Fact]
        public void AClassWhoseGrandparentIsTheClassIsNoBaseOfIt()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("implementation",
                "  TC = class\r\n  end;\r\n\r\n  TB = class(TC)\r\n  end;\r\n\r\n  TA = class(TB)\r\n  end;\r\n\r\nimplementation"));
            SciContainer extends = Class(project, "Unit1.TC").ExtendsList;

            Assert.True(extends.CanPaste(Mock.Of<SciInheritance>(i => i.ReferencedElement == Class(project, "Unit1.TShape")), null, false));
            Assert.False(extends.CanPaste(Mock.Of<SciInheritance>(i => i.ReferencedElement == Class(project, "Unit1.TA")), null, false));
        }

        [Fact]
        public void UnitVariableDeletedFromASectionOfTwoLeavesTheSectionOfOne()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, "unit Unit1;\r\n\r\ninterface\r\n\r\nvar\r\n  A: Integer;\r\n\r\nvar\r\n  B: Integer;\r\n  C: Integer;\r\n\r\nimplementation\r\n\r\nend.\r\n");
            ((DelphiProject)project).EnsureProjectLoaded();
            SciClass unit = project.FindNamespace("Unit1").Classes.Cast<SciClass>().Single();

            unit.Fields.Cast<SciElement>().Single(f => f.Name == "C").Delete();

            Assert.Contains("A: Integer;", file.Object.Text);
            Assert.Contains("B: Integer;", file.Object.Text);
            Assert.DoesNotContain("C: Integer", file.Object.Text);
        }

        [Fact]
        public void PrivateVariablePastedIntoAUnitWithoutInitializationGoesToItsImplementation()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);
            SciField field = (SciField)project.GetFactory().NewMember(SciElementKind.Field);
            field.Name = "GCount";
            field.SciProperties[SciProperty.Private] = true;

            Class(project, "Unit1.@unitclass").Paste(field, null, false);

            Assert.Matches(@"var\s+GCount: Integer;\s+end\.", file.Object.Text.Substring(file.Object.Text.IndexOf("implementation")));
        }

        [Fact]
        public void ProcedureGivenAReturnTypeBecomesAFunction()
        {
            new Services();
            var file = new Mock<PlatformFile>();
            SciProject project = Open(file, Unit1);

            ((SciFunction)Class(project, "Unit1.TShape").Methods.Cast<SciElement>().First(m => m.Name == "Draw")).ReturnType.SetText("Integer");

            Assert.Contains("function Draw: Integer", file.Object.Text);
            Assert.Contains("function TShape.Draw: Integer", file.Object.Text);
        }

        [Fact]
        public void UnitWithAnEmptyLineCommentIsRead()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("\r\n", "\n").Replace("  private\n", "  //\n  private\n"));

            Assert.Equal(new[] { "FColor", "FOrigin" }, Names(Class(project, "Unit1.TShape").Fields));
        }

        [Fact]
        public void OnlyTheTakenBranchOfAConditionalIsRead()
        {
            SciProject project = Open(new Mock<PlatformFile>(), Unit1.Replace("    FOrigin: TPoint;\r\n",
                "{$IF not Defined(NOPE)}\r\n    FOrigin: TPoint;\r\n{$ELSEIF Defined(NOPE)}\r\n    FB: TPoint;\r\n{$ELSE}\r\n    FC: TPoint;\r\n{$IFEND}\r\n"));

            Assert.Equal(new[] { "FColor", "FOrigin" }, Names(Class(project, "Unit1.TShape").Fields));
        }
    }
}
