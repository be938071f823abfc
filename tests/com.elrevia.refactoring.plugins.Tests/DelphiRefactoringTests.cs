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
using com.elrevia.refactoring.gate;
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
			"end;\r\n" +
			"\r\n" +
			"function TShape.Area: Double;\r\n" +
			"begin\r\n" +
			"  Result := 0;\r\n" +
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
			// as the refactoring module's gate does
			var gate = new Mock<SciGate>();
			gate.Setup(g => g.getRootNamespace(It.IsAny<SciProject>())).Returns((SciProject p) => p.RootNamespace);
			SciGateAccess.Gate = gate.Object;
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
			file.Setup(f => f.Project).Returns(pp.Object);
			var project = new DelphiProject(pp.Object);
			project.EnsureProjectLoaded();
			return project;
		}

		private static SciElement member(SciProject project, string cls, string name)
		{
			return project.FindClass("Unit1." + cls).Members.Cast<SciElement>().Single(m => m.Name == name);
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
			SciProject project = open(Unit1.Replace("  Result := 0;\r\n", "  Draw;\r\n  Result := 0;\r\n")
				.Replace("procedure TCircle.Grow;\r\nbegin\r\n", "procedure TCircle.Grow;\r\nbegin\r\n  Draw;\r\n"));
			var parameters = new com.elrevia.refactoring.service.sfu.SfuParameters();
			SciElement draw = member(project, "TShape", "Draw");
			parameters.addElement(draw, ((SciObject)draw).ContainingFile, project, SciModelAccess.Model);
			parameters.setOptionUsages(true);
			com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();

			var results = com.elrevia.refactoring.service.sfu.SfuEngine.getInstance().search(parameters, UiUtils.DummyProgressIndicator);

			Assert.Equal(2, results.ReferenceSearchResults.Cast<object>().Count());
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
		/// Takes the parameters the refactoring hands to its dialog; the dialog is confirmed.
		/// </summary>
		private class Dialogs : RefactoringManager, RefactoringDialogFactory
		{
			internal RefactoringParameters Parameters;

			public override IRefactoring[] getRefactoringList()
			{
				return new IRefactoring[0];
			}

			public RefactoringDialog createRefactoringDialog(RefactoringParameters parameters)
			{
				Parameters = parameters;
				var dialog = new Mock<RefactoringDialog>();
				dialog.Setup(d => d.display()).Returns(true);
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
