/*
 * Writes an XML Kiviat chart file for one metric tree item. It adds a "Chart" node named after the
 * item, then one "node" per metric result that has a non-negative value and an upper limit above
 * 1. Each entry carries the value, the limits and a "chup" list of child subjects whose own result
 * for the same metric exceeds its upper limit. File preparation, temporary marking and error
 * handling follow the same steps as BarChartSaver.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using com.elrevia.sapient.core.metric;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.QAui.Core.TreeModel;

namespace Elrevia.Together.QAui.MetricView
{
    class KiviatChartSaver
    {
        MetricTreeItem contextItem;
        System.Exception lastError;

        internal KiviatChartSaver(MetricTreeItem contextItem)
        {
            this.contextItem = contextItem;
        }

        public bool CreateDocument(String fileName, bool isTemporary)
        {
            lastError = null;
            try
            {
				if (File.Exists(fileName))
				{
				    File.Delete(fileName);
				}
				else
				{
				    String dir = Path.GetDirectoryName(fileName);
				    if(!Directory.Exists(dir))
				    {
				        Directory.CreateDirectory(dir);
				    }
				}
				
				XDocument doc = new XDocument(fileName, "root", "UTF-8");
				doc.Clear();

                XDocNode node = doc.Root.AddNode("Chart");
				node.SetAttribute("type", "kiviat");
					node.SetAttribute("name", contextItem.Text);
				node.SetAttribute("fullName", contextItem.SubjectFQN);
				
				for( int i = 0; i < contextItem.MetricCount; i++)
				{
					IMetricResult result = contextItem.getMetricResult(i);
					if(result != null)
					{
						int lowerLimit = result.LowerLimit;
						int upperLimit = result.UpperLimit;
						int metricValue = result.getValue();
						// For example, a result with upper limit 1 or value -1 is skipped, while
						// value 0 with upper limit 5 is written.
						if( metricValue >= 0 && upperLimit > 1 )
						{
                            String id = result.Metric.getDescriptor().Id;
							node = doc.Root.AddNode("node");
	                        node.SetAttribute("name", id);
							node.SetAttribute("fullName", result.Metric.getDescriptor().Name);
							node.SetAttribute("value", metricValue.ToString());
							node.SetAttribute("lower", lowerLimit.ToString());
							node.SetAttribute("upper", upperLimit.ToString());
							StringBuilder overLimitNames = new StringBuilder();
							foreach( IMetricSurvey survey in result.Survey.Children)
							{
								// Each child survey is asked for its result under the same metric
								// id; children without one are ignored.
								IMetricResult childResult = survey.getResult(id);
								if(childResult != null)
								{
									int childValue = childResult.getValue();
									int childUpper = childResult.UpperLimit;
									// The comparison is strict, so a child exactly at its upper
									// limit is not listed.
									if(childValue > childUpper)
									{
										// Qualified names are joined with single spaces and keep a
										// trailing space; two over-limit children give "A B ", and
										// none gives an empty string.
										overLimitNames.Append(survey.Subject.QualifiedName).Append(" ");
									}
								}
							}
							node.SetAttribute("chup", overLimitNames.ToString());
						}
                    }
				}
				
				if(doc.Save())
				{
				    if (isTemporary)
				    {
				        FileInfo info = new FileInfo(fileName);
				        info.Attributes = info.Attributes | FileAttributes.Temporary;
                        // File.SetAttributes replaces the whole attribute set, so after this line
                        // the file carries Temporary alone.
                        File.SetAttributes(fileName, FileAttributes.Temporary);
				    }
				    return true;
				}
			} catch(Exception e)
			{
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, e);
                }
                lastError = e;
			}
			return false;
		}
    }
}
