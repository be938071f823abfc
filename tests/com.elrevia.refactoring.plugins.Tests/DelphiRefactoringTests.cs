using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using VFS;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.delete;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.Tests
{
	/// <summary>
	/// The refactorings run from their menu action on a Delphi unit read by the program's own
	/// source model; the unit's text is checked.
	/// </summary>
	public class DelphiRefactoringTests
	{
		private const string Unit1 =
			"unit Unit1;\r\n" +
			"\r\n" +
			"interface\r\n" +
			"\r\n" +
			"type\r\n" +
			"  TColor = (clRed, clGreen);\r\n" +
			"\r\n" +
			"  TShape = class(TObject)\r\n" +
			"  private\r\n" +
			"    FColor: TColor;\r\n" +
			"  public\r\n" +
			"    procedure Draw;\r\n" +
			"    function Area: Double;\r\n" +
			"  end;\r\n" +
			"\r\n" +
			"  TCircle = class(TShape)\r\n" +
			"  public\r\n" +
			"    procedure Grow;\r\n" +
			"  end;\r\n" +
			"\r\n" +
			"implementation\r\n" +
			"\r\n" +
			"procedure TShape.Draw;\r\n" +
			"begin\r\n" +
			"  FColor := clRed;\r\n" +
			"end;\r\n" +
			"\r\n" +
			"function TShape.Area: Double;\r\n" +
			"var\r\n" +
			"  Scale: Double;\r\n" +
			"begin\r\n" +
			"  Scale := 2;\r\n" +
			"  Result := Scale * Scale;\r\n" +
			"end;\r\n" +
			"\r\n" +
			"procedure TCircle.Grow;\r\n" +
			"begin\r\n" +
			"end;\r\n" +
			"\r\n" +
			"end.\r\n";

		private readonly Mock<PlatformFile> file = new Mock<PlatformFile>();
		private readonly Dialogs dialogs = new Dialogs();
		private readonly Mock<UiFactory> ui = new Mock<UiFactory>();
		private readonly List<string> messages = new List<string>();

		public DelphiRefactoringTests()
		{
			I18n.setInstance(new FormatI18n());
			new Services();
			RefactoringManager.Instance = dialogs;
			var box = new Mock<MessageBox>();
			box.SetupSet(b => b.Message = It.IsAny<string>()).Callback((string text) => messages.Add(text));
			ui.Setup(u => u.createMessageBox()).Returns(box.Object);
			UiFactoryAccess.Factory = ui.Object;
			// the refactoring module's gate to the model, as the module sets it at start
			typeof(Elrevia.Together.Refactoring.Manager.I18nImpl).Assembly.GetType("Elrevia.Together.Refactoring.Manager.SciGateImpl")
				.GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		private SciProject open(string text)
		{
			SciModelImpl.Init();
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
			pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager());
			// as the program's project does when the IDE has no refactoring engine: a rename is accepted
			pp.Setup(p => p.NotifyRename(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(),
				It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns(true);
			file.Setup(f => f.Project).Returns(pp.Object);
			var project = new DelphiProject(pp.Object);
			project.EnsureProjectLoaded();
			return project;
		}

		private static SciElement member(SciProject project, string cls, string name)
		{
			return project.FindClass("Unit1." + cls).Members.Cast<SciElement>().Single(m => m.Name == name);
		}

		private const string Geometry = "unit Geometry;\r\n\r\ninterface\r\n\r\ntype\r\n  TVector = class\r\n  public\r\n    X, Y: Double;\r\n" +
			"    class function Zero: TVector;\r\n    function Length: Double;\r\n  end;\r\n\r\nimplementation\r\n\r\n" +
			"class function TVector.Zero: TVector;\r\nbegin\r\n  Result := TVector.Create;\r\nend;\r\n\r\n" +
			"function TVector.Length: Double;\r\nbegin\r\n  Result := X * X + Y * Y;\r\nend;\r\n\r\nend.\r\n";
		private const string Shapes = "unit Shapes;\r\n\r\ninterface\r\n\r\nuses Geometry;\r\n\r\ntype\r\n  TShape = class\r\n  protected\r\n    FOrigin: TVector;\r\n" +
			"  public\r\n    function Area: Double; virtual;\r\n  end;\r\n\r\n  TCircle = class(TShape)\r\n  private\r\n    FRadius: Integer;\r\n  public\r\n" +
			"    constructor Create(ARadius: Integer);\r\n    function Scaled(Factor: Integer): TCircle;\r\n    function Area: Double; override;\r\n  end;\r\n\r\n" +
			"implementation\r\n\r\nfunction TShape.Area: Double;\r\nbegin\r\n  Result := FOrigin.Length;\r\nend;\r\n\r\n" +
			"constructor TCircle.Create(ARadius: Integer);\r\nbegin\r\n  FRadius := ARadius;\r\nend;\r\n\r\n" +
			"function TCircle.Scaled(Factor: Integer): TCircle;\r\nbegin\r\n  Result := TCircle.Create(FRadius * Factor);\r\nend;\r\n\r\n" +
			"function TCircle.Area: Double;\r\nbegin\r\n  Result := FRadius * FRadius * 3;\r\nend;\r\n\r\nend.\r\n";
		private const string Drawing = "unit Drawing;\r\n\r\ninterface\r\n\r\nuses Geometry, Shapes;\r\n\r\ntype\r\n  TDrawing = class\r\n  private\r\n" +
			"    FCircle: TCircle;\r\n    FOrigin: TVector;\r\n  public\r\n    procedure Paint;\r\n  end;\r\n\r\nfunction Spare: Double;\r\n\r\nimplementation\r\n\r\n" +
			"procedure TDrawing.Paint;\r\nbegin\r\n  FCircle := TCircle.Create(1);\r\n  FCircle := FCircle.Scaled(2);\r\n  FOrigin := TVector.Zero;\r\nend;\r\n\r\n" +
			"function Spare: Double;\r\nvar\r\n  C: TCircle;\r\nbegin\r\n  C := TCircle.Create(1);\r\n  Result := C.Area;\r\nend;\r\n\r\nend.\r\n";

		/// <summary>
		/// The three units of a project that use each other, written to a folder of their own (the
		/// parser reads a used unit it has not been given from there, as from the project's folder).
		/// </summary>
		private Dictionary<string, PlatformFile> openUnits(out SciProject project, params string[] texts)
		{
			SciModelImpl.Init();
			Elrevia.SCI.Impl.Delphi.Delphi.Init();
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(dir);
			var pp = new Mock<PlatformProject>();
			var files = new Dictionary<string, PlatformFile>();
			foreach (string text in texts.Length > 0 ? texts : new[] { Geometry, Shapes, Drawing })
			{
				string name = text.Substring(5, text.IndexOf(';') - 5);
				System.IO.File.WriteAllText(System.IO.Path.Combine(dir, name + ".pas"), text);
				var f = new Mock<PlatformFile>();
				f.SetupProperty(x => x.Text, text);
				f.Setup(x => x.FullName).Returns(System.IO.Path.Combine(dir, name + ".pas"));
				f.Setup(x => x.Name).Returns(name + ".pas");
				f.Setup(x => x.IsSource).Returns(true);
				f.Setup(x => x.Project).Returns(pp.Object);
				files[name] = f.Object;
			}
			pp.Setup(p => p.Files).Returns(files.Values.ToArray());
			pp.Setup(p => p.AllFileNames).Returns(files.Values.Select(f => f.FullName).ToArray());
			pp.Setup(p => p.Defines).Returns(new string[0]);
			pp.Setup(p => p.DefaultNamespace).Returns("");
			pp.Setup(p => p.Language).Returns("delphi");
			pp.Setup(p => p.Name).Returns("Project1");
			pp.Setup(p => p.References).Returns(new List<PlatformReference>());
			pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager { SearchPath = new[] { dir } });
			pp.Setup(p => p.NotifyRename(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(),
				It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<string>())).Returns(true);
			project = new DelphiProject(pp.Object);
			((DelphiProject)project).EnsureProjectLoaded();
			return files;
		}

		/// <summary>
		/// Runs Rename on the element with the new name; its preview pane performs the refactoring.
		/// </summary>
		void rename(SciElement element, string newName)
		{
			var pane = new Mock<RefactoringPreviewPane>();
			RefactoringWorker previewed = null;
			pane.Setup(p => p.init(It.IsAny<RefactoringWorker>())).Callback((RefactoringWorker w) => previewed = w);
			pane.Setup(p => p.show()).Callback(() => com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(previewed));
			ui.Setup(u => u.createPreviewPane()).Returns(pane.Object);
			ui.Setup(u => u.createProgressIndicator(It.IsAny<string>())).Returns(UiUtils.DummyProgressIndicator);
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.rename.RenameParameters)p).NewName = newName;
			run(new com.elrevia.refactoring.plugins.rename.Rename(), element);
		}

		/// <summary>
		/// Rename of a class of one unit: its declaration and its uses in the unit that uses it (a
		/// field's type, a routine's local's type, a constructor call) take the new name as typed, and
		/// the rest of that unit stays as it was (the headers of its methods are the IDE's engine's,
		/// told through NotifyRename).
		/// </summary>
		[Fact]
		public void RenameOfAClassRewritesItsUsesInAnotherUnit()
		{
			SciProject project;
			var files = openUnits(out project);
			rename(project.FindClass("Shapes.TCircle"), "tround");

			Assert.Empty(messages);
			Assert.Contains("tround = class(TShape)", files["Shapes"].Text);
			Assert.Equal(Drawing.Replace("TCircle", "tround"), files["Drawing"].Text);
		}

		/// <summary>
		/// Rename namespace of a unit, from its menu action: the unit's file is renamed through the
		/// project (the IDE then renames its heading and its entries, as for a unit renamed on a
		/// diagram).
		/// </summary>
		[Fact]
		public void RenameNamespaceOfAUnitRenamesItsFile()
		{
			SciProject project;
			var files = openUnits(out project);
			rename(project.FindNamespace("Shapes"), "Figures");

			Assert.Empty(messages);
			Mock.Get(files["Shapes"]).VerifySet(f => f.Name = "Figures");
		}

		/// <summary>
		/// Rename namespace of a unit leaves its class's name as it is spelled in the declarations of its own and
		/// the other units (the unit's heading and uses entries are the IDE's, as above).
		/// </summary>
		[Fact]
		public void RenameNamespaceOfAUnitKeepsItsClassNameAsSpelledInDeclarations()
		{
			SciProject project;
			string geometry = Geometry.Replace("class function Zero: TVector;", "class function Zero: tvector;");
			string shapes = Shapes.Replace("FOrigin: TVector;", "FOrigin: TVECTOR;");
			string drawing = Drawing.Replace("FOrigin: TVector;", "FOrigin: tvector;");
			var files = openUnits(out project, geometry, shapes, drawing);
			rename(project.FindNamespace("Geometry"), "Vectors");

			Assert.Equal(geometry, files["Geometry"].Text);
			Assert.Equal(shapes, files["Shapes"].Text);
			Assert.Equal(drawing, files["Drawing"].Text);
		}

		/// <summary>
		/// Rename namespace of a unit tells the model of an inheritance from its class in another unit, whose text
		/// stays: the name of its link ends with the class's qualified name.
		/// </summary>
		[Fact]
		public void RenameNamespaceOfAUnitReportsAnInheritanceFromItsClassInAnotherUnitChanged()
		{
			SciProject project;
			var files = openUnits(out project, Geometry, Shapes.Replace("TShape = class\r\n", "TShape = class(TVector)\r\n"), Drawing);
			// the IDE renames the unit's file and heading, so the other units' uses entries find it under its new name
			var geometry = Mock.Get(files["Geometry"]);
			geometry.SetupSet(f => f.Name = It.IsAny<string>()).Callback((string name) =>
			{
				geometry.Setup(f => f.Name).Returns(name + ".pas");
				files["Geometry"].Text = files["Geometry"].Text.Replace("unit Geometry;", "unit " + name + ";");
			});
			object inheritance = project.FindClass("Shapes.TShape").Inheritances.Cast<object>().Single();
			rename(project.FindNamespace("Geometry"), "Vectors");

			Assert.Contains(inheritance, ((SciProjectExt)project).RealeseProjectChange().Delta.Changed(SciDeltaObjectKind.Any).Cast<object>());
		}

		/// <summary>
		/// Search for usages of a method finds its one call, in another unit, on an object of its class.
		/// </summary>
		[Fact]
		public void SearchForUsagesFindsACallInAnotherUnit()
		{
			SciProject project;
			openUnits(out project);
			var parameters = new com.elrevia.refactoring.service.sfu.SfuParameters();
			SciElement scaled = project.FindClass("Shapes.TCircle").Members.Cast<SciElement>().Single(m => m.Name == "Scaled");
			parameters.addElement(scaled, ((SciObject)scaled).ContainingFile, project, SciModelAccess.Model);
			parameters.setOptionUsages(true);
			com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();

			var results = com.elrevia.refactoring.service.sfu.SfuEngine.getInstance().search(parameters, UiUtils.DummyProgressIndicator);

			Assert.Single(results.ReferenceSearchResults.Cast<object>());
		}

		/// <summary>
		/// Search for usages of an interface offers the search for its members, as for a class.
		/// </summary>
		[Fact]
		public void SearchForUsagesOfAnInterfaceOffersItsMembers()
		{
			SciProject project = open(Unit1.Replace("  TCircle = class(TShape)", "  IShape = interface\r\n    procedure Draw;\r\n  end;\r\n\r\n  TCircle = class(TShape)"));
			SciElement shape = project.FindClass("Unit1.IShape");
			var parameters = new com.elrevia.refactoring.service.sfu.SfuParameters();
			parameters.addElement(shape, ((SciObject)shape).ContainingFile, project, SciModelAccess.Model);
			com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();

			Assert.True(com.elrevia.refactoring.service.sfu.SfuEngine.getInstance().getParametersHelper(parameters).IsMembersEnabled());
		}

		/// <summary>
		/// Safe Delete of a method called from another unit is refused and the unit stays as it was.
		/// </summary>
		[Fact]
		public void SafeDeleteRefusesAMethodUsedInAnotherUnit()
		{
			SciProject project;
			var files = openUnits(out project);
			SciElement zero = project.FindClass("Geometry.TVector").Members.Cast<SciElement>().Single(m => m.Name == "Zero");

			run(new SafeDelete(), zero);

			Assert.Equal(1, ((DeleteParameters)dialogs.Parameters).getSearchResults().getElementUsageCount(zero));
			Assert.Equal(Geometry, files["Geometry"].Text);
		}

		/// <summary>
		/// Move of a class method into a class of another unit rewrites its call in a third unit.
		/// </summary>
		[Fact]
		public void MoveOfAClassMethodRewritesItsCallInAnotherUnit()
		{
			SciProject project;
			var files = openUnits(out project);
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.move.MoveMemberParameters)p).Destination = "Shapes.TShape";
			ui.Setup(u => u.createProgressIndicator(It.IsAny<string>())).Returns(UiUtils.DummyProgressIndicator);

			run(new com.elrevia.refactoring.plugins.move.Move(), project.FindClass("Geometry.TVector").Members.Cast<SciElement>().Single(m => m.Name == "Zero"));

			Assert.Contains("class function TShape.Zero: TVector;", files["Shapes"].Text);
			Assert.Contains("FOrigin := TShape.Zero;", files["Drawing"].Text);
		}

		private static void run(IRefactoring refactoring, params SciObject[] selected)
		{
			IAction action = refactoring.getAction(new RefactoringInvocationContext(selected));
			Assert.True(action.Enabled);
			action.actionPerformed();
		}

		/// <summary>
		/// Search for usages of a method called from two method bodies finds both calls.
		/// </summary>
		[Fact]
		public void SearchForUsagesFindsBothCallsOfAMethod()
		{
			SciProject project = open(Unit1.Replace("  Result := Scale * Scale;\r\n", "  Draw;\r\n  Result := Scale * Scale;\r\n")
				.Replace("procedure TCircle.Grow;\r\nbegin\r\n", "procedure TCircle.Grow;\r\nbegin\r\n  Draw;\r\n"));
			Assert.Equal(2, usages(project, "TShape", "Draw"));
		}

		static int usages(SciProject project, string className, string memberName)
		{
			var parameters = new com.elrevia.refactoring.service.sfu.SfuParameters();
			SciElement element = member(project, className, memberName);
			parameters.addElement(element, ((SciObject)element).ContainingFile, project, SciModelAccess.Model);
			parameters.setOptionUsages(true);
			com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();
			var results = com.elrevia.refactoring.service.sfu.SfuEngine.getInstance().search(parameters, UiUtils.DummyProgressIndicator);
			return results.ReferenceSearchResults.Cast<object>().Count();
		}

		/// <summary>
		/// Safe Delete of an unused method takes its declaration and its implementation out of
		/// the unit; the dialog is given the worker with no usages found.
		/// </summary>
		[Fact]
		public void SafeDeleteRemovesAnUnusedMethod()
		{
			SciProject project = open(Unit1);

			run(new SafeDelete(), member(project, "TShape", "Area"));

			string text = file.Object.Text;
			Assert.Equal(0, ((DeleteParameters)dialogs.Parameters).getSearchResults().TotalUsageCount);
			Assert.DoesNotContain("Area", text);
			Assert.Contains("procedure TShape.Draw;", text);
			Assert.Empty(messages);
		}

		/// <summary>
		/// Extract Interface into an interface of the unit that already has one of the methods:
		/// the worker reports the duplicate as fatal and the preview's refactoring changes
		/// nothing.
		/// </summary>
		[Fact]
		public void ExtractInterfaceRefusesAMethodTheInterfaceHas()
		{
			string unit = Unit1.Replace("  TCircle = class(TShape)", "  IShape = interface\r\n    procedure Draw;\r\n  end;\r\n\r\n  TCircle = class(TShape)");
			SciProject project = open(unit);
			var pane = new Mock<RefactoringPreviewPane>();
			RefactoringWorker previewed = null;
			pane.Setup(p => p.init(It.IsAny<RefactoringWorker>())).Callback((RefactoringWorker w) => previewed = w);
			pane.Setup(p => p.show()).Callback(() => com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(previewed));
			ui.Setup(u => u.createPreviewPane()).Returns(pane.Object);

			run(new com.elrevia.refactoring.plugins.movemem.ExtractInterface(), member(project, "TShape", "Draw"));

			Assert.Equal(Problem.Severity.FATAL, previewed.Problems.MaxSeverity);
			Assert.False(previewed.canRefactor());
			Assert.Equal(unit, file.Object.Text);
		}

		/// <summary>
		/// Extract Superclass under the name of a class the unit has: the worker reports it as
		/// fatal and the preview's refactoring changes nothing.
		/// </summary>
		[Fact]
		public void ExtractSuperclassRefusesTheNameOfAClassThatIsThere()
		{
			string unit = Unit1.Replace("  TCircle = class(TShape)", "  TShapeBase = class\r\n  end;\r\n\r\n  TCircle = class(TShape)");
			SciProject project = open(unit);
			var pane = new Mock<RefactoringPreviewPane>();
			RefactoringWorker previewed = null;
			pane.Setup(p => p.init(It.IsAny<RefactoringWorker>())).Callback((RefactoringWorker w) => previewed = w);
			pane.Setup(p => p.show()).Callback(() => com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(previewed));
			ui.Setup(u => u.createPreviewPane()).Returns(pane.Object);

			run(new com.elrevia.refactoring.plugins.movemem.ExtractSuperclass(), member(project, "TShape", "Area"));

			Assert.Equal(Problem.Severity.FATAL, previewed.Problems.MaxSeverity);
			Assert.Equal(unit, file.Object.Text);
		}

		/// <summary>
		/// Extract Interface from a class (its methods, one of them virtual): the preview is shown
		/// and applied; the unit gets the interface with both methods, declared above the class,
		/// which implements it and keeps them.
		/// </summary>
		[Fact]
		public void ExtractInterfaceMakesAnInterfaceTheClassImplements()
		{
			string unit = Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw; virtual;\r\n");
			SciProject project = open(unit);
			var pane = new Mock<RefactoringPreviewPane>();
			RefactoringWorker previewed = null;
			pane.Setup(p => p.init(It.IsAny<RefactoringWorker>())).Callback((RefactoringWorker w) => previewed = w);
			// as the program's pane: the preview tree is shown, then applied
			pane.Setup(p => p.show()).Callback(() => { Assert.NotNull(previewed.PreviewRoot); com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(previewed); });
			ui.Setup(u => u.createPreviewPane()).Returns(pane.Object);

			run(new com.elrevia.refactoring.plugins.movemem.ExtractInterface(), project.FindClass("Unit1.TShape"));

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.Contains("IShape = interface", text);
			int iface = text.IndexOf("IShape = interface");
			Assert.InRange(text.IndexOf("procedure Draw;", iface), iface, text.IndexOf("end;", iface));
			Assert.InRange(text.IndexOf("function Area: Double;", iface), iface, text.IndexOf("end;", iface));
			Assert.Contains("TShape = class(TObject, IShape)", text);
			Assert.True(iface < text.IndexOf("TShape = class"), text);
			Assert.Contains("procedure Draw; virtual;", text);
			Assert.Contains("procedure TShape.Draw;", text);
		}

		/// <summary>
		/// Extract Superclass of a method: a new class, declared above the class, holds it and the
		/// field it uses and becomes the class's ancestor; the class keeps its other members.
		/// </summary>
		[Fact]
		public void ExtractSuperclassMovesAMethodIntoANewAncestor()
		{
			SciProject project = open(Unit1);
			var pane = new Mock<RefactoringPreviewPane>();
			RefactoringWorker previewed = null;
			pane.Setup(p => p.init(It.IsAny<RefactoringWorker>())).Callback((RefactoringWorker w) => previewed = w);
			// as the program's pane: the preview tree is shown, then applied
			pane.Setup(p => p.show()).Callback(() => { Assert.NotNull(previewed.PreviewRoot); com.elrevia.refactoring.bases.AbstractRefactoring.performRefactoring(previewed); });
			ui.Setup(u => u.createPreviewPane()).Returns(pane.Object);

			run(new com.elrevia.refactoring.plugins.movemem.ExtractSuperclass(), member(project, "TShape", "Draw"));

			string text = file.Object.Text;
			Assert.Empty(messages);
			int superclass = text.IndexOf("TShapeBase = class");
			int shape = text.IndexOf("TShape = class(TShapeBase)");
			Assert.True(superclass >= 0 && superclass < shape, text);
			Assert.InRange(text.IndexOf("FColor: TColor;"), superclass, shape);
			Assert.InRange(text.IndexOf("procedure Draw;"), superclass, shape);
			Assert.InRange(text.IndexOf("function Area: Double;"), shape, text.IndexOf("TCircle = class"));
			Assert.Contains("procedure TShapeBase.Draw;", text);
		}

		/// <summary>
		/// Move of a class method: it is offered as static and goes with its implementation
		/// into the class the dialog names.
		/// </summary>
		[Fact]
		public void MoveTakesAClassMethodToAnotherClass()
		{
			SciProject project = open(Unit1.Replace("    function Area: Double;\r\n", "    function Area: Double;\r\n    class procedure Make;\r\n")
				.Replace("procedure TCircle.Grow;", "class procedure TShape.Make;\r\nbegin\r\nend;\r\n\r\nprocedure TCircle.Grow;"));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.move.MoveMemberParameters)p).Destination = "Unit1.TCircle";
			ui.Setup(u => u.createProgressIndicator(It.IsAny<string>())).Returns(UiUtils.DummyProgressIndicator);

			run(new com.elrevia.refactoring.plugins.move.Move(), member(project, "TShape", "Make"));

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.InRange(text.IndexOf("class procedure Make;"), text.IndexOf("TCircle = class"), text.IndexOf("implementation"));
			Assert.Contains("class procedure TCircle.Make;", text);
			Assert.DoesNotContain("TShape.Make", text);
		}

		/// <summary>
		/// Pull Up takes a method of a class into its ancestor (declaration and implementation);
		/// Push Down takes it back into the class deriving from it.
		/// </summary>
		[Fact]
		public void PullUpAndPushDownMoveAMethodThroughTheHierarchy()
		{
			SciProject project = open(Unit1);

			run(new com.elrevia.refactoring.plugins.movemem.PullUp(), member(project, "TCircle", "Grow"));

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.InRange(text.IndexOf("procedure Grow;"), text.IndexOf("TShape = class"), text.IndexOf("TCircle = class"));
			Assert.Contains("procedure TShape.Grow;", text);
			Assert.DoesNotContain("TCircle.Grow", text);

			run(new com.elrevia.refactoring.plugins.movemem.PushDown(), member(project, "TShape", "Grow"));

			text = file.Object.Text;
			Assert.Empty(messages);
			Assert.InRange(text.IndexOf("procedure Grow;"), text.IndexOf("TCircle = class"), text.IndexOf("implementation"));
			Assert.Contains("procedure TCircle.Grow;", text);
			Assert.DoesNotContain("TShape.Grow", text);
		}

		/// <summary>
		/// Pull Up of a method that uses a field of its class: the field would stay behind, and the
		/// worker warns of it when the dialog's OK asks.
		/// </summary>
		[Fact]
		public void PullUpWarnsOfAFieldItsMethodUsesThatStays()
		{
			string unit = Unit1.Replace("    procedure Grow;\r\n", "    FSize: Integer;\r\n    procedure Grow;\r\n")
				.Replace("procedure TCircle.Grow;\r\nbegin\r\n", "procedure TCircle.Grow;\r\nbegin\r\n  FSize := 1;\r\n");
			SciProject project = open(unit);
			Problem[] problems = null;
			dialogs.Display = w => { problems = w.Problems.Cast<Problem>().ToArray(); return false; };

			run(new com.elrevia.refactoring.plugins.movemem.PullUp(), member(project, "TCircle", "Grow"));

			Assert.Equal(Problem.Severity.WARNING, problems.Single().getSeverity());
			Assert.Equal("UpDown.dependency.brief FSize Unit1.TCircle", problems.Single().Brief);
			Assert.Equal(unit, file.Object.Text);
		}

		/// <summary>
		/// Search for usages of a constructor finds the "inherited Create" of its subclass's
		/// constructor, which names it.
		/// </summary>
		[Fact]
		public void SearchForUsagesOfAConstructorFindsTheInheritedCall()
		{
			SciProject project = open(Unit1.Replace("    procedure Draw;\r\n", "    constructor Create;\r\n    procedure Draw;\r\n")
				.Replace("    procedure Grow;\r\n", "    constructor Create;\r\n    procedure Grow;\r\n")
				.Replace("procedure TCircle.Grow;", "constructor TShape.Create;\r\nbegin\r\nend;\r\n\r\nconstructor TCircle.Create;\r\nbegin\r\n  inherited Create;\r\nend;\r\n\r\nprocedure TCircle.Grow;"));
			Assert.Equal(1, usages(project, "TShape", "Create"));
		}

		/// <summary>
		/// Search for implementations of an interface's method finds the method of the class that
		/// implements the interface.
		/// </summary>
		[Fact]
		public void SearchForImplementationsOfAnInterfaceMethodFindsTheClassMethod()
		{
			SciProject project = open(Unit1.Replace("  TShape = class(TObject)", "  IShape = interface\r\n    procedure Draw;\r\n  end;\r\n\r\n  TShape = class(TObject, IShape)"));
			var parameters = new com.elrevia.refactoring.service.sfu.SfuParameters();
			SciElement draw = member(project, "IShape", "Draw");
			parameters.addElement(draw, ((SciObject)draw).ContainingFile, project, SciModelAccess.Model);
			parameters.setOptionImplementing(true);
			com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();

			var results = com.elrevia.refactoring.service.sfu.SfuEngine.getInstance().search(parameters, UiUtils.DummyProgressIndicator);

			var found = (com.elrevia.refactoring.service.sfu.SfuResult)Assert.Single(results.OverridesSearchResults.Cast<object>());
			Assert.Same(member(project, "TShape", "Draw"), found.SciObject);
		}

		/// <summary>
		/// Introduce Variable on a selected expression: a local variable of the expression's type
		/// (a type of the unit) takes its value and the expression's place.
		/// </summary>
		[Fact]
		public void IntroduceVariableTakesTheSelectedExpression()
		{
			string unit = Unit1.Replace("  Result := Scale * Scale;", "  Result := FColor * 2.5;");
			SciProject project = open(unit);
			SciFile source = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = unit.IndexOf("FColor * 2.5");

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "FColor * 2.5".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "Size";
			action.actionPerformed();

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.Contains("Size: TColor;", text);
			Assert.Contains("Size := FColor * 2.5;", text);
			Assert.Contains("Result := Size;", text);
		}

		/// <summary>
		/// Introduce Variable on an expression of an Integer field: the variable takes the System
		/// unit's Integer as its type, written by its name.
		/// </summary>
		[Fact]
		public void IntroduceVariableTypesAnIntegerExpression()
		{
			string unit = Unit1.Replace("  Scale := 2;", "  Scale := FSize * 3;").Replace("FColor: TColor;", "FColor: TColor;\r\n    FSize: Integer;");
			SciProject project = open(unit);
			SciFile source = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = unit.IndexOf("FSize * 3");

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "FSize * 3".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "Factor";
			action.actionPerformed();

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.Contains("Factor: Integer;", text);
			Assert.Contains("Scale := Factor;", text);
		}

		/// <summary>
		/// Introduce Variable on a function of an object of another unit's class, called without
		/// parentheses: the variable takes the function's result type.
		/// </summary>
		[Fact]
		public void IntroduceVariableTypesAFunctionCallByItsResult()
		{
			SciProject project;
			var files = openUnits(out project);
			SciFile source = ((SciObject)project.FindClass("Shapes.TShape").Parts[0]).ContainingFile;
			int at = Shapes.IndexOf("FOrigin.Length");

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "FOrigin.Length".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "Len";
			action.actionPerformed();

			Assert.Empty(messages);
			Assert.Contains("Len: Double;", files["Shapes"].Text);
			Assert.Contains("Result := Len;", files["Shapes"].Text);
		}

		/// <summary>
		/// Introduce Variable on a property of an object: the variable takes the property's type.
		/// </summary>
		[Fact]
		public void IntroduceVariableTypesAPropertyAccessByThePropertysType()
		{
			string unit = Unit1.Replace("    FColor: TColor;\r\n", "    FColor: TColor;\r\n    FNext: TShape;\r\n")
				.Replace("    function Area: Double;\r\n", "    function Area: Double;\r\n    property Color: TColor read FColor;\r\n")
				.Replace("  FColor := clRed;", "  FColor := FNext.Color;");
			SciProject project = open(unit);
			SciFile source = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = unit.IndexOf("FNext.Color");

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "FNext.Color".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "Tint";
			action.actionPerformed();

			Assert.Empty(messages);
			Assert.Contains("Tint: TColor;", file.Object.Text);
			Assert.Contains("FColor := Tint;", file.Object.Text);
		}

		/// <summary>
		/// Introduce Variable with the name of a local of the routine's var section: the dialog's
		/// OK stays disabled (the worker refuses the name) and the unit is unchanged.
		/// </summary>
		[Fact]
		public void IntroduceVariableRefusesTheNameOfALocal()
		{
			SciProject project = open(Unit1);
			SciFile source = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = Unit1.IndexOf("Scale * Scale");

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "Scale * Scale".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "scale";
			dialogs.Display = w => w.checkParameters();
			action.actionPerformed();

			Assert.Empty(messages);
			Assert.Equal(Unit1, file.Object.Text);
		}

		/// <summary>
		/// Introduce Variable on a procedure's call run as the platform runs it (its command logs
		/// what the run throws): the refactoring tells the user it can't type the expression.
		/// </summary>
		[Fact]
		public void IntroduceVariableRunByThePlatformReportsAnExpressionItCantType()
		{
			string unit = Unit1.Replace("procedure TCircle.Grow;\r\nbegin\r\n", "procedure TCircle.Grow;\r\nbegin\r\n  Self.Draw;\r\n");
			SciProject project = open(unit);
			SciFile source = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = unit.IndexOf("Self.Draw");
			var gate = new Mock<com.elrevia.refactoring.gate.PlatformGate>();
			gate.Setup(g => g.wrapIntoUndoableCommand(It.IsAny<IThreadRunnable>(), It.IsAny<string>()))
				.Callback((IThreadRunnable run, string description) => { try { run.Run(); } catch (Exception) { } });
			com.elrevia.refactoring.gate.PlatformGateAccess.Gate = gate.Object;
			try
			{
				IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceVariable().getAction(new RefactoringInvocationContext(source, at, at + "Self.Draw".Length));
				dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceVariableParameters)p).Name = "Drawn";
				action.actionPerformed();
			}
			finally
			{
				com.elrevia.refactoring.gate.PlatformGateAccess.Gate = null;
			}

			Assert.Equal(new[] { "Expression.type.isnt.class Self.Draw" }, messages);
			Assert.Equal(unit, file.Object.Text);
		}

		/// <summary>
		/// Introduce Field on a local variable: the variable becomes a private field of the
		/// class, its uses stay under the field's name and its declaration leaves the routine.
		/// </summary>
		[Fact]
		public void IntroduceFieldMakesALocalVariableAField()
		{
			SciProject project = open(Unit1);
			SciFile unit = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = Unit1.IndexOf("Result := Scale") + "Result := ".Length;

			IAction action = new com.elrevia.refactoring.plugins.introduce.IntroduceAttribute().getAction(new RefactoringInvocationContext(unit, at, at + "Scale".Length));
			dialogs.Confirm = p => ((com.elrevia.refactoring.plugins.introduce.IntroduceAttributeParameters)p).Name = "FScale";
			action.actionPerformed();

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.Contains("FScale: Double;", text);
			Assert.InRange(text.IndexOf("FScale: Double;"), text.IndexOf("TShape = class"), text.IndexOf("TCircle = class"));
			Assert.Contains("FScale := 2;", text);
			Assert.Contains("Result := FScale * FScale;", text);
			Assert.DoesNotContain("Scale: Double;\r\nbegin", text);
		}

		/// <summary>
		/// Inline Variable on a use of a local variable (031 reports it as a local variable): its
		/// value takes the place of each use and the variable is gone.
		/// </summary>
		[Fact]
		public void InlineVariableReplacesALocalByItsValue()
		{
			SciProject project = open(Unit1);
			SciFile unit = ((SciObject)project.FindClass("Unit1.TShape").Parts[0]).ContainingFile;
			int at = Unit1.IndexOf("Result := Scale") + "Result := ".Length;

			IAction action = new com.elrevia.refactoring.plugins.inline.InlineVariable().getAction(new RefactoringInvocationContext(unit, at, at));
			Assert.True(action.Enabled);
			action.actionPerformed();

			string text = file.Object.Text;
			Assert.Empty(messages);
			Assert.Contains("Result := 2 * 2;", text);
			Assert.DoesNotContain("Scale", text);
		}

		/// <summary>
		/// Rename of a field (031 reports it as a field) is offered and renames its declaration and
		/// its uses as typed, and nothing else, in a unit with CRLF or LF line ends.
		/// </summary>
		[Theory]
		[InlineData("\r\n")]
		[InlineData("\n")]
		public void RenameOfAFieldRenamesItsUses(string lineEnd)
		{
			string unit = Unit1.Replace("  Scale := 2;\r\n", "  Scale := 2;\r\n  FColor := clGreen;\r\n");
			SciProject project = open(unit.Replace("\r\n", lineEnd));
			// the unit is written as the IDE's file writes it (032 Util.ConvertText): with CRLF line ends
			file.SetupSet(f => f.Text = It.IsAny<string>()).Callback((string text) => file.SetupGet(f => f.Text).Returns(text.Replace("\r\n", "\n").Replace("\n", "\r\n")));
			rename(member(project, "TShape", "FColor"), "fShade");

			Assert.Empty(messages);
			Assert.Equal(unit.Replace("FColor", "fShade"), file.Object.Text);
		}

		/// <summary>
		/// A used field is refused: its usage in a routine body is counted for the dialog, the
		/// user is told, and the unit stays as it was.
		/// </summary>
		[Fact]
		public void SafeDeleteRefusesAUsedElement()
		{
			SciProject project = open(Unit1);
			SciElement field = member(project, "TShape", "FColor");

			run(new SafeDelete(), field);

			Assert.Equal(1, ((DeleteParameters)dialogs.Parameters).getSearchResults().getElementUsageCount(field));
			Assert.Equal(new[] { "SafeDelete.used Unit1.TShape.FColor 1" }, messages);
			Assert.Equal(Unit1, file.Object.Text);
		}

		/// <summary>
		/// Takes the parameters the refactoring hands to its dialog; the dialog is confirmed.
		/// </summary>
		private class Dialogs : RefactoringManager, RefactoringDialogFactory
		{
			internal RefactoringParameters Parameters;
			internal Action<RefactoringParameters> Confirm;
			/// <summary>The dialog's answer, given its worker (as its OK button reads the worker's problems).</summary>
			internal Func<RefactoringWorker, bool> Display;

			public override IRefactoring[] getRefactoringList()
			{
				return new IRefactoring[0];
			}

			public RefactoringDialog createRefactoringDialog(RefactoringParameters parameters)
			{
				Parameters = parameters;
				if (Confirm != null)
					Confirm(parameters);
				var dialog = new Mock<RefactoringDialog>();
				RefactoringWorker worker = null;
				dialog.SetupSet(d => d.Worker = It.IsAny<RefactoringWorker>()).Callback((RefactoringWorker w) => worker = w);
				dialog.Setup(d => d.display()).Returns(() => Display == null || Display(worker));
				return dialog.Object;
			}
		}

		/// <summary>
		/// Gives back the key followed by its arguments.
		/// </summary>
		private class FormatI18n : I18n
		{
			public override string loadString(string key) { return key; }
			public override string loadString(string key, params object[] args) { return key + " " + string.Join(" ", args); }
			public override string loadString(string key, object arg) { return key + " " + arg; }
			public override string loadString(string key, object arg1, object arg2) { return key + " " + arg1 + " " + arg2; }
			public override string loadString(string key, object arg1, object arg2, object arg3) { return key + " " + arg1 + " " + arg2 + " " + arg3; }
			public override char loadChar(string key, char defaultChar) { return defaultChar; }
			public override char loadChar(string key) { return '\0'; }
		}

		/// <summary>
		/// The formatter's service, as the program registers it from Plugins.config.
		/// </summary>
		private class Services : ServiceProvider
		{
			private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

			public Services()
			{
				foreach (TogetherServiceAttribute service in Assembly.Load("Branetec.Modeling.Formatter").GetCustomAttributes(typeof(TogetherServiceAttribute), false))
				{
					object implementer = Activator.CreateInstance(service.Description.ImplementerType);
					foreach (Type t in service.Interfaces)
						services[t] = implementer;
				}
			}

			public override object GetService(Type serviceType)
			{
				object service;
				return services.TryGetValue(serviceType, out service) ? service : null;
			}
		}
	}
}
