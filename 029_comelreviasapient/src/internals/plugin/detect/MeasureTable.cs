/*
 * Holds one metric plugin's results for a single kind of element (package, class or method), with
 * declarations as rows and metrics as columns, and evaluates filters over them using a stack on
 * each row. Columns are registered with addMetric, and runMetrics measures the project and fills
 * the rows. The mark methods then push one selected or unselected RowValue onto every row, while
 * union, intersect and subtract pop two and push one, so operands must be marked left first, then
 * right. getProblems pops each row's final value and turns the selected rows into ProblemInfo.
 */
using System;
using System.Collections;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.internals.plugin.detect
{
	/// <summary>  Represents measure results in a matrix with methods, classes or packages as rows and metrics as  columns 
	/// </summary>
	public class MeasureTable
	{
		/// <summary>
		/// Filter names stored in RowValue.filter; DetectTemplateFormatter rebuilds the filter text
		/// from them.
		/// </summary>
		public const System.String filterHigherThan = "HigherThan";
		public const System.String filterLowerThan = "LowerThan";
		public const System.String filterTopValues = "TopValues";
		public const System.String filterBottomValues = "BottomValues";

		/* For Future Development              */
		public const System.String filterBoxPlots = "BoxPlots";

		/// <summary>
		/// One declaration with one measured value per column and a stack of filter outcomes; the
		/// stack moves with the row when the table is sorted.
		/// </summary>
		private class RowInfo
		{
			internal AptDeclaration Element
			{
				get
				{
					return element;
				}
			}
			
			private AptDeclaration element;
			private System.Collections.ArrayList stack;
			internal IMetricResult[] measures;

			internal RowInfo(AptDeclaration element, int numMeasures)
			{
				this.element = element;
				this.stack = new System.Collections.ArrayList();
				this.measures = new IMetricResult[numMeasures];
			}
			
			internal void  push(RowValue rval)
			{
				stack.Add(rval);
			}
			
			internal RowValue pop()
			{
			    return (RowValue)com.elrevia.sapient.util.SupportClass.StackSupport.Pop(stack);
			}
			
			internal bool empty()
			{
				return (0 == stack.Count);
			}
		}
		
		/// <summary>
		/// The outcome of one filter for one row: whether it was selected, plus the metric,
		/// threshold and filter name used when the message is formatted.
		/// </summary>
		internal class RowValue
		{
			internal System.String metricId;
			internal int rangeValue;
			internal System.String filter;
			internal bool selected;

			internal RowValue(bool selected, System.String metricId, int rangeValue, System.String filter)
			{
				this.selected = selected;
				this.metricId = metricId;
				this.rangeValue = rangeValue;
				this.filter = filter;
			}
		}
		
		/// <summary>
		/// Stays null until runMetrics has measured at least one metric.
		/// </summary>
		private RowInfo[] table;
		private IAnalyzerDescriptor[] columns;
		private IMetricPlugin plugin;
		private System.Collections.ArrayList metrics;
		private System.Collections.ArrayList analyzers;

		private int kind;

		internal MeasureTable(IMetricPlugin plugin, int kind)
		{
			this.plugin = plugin; 
			this.metrics = new System.Collections.ArrayList();
			this.analyzers = new System.Collections.ArrayList();
			
			this.kind = kind;
		}
		
		internal void addMetric(IMetric metric, IAnalyzerDescriptor desc)
		{
			metrics.Add(metric);
			analyzers.Add(desc);
		}
		
		internal void runMetrics(IProject project, JobControl jobControl)
		{
			// With no columns only the job progress is advanced; table stays null, and getProblems
			// then returns no problems.
			if (this.metrics.Count < 1)
			{
				if(jobControl != null) jobControl.update(1.0);
				return ;
			}
			
			IMetric[] metrics = (IMetric[]) this.metrics.ToArray(typeof(IMetric));
			columns = (IAnalyzerDescriptor[]) this.analyzers.ToArray(typeof (IAnalyzerDescriptor));

			for (int i = 0; i < metrics.Length; ++i)
			{
				// Each metric's "kind" parameter is set to this table's kind before measuring.
				IEnumParameter param = (IEnumParameter) metrics[i].getDescriptor().ParameterRegistry.getParameter("kind", IParameter_Fields.ENUM);
				if (param != null)
					param.setValue(kind);
			}

			// A single survey covers all metrics of the table.
			IMetricSurvey survey = plugin.measure(project, metrics, jobControl);

			for (int m = 0; m < metrics.Length; ++m)
			{
				IMetricResult[] results = gatherResults(survey, metrics[m]);
				// Rows are created from the first metric's results and later metrics fill the same
				// row index, so every metric must produce its results in the same element order
				// and count.
				if (m == 0) this.table = new RowInfo[results.Length];
				for (int r = 0; r < results.Length; ++r)
				{
					IMetricResult result = results[r];
					if (m == 0) 
						this.table[r] = new RowInfo(result.Survey.Subject, columns.Length);
					this.table[r].measures[m] = result;
				}
			}
		}

		private IMetricResult[] gatherResults(IMetricSurvey survey, IMetric metric)
		{
			System.Collections.ArrayList ret = new System.Collections.ArrayList();
			gatherResults(survey, metric, ret);

			return (IMetricResult[]) ret.ToArray(typeof(IMetricResult));
		}

		/// <summary>
		/// Walks the survey tree depth-first and keeps results of this metric (matched by
		/// reference) from subjects that fit the table kind: classes, inner and anonymous classes
		/// for CLASS, methods and constructors for METHOD, and compilation units for PACKAGE.
		/// Children are visited even when their parent is skipped.
		/// </summary>
		private void gatherResults(IMetricSurvey survey, IMetric metric, System.Collections.ArrayList ret)	
		{
			IMetricResult[] results = survey.Results;
			bool measureIt = false;
			switch (survey.Subject.Kind)
			{
				
				case AptTypeKinds.INNER_CLASS: 
				case AptTypeKinds.ANONYMOUS_CLASS: 
				case AptTypeKinds.CLASS: 
					measureIt = (kind == com.elrevia.sapient.core.metric.IMetric_Fields.CLASS);
					break;
				
				case AptTypeKinds.METHOD: 
				case AptTypeKinds.CONSTRUCTOR: 
					measureIt = (kind == com.elrevia.sapient.core.metric.IMetric_Fields.METHOD);
					break;
				
				case AptTypeKinds.COMPILATION_UNIT: 
					measureIt = (kind == com.elrevia.sapient.core.metric.IMetric_Fields.PACKAGE);
					break;

			    default:
			        break;
			}

			if (measureIt)
			{
				for (int i = 0; i < results.Length; ++i)
					if (results[i].Metric == metric)
						ret.Add(results[i]);
			}
			
			IMetricSurvey[] children = survey.Children;
			for (int i = 0; i < children.Length; ++i)
				gatherResults(children[i], metric, ret);
		}

		private class MetricResultComparator : IComparer
		{
			private int col;
			public MetricResultComparator(int col)
			{
				this.col = col;
			}
		    /// <summary>
		    /// Sorts rows by descending value in column col, so the largest values come first.
		    /// </summary>
		    public int Compare(System.Object o1, System.Object o2)
			{
				int m1 = ((RowInfo) o1).measures[col].getValue();
				int m2 = ((RowInfo) o2).measures[col].getValue();
				if (m1 < m2)
					return (1);
				if (m1 > m2)
					return(-1);
				return (0);
			}
		}
		
		private void  sortTable(int col)
		{
			System.Array.Sort(table, new MetricResultComparator(col));
		}

		/// <summary>  Marks the table for the out-standing tree nodes in the given metric and filter values with how much percent elements of the result </summary>
		/// <param name="">metric identifier
		/// </param>
		/// <param name="">top n percent of the result
		/// </param>
		public void  markTopValues(System.String metricId, int percent)
		{
			int col = getMetricColumn(metricId);
			
			sortTable(col);
			// Uses integer division, and the do-while selects at least one row: 25 rows at 10%
			// give n = 2 and select rows 0 and 1, while 5 rows at 10% give n = 0 yet still select
			// row 0.
			int n = (table.Length * percent)/100;
			int i = 0;
			do 
			{
				if (i < table.Length)
					selectElement(i++, true, metricId, percent, filterTopValues);
			}
			while(0 < --n);
		    
			// The remaining rows get an unselected value, so every row receives exactly one new
			// entry.
			while (i < table.Length)
				selectElement(i++, false, metricId, percent, filterTopValues);
		}
		/// <summary>  Marks the table for the worst nodes in the given metric and filter values with how much percent elements of the result </summary>
		/// <param name="">metric identifier
		/// </param>
		/// <param name="">bottom n percent of the result
		/// 
		/// </param>
		public void  markBottomValues(System.String metricId, int percent)
		{
			int col = getMetricColumn(metricId);
			
			sortTable(col);
			
			int n = (table.Length * percent)/100;
			// Uses the same count as markTopValues but takes rows from the end of the descending
			// sort, that is, the lowest values.
			int i = table.Length - 1;
			do 
			{
				if (0 <= i)
					selectElement(i--, true, metricId, percent, filterBottomValues);
			}
			while(0 < --n);

			while (0 <= i)
				selectElement(i--, false, metricId, percent, filterBottomValues);
		}

		/// <summary>  Marks the table for the node metric measures higher than given value, false else. </summary>
		/// <param name="">metric identifier
		/// </param>
		/// <param name="">value to compare with
		/// 
		/// </param>
		public void  markHigherThan(System.String metricId, int limit)
		{
			int col = getMetricColumn(metricId);
			// The comparison is strictly greater, so a value equal to limit is not selected.
			for (int i = 0; i < table.Length; i ++)
				selectElement(i, (table[i].measures[col].getValue() > limit), metricId, limit, filterHigherThan); 
		}
		
		/// <summary>  Marks the table for the node metric measures lowe than given value, false else. </summary>
		/// <param name="">metric identifier
		/// </param>
		/// <param name="">value to compare with
		/// 
		/// </param>
		public void  markLowerThan(System.String metricId, int limit)
		{
			int col = getMetricColumn(metricId);
			// A row is selected only when its value is strictly below limit and above -1, so
			// negative values are never selected.
			for (int i = 0; i < table.Length; i ++)
				selectElement(i, (table[i].measures[col].getValue() < limit) && table[i].measures[col].getValue() > - 1, metricId, limit, filterLowerThan);
		}
		
		/// <summary>  Union operator over table cells </summary>
		public void  union()
		{
			for (int i = 0; i < table.Length; i++)
			{
				// The right operand was pushed last, so it is popped first.
				RowValue right = table[i].pop();
				RowValue left = table[i].pop();
				
				bool rightSelected = right.selected;
				bool leftSelected = left.selected;

				RowValue result = left;

				// The kept value is the right one when it is selected, otherwise the left, so the
				// message names a filter that actually matched; selected is left OR right.
				if (rightSelected)
					result = right;

				result.selected = (leftSelected)?true:rightSelected;

				table[i].push(result);
			}
		}

		/// <summary>  Intersection operator over table cells </summary> 
		public void  intersect()
		{
			for (int i = 0; i < table.Length; i++)
			{
				RowValue right = table[i].pop();
				RowValue left = table[i].pop();
				
				bool rightSelected = right.selected;
				bool leftSelected = left.selected;
								
				RowValue result = left;

				// Keeps the left operand's filter details; the row is selected only when both
				// operands were.
				result.selected = (!leftSelected)?false:rightSelected;

				table[i].push(result);

			}
		}
		
		/// <summary>  subtract operator over table cells </summary>
		public void  subtract()
		{
			for (int i = 0; i < table.Length; i++)
			{
				RowValue right = table[i].pop();
				RowValue left = table[i].pop();
				
				bool rightSelected = right.selected;
				bool leftSelected = left.selected;
				
				RowValue result = left;
				// Selected when the left operand matched and the right one did not.
				result.selected = leftSelected && (!rightSelected);
				
				table[i].push(result);
			}
		}

		/// <summary> Retrieves all problems in the table </summary>
		internal ProblemInfo[] getProblems(Compiler strategy)
		{
			if (this.table == null)
				return new ProblemInfo[0];
			
			System.Collections.ArrayList ret = new System.Collections.ArrayList();
			
			for (int i = 0; i < this.table.Length; ++i)
			{
				RowInfo row = this.table[i];
				// Rows with an empty stack are skipped; otherwise the top value is popped, so each
				// evaluation's result can be read only once.
				if (!(row.empty()))
				{
					RowValue rval = row.pop();
					if (rval.selected)
						ret.Add(new ProblemInfo(row.Element, columns, row.measures, strategy, rval));
				}
			}
			
			return (ProblemInfo[]) ret.ToArray(typeof(ProblemInfo));
		}
		
		private void  selectElement(int row, bool selected, System.String metricId, int rangeValue, System.String filter)
		{
			RowValue rval = new RowValue(selected, metricId, rangeValue, filter);
			this.table[row].push(rval);
		}
		
		private int getMetricColumn(System.String metricId)
		{
			// Returns the first column whose descriptor id equals metricId; before runMetrics,
			// columns is null and any lookup throws MeasureException.
			if (columns != null)
			{
				for (int i = 0; i < columns.Length; i ++)
					if (columns[i].Id.Equals(metricId))
						return i;
			}
			throw new MeasureException(DetectPlugin.ResourceBundle.getString("MeasureTable._not_found_13", metricId));
		}
	}
}
