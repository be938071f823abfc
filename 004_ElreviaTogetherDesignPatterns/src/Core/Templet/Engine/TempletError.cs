/*
 * Holds one templet error as an immutable record. The constructor stores the origin, id, message,
 * source and detail, and the ITempletError properties only read them back.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
	/// <summary>
	/// Summary description for TempletError.
	/// </summary>
	class TempletError:ITempletError
	{
		private TempletErrorType m_enFrom; 
		private string m_sUPID; 
		private string m_sMessage; 
		private string m_sSource; 
		private string m_sDetail; 

		/// <summary>
		/// Arguments are stored as given, with no checks, so a null string comes back unchanged
		/// from its property.
		/// </summary>
		public TempletError(TempletErrorType enFrom, string sUPID, string sMessage, string sSource, string sDetail)
		{
			m_enFrom= enFrom; 
			m_sUPID= sUPID; 
			m_sMessage= sMessage; 
			m_sSource= sSource; 
			m_sDetail= sDetail; 
		}

		#region ITempletError Members

		public TempletErrorType From
		{
			get
			{
				return m_enFrom; 
			}
		}

		public string UPID
		{
			get
			{
				return m_sUPID; 
			}
		}

		public string Message
		{
			get
			{
				return m_sMessage; 
			}
		}

		public string Source
		{
			get
			{
				return m_sSource; 
			}
		}

		public string Detail
		{
			get
			{
				return m_sDetail; 
			}
		}

		#endregion
	}
}
