/*
 * Zero-duration send end on a lifeline: a bracket that sends messages and keeps child brackets in
 * a simple list. It has no lifeline element of its own. The element it uses for its position and
 * horizontal-constraint slot is supplied from outside through setAlienLifeLineElement, where an
 * execution attaches one of its elements. Horizontally, its send point is the middle of its
 * diagram node in either direction.
 */
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal class LMNoTimeInvocationOccurence : LMNoTimeBracketGen, LMSendMessageEnd
	{
		
		private readonly LMMessageEnd_Positioning myPositioning;
		
		private readonly LmBracketsList myBracketsList = new LmBracketsListSimple();
		
		/// <summary>
		/// Null until setAlienLifeLineElement attaches an element, and set back to null on detach.
		/// getElementPosition reads through it, so it must only be called while an element is
		/// attached.
		/// </summary>
		private LMNoTimeBracketGen.LifeLineElementImpl myLifeLineElementImpl;
		
		internal LMNoTimeInvocationOccurence(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner):base(diagramBracketNode, bracketMetaObject, lmOwner)
		{
			myPositioning = new PositioningImpl(this);
		}

		public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements()
		{
			return new LMBracketContainer.ChildBracketsNFIterator(this);
		}

		public LMReturnMessage findReturnMessage(LMCallMessage lmCallMessage)
		{
			return getMessagesContainer().findReturnMessage(lmCallMessage);
		}

		public ICollection getOutgoingLMMessages()
		{
			return getMessagesContainer().getOutgoingLMMessages(this);
		}
		
		protected override bool isSendNotReceiveEnd()
		{
			return true;
		}
		
		public override LMMessageEnd_Positioning getPositioning()
		{
			return myPositioning;
		}
		
		public override LmBracketsList getChildBracketsList()
		{
			return myBracketsList;
		}

		private class PositioningImpl : LMNoTimeBracketGen.PositioningGen, LMSendMessageEnd_HorizontalPositioning
		{
			private readonly LMNoTimeInvocationOccurence myNotimeInvocation;

			/// <summary>
			/// Node X plus half the width, using integer division. Example: X 40 and Width 15 give
			/// 47.
			/// </summary>
			public int getSendMiddleXPos()
			{
				return myNotimeInvocation.getDiagramNode().X + myNotimeInvocation.getDiagramNode().Width / 2;
			}

		    /// <summary>
		    /// Ignores the direction; both directions use the node's horizontal middle.
		    /// </summary>
		    public int getSendEndXPos(bool toRightNotLeft)
		    {
		        return getSendMiddleXPos();
		    }

		    internal PositioningImpl(LMNoTimeInvocationOccurence notimeInvocation)
                : base(notimeInvocation)
            {
                myNotimeInvocation = notimeInvocation;
		    }
		}
		
		internal void  setAlienLifeLineElement(LMNoTimeBracketGen.LifeLineElementImpl lifeLineElementImpl)
		{
			myLifeLineElementImpl = lifeLineElementImpl;
		}
		
		protected override LMNoTimeBracketGen.LifeLineElementImpl getConstraintedLifeLineElementImpl()
		{
			return myLifeLineElementImpl;
		}

		protected override LMNoTimeBracketGen.NoTimePosition getElementPosition()
		{
		    return myLifeLineElementImpl.getNoTimePosition();
		}
	}
}
