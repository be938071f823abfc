using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elrevia.SCI;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Chart.ui;
using Elrevia.Together.QAui.Core.ListModel;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Core.TreeModel;
using Elrevia.Together.QAui.MetricView;
using Elrevia.Together.QAui.QADialog;
using com.elrevia.sapient.core;
using Xunit;

namespace Elrevia.Together.QAui.Tests
{
	// The engine, the source model and the service provider are static singletons, so these tests
	// run one at a time.
	[Collection("QA")]
	public partial class QATests
	{
		private static readonly TestServices Services = new TestServices();
		private static readonly QAManager Manager = Start();

		// As the core starts the part's plugin: the manager loads the QA module and becomes the
		// shared manager the views and dialogs call.
		private static QAManager Start()
		{
			// No licence is granted here, as with the licence service's stand-in.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Moq.Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
			QAManager manager = new QAManager();
			manager.OnPreload();
			return manager;
		}

		// The engine as the QA dialogs load it, from the manifests in the QA home.
		private static IStaticAnalyzer Engine(bool audits)
		{
			return new AuditsRegistry(audits).LoadSapient();
		}

		private static AuditItem Root(IStaticAnalyzer engine, string inspector)
		{
			return new AuditItem(null, new[] { engine.getCodeInspector(inspector).Registry }, "delphi", null);
		}

		private static AuditItem Find(AuditItem item, string id)
		{
			if (item.Type == AuditItemType.Shortcut && item.Id == id)
				return item;
			for (int i = 0; i < item.Count; i++)
			{
				AuditItem found = Find(item[i], id);
				if (found != null)
					return found;
			}
			return null;
		}

		private static IAnalyzerDescriptor Analyzer(AuditItem root, string id)
		{
			return (IAnalyzerDescriptor)Find(root, id).Tag;
		}

		// The rows of an audit run of one rule on Unit1's class, as the dialog starts it: the columns given, joined by '|'.
		private static string[] AuditRows(SciProject project, string rule, params int[] columns)
		{
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);
			Assert.True(run.init());
			run.Start(new[] { Analyzer(root, rule) });
			return Enumerable.Range(0, factory.Audits.Count).Select(i => string.Join("|", columns.Select(c => factory.Audits[i].GetColumn(c)))).ToArray();
		}

