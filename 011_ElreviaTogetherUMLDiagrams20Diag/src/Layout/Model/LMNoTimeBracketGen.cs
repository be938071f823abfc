/*
 * Shared base for zero-duration message ends on a lifeline: a bracket that gathers call and return
 * messages and pushes one vertical position to all of them, placing return messages 5 units below
 * call messages. Subclasses supply which side they are (send or receive), the NoTimePosition that
 * stores their coordinate, and the LifeLineElementImpl that vertical layout works with.
 * LifeLineElementImpl passes ordering constraints to its own holder, resolves its lifeline through
 * the owning bracket, and can name one synchronous call message as the source of its horizontal
 * constraint. PositioningGen guards that single slot. When a send-to-receive message is reshaped,
 * messageIsJustReshaped copies that message end's Y back into the element position.
 */
using System;
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	abstract class LMNoTimeBracketGen:LMLifeLineBracket, LMMessageEnd
	{
		override public bool isLimitedHorizontally()
		{
			return true;
		}
		
		/// <summary>
		/// Ignores the requested position and leaves X unchanged, which matches
		/// isLimitedHorizontally returning true.
		/// </summary>
		override public void  setHorizontalPosition(int newPos)
		{
		}
		
		/// <summary>
		/// Element handed to vertical layout. pointOffset and size go to the size-adapter base, and
		/// each instance builds its own OrderingConstraintHolder, so constraint lists are never
		/// shared between elements.
		/// </summary>
		internal class LifeLineElementImpl:SDVerticalLayoutInputImpl.LifeLineElementSizeAdapter, LMMessageEnd_ConnectableLifeLineElement
		{
			private void  InitBlock(SDVerticalLayoutInputImpl.OrderingConstraintHolder orderingConstraintHolder)
			{
				this.myOrderingConstraintHolder = orderingConstraintHolder;
			}
			override public IEnumerator afterConstraints()
			{
				return myOrderingConstraintHolder.afterConstraints();
			}
			override public IEnumerator beforeConstraints()
			{
				return myOrderingConstraintHolder.beforeConstraints();
			}
			
			public void  addAfterConstraint(OrderingConstraint orderingConstraint)
			{
				myOrderingConstraintHolder.addAfterConstraint(orderingConstraint);
			}
			
			public void  addBeforeConstraint(OrderingConstraint orderingConstraint)
			{
				myOrderingConstraintHolder.addBeforeConstraint(orderingConstraint);
			}
			
			public void  removeAfterConstraint(OrderingConstraint orderingConstraint)
			{
				myOrderingConstraintHolder.removeAfterConstraint(orderingConstraint);
			}
			
			public void  removeBeforeConstraint(OrderingConstraint orderingConstraint)
			{
				myOrderingConstraintHolder.removeBeforeConstraint(orderingConstraint);
			}

            /// <summary>
            /// Returns null while no call message fills the horizontal-constraint slot; otherwise
            /// returns that message's top horizontal constraint.
            /// </summary>
            public override HorizontalConstraint getHorizontalConstraint()
			{
				if (myHorizontalConstraintCallMessage == null)
					return null;

                return myHorizontalConstraintCallMessage.getTopHorizontalConstraint();
			}
			
			/// <summary>
			/// Any exception raised while resolving the owning bracket's lifeline is rethrown with
			/// the bracket in the text and the original kept as the inner exception.
			/// </summary>
			public override LifeLine getLifeLine()
			{
				try
				{
					return myNoTimeBracketGen.getLifeLine().getVerticalLayoutLifeLine();
				}
				catch(System.Exception ex)
				{
					throw new System.Exception("We have a problem with container of " + myNoTimeBracketGen, ex);
				}
			}
			
			public override LifeLineElement_Position getPosition()
			{
				return myPosition;
			}
			
			/// <summary>
			/// Returns the same object as getPosition, typed as NoTimePosition so callers inside
			/// the assembly can use the two-argument setPositionValue.
			/// </summary>
			internal NoTimePosition getNoTimePosition()
			{
				return myPosition;
			}
			
			internal LMCallMessageSynch getHorizontalConstraintCallMessage()
			{
				return myHorizontalConstraintCallMessage;
			}
			
			/// <summary>
			/// Performs no checks; PositioningGen.setMessageAsHorizontalConstraint is the path that
			/// enforces the one-message rule.
			/// </summary>
			internal void  setHorizontalConstraintCallMessage(LMCallMessageSynch horizontalConstraintCallMessage)
			{
				myHorizontalConstraintCallMessage = horizontalConstraintCallMessage;
			}
			
			/// <summary>
			/// The ordering-constraint holder is created before the owner and position fields are
			/// assigned; position is stored and returned unchanged.
			/// </summary>
			internal LifeLineElementImpl(LMNoTimeBracketGen noTimeBracketGen, int pointOffset, int size, NoTimePosition position):base(pointOffset, size)
			{
				InitBlock(new SDVerticalLayoutInputImpl.OrderingConstraintHolder());
				this.myNoTimeBracketGen = noTimeBracketGen;
				this.myPosition = position;
			}
			
			private readonly LMNoTimeBracketGen myNoTimeBracketGen;
			private SDVerticalLayoutInputImpl.OrderingConstraintHolder myOrderingConstraintHolder;
			private NoTimePosition myPosition;
			private LMCallMessageSynch myHorizontalConstraintCallMessage;
		}
		
		/// <summary>
		/// Holds both the call and the return messages attached to this end; subclasses reach it
		/// through getMessagesContainer.
		/// </summary>
		private readonly SendReceiveMessagesContainer myMessagesContainer = new SendReceiveMessagesContainer();
		
		internal LMNoTimeBracketGen(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner):base(diagramBracketNode, bracketMetaObject, lmOwner)
		{

		}
		
		/// <summary>
		/// Element whose horizontal-constraint slot PositioningGen reads and writes. For an
		/// invocation it stays null until an execution attaches an element through
		/// setAlienLifeLineElement.
		/// </summary>
		protected abstract LMNoTimeBracketGen.LifeLineElementImpl getConstraintedLifeLineElementImpl();
		
		public void  addMessage(LMMessage lmMessage)
		{
			myMessagesContainer.addMessage(lmMessage);
		}
		
		public void  removeMessage(LMMessage lmMessage)
		{
			myMessagesContainer.removeMessage(lmMessage);
		}
		
		protected IList getCallMessages()
		{
			return myMessagesContainer.getCallMessages();
		}
		
		protected IList getReturnMessages()
		{
			return myMessagesContainer.getReturnMessages();
		}
		
		protected SendReceiveMessagesContainer getMessagesContainer()
		{
			return myMessagesContainer;
		}
		
		/// <summary>
		/// Each call message receives pos and its index among the call messages;
		/// isSendNotReceiveEnd tells the message which of its ends to move. Example: two calls and
		/// one return at pos 100 place the calls at 100 with siblings 0 and 1, and the return at
		/// 105 with sibling 0.
		/// </summary>
		internal virtual void  setVerticalPosition(int pos)
		{
			int cnt = 0;
			foreach (LMMessage lmCallMessage in getCallMessages())
			{
				lmCallMessage.setLMMessageEndVerticalPosition(pos, isSendNotReceiveEnd(), cnt);
				cnt++;
			}
			{
				// Return messages are numbered separately, starting again at 0.
				int cnt1 = 0;

				foreach (LMMessage lmReturnMessage in getReturnMessages())
				{
					lmReturnMessage.setLMMessageEndVerticalPosition(pos + 5, isSendNotReceiveEnd(), cnt1);
					cnt1++;
				}
			}
		}
		
		protected abstract bool isSendNotReceiveEnd();
		
		public abstract LMMessageEnd_Positioning getPositioning();

		internal interface NoTimePosition:LifeLineElement_Position
		{
			void  setPositionValue(int pos, bool doNotReshapeMessages);
		}
		
		/// <summary>
		/// Messages that do not run from send to receive are ignored; LMReturnMessage is one of
		/// them. This end compares itself by reference with the message's send end to pick the
		/// coordinate to read, then writes it through the element position. For an execution that
		/// write also pushes the position back out to its messages. The reshape state is recorded
		/// last.
		/// </summary>
		public void  messageIsJustReshaped(LMMessage lmMessage, JustReshapedState justReshapedState)
		{
			if (!lmMessage.isFromSendToReceive())
				return ;
			
			bool thisIsSendEnd = (System.Object) lmMessage.getSendMessageEnd() == this;
			
			bool isSendNotReceiveMessageEnd = thisIsSendEnd;
			
			int pos = lmMessage.getLMMessageEndVerticalPosition(isSendNotReceiveMessageEnd);
			
			((LifeLineElement_Position) getElementPosition()).setPositionValue(pos);
			
			setJustReshaped(justReshapedState);
		}
		
		/// <summary>
		/// Checks only the call messages, so return messages still in the container do not raise.
		/// The error text names the diagram link of the first remaining call message.
		/// </summary>
		internal void  assertHasNoLinks()
		{
			if (myMessagesContainer.getCallMessages().Count != 0)
			{
				LMMessage lmMessage = (LMMessage) myMessagesContainer.getCallMessages()[0];
				throw new System.Exception("We still have messages: " + lmMessage.getDiagramLink());
			}
		}
		
		protected abstract NoTimePosition getElementPosition();
		
		/// <summary>
		/// Positioning shared by both subclasses. Every query goes through
		/// getConstraintedLifeLineElementImpl on the enclosing bracket, so results reflect
		/// whichever element is attached at call time. That element is the top element, and there
		/// is no bottom element.
		/// </summary>
		protected class PositioningGen:LMMessageEnd_VerticalConstraintedPositioning
		{
			private readonly LMNoTimeBracketGen enclosingInstance;
			/// <summary>
			/// True only while the slot is empty; the argument is not consulted.
			/// </summary>
			public bool canSetMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch)
			{
				return enclosingInstance.getConstraintedLifeLineElementImpl().getHorizontalConstraintCallMessage() == null;
			}
			
			public bool hasMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch)
			{
				return enclosingInstance.getConstraintedLifeLineElementImpl().getHorizontalConstraintCallMessage() == lmCallMessageSynch;
			}
			
			/// <summary>
			/// Setting requires an empty slot. Clearing requires the slot to hold exactly this
			/// message by reference, so clearing an empty slot with a non-null argument also
			/// throws.
			/// </summary>
			public void  setMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch, bool isConstraint)
			{
				if (isConstraint)
				{
					if (enclosingInstance.getConstraintedLifeLineElementImpl().getHorizontalConstraintCallMessage() != null)
					{
						throw new System.Exception("Horizontal constraint is already set");
					}
					enclosingInstance.getConstraintedLifeLineElementImpl().setHorizontalConstraintCallMessage(lmCallMessageSynch);
				}
				else
				{
					if (enclosingInstance.getConstraintedLifeLineElementImpl().getHorizontalConstraintCallMessage() != lmCallMessageSynch)
					{
						throw new System.Exception("Cannot reset ANOTHER horizontal constraint");
					}
					enclosingInstance.getConstraintedLifeLineElementImpl().setHorizontalConstraintCallMessage(null);
				}
			}
			
			public LMMessageEnd_ConnectableLifeLineElement getTopLifeLineElement()
			{
				return enclosingInstance.getConstraintedLifeLineElementImpl();
			}
			
			public LifeLineElement getBottomLifeLineElement()
			{
				return null;
			}

            public LMLifeLine getLifeLine()
            {
                return this.enclosingInstance.getLifeLine();
            }

			internal PositioningGen(LMNoTimeBracketGen enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
		}
	}
}
