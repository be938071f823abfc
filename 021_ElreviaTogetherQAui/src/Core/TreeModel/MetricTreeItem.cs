/*
 * A tree node for one measured declaration in the metric view, holding one result slot per metric
 * column of the shared MetricTreeModel. AddResult places each result in its slot by metric id
 * through the model's position table. getListViewItem turns the node into a table row: the name
 * first, then each value as text, with cells below the metric's lower limit in blue and above a
 * positive upper limit in red. The subject's class decides the node type, which picks the icon and
 * which of the metric's limits apply.
 */
using System;
using System.Windows.Forms;

using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.apt;

namespace Elrevia.Together.QAui.Core.TreeModel
{
	internal class MetricTreeItem : TreeNode
	{
		internal MetricTreeItem ( String text,
			com.elrevia.sapient.core.metric.IMetricSurvey survey,
			MetricTreeModel model ) : base(text)
		{
			this.m_sName = text;
			this.m_objModel = model;
			this.m_objSurvey = survey;		
			// The slot array is sized from the model when the node is built, so the model's header
			// must be set up first; a node created while MetricCount is 0 holds no results.
			this.m_arrList = new IMetricResult[m_objModel.MetricCount];
			this.initElementType();
		}

		internal int MetricCount
		{
			get
			{
				return m_arrList.Length;
			}
		}

		internal IMetricResult getMetricResult(int i)
		{
			return this.m_arrList[i];
		}

		/// <summary>
		/// Namespace, class and method nodes use the metric's package, class or method bound.
		/// Project nodes, untyped nodes and empty slots give 0.
		/// </summary>
		internal int getLowerLimit(int i)
		{
			IMetricResult res = this.m_arrList[i];
			if ( res != null )
			{
				if (NodeType.PROJECT.Equals(this.m_Type))
				{
					return 0;
				}
				else if (NodeType.NAMESPACE.Equals(this.m_Type))
				{
					return res.Metric.LowerPackageLimit;
				}
				else if (NodeType.CLASS.Equals(this.m_Type))
				{
					return res.Metric.LowerClassLimit;
				}
				else if (NodeType.METHOD.Equals(this.m_Type))
				{
					return res.Metric.LowerMethodLimit;
				}
			}
			return 0;
		}

		internal int getUpperLimit(int i)
		{
			IMetricResult res = this.m_arrList[i];
			if ( res != null )
			{
				if (NodeType.PROJECT.Equals(this.m_Type))
				{
					return 0;
				}
				else if (NodeType.NAMESPACE.Equals(this.m_Type))
				{
					return res.Metric.UpperPackageLimit;
				}
				else if (NodeType.CLASS.Equals(this.m_Type))
				{
					return res.Metric.UpperClassLimit;
				}
				else if (NodeType.METHOD.Equals(this.m_Type))
				{
					return res.Metric.UpperMethodLimit;
				}
			}
			return 0;
		}

		/// <summary>
		/// return the declaration belong to the metric result item
		/// </summary>
		internal AptDeclaration Subject
		{
			get
			{
				if ( m_objSurvey != null )
				{
					return m_objSurvey.Subject;
				}
				return null;
			}
		}

		/// <summary>
		/// get the qualified name of the declaration the metric result belong to;
		/// </summary>
		internal String SubjectFQN
		{
			get
			{
				// The name is fetched once and cached; when there is no subject it stays null and
				// is looked up again on the next call.
				if ( this.m_sFQN == null )
				{
					if ( this.Subject != null )
					{
						this.m_sFQN = this.Subject.QualifiedName;
					}
				}
				return m_sFQN;
			}
		}

		/// <summary>
		/// set the type and icon of the api tree item
		/// </summary>
		private void initElementType ()
		{
			if ( this.m_Type.Equals(NodeType.UNKNOWN)
				&& this.Subject != null )
			{
				if ( this.Subject is AptModel )
				{
					this.ImageIndex = 3;
					this.SelectedImageIndex = this.ImageIndex;
					this.m_Type = NodeType.PROJECT;
				}
				else if ( this.Subject is AptPackage )
				{
					this.ImageIndex = 0;
					this.SelectedImageIndex = this.ImageIndex;
					this.m_Type = NodeType.NAMESPACE;
				}
				else if ( this.Subject is AptClass )
				{
					this.ImageIndex = 1;
					this.SelectedImageIndex = this.ImageIndex;
					this.m_Type = NodeType.CLASS;
				}
				else if ( this.Subject is AptMethod )
				{
					this.ImageIndex = 2;
					this.SelectedImageIndex = this.ImageIndex;
					this.m_Type = NodeType.METHOD;
				}
			}
		}

		internal void AddResult ( IMetricResult res )
		{
			if ( res != null )
			{
				String key = res.Metric.getDescriptor().Id;
				// The slot comes from the metric id's column position; an id with no position in
				// the model makes the unboxing cast in getMetricPosition fail.
				int index = this.m_objModel.getMetricPosition(key);
				m_arrList[index] = res;
			}
		}
    
		/// <summary>
		/// get the NodeType type of the view tree node
		/// </summary>
		public NodeType ElementType
		{
			get
			{
				return this.m_Type;
			}
		}

		/// <summary>
		/// return a ListViewItem representing the element type for the api tree items
		/// </summary>
		/// <returns></returns>
		internal System.Windows.Forms.ListViewItem getListViewItem ()
		{
			// Column 0 holds the node name and column i+1 the value of metric slot i; empty slots
			// show as empty cells.
			String[] subitems = new string[this.m_objModel.MetricCount+1];// metrics count 			
			subitems[0] = m_sName;
			int i;
			IMetricResult bundle;
			for ( i = 0 ; i < m_arrList.Length ; i ++ )
			{
				bundle = m_arrList[i];
				if ( bundle != null )
				{
					subitems[i+1] = ""+bundle.getValue();
				}
				else
				{
					subitems[i+1] = "";
				}
			}

			ListViewItem item = new ListViewItem(subitems);
			item.Tag = this;
			if ( !NodeType.UNKNOWN.Equals(this.m_Type) )
				item.ImageIndex = (int)this.m_Type;

			for ( i = 0 ; i < m_arrList.Length ; i++ )
			{
				bundle = m_arrList[i];
				if ( bundle != null )
				{
					int value = bundle.getValue();
					int lower = getLowerLimit(i);
					int upper = getUpperLimit(i);
					// For example, with lower 2 and upper 10, a value of 1 turns blue and 12 turns
					// red; an upper limit of 0 skips the red check.
					if (value < lower)
					{
						// Turning off the item style lets the per-cell ForeColor show instead of
						// the row's shared style.
						item.UseItemStyleForSubItems=false;
						item.SubItems[i+1].ForeColor=System.Drawing.Color.Blue; // the color of the cell below the limit
					}
					if ( value > upper && upper>0 )
					{
						item.UseItemStyleForSubItems=false;
						item.SubItems[i+1].ForeColor=System.Drawing.Color.Red; //the color of the cell beyond the limit
					}
				}
			}
			return item;
		}
    
		#region private member
		private String m_sName;
		private String m_sFQN;
		private MetricTreeModel m_objModel;
		private IMetricResult[] m_arrList;
		private IMetricSurvey m_objSurvey;
		private NodeType m_Type = NodeType.UNKNOWN;
		#endregion
	}
}