		[Fact]
		public void AuditRunConvertsTheSelectedDelphiClassIntoTheEngineProject()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1);
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);

			Assert.True(run.init());

			Assert.Equal("Project1", run.Project.ProjectName);
			Assert.Equal("shape", Assert.Single(run.Project.Declarations).Name);
		}

		[Fact]
		public void AuditRunOverADelphiUnitReportsAViolationOfTheClass()
		{
			// A class with a field and a local of the built-in Integer type, and a method body.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  public\r\n    count: Integer;\r\n").Replace("begin\r\n", "var\r\n  i: Integer;\r\nbegin\r\n  i := count;\r\n"));
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditItem naming = Find(root, "NC");
			naming.Enabled = true;
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);

			Assert.True(run.init());
			run.Start(new[] { (IAnalyzerDescriptor)naming.Tag });

			Assert.True(((IAnalyzerDescriptor)naming.Tag).Enabled);
			// The naming rule, switched on in the dialog's tree, finds the lower-case class name.
			Assert.Contains("The name of class shape should begin with an upper-case letter|shape|Unit1.pas", Enumerable.Range(0, factory.Audits.Count).Select(i => factory.Audits[i].GetColumn(1) + "|" + factory.Audits[i].GetColumn(3) + "|" + factory.Audits[i].GetColumn(4)));
		}

		[Fact]
		public void NamingAuditWithItsShippedSettingsTakesOrdinaryDelphiNames()
		{
			// A prefixed field, a prefixed parameter and a one-letter loop variable; only the class name is lower case.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FBalance: Integer;\r\n  public\r\n")
				.Replace("procedure Draw;", "procedure Draw(AOwner: TObject);")
				.Replace("begin\r\n  Draw;\r\n", "var\r\n  I: Integer;\r\nbegin\r\n  for I := 0 to FBalance do\r\n    Draw(AOwner);\r\n"));
			Assert.Equal("The name of class shape should begin with an upper-case letter", Assert.Single(AuditRows(project, "NC", 1)));
		}

		[Fact]
		public void UnusedPrivateFieldIsReportedOnceAndPublicMethodsNot()
		{
			// A private field nothing reads and one the body of the public method reads.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FUnused: Integer;\r\n    FCount: Integer;\r\n  public\r\n")
				.Replace("begin\r\n", "begin\r\n  FCount := FCount + 1;\r\n"));
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditItem unused = Find(root, "MNU");
			unused.Enabled = true;
			// The rule's "fields" switch, as the dialog's parameter grid sets it.
			((IBooleanParameter)((IAnalyzerDescriptor)unused.Tag).ParameterRegistry.getParameter("fields", IParameter_Fields.BOOLEAN)).setValue(true);
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);

			Assert.True(run.init());
			run.Start(new[] { (IAnalyzerDescriptor)unused.Tag });

			Assert.Equal("FUnused", Assert.Single(Enumerable.Range(0, factory.Audits.Count).Select(i => factory.Audits[i].GetColumn(3))));
		}

		[Fact]
		public void UnusedParameterIsReportedAndTheOneTheBodyPassesOnNot()
		{
			// Draw passes its A and C on to Clear; Clear's B is not read.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw(A: Integer; C: Integer);\r\n    procedure Clear(B: Integer);\r\n")
				.Replace("procedure shape.Draw;\r\nbegin\r\n  Draw;\r\n", "procedure shape.Draw(A: Integer; C: Integer);\r\nbegin\r\n  Clear(A + C);\r\n")
				.Replace("end.", "procedure shape.Clear(B: Integer);\r\nbegin\r\n  Draw(0, 1);\r\nend;\r\n\r\nend."));
			// The row names the parameter in its text, and the member it belongs to as its resource.
			Assert.Equal("Parameter B is never used|Clear", Assert.Single(AuditRows(project, "ULVFP", 1, 3)));
		}

		[Fact]
		public void NumberLiteralIsReportedAsANumberAndStringsZeroAndOneNot()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FTag: Integer;\r\n    FName: string;\r\n  public\r\n")
				.Replace("  Draw;\r\n", "  FTag := 0;\r\n  FTag := FTag + 1;\r\n  FName := 'plain';\r\n  FTag := FTag * 42;\r\n"));
			Assert.Equal("Numeric literal in code|Draw", Assert.Single(AuditRows(project, "NLC", 1, 3)));
		}

		[Fact]
		public void FieldsDeclaredTogetherAreReportedEach()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FLow, FHigh: Integer;\r\n    FTag: Integer;\r\n  public\r\n"));
			Assert.Equal(new[] { "FHigh", "FLow" }, AuditRows(project, "MVDOS", 3).OrderBy(r => r));
		}

		[Fact]
		public void HeadersOpeningTheirBodiesAreOneStatementAndTwoOnALineAreReported()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("begin\r\n  Draw;\r\n", "var\r\n  I: Integer;\r\nbegin\r\n  if I > 0 then begin\r\n    for I := 0 to 3 do begin\r\n      Draw;\r\n    end;\r\n  end;\r\n  Draw; Draw;\r\n"));
			// Only line 22's two calls; the if and the for header (its parts, its body's begin) are one statement each.
			Assert.Equal("More than one statement on the line|22", Assert.Single(AuditRows(project, "MSOL", 1, 5)));
		}

		[Fact]
		public void DoubleFieldComparedForEqualityIsReported()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FRate: Double;\r\n  public\r\n    function IsStandard: Boolean;\r\n")
				.Replace("end.", "function shape.IsStandard: Boolean;\r\nbegin\r\n  Result := FRate = 2.5;\r\nend;\r\n\r\nend."));
			Assert.Equal("Floating-point values compared for equality|IsStandard", Assert.Single(AuditRows(project, "CFPV", 1, 3)));
		}

		[Fact]
		public void IgnoredFunctionResultIsReportedOnTheFunction()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw;\r\n    function Read: Integer;\r\n")
				.Replace("  Draw;\r\n", "  Read;\r\n  Read();\r\n")
				.Replace("end.", "function shape.Read: Integer;\r\nbegin\r\n  Result := 1;\r\nend;\r\n\r\nend."));
			Assert.Equal("Return value of method Read is ignored|Read", Assert.Single(AuditRows(project, "RVNC", 1, 3)));
		}

		[Fact]
		public void LoopThatNeverRunsIsReportedInAFunctionAddingToResult()
		{
			// The function's Result and its addition go through the data-flow graph the rule reads.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw;\r\n    function Count: Integer;\r\n")
				.Replace("end.", "function shape.Count: Integer;\r\nbegin\r\n  Result := 0;\r\n  while False do\r\n    Result := Result + 1;\r\nend;\r\n\r\nend."));
			Assert.Equal("Loop body is never executed|Count", Assert.Single(AuditRows(project, "LBNE", 1, 3)));
		}

		[Fact]
		public void ReadsOfParametersFieldsAndLocalsAreNoUnusedValues()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FA, FB: Integer;\r\n  public\r\n    procedure Run(P: Integer);\r\n")
				.Replace("end.", "procedure shape.Run(P: Integer);\r\nvar\r\n  X: Integer;\r\nbegin\r\n  X := P;\r\n  FB := X + FA;\r\n  if FB > 7 then\r\n    Draw;\r\nend;\r\n\r\nend."));
			Assert.Empty(AuditRows(project, "EVNU", 1, 5));
		}

		[Fact]
		public void ValuesOfLocalsThatAreNeverReadAreReported()
		{
			// Sum's X and Y are never read; Over's first X is overwritten before X is read.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw;\r\n    procedure Sum(A, B: Integer);\r\n    procedure Over(A: Integer);\r\n")
				.Replace("end.", "procedure shape.Sum(A, B: Integer);\r\nvar\r\n  X, Y: Integer;\r\nbegin\r\n  X := A + B;\r\n  Y := 7;\r\nend;\r\n\r\nprocedure shape.Over(A: Integer);\r\nvar\r\n  X: Integer;\r\nbegin\r\n  X := A * 3;\r\n  X := A;\r\n  if X > 0 then\r\n    Draw;\r\nend;\r\n\r\nend."));
			Assert.Equal(new[] { "Over|32", "Sum|24", "Sum|25" }, AuditRows(project, "EVNU", 3, 5).OrderBy(r => r));
		}

		[Fact]
		public void AssignmentToAValueParameterIsReportedAndToVarOutParametersLocalsAndFieldsNot()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FTag: Integer;\r\n  public\r\n    procedure Run(A: Integer; var V: Integer; out O: Integer);\r\n")
				.Replace("end.", "procedure shape.Run(A: Integer; var V: Integer; out O: Integer);\r\nvar\r\n  L: Integer;\r\nbegin\r\n  L := A;\r\n  FTag := L;\r\n  V := L;\r\n  O := V;\r\n  A := 0;\r\nend;\r\n\r\nend."));
			Assert.Equal("Assignment to parameter A|Run", Assert.Single(AuditRows(project, "AFP", 1, 3)));
		}

		[Fact]
		public void CaseWithoutElseOverAnIntegerIsReportedWithItsSelector()
		{
			string pick = "(AKind: Integer);\r\nbegin\r\n  case AKind of\r\n    1: Draw;\r\n    2: Draw;\r\n";
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw;\r\n    procedure Pick(AKind: Integer);\r\n    procedure Sure(AKind: Integer);\r\n")
				.Replace("end.", "procedure shape.Pick" + pick + "  end;\r\nend;\r\n\r\nprocedure shape.Sure" + pick + "  else\r\n    Draw;\r\n  end;\r\nend;\r\n\r\nend."));
			Assert.Equal("Selector parameter AKind can take values outside the cases 1 to 2|Pick", Assert.Single(AuditRows(project, "MMCSS", 1, 3)));
		}

		[Fact]
		public void FieldAfterTheMethodsIsReportedWithItsNameInTheText()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  end;\r\n\r\nimpl", "  private\r\n    FLate: Integer;\r\n  end;\r\n\r\nimpl"));
			// The text is written from the declaration the rule passes, not the rule's summary.
			Assert.Equal("field FLate breaks the declaration order: fields, constructors, methods, each by access|FLate", Assert.Single(AuditRows(project, "ODCM", 1, 3)));
		}

		[Fact]
		public void ClassInterfaceWeightCountsThePublicMembersOfADelphiClass()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1.Replace("  public\r\n", "  private\r\n    FCount: Integer;\r\n  public\r\n    procedure Clear;\r\n"));
			IStaticAnalyzer engine = Engine(false);
			AuditItem root = Root(engine, "Metric");
			FactoryMetricModel factory = new FactoryMetricModel(root, true);
			MetricRunModel run = new MetricRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);

			Assert.True(run.init());
			run.Start(new[] { Analyzer(root, "CIW") });
			MetricViewTable view = new MetricViewTable(run);
			view.OnExpandFilter(true);

			// Draw and Clear are public, FCount is not.
			Assert.Contains("Unit1.shape=2", Rows(view));
		}

		// The value of one metric in a row of the metrics view, over the class shape of the unit.
		private static string Value(string unitText, string metric, string row)
		{
			SciProject project = DelphiSource.Open(unitText);
			IStaticAnalyzer engine = Engine(false);
			AuditItem root = Root(engine, "Metric");
			FactoryMetricModel factory = new FactoryMetricModel(root, true);
			MetricRunModel run = new MetricRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);
			Assert.True(run.init());
			run.Start(new[] { Analyzer(root, metric) });
			MetricViewTable view = new MetricViewTable(run);
			view.OnExpandFilter(true);
			return Rows(view).Single(r => r.StartsWith(row + "=")).Substring(row.Length + 1);
		}

		private static int MethodLines(string unitText)
		{
			return int.Parse(Value(unitText, "LOC", "Unit1.shape.Draw"));
		}

		[Fact]
		public void LinesOfCodeOfAMethodCountItsImplementation()
		{
			// Two more lines in the implementation section's body of Draw give two more lines of code.
			Assert.Equal(MethodLines(DelphiSource.Unit1) + 2, MethodLines(DelphiSource.Unit1.Replace("  Draw;\r\n", "  Draw;\r\n  Draw;\r\n  Draw;\r\n")));
		}

		[Fact]
		public void LinesOfCodeOfAClassCountItsConstructorsBody()
		{
			string unit = DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    constructor Create;\r\n    procedure Draw;\r\n")
				.Replace("end.", "constructor shape.Create;\r\nbegin\r\nend;\r\n\r\nend.");
			string longer = unit.Replace("constructor shape.Create;\r\nbegin\r\n", "constructor shape.Create;\r\nbegin\r\n  Draw;\r\n  Draw;\r\n");

			Assert.Equal(int.Parse(Value(unit, "LOC", "Unit1.shape")) + 2, int.Parse(Value(longer, "LOC", "Unit1.shape")));
		}

		[Fact]
		public void CyclomaticComplexityOfAMethodWithABitwiseAndCountsItsBranch()
		{
			// An and of integers is a bitwise and, no branch of its own.
			string unit = DelphiSource.Unit1.Replace("    procedure Draw;\r\n", "    procedure Draw(A: Integer; B: Integer);\r\n")
				.Replace("procedure shape.Draw;\r\nbegin\r\n  Draw;\r\n", "procedure shape.Draw(A: Integer; B: Integer);\r\nbegin\r\n  if (A and B) > 0 then\r\n    Draw(A, B);\r\n");

			Assert.Equal("2", Value(unit, "CC", "Unit1.shape.Draw"));
		}

		[Fact]
		public void LinesOfCodeOfAUnitCountItsClassesOnce()
		{
			// The selection the dialog offers for a unit: its globals class and its classes.
			SciProject project = DelphiSource.Open(DelphiSource.Unit1);
			SciClass shape = project.FindClass("Unit1.shape");
			List<object> selection = shape.ContainingNamespace.Classes.Cast<object>().ToList();
			IStaticAnalyzer engine = Engine(false);
			AuditItem root = Root(engine, "Metric");
			FactoryMetricModel factory = new FactoryMetricModel(root, true);
			MetricRunModel run = new MetricRunModel(engine, factory.Listener, root, selection, "", "delphi", null);
			Assert.True(run.init());
			run.Start(new[] { Analyzer(root, "LOC") });
			MetricViewTable view = new MetricViewTable(run);
			view.OnExpandFilter(true);
			string[] rows = Rows(view);

			// The globals class holds no routine: the unit's lines are its class's, not the whole file again.
			Func<string, string> value = name => rows.First(r => r.StartsWith(name + "=")).Substring(name.Length + 1);
			Assert.Equal(value("Unit1.shape"), value("Unit1"));
		}

		[Fact]
		public void RunWithoutAProjectInTheSelectionStopsAtInit()
		{
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root, new List<object> { "not a model element" }, "", "delphi", null);

			Assert.False(run.init());
			run.Start(new[] { Analyzer(root, "NC") });

			Assert.Null(run.Project);
			Assert.Equal(0, factory.Audits.Count);
		}

		[Fact]
		public void AuditFindingsAreListedInTheAuditView()
		{
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			EngineTree tree = new EngineTree();
			tree.Class("sample");
			tree.Class("Sample2");

			tree.Run(engine, factory.Listener, Analyzer(root, "NC"));
			AuditViewTable view = new AuditViewTable(new AuditRunModel(engine, factory.Listener, root, new List<object>(), "", "delphi", null));

			Assert.Equal(1, view.CurrentListView.Count);
			AuditListItem row = view.CurrentListView[0];
			Assert.Equal("NC", row.GetColumn(0));
			Assert.Equal("Error", row.GetColumn(2));
			Assert.Equal("The name of class sample should begin with an upper-case letter", row.GetColumn(1));
		}

		[Fact]
		public void GroupingTheAuditViewBySeverityStillListsTheFindingsUnderItsRoot()
		{
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			EngineTree tree = new EngineTree();
			tree.Class("sample");
			tree.Run(engine, factory.Listener, Analyzer(root, "NC"));
			AuditViewTable view = new AuditViewTable(new AuditRunModel(engine, factory.Listener, root, new List<object>(), "", "delphi", null));

			// The list's context menu: Group By > Severity (the third column).
			var groupBy = (System.Windows.Forms.MenuItem)typeof(AuditViewTable).GetMethod("AddMenuItem_GroupBy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(view, null);
			groupBy.MenuItems[2].PerformClick();

			Assert.True(view.isGroupped());
			Assert.Equal(1, view.CurrentListView.Count);
			Assert.Equal("NC", view.CurrentListView[0].GetColumn(0));
		}

		[Fact]
		public void AuditResultsAreExportedAsXmlAndAsHtmlThroughTheShippedStylesheet()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1);
			IStaticAnalyzer engine = Engine(true);
			AuditItem root = Root(engine, "Audit");
			FactoryAuditModel factory = new FactoryAuditModel(root, true);
			AuditItem naming = Find(root, "NC");
			naming.Enabled = true;
			AuditRunModel run = new AuditRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);
			Assert.True(run.init());
			run.Start(new[] { (IAnalyzerDescriptor)naming.Tag });
			AuditViewTable view = new AuditViewTable(run);
			// A folder that does not exist yet: the dialog makes it.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "QA");
			view.SaveDirectory = Path.Combine(folder, "report.xml");

			try
			{
				using (SaveList dialog = new SaveList(view))
				{
					Assert.True(dialog.SaveSetToFile(Path.Combine(folder, "report.xml")));
					((System.Windows.Forms.ComboBox)dialog.Controls.Find("formatBox", true)[0]).SelectedIndex = SaveList.FORMAT_HTML;
					Assert.True(dialog.SaveSetToFile(Path.Combine(folder, "report.html")));
				}

				Assert.Contains("audit-id=\"NC\"", File.ReadAllText(Path.Combine(folder, "report.xml")));
				// simple_report.xsl from the QA home's transform folder: one table row per finding.
				string html = File.ReadAllText(Path.Combine(folder, "report.html"));
				Assert.Contains("<td>NC</td><td>Error</td><td>The name of class shape should begin with an upper-case letter</td><td>shape</td>", html);
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(folder), true);
			}
		}

		// A metrics run over one class with two methods, shown in the metrics view.
		private static MetricViewTable MetricView(out IStaticAnalyzer engine)
		{
			engine = Engine(false);
			AuditItem root = Root(engine, "Metric");
			FactoryMetricModel factory = new FactoryMetricModel(root, true);
			EngineTree tree = new EngineTree();
			tree.Class("Shape", "Draw", "Clear");
			tree.Run(engine, factory.Listener, Analyzer(root, "NOM"), Analyzer(root, "CC"));
			return new MetricViewTable(new MetricRunModel(engine, factory.Listener, root, new List<object>(), "", "delphi", null));
		}

		private static string[] Rows(MetricViewTable view)
		{
			return view.CurrentListView.Cast<MetricTreeItem>().Select(r => r.Text + "=" + string.Join(",", r.getListViewItem().SubItems.Cast<System.Windows.Forms.ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))).ToArray();
		}

		[Fact]
		public void MetricResultsAreShownPerElementWithAColumnPerMetric()
		{
			IStaticAnalyzer engine;
			MetricViewTable view = MetricView(out engine);

			// The selected node (the project) and its children; NOM and CC measure classes and methods,
			// and the unit and project rows sum their members' results.
			Assert.Equal(new[] { "Project=2,2", "Sample=2,2" }, Rows(view));
			view.OnExpandFilter(true);
			// With all descendants shown, one column per metric (sorted by id: CC, NOM).
			Assert.Equal(new[] { "Project=2,2", "Sample=2,2", "Shape.Clear=1,", "Shape.Draw=1,", "Shape=2,2" }, Rows(view).OrderBy(r => r, StringComparer.Ordinal));
			view.OnSetFilter("Method", false);
			Assert.Equal(new[] { "Project=2,2", "Sample=2,2", "Shape=2,2" }, Rows(view).OrderBy(r => r, StringComparer.Ordinal));
		}

		[Fact]
		public void BarChartOfAMetricColumnIsSavedAndOpenedAsAChartDocument()
		{
			IStaticAnalyzer engine;
			MetricViewTable view = MetricView(out engine);
			view.OnExpandFilter(true);
			// The saver makes the folder of a new file.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "CC.mtsbar");

			// Saved as a kept file: mono has no temporary file attribute.
			Assert.True(new BarChartSaver(view.ColumnResults(0, view.CurrentListView.Cast<MetricTreeItem>().Single(r => r.Text == "Shape.Draw"))).CreateDocument(file, false));
			BarChartDocument chart = (BarChartDocument)new QADocumentManager().getDocument(file);
			chart.Open();
			BarGraphEx graph = (BarGraphEx)chart.GetControl();
			Assert.NotNull(graph);

			// Clicked on a method's cell: the bars are the column's results of the methods, not of the
			// project, unit and class rows above them.
			Assert.Equal(new[] { "Shape.Clear", "Shape.Draw" }, Enumerable.Range(0, graph.Model.NumPoints).Select(i => graph.Model.getPointLabel(i)).OrderBy(l => l));
			Assert.Equal(new[] { 1.0, 1.0 }, Enumerable.Range(0, graph.Model.NumPoints).Select(i => graph.Model.getValue(i)));
			using (Bitmap image = new Bitmap(300, 260))
			using (Graphics g = Graphics.FromImage(image))
			{
				graph.Size = image.Size;
				graph.update(g);
				// Each bar is named under the axis (at 180), its label turned to run downwards from the bar's left edge.
				Func<int, bool> named = x0 => Enumerable.Range(x0, 20).Any(x => Enumerable.Range(182, 78).Any(y => image.GetPixel(x, y).GetBrightness() < 0.5f));
				Assert.True(named(42) && named(162));
			}
			chart.Close(false);
			Directory.Delete(Path.GetDirectoryName(file), true);
		}

		[Fact]
		public void KiviatChartOfARowHasAnAxisPerMetric()
		{
			IStaticAnalyzer engine;
			MetricViewTable view = MetricView(out engine);
			view.OnExpandFilter(true);
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Shape.mtskiviat");

			// The shipped metrics' upper limits let each of the class's metrics become an axis.
			Assert.True(new KiviatChartSaver(view.CurrentListView.Cast<MetricTreeItem>().Single(r => r.Text == "Shape")).CreateDocument(file, false));
			KiviatChartDocument chart = (KiviatChartDocument)new QADocumentManager().getDocument(file);
			chart.Open();

			Assert.Equal(2, ((KiviatChart)chart.GetControl()).Model.NumPoints);
			chart.Close(false);
			Directory.Delete(Path.GetDirectoryName(file), true);
		}

		[Fact]
		public void OnlyChartFilesAreOpenedAsQADocuments()
		{
			Assert.Null(new QADocumentManager().getDocument("QA\\report.xml"));
		}

		[Fact]
		public void TableEditorWritesItsNamedRowsBackToTheListParameter()
		{
			AuditParameter list = new AuditParameter();
			list.Type = AuditParameterType.List;
			AuditParameter first = new AuditParameter();
			first.Name = "Get";
			first.Value = "";
			list.Add(first);
			TableEditorUI table = new TableEditorUI(list);

			table.Rows[0][1] = "Read";
			table.Rows.Add("Set", "Write");
			table.Rows.Add("", "dropped");
			table.UpdateParameter();

			Assert.Equal(new[] { "Get=Read", "Set=Write" }, Enumerable.Range(0, list.Count).Select(i => list[i].Name + "=" + list[i].Value));
		}

		[Fact]
		public void RestartDialogOffersTheMetricsOfTheRun()
		{
			IStaticAnalyzer engine;
			MetricViewTable view = MetricView(out engine);

			using (AuditsDialog dialog = new AuditsDialog(view, null, false))
			{
				Assert.Equal("Metrics", dialog.Text);
				// No metric is chosen (none is licensed here), so Start stays off.
				Assert.False(dialog.Controls.Find("btn_Start", true)[0].Enabled);
				Assert.Null(dialog.Runner);
			}
		}
	}
}
