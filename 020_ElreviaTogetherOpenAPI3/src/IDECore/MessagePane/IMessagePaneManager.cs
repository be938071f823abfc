/*
 * Adds, removes, activates and refreshes panes, with each operation scoped by a pane type. Panes
 * of one type are read by index, GetSize takes the same type, and an empty pane is created from a
 * type Guid alone.
 */
using System;

namespace Elrevia.Together.OpenAPI3.IDECore.MessagePane
{
	///<exclude/>
	public interface IMessagePaneManager
	{
		void AddPane (IMessagePane Pane, IMessagePaneType PaneType);
		void RemovePane (IMessagePane Pane, IMessagePaneType PaneType);
		void ActivatePane (IMessagePane Pane, IMessagePaneType PaneType);
		void Refresh (IMessagePaneType PaneType);
		
		int GetSize (IMessagePaneType PaneType);
		IMessagePane GetPane (IMessagePaneType PaneType, int PaneIndex);
		void CreateEmptyPane(System.Guid PaneTypeId);
	}
}
