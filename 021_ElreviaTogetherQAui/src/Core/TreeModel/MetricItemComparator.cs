/*
 * Orders ListView rows of the metric table for column sorting. Each row carries its MetricTreeItem
 * in Tag. Column 0 compares the subjects' qualified names, and column n compares the result of
 * metric slot n-1, breaking ties by qualified name. Every non-zero outcome is returned as
 * direction or -direction, so 1 sorts ascending and -1 descending.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;

namespace Elrevia.Together.QAui.Core.TreeModel
{
	internal class MetricItemComparator : IComparer
	{
		internal MetricItemComparator(int col,int direction)
		{
			this.col = col;
			this.direction = direction;
		}
		public int Compare(Object x, Object y)
		{
			try
			{
				ListViewItem item1 = x as ListViewItem;
				ListViewItem item2 = y as ListViewItem;
				if ( item1 != null && item2 != null )
				{
					MetricTreeItem mr1 = item1.Tag as MetricTreeItem;

					MetricTreeItem mr2 = item2.Tag as MetricTreeItem;
					// Rows whose Tag is not a MetricTreeItem, like non-ListViewItem arguments
					// further down, are ordered by comparing hash codes, still scaled by
					// direction.
					if ( mr1 == null || mr2 == null )
					{
						if ( x.GetHashCode() > y.GetHashCode() )
							return this.direction;
						else if ( x.GetHashCode() < y.GetHashCode() )
							return -this.direction;
						else 
							return 0;
					}

					IComparable ic1 = null;
					IComparable ic2 = null;

					if ( this.col == 0 )
					{
						ic1 = mr1.SubjectFQN;
						ic2 = mr2.SubjectFQN;
					}
					else
					{
						com.elrevia.sapient.core.metric.IMetricResult res1;
						com.elrevia.sapient.core.metric.IMetricResult res2;
						res1 = mr1.getMetricResult(this.col-1);
						if ( res1 != null )
						{
							ic1 = res1.getValue();
						}
						else
						{
							// A missing result counts as -2, so with direction 1 a row lacking
							// this metric sorts before rows whose value is 0 or more.
							ic1 = (IComparable)(-2);							
						}
						res2 = mr2.getMetricResult(this.col-1);
						if ( res2 != null )
						{
							ic2 = res2.getValue();
						}
						else
						{
							ic2 = (IComparable)(-2);							
						}
					}
					if ( ic1 != null && ic2 != null )
					{
						int result = ic1.CompareTo(ic2);
						if ( result>0 )
						{
							return this.direction;
						}
						else if ( result<0 )
						{
							return -this.direction;
						}
						else if ( col>0 ) // if equal when compare on metric, then compare by fqn
						{
							ic1 = mr1.SubjectFQN;
							ic2 = mr2.SubjectFQN;
							if ( ic1 != null && ic2 != null )
							{
								result = ic1.CompareTo(ic2);
								if ( result>0 )
								{
									return this.direction;
								}
								else if ( result<0 )
								{
									return -this.direction;
								}
							}
						}
					}
				}
				else
				{
					if ( x.GetHashCode() > y.GetHashCode() )
						return this.direction;
					else if ( x.GetHashCode() < y.GetHashCode() )
						return -this.direction;
					else 
						return 0;
				}
			}
			catch( Exception e )
			{
				// Any exception raised while comparing is swallowed, and the pair is then treated
				// as equal.
				if ( Tracer.Debug && Tracer.MIN_LEVEL>=Tracer.DEBUG )
				{
					Tracer.Trace(Tracer.DEBUG,e);
				}
			}
			return 0;
		}
		private int col = 0;
		private int direction = 0;
	}
}
