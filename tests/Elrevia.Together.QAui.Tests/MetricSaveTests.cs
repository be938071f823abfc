using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.QAui.AuditView;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.Together.QAui.Core.TreeModel;
using Elrevia.Together.QAui.MetricView;
using com.elrevia.sapient.core;
using Xunit;

namespace Elrevia.Together.QAui.Tests
{
	public partial class QATests
	{
		[Fact]
		public void MetricResultsAreExportedAsHtmlThroughTheShippedStylesheets()
		{
			SciProject project = DelphiSource.Open(DelphiSource.Unit1);
			IStaticAnalyzer engine = Engine(false);
			AuditItem root = Root(engine, "Metric");
			FactoryMetricModel factory = new FactoryMetricModel(root, true);
			MetricRunModel run = new MetricRunModel(engine, factory.Listener, root,
				new List<object> { project.FindClass("Unit1.shape") }, "shape", "delphi", null);
			Assert.True(run.init());
			run.Start(new[] { Analyzer(root, "NOM") });
			MetricViewTable view = new MetricViewTable(run);
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			// The IDE's project of that name, in the folder the report's files are named from.
			Moq.Mock.Get(IdeCoreAccess.ProjectManager.SupportedGroup).Setup(g => g.GetProject("Project1")).Returns(Moq.Mock.Of<IIdeProject>(p => p.Folder == folder));

			try
			{
				using (SaveMetric dialog = new SaveMetric(view))
				{
					((ComboBox)dialog.Controls.Find("formatBox", true)[0]).SelectedIndex = SaveMetric.FORMAT_HTML;
					Assert.True(dialog.SaveSetToFile(Path.Combine(folder, "simple.html")));
					((CheckBox)dialog.Controls.Find("chk_Description", true)[0]).Checked = true;
					Assert.True(dialog.SaveSetToFile(Path.Combine(folder, "url.html")));
				}

				// metric_simple_report.xsl and metric_url_report.xsl from the QA home's transform folder: a column per
				// metric, a row per element of the view with its values; with descriptions, the id opens its page.
				string simple = File.ReadAllText(Path.Combine(folder, "simple.html"));
				Assert.Contains(">NOM</th></tr><tr><td>&lt;project&gt;</td><td>1</td></tr><tr><td>Unit1</td><td>1</td></tr>", simple);
				string url = File.ReadAllText(Path.Combine(folder, "url.html"));
				Assert.Contains("/metric/docs/delphi/NOM.html\">NOM</a></th></tr><tr><td>&lt;project&gt;</td><td>1</td></tr><tr><td>Unit1</td><td>1</td></tr>", url);
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}
	}
}
