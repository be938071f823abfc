/*
 * Identifies a pane type by a name and a Guid.
 */
using System;

namespace Elrevia.Together.OpenAPI3.IDECore.MessagePane
{
	///<exclude/>
	public interface IMessagePaneType
	{
		string Name {get;}
		Guid Guid {get;}		
	}
}
