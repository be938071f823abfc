/*
 * Keeps a cache of chart documents keyed by file path for the QA document interface. getDocument
 * picks a Kiviat or a bar chart by file suffix, and either reuses the entry in chartTable or
 * builds a new chart and stores it there. putDocument and removeDocument add or drop entries in
 * the same table. closeDocument removes an entry before closing its chart, and closeDocuments
 * calls closeDocument for every cached path that starts with a given folder prefix.
 */
using System;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.QAui.MetricView;

namespace Elrevia.Together.QAui
{
	/// <summary>
	/// Summary description for QADocumentManager.
	/// </summary>
	public class QADocumentManager: Elrevia.Together.InternalAPI.QA.IQADocumentManager
	{
        
        /// <summary>
        /// Keyed by the exact file name string. Values are chart documents, or null when building a
        /// chart failed.
        /// </summary>
        private System.Collections.Hashtable chartTable = new System.Collections.Hashtable();
		public IDiagramDocument getDocument(string fileName)
		{
            IDiagramDocument doc = null; // object to return
            
            
            // Paths with neither suffix fall through and return null without touching the table.
            // IsDiagramAllowedToOpen accepts the same two suffixes.
            if (fileName.EndsWith(".mtskiviat"))
            {
                ChartDocument chart = chartTable[fileName] as ChartDocument;
                if (chart != null)
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Update Kiviat Chart: " + fileName);

                    // A cached Kiviat chart is returned as it is. The bar branch below first calls
                    // OnFileChanged on its cached chart.
                    doc = chart;
                }
                else
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Create new Kiviat Chart: " + fileName);

                    try
                    {
                        doc = new KiviatChartDocument(fileName, this);
                    }
                    catch (Exception ex)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ex);
                    }
                    // This runs even when the constructor threw, so null is stored. On the next
                    // call the as-cast reads null and the chart is built again.
                    chartTable[fileName] = doc;
                }
            }
            else if (fileName.EndsWith(".mtsbar"))
            {
                ChartDocument chart = chartTable[fileName] as ChartDocument;
                if (chart != null)
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Update old Bar Chart: " + fileName);

                    chart.OnFileChanged();
                    doc = chart;
                }
                else
                {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Create new Bar Chart: " + fileName);

                    try
                    {
                        doc = new BarChartDocument(fileName, this);
                    }
                    catch (Exception ex)
                    {
                        if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ex);
                    }
                    // As in the Kiviat branch, a failed build stores null and the path is rebuilt
                    // on the next request.
                    chartTable[fileName] = doc;
                }
            }
            
            
			return doc;
		}

        internal void removeDocument(string fileName) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Remove Chart: " + fileName);

            chartTable.Remove(fileName);
        }

        internal void putDocument(string fileName, ChartDocument doc) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Put Chart: " + fileName);

            chartTable[fileName] = doc;
        }

        public bool IsDiagramAllowedToOpen(string fileName) 
        {
            if (fileName.EndsWith(".mtskiviat")) {
                return true;
            }

            if (fileName.EndsWith(".mtsbar"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true whether or not the path was cached and whether or not closing threw.
        /// Exceptions are only traced.
        /// </summary>
        public bool closeDocument(string fileName, bool inAnyCase) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Close document: " + fileName);

            try {
                ChartDocument chart = chartTable[fileName] as ChartDocument;
            
                if (chart != null) {
                    // The entry is removed before Close, so the path is no longer cached even if
                    // Close throws.
                    removeDocument(fileName);

                    if (chart.IsOpened) {
                        chart.Close(true);
                    }
                }
            } 
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ex);
            }

            return true;
        }

        public bool closeDocuments(string folder, bool inAnyCase) {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) Tracer.Trace(Tracer.INFO, "IQADocumentManager: Close documents in folder: " + folder);

            try {
                // The keys are copied into an ArrayList first because closeDocument removes
                // entries, and changing a Hashtable while enumerating its own Keys would make
                // MoveNext throw.
                System.Collections.IEnumerator it = new System.Collections.ArrayList(chartTable.Keys).GetEnumerator();
                while (it.MoveNext()) {
                    string fileName = it.Current as string;
                    // This is a plain string prefix test, so folder "src" also matches
                    // "src2/x.mtsbar".
                    if (fileName.StartsWith(folder))
                    {
                        closeDocument(fileName, inAnyCase);
                    }
                }
            } 
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) Tracer.Trace(Tracer.ERROR, ex);
            }

            return true;
       }
	}
}
