/*
 * Identifies the metrics message pane to the IDE message-pane framework by a display name given at
 * construction and a fixed Guid, different from the audit pane's, rebuilt the same on every call.
 */
using System;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;

namespace Elrevia.Together.QAui.Core
{
	/// <summary>
	/// Summary description for MetricPaneType.
	/// </summary>
	internal class MetricPaneType : IMessagePaneType
	{
		private string m_sName;

		internal MetricPaneType (string name)
		{
			this.m_sName = name;
		}

		#region IMessagePaneType Members

		public string Name { get { return m_sName; } }

		public Guid Guid
		{
			get { return new Guid(0x4479e8e5, 0xb9ac, 0x473f, 0x91, 0x9d, 0x0a, 0x02, 0xce, 0x2a, 0xa0, 0xb5); }
		}

		#endregion
	}
}
