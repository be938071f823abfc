/*
 * Collects metric results as the engine reports them, then builds the metric tree view from them.
 * receive, called as a log listener, keeps the first survey seen for each subject's qualified name
 * and the first metric seen for each metric id. createTree must run after those messages arrive.
 * It sorts the metric ids into the model's column order, then expands the project survey's
 * children. When no project survey was reported, it hangs every collected survey under a
 * placeholder root in key order.
 */
using System;
using System.Collections;

using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.apt;

using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.template;

namespace Elrevia.Together.QAui.Core.TreeModel
{
	internal class MetricTreeItems : com.elrevia.sapient.core.ILogListener
	{
		internal MetricTreeItems(MetricTreeModel model)
		{
			this.m_objModel = model;
		}

		/// <summary>
		/// get the model
		/// </summary>
		public MetricTreeModel Model
		{
			get
			{
				return this.m_objModel;
			}
		}

		/// <summary>
		/// create the metric tree by the filled tree model 
		/// </summary>
		public System.Windows.Forms.TreeNode createTree ()
		{
			// The sorted metric ids decide the column order used by the model and by every row.
			this.m_arrHeaders = new ArrayList(this.m_Metrics.Keys);
			this.m_arrHeaders.Sort();
			this.Model.setupHeader(this.m_arrHeaders,this.m_Metrics);
			System.Windows.Forms.TreeNode root = null;
			String rootKey = "<project>";
			String root_name = QAResources.GetString("metric.table.root.name");
			if ( m_Survey[rootKey] != null )
			{
				IMetricSurvey rootsurvey = m_Survey[rootKey] as IMetricSurvey;
				root = this.createMetricLine(root_name,rootsurvey);
				this.createSubMetric(root,rootsurvey);
			}
			else
			{
				root = new MetricTreeItem(root_name,null,this.Model);
				ArrayList list = new ArrayList(m_Survey.Keys);
				list.Sort();
				for ( int i = 0 ; i < list.Count ; i++)
				{
					String key = list[i] as String;
					IMetricSurvey survey = m_Survey[key] as IMetricSurvey;
					this.createResult(root,key,survey);
				}
			}
			return root;
		}

		private MetricTreeItem createMetricLine (String fqn,IMetricSurvey survey)
		{
			MetricTreeItem item = new MetricTreeItem(fqn,survey,this.Model);
			for ( int i = 0 ; i < m_arrHeaders.Count ; i++)
			{
				String key = m_arrHeaders[i] as String;
				IMetricResult res = survey.getResult(key);
				item.AddResult(res);
			}
			return item;
		}

		private void createSubMetric ( System.Windows.Forms.TreeNode parent , IMetricSurvey survey )
		{
			IMetricSurvey[] children = survey.Children;
			if ( children == null )
			{
				return;
			}
			for ( int i = 0 ; i < children.Length ; i ++)
			{
				AptDeclaration subject = children[i].Subject;
				// A child with no subject or qualified name is keyed and labelled "null". The next
				// check keeps such a child, or one with an empty name, only when it has children
				// of its own.
				String subKey = "null";
				if ( subject != null )
				{
					if ( subject.QualifiedName != null )
					{
						subKey = subject.QualifiedName;
					}
				}
				String subfqn = subject != null ? subject.QualifiedName : null;
				if ( (subfqn != null && !subfqn.Equals(String.Empty)) // not null or not empty
					 || (children[i].Children != null && children[i].Children.Length>0))  // has children should add into tree model
				{
					this.createResult(parent,subKey,children[i]);
				}
			}
		}

		private void createResult( System.Windows.Forms.TreeNode parent , String fqn , IMetricSurvey survey )
		{
			// Each node is filled with its results before its children are built beneath it, depth
			// first.
			MetricTreeItem item = createMetricLine(fqn,survey);
			parent.Nodes.Add(item);
			this.createSubMetric(item,survey);
		}

		#region ILogListener method
		public void receive(com.elrevia.sapient.core.IMessage message)
		{
			if ( message is com.elrevia.sapient.core.metric.IMetricMessage )
			{
				IMetricMessage metric_msg = message as IMetricMessage;
				IMetricSurvey msg_survey = metric_msg.Result.Survey;
				AptDeclaration subject = msg_survey.Subject;
				String subKey = "null";
				if ( subject != null )
				{
					if ( subject.QualifiedName != null )
					{
						subKey = subject.QualifiedName;
					}
				}
				// Later messages for a subject or metric already seen do not replace the stored
				// entry.
				if ( !this.m_Survey.ContainsKey(subKey) )
				{
					this.m_Survey[subKey] = msg_survey;
				}
				IMetric msg_metric = metric_msg.Result.Metric;
				String key = msg_metric.getDescriptor().Id;
				if ( !m_Metrics.ContainsKey(key) )
				{
					this.m_Metrics[key] = msg_metric;
				}
			}
			else if ( Tracer.Debug && message != null)
			{
				// Non-metric messages are traced as errors, together with the exception's stack
				// trace when one is attached.
				if ( Tracer.MIN_LEVEL>=Tracer.ERROR )
				{
					Tracer.Trace(Tracer.ERROR,message.getMessage(templateManager));
					if ( message.Exception != null )
					{
						Tracer.Trace(Tracer.ERROR,message.Exception.StackTrace);
					}
				}
			}
		}
		#endregion

		private MetricTreeModel m_objModel;
		private System.Collections.ArrayList m_arrHeaders;
		private Hashtable m_Survey = new Hashtable();
		private Hashtable m_Metrics = new Hashtable();
		private ITemplateFormatter templateManager = new SimpleTemplateFormatter();

	}
}
