using System;

namespace Elrevia.Together.XMIExchange.util
{
	
	using ModelBatchProcessor = Elrevia.Together.OpenAPI3.Model.Utils.Batch.ModelBatchProcessor;

    /// <summary>
    /// XMIExportProcessor - used in ModelExporter batch mechanism reserved for this use only
    /// </summary>
	public class XMIExportProcessor : ModelBatchProcessor
	{
		/// <summary>
		/// Settings captured at construction and passed unchanged to XMI11Export.internalExport
		/// when the batch runs.
		/// </summary>
		internal System.String m_Output;
		internal bool m_Extensions;
		internal bool m_RoseSpecific;
		internal bool m_TccSpecific;
		internal System.String m_LogFile;
		
		public XMIExportProcessor(System.String output, bool extensions, bool roseSpecific, bool tccSpecific, System.String logFile)
		{
			m_Output = output;
			m_Extensions = extensions;
			m_RoseSpecific = roseSpecific;
			m_TccSpecific = tccSpecific;
			m_LogFile = logFile;
		}
		
		/// <summary>
		/// Any exception from the export propagates to the batch caller; null is returned
		/// on success.
		/// </summary>
		public virtual System.Object Process(System.Object[] data)
		{
			XMI11Export.internalExport(m_Output, m_Extensions, m_RoseSpecific, m_TccSpecific, m_LogFile);
			return null;
		}
	}
}
