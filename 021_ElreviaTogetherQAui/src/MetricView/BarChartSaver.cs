/*
 * Writes an XML bar-chart file from an array of metric results. CreateDocument first deletes any
 * old file or creates the missing directory, then adds a "Chart" node named after the first
 * result's metric. It calls initLimits to choose the subject kind and limits from the first usable
 * result. Only results of that same kind become "node" entries. Any exception is traced and kept
 * in lastError, and the call returns false; true comes back only when the document saves.
 */
using System;
using System.IO;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.QAui.MetricView
{
    class BarChartSaver
    {
        /// <summary>
        /// Results to chart; entries may be null, and entries with a negative value are left out of
        /// both the limits and the nodes.
        /// </summary>
        IMetricResult []results;
        /// <summary>
        /// Filled by initLimits before the Chart attributes are written; they keep their default of
        /// 0 if no result qualifies.
        /// </summary>
        int lower, upper;
        /// <summary>
        /// One of "class", "method" or "namespace", chosen by initLimits; only results of the
        /// matching kind are written.
        /// </summary>
        String type;
        /// <summary>
        /// Reset to null at the start of every CreateDocument call and set only when an exception
        /// is caught.
        /// </summary>
        System.Exception lastError;

        internal BarChartSaver(IMetricResult[] results)
        {
            this.results = results;
        }

        public bool CreateDocument(String fileName, bool isTemporary)
        {
            lastError = null;
            try
            {
                // An existing file implies its directory exists, so only the else branch needs to
                // create the folder.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                else
                {
                    String dir = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }

                XDocument doc = new XDocument(fileName, "root", "UTF-8");
                doc.Clear();

                XDocNode node = doc.Root.AddNode("Chart");
                node.SetAttribute("type", "bar");
                // The chart name comes from results[0]; an empty array or a null first entry
                // throws here, so the call ends in the catch and returns false.
                node.SetAttribute("name", results[0].Metric.getDescriptor().Id);
                node.SetAttribute("fullName", results[0].Metric.getDescriptor().Name);

                // Must run before the next three attributes, which read the fields it sets.
                initLimits();
                node.SetAttribute("lower", lower + "");
                node.SetAttribute("upper", upper + "");
                node.SetAttribute("subject", type);

                for (int i = 0; i < results.Length; i++)
                {
                    IMetricResult result = results[i];
                    // Same filter as initLimits, so the kind chosen there is always the kind of
                    // some written entry.
                    if (result != null && result.getValue() >= 0)
                    {
                        AptDeclaration decl = result.Survey.Subject;

                        // For example, if the first usable result is a class, type is "class" and
                        // a later method result is skipped; anything that is neither class nor
                        // method counts as namespace.
                        bool isSameKind = false;
                        if (decl is AptClass)
                        {
                            isSameKind = "class".Equals(type);
                        }
                        else if (decl is AptMethod)
                        {
                            isSameKind = "method".Equals(type); ;
                        }
                        else
                        {
                            isSameKind = "namespace".Equals(type); ;
                        }

                        if (isSameKind)
                        {
                            // The node variable is reused, and each entry is added under the
                            // document root as a sibling of Chart, not inside it.
                            node = doc.Root.AddNode("node");
                            node.SetAttribute("value", result.getValue() + "");
                            node.SetAttribute("name", decl.Name);
                            node.SetAttribute("fullName", decl.QualifiedName);
                        }
                    }
                }

                // If Save returns false, control falls through to return false with lastError
                // still null.
                if (doc.Save())
                {
                    if (isTemporary)
                    {
                        // ChartDocument.Close deletes files that carry the Temporary attribute, so
                        // this marks the file for removal when its chart closes.
                        FileInfo info = new FileInfo(fileName);
                        info.Attributes = info.Attributes | FileAttributes.Temporary;
                    }
                    return true;
                }
            }
            catch (System.Exception e)
            {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
                {
                    Tracer.Trace(Tracer.ERROR, e);
                }
                lastError = e;
            }
            return false;
        }

        /// <summary>
        /// Only the first non-null result with a non-negative value decides, because each branch
        /// breaks. Class results use the class limits, method results the method limits, and every
        /// other subject uses the package limits under the name "namespace".
        /// </summary>
        private void initLimits()
        {
            for (int i = 0; i < results.Length; i++)
            {
                IMetricResult result = results[i];
                if (result != null && result.getValue() >= 0)
                {
                    AptDeclaration decl = result.Survey.Subject;
                    if (decl is AptClass)
                    {
                        lower = result.Metric.LowerClassLimit;
                        upper = result.Metric.UpperClassLimit;
                        type = "class";
                        break;
                    }
                    else if (decl is AptMethod)
                    {
                        lower = result.Metric.LowerMethodLimit;
                        upper = result.Metric.UpperMethodLimit;
                        type = "method";
                        break;
                    }
                    else
                    {
                        lower = result.Metric.LowerPackageLimit;
                        upper = result.Metric.UpperPackageLimit;
                        type = "namespace";
                        break;
                    }
                }
            }
        }
    }
}
