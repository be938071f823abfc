/*
 * Describes one detected violation: the analyzed declaration, the strategy's analyzer, and the
 * metric descriptors and results relevant to it. The constructor reorders the supplied descriptors
 * and results into the order of the strategy's metric ids. toString relies on the two arrays
 * lining up index for index. toString renders the violation either as an XML testresult block or
 * as a one-line message from the resource bundle. ProblemValues exposes the metric name, id,
 * filter and range of the stored measure-table row.
 */
using System;
using System.Text;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptObject = com.elrevia.sapient.apt.AptObject;
using AptPosition = com.elrevia.sapient.apt.AptPosition;
using AptModel = com.elrevia.sapient.apt.AptModel;
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using DetectPlugin = com.elrevia.sapient.internals.plugin.detect.DetectPlugin;
using IAnalyzerDescriptor = com.elrevia.sapient.core.IAnalyzerDescriptor;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using Util = com.elrevia.sapient.util.Util;

namespace com.elrevia.sapient.internals.plugin.detect
{
	public class ProblemInfo
	{
		public virtual System.Object[] ProblemValues
		{
			get
			{
				// Takes the name of the descriptor whose Id matches the row's metric id; the last
				// match wins, and the name stays null if none matches.
				System.String metricName = null;
				for (int i = 0; i < metrics.Length; i++)
				{
					if (rval.metricId.Equals(metrics[i].Id))
					{
						metricName = metrics[i].Name;
					}
				}
				// TopValues and BottomValues filters carry a percent unit as the fifth value; any
				// other filter gets an empty unit.
				System.String valuesUnit = "TopValues".Equals(rval.filter) || "BottomValues".Equals(rval.filter)?"%":"";
				return new System.Object[]{metricName, rval.metricId, rval.filter, rval.rangeValue, valuesUnit};
			}
			
		}
		public virtual IAnalyzerDescriptor Analyzer
		{
			get
			{
				return strategy.Analyzer;
			}
			
		}
		public virtual AptDeclaration Element
		{
			get
			{
				return element;
			}
			
		}
		public virtual IMetricResult[] Results
		{
			get
			{
				return results;
			}
			
		}
		
		private Compiler strategy;
		private AptDeclaration element;
		private IAnalyzerDescriptor[] metrics;
		private IMetricResult[] results;
		private MeasureTable.RowValue rval;
		
		internal ProblemInfo(AptDeclaration element, IAnalyzerDescriptor[] metrics, IMetricResult[] results, Compiler strategy, MeasureTable.RowValue rval)
		{
			this.element = element;
			this.strategy = strategy;
			this.rval = rval;
			// Example: with strategy metrics {A, B} and supplied descriptors {B, C, A}, the arrays
			// become {A, B}, with the results moved alongside; an id absent from the supplied
			// descriptors leaves a null slot.
			System.String[] mtrIds = strategy.Metrics;
			this.metrics = new IAnalyzerDescriptor[mtrIds.Length];
			this.results = new IMetricResult[mtrIds.Length];
			for (int i = 0; i < mtrIds.Length; i++)
			{
				System.String mtrId = mtrIds[i];
				for (int j = 0; j < metrics.Length; j++)
				{
					if (mtrId.Equals(metrics[j].Id))
					{
						this.metrics[i] = metrics[j];
						this.results[i] = results[j];
					}
				}
			}
		}
		
		/// <param name="isXML">whether to print the message to XML format, used in batch</param>
		/// <returns> the generated message of the current violation, in plain text format or XML format</returns>
		public System.String toString(System.Boolean isXML)
		{
			System.Text.StringBuilder result;
			AptObject subject;
			int i;
			if (isXML)
			{
				// <testresult>
				//   <property name="id" value="MethodRedefineParameter"/>
				//   <property name="message" value="Name: Method redefining param's name (_pkgMetricDesc=2)"/>
				//   <property name="package" value="aptdev.foo"/>
				//   <property name="url" file="ConditionAlwaysTrue.java" line="13" col="17"/>
				// </testresult>

                subject = null;
				result = new System.Text.StringBuilder("<testresult>\n");
				result.Append("\t<property name=\"id\" value=\"").Append(Util.escapeXml(strategy.Analyzer.Id)).Append("\" />\n");
				result.Append("\t<property name=\"message\" value=\"").Append(Util.escapeXml(strategy.Analyzer.Name)).Append(" (");
				// The first metric's result supplies the subject whose package and position fill
				// the later properties, so XML output needs at least one metric.
				for (i = 0; i < metrics.Length; i++)
				{
					if (i > 0)
					{
						result.Append(", ");
					}
					else
					{
						subject = results[i].Survey.Subject;
					}
					result.Append("").Append(Util.escapeXml(metrics[i].Id));
					result.Append("=").Append(results[i].getValue());
				}
				result.Append(")\" />\n\t<property name=\"package\" value=\"");
				result.Append(Util.escapeXml(subject.getPackage().QualifiedName));
				AptPosition aptPos = subject.Position;
				System.String fileName = "";
				int lineNo = 0;
				int columnNo = 0;
				// Without a position, the url property falls back to an empty file name with line
				// and column 0.
				if (aptPos != null)
				{
					fileName = aptPos.FilePath;
					lineNo = aptPos.StartLine;
					columnNo = aptPos.StartColumn;
				}
				result.Append("\" />\n\t<property name=\"url\" file=\"").Append(Util.escapeXml(fileName));
				result.Append("\" line=\"").Append(lineNo);
				result.Append("\" col=\"").Append(columnNo).Append("\" />\n");
				result.Append("</testresult>");
			}
			else
			{
				// The heading comes from the resource bundle under the analyzer id plus .name, so
				// each analyzer needs such an entry. The metrics follow, as in Name (A = 3, B =
				// 5), and the closing parenthesis is written after the last one.
				result = new System.Text.StringBuilder(DetectPlugin.ResourceBundle.getString(strategy.Analyzer.Id + ".name"));
				result.Append(" (");
				for (i = 0; i < metrics.Length; i++)
				{
					result.Append(metrics[i].Id).Append(" = ");
					result.Append(results[i].getValue());
					if (i < metrics.Length - 1)
					{
						result.Append(", ");
					}
					else
					{
						result.Append(")");
					}
				}
			}
			return result.ToString();
		}
	}
}
