/*
 * Identifies the audit message pane to the IDE message-pane framework by a display name given at
 * construction and a fixed Guid that every call to Guid rebuilds identically.
 */
using System;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;

namespace Elrevia.Together.QAui.Core
{
	/// <summary>
	/// Summary description for AuditPaneType.
	/// </summary>
	internal class AuditPaneType : IMessagePaneType
	{
		private string m_sName;

		internal AuditPaneType(string name)
		{
			this.m_sName = name;
		}

		#region IMessagePaneType Members

		public string Name { get { return m_sName; } }

		public Guid Guid
		{
			get { return new Guid(0x0F59A805, 0x9BFE, 0x4875, 0x9E, 0x95, 0x94, 0xB4, 0xB5, 0x88, 0xB4, 0x27); }
		}

		#endregion
	}
}
