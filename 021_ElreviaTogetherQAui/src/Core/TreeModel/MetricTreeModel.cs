/*
 * Holds the metric column layout shared by the tree rows. setupHeader replaces all tables, giving
 * each metric id in the list its index as column position and storing the metric at that index. A
 * newly constructed model has no tables, so MetricCount reports 0 until setupHeader runs.
 */
using System;
using System.Collections;
using com.elrevia.sapient.core.metric;

namespace Elrevia.Together.QAui.Core.TreeModel
{
	internal class MetricTreeModel
	{
		internal MetricTreeModel( MetricTreeModel old )
		{
			
		}

		internal void setupHeader(ArrayList list,Hashtable metrics)
		{
			this.m_htMetrics = new Hashtable();
			this.m_htPositions = new Hashtable();
			this.m_arrMetrics = new ArrayList();
			for ( int i = 0 ; i < list.Count ; i ++ )
			{
				String id = list[i] as String;
				IMetric metric = metrics[id] as IMetric;
				this.m_htMetrics[id] = metric;
				this.m_htPositions[id] = i;
				this.m_arrMetrics.Add(metric);
			}
		}

		internal int getMetricPosition(String metricId)
		{
			return (int)this.m_htPositions[metricId];
		}

		internal IMetric getMetric(int i)
		{
			return m_arrMetrics[i] as IMetric;
		}

		internal int MetricCount
		{
			get
			{
				if ( m_arrMetrics == null)
				{
					return 0;
				}
				return m_arrMetrics.Count;
			}
		}

		#region private member function
		private Hashtable m_htMetrics;
		private Hashtable m_htPositions;
		private ArrayList m_arrMetrics;
		#endregion
	}
}
