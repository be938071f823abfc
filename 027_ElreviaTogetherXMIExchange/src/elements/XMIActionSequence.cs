/*
 * An action that also holds an ordered list of child actions. It writes the inherited expression
 * content first, then each child action inside an ActionSequence.action wrapper.
 */
using System.Collections;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIActionSequence : XMIAction
	{
		public const string ACTIONSEQUENCE = "ActionSequence";
		public const string ACTIONSEQUENCE_ACTION = "ActionSequence.action";
		
		private ArrayList myActions;

		public XMIActionSequence()
		{
			myName = ACTIONSEQUENCE;
			myActions = new ArrayList(10);
		}
		
		/// <summary>
		/// The writer is stored before init, because init passes myWriter to the expressions it
		/// creates.
		/// </summary>
		public XMIActionSequence(XMLWriter writer)
		{
			myWriter = writer;
			init();
			myName = ACTIONSEQUENCE;
			myActions = new ArrayList(10);
		}
		
		public virtual void addAction(XMIAction xmiAction)
		{
			// The list is created here if it is null, so adding an action never fails on a missing
			// list.
			if (myActions == null)
			{
				myActions = new ArrayList(10);
			}
			myActions.Add(xmiAction);
		}
		
		protected internal override void writeXMI11Content()
		{
			base.writeXMI11Content();

			// An empty list writes no wrapper at all, and null entries are skipped.
			if (myActions != null && myActions.Count != 0)
			{
				myWriter.writeStartTag("UML", ACTIONSEQUENCE_ACTION, true);
				for (int i = 0; i < myActions.Count; i++)
				{
					XMIAction action = (XMIAction) myActions[i];
					if (action != null)
					{
						action.writeXMI11Element();
					}
				}
				myWriter.writeEndTag("UML", ACTIONSEQUENCE_ACTION);
			}
		}
	}
}
