/*
 * Represents one metric condition in a detection expression. eval passes the metric name and
 * integer limit to the context's table and picks the table's marking call from the kind code.
 */
using System;
using System.IO;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.internals.plugin.detect
{
	
	class MetricExpr:Expr
	{
		public const int HIGHER_THAN = 0;
		public const int LOWER_THAN = 1;
		public const int TOP_VALUES = 2;
		public const int BOTTOM_VALUES = 3;
		public const int BOX_PLOTS = 4;
		
		private System.String metric;
		private int limit;
		
		/// <summary>
		/// kind should be one of the constants above; it is stored in the inherited kind field that
		/// eval switches on.
		/// </summary>
		internal MetricExpr(int kind, System.String metric, int limit)
		{
			this.kind = kind;
			this.metric = metric;
			this.limit = limit;
		}
		
		public override void  eval(Context context)
		{
			switch (kind)
			{
				
				case HIGHER_THAN: 
					context.Table.markHigherThan(metric, limit); 
					break;
				
				
				case LOWER_THAN: 
					context.Table.markLowerThan(metric, limit); 
					break;
				
				
				case TOP_VALUES: 
					context.Table.markTopValues(metric, limit); 
					break;
				
				
				case BOTTOM_VALUES: 
					context.Table.markBottomValues(metric, limit); 
					break;
				
			}
		}
		
		/// <summary>
		/// Adds this condition's metric name to the set the caller collects over the whole
		/// expression.
		/// </summary>
		public override void  getMetrics(Hashset metrics)
		{
			metrics.Add(metric);
		}
		
		public override void print(StreamWriter writer)
		{
			// kind and limit print as raw integers, for example "HIGHER_THAN 10" shows as "0 10".
			writer.WriteLine("#" + Id + "(MetricExpr): " + metric + " " + kind + " " + limit);
		}
	}
}
