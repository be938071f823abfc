using System;

namespace Elrevia.Together.OpenAPI3.Notify
{
	/// <summary>
	/// Document event information ocument event information.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.Notify.DocumentEventInfo']/doc/*"/>
	public class DocumentEventInfo
	{
		/// <summary>
		/// Read-only fields; the event data cannot change after construction.
		/// </summary>
		private readonly object m_Document;
		private readonly string m_Path;

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.DocumentEventInfo.#ctor(System.Object,System.String)']/doc/*"/>
		public DocumentEventInfo(object Document, string Path)
		{
			// Both values are stored as given; null is accepted.
			m_Document = Document;
			m_Path = Path;
		}

		#region Properties

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.DocumentEventInfo.Document']/doc/*"/>
		public object Document
		{
			get
			{
				return m_Document;
			}
		}

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.DocumentEventInfo.Path']/doc/*"/>
		public string Path
		{
			get
			{
				return m_Path;
			}
		}

		#endregion
	}
}
