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
		private int valua;
		
		internal MetricExpr(int kind, System.String metric, int valua)
		{
			this.kind = kind;
			this.metric = metric;
			this.valua = valua;
		}
		
		public override void  eval(Context context)
		{
			// BOX_PLOTS has no case here, so eval marks nothing for it, and neither does any other
			// unmatched kind.
			switch (kind)
			{
				
				case HIGHER_THAN: 
					context.Table.markHigherThan(metric, valua); 
					break;
				
				
				case LOWER_THAN: 
					context.Table.markLowerThan(metric, valua); 
					break;
				
				
				case TOP_VALUES: 
					context.Table.markTopValues(metric, valua); 
					break;
				
				
				case BOTTOM_VALUES: 
					context.Table.markBottomValues(metric, valua); 
					break;
				
			}
		}
		
		/// <summary>
		/// Only the metric name is added; the limit value is not part of the metric set.
		/// </summary>
		public override void  getMetrics(Hashset metrics)
		{
			metrics.Add(metric);
		}
		
		public override void print(StreamWriter writer)
		{
			// kind and valua print as raw integers, for example "HIGHER_THAN 10" shows as "0 10".
			writer.WriteLine("#" + Id + "(MetricExpr): " + metric + " " + kind + " " + valua);
		}
	}
}
