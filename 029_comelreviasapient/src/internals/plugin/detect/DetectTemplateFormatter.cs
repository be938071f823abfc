/*
 * Adds two template keys to the HTML formatter for detect messages and passes every other key to
 * the base class. 'M' renders a metric's name, id and value, linked to its documentation when a
 * path exists. 'R' renders an analyzer's definition with the filter that selected the row
 * highlighted. Both keys expect printObject to be an object array in a fixed order.
 */
using System;
using HTMLTemplateFormatter = com.elrevia.sapient.core.misc.template.HTMLTemplateFormatter;
using IAnalyzerDescriptor = com.elrevia.sapient.core.IAnalyzerDescriptor;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;

namespace com.elrevia.sapient.internals.plugin.detect
{
	/// <summary>  Extends the template formatter to recognize detect characters </summary>
	public class DetectTemplateFormatter:HTMLTemplateFormatter
	{
		public DetectTemplateFormatter(int language) : base(language)
		{
		}

        public override System.String format(bool isQualified, char key, System.Object printObject)
        {
            System.String ret = "";
            switch (key)
            {
                
                case 'M': 
                {
                    // For 'M' the array holds the metric's analyzer descriptor at index 0 and its
                    // result at index 1; the value appears both in the text and in the tooltip.
                    com.elrevia.sapient.core.IAnalyzerDescriptor desc = (com.elrevia.sapient.core.IAnalyzerDescriptor) (((System.Object[]) printObject)[0]);
                    com.elrevia.sapient.core.metric.IMetricResult result = (com.elrevia.sapient.core.metric.IMetricResult) (((System.Object[]) printObject)[1]);
                    System.String docPath = getDocPath(desc);
                    // The anchor is opened only when a documentation path exists and is closed
                    // under the same condition below.
                    if (docPath != (System.String) null)
                        ret = "<A HREF=\"" + docPath + "\">";
                	System.Object tempObject;
                	tempObject = ret;
                	System.Object tempObject2;
                	tempObject2 = result.getValue();
                	System.Object tempObject3;
                	tempObject3 = desc.Name;
                	System.Object tempObject4;
                	tempObject4 = desc.Id;
                	System.Object tempObject5;
                	tempObject5 = result.getValue();
                    ret = tempObject + @"<span title=""" + getUTFString(DetectPlugin.ResourceBundle.getString("DetectTemplateFormatter.metricValue")) + " " + tempObject2 + "\">" + tempObject3 + " (" + tempObject4 + ") = " + tempObject5 + "</span>";
                    
                    if (docPath != (System.String) null)
                        ret += "</a>";
                    
                    break;
                }
                
                
                case 'R': 
                {
                    // For 'R' the array holds the measured value, the RowValue that selected the
                    // row and the analyzer descriptor, in that order.
                    int value = (System.Int32) (((System.Object[]) printObject)[0]);
                    MeasureTable.RowValue rval = (MeasureTable.RowValue) (((System.Object[]) printObject)[1]);
                    com.elrevia.sapient.core.IAnalyzerDescriptor desc = (com.elrevia.sapient.core.IAnalyzerDescriptor) (((System.Object[]) printObject)[2]);
                	
                    System.String impl = desc.Implementation;
                    System.String analyzerName = getUTFString(desc.Name);
                    // Top and bottom filters carry percentages, so their range is printed with
                    // '%'.
                    System.String percent = (MeasureTable.filterTopValues.Equals(rval.filter) || MeasureTable.filterBottomValues.Equals(rval.filter)) ? "%" : "";
                    // Rebuilds the filter text; metric m, filter TopValues and range 10 give "(m,
                    // TopValues(10%))".
                    System.String filter = "(" + rval.metricId + ", " + rval.filter + "(" + rval.rangeValue + percent + "))";
                    
                    // When that exact text occurs in the implementation it is wrapped in red with
                    // the measured value as tooltip; otherwise the implementation is shown
                    // unchanged.
                    int pos = impl.IndexOf(filter);
                    ret = "<font color=\"blue\">" + analyzerName + " := ";
                    if (pos >= 0)
                    {
                        ret += impl.Substring(0, (pos) - (0));
                    	System.Object tempObject;
                    	tempObject = ret;
                    	System.Object tempObject2;
                    	tempObject2 = value;
                        ret = tempObject + "<font color=\"red\">" + @"<span title=""" + getUTFString(DetectPlugin.ResourceBundle.getString("DetectTemplateFormatter.metricValue")) + " " + tempObject2 + percent + "\">" + filter + "</span>" + "</font>";
                        ret += impl.Substring(pos + filter.Length);
                    }
                    else
                    {
                        ret += impl;
                    }
                    ret += "</font>";
                    break;
                }
                
                
                default: 
                    return base.format(isQualified, key, printObject);
                
            }
            return ret;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        private static System.String getUTFString(System.String str)
        {
            return str;
        }
    }
}
