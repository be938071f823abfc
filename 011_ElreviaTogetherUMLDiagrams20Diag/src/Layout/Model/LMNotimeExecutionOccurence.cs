/*
 * Zero-duration receive end (execution) on a lifeline. It owns a lifeline element sized from the
 * bracket metadata's top and bottom out space, and a PositionImpl that maps the layout position
 * onto its diagram node's Y, forcing the height to 1. Its child list pairs each child bracket with
 * an invocation wrapper. The first invocation child attached gets the primary wrapper and shares
 * this execution's own element; later ones get a secondary wrapper that has its own virtual
 * element. Setting the vertical position moves this end's messages and then the primary
 * invocation's messages. Vertical layout sees the element followed by an iterator over the child
 * brackets.
 */
using System;
using System.Collections;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;


using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal class LMNotimeExecutionOccurence: LMNoTimeBracketGen, LMReceiveMessageEnd
	{
		private readonly LMMessageEnd_Positioning myPositioning;
		private readonly LMNoTimeBracketGen.LifeLineElementImpl myLifeLineElement;
		
		private readonly PrimaryNoTimeInvocationWrapper myPrimaryNoTimeInvocationWrapper;
		private readonly LmBracketsList myBracketsList;
		
		internal LMNotimeExecutionOccurence(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner):base(diagramBracketNode, bracketMetaObject, lmOwner)
		{
			myPositioning = new PositioningImpl(this);
			// pointOffset is the top out space and size is the top plus the bottom out space.
			// Example: top 4 and bottom 6 give offset 4 and size 10.
			myLifeLineElement = new LifeLineElementImpl(this, bracketMetaObject.getTopOutSpace(), bracketMetaObject.getTopOutSpace() + bracketMetaObject.getBottomOutSpace(), new PositionImpl(this));
			myPrimaryNoTimeInvocationWrapper = new PrimaryNoTimeInvocationWrapper(this);
			myBracketsList = new NotimeExecutionBracketsList(this);
		}
		
		public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements()
		{
			return new NotimeExecutionVerticalLayoutElements(this);
		}
		/// <summary>
		/// Moves this end's messages first, then the primary invocation's messages to the same pos.
		/// Secondary invocations are moved through their own wrapper positions, not here.
		/// </summary>
		internal override void  setVerticalPosition(int pos)
		{
			base.setVerticalPosition(pos);
			
			if (myPrimaryNoTimeInvocationWrapper.getInvocationOccurence() != null)
			{
				myPrimaryNoTimeInvocationWrapper.getInvocationOccurence().setVerticalPosition(pos);
			}
        }

		protected override bool isSendNotReceiveEnd()
		{
			return false;
		}
		
		public override LMMessageEnd_Positioning getPositioning()
		{
			return myPositioning;
		}
		
		public override LmBracketsList getChildBracketsList()
		{
			return myBracketsList;
		}
		
		protected override LMNoTimeBracketGen.NoTimePosition getElementPosition()
		{
			return myLifeLineElement.getNoTimePosition();
		}
		
		protected override LMNoTimeBracketGen.LifeLineElementImpl getConstraintedLifeLineElementImpl()
		{
			return myLifeLineElement;
		}
		
		new private class NotimeExecutionVerticalLayoutElements:SDVerticalLayoutInputImpl.NullFreeIteratorForArray
		{
			private LMNotimeExecutionOccurence myNotimeExecution;
			
			/// <summary>
			/// Exactly two items, matching base(2). Index 0 is this execution's element and index 1
			/// is a fresh iterator over the child brackets; any other index throws.
			/// </summary>
			override protected System.Object this[int pos]
			{
				get
				{
					switch (pos)
					{
					    case 0:
						    return myNotimeExecution.myLifeLineElement;
					    case 1:
						    return new LMBracketContainer.ChildBracketsNFIterator(myNotimeExecution);
					    default:
						throw new System.IndexOutOfRangeException();
					}
				}
				
			}
			
			internal NotimeExecutionVerticalLayoutElements(LMNotimeExecutionOccurence notimeExecution):base(2)
			{
				InitBlock(notimeExecution);
			}
			
			private void  InitBlock(LMNotimeExecutionOccurence notimeExecution)
			{
				this.myNotimeExecution = notimeExecution;
			}
		}
		
		private class PositionImpl:LMNoTimeBracketGen.NoTimePosition
		{
			private LMNotimeExecutionOccurence myNotimeExecution;
			
			private void  InitBlock(LMNotimeExecutionOccurence notimeExecution)
			{
				this.myNotimeExecution = notimeExecution;
			}

			public int getPositionValue()
			{
				return myNotimeExecution.getDiagramNode().Y;
			}
			
			public void  setPositionValue(int pos)
			{
				setPositionValue(pos, false);
			}
			
			/// <summary>
			/// Writes Y and collapses the height to 1. Unless doNotReshapeMessages is true, it also
			/// calls setVerticalPosition, which re-places every attached message and the primary
			/// invocation. Passing true moves the node without reshaping the message links.
			/// </summary>
			public void  setPositionValue(int pos, bool doNotReshapeMessages)
			{
				myNotimeExecution.getDiagramNode().Y = pos;
				myNotimeExecution.getDiagramNode().Height = 1;
				if (!doNotReshapeMessages)
				{
					myNotimeExecution.setVerticalPosition(pos);
				}
			}
			
			public bool isVirtual()
			{
                return false;
			}

			/// <summary>
			/// Both priority flags follow the bracket's just-reshaped state, so both report true
			/// exactly when the bracket has been marked as just reshaped.
			/// </summary>
			public bool isFirstPrioritedPosition()
			{
				return myNotimeExecution.isJustReshaped();
			}

			public bool isLastPrioritedPosition()
			{
				return myNotimeExecution.isJustReshaped();
			}
			
			internal PositionImpl(LMNotimeExecutionOccurence notimeExecution)
			{
				InitBlock(notimeExecution);
			}
		}
		
		
		
		new private class PositioningImpl:LMNoTimeBracketGen.PositioningGen, LMReceiveMessageEnd_HorizontalPositioning
		{
			private LMNotimeExecutionOccurence myNotimeExecution;
			
			private void  InitBlock(LMNotimeExecutionOccurence notimeExecution)
			{
				this.myNotimeExecution = notimeExecution;
			}

			public int getReceiveEndXPos(bool toRightNotLeft)
			{
				return getReceiveMiddleXPos();
			}

			/// <summary>
			/// The receive point is a fixed 10 units right of the node's X, in either direction.
			/// Example: X 40 gives 50.
			/// </summary>
			public int getReceiveMiddleXPos()
			{
                return myNotimeExecution.getDiagramNode().X + 10;
			}
			
			internal PositioningImpl(LMNotimeExecutionOccurence notimeExecution):base(notimeExecution)
			{
				InitBlock(notimeExecution);
			}
		}
		

        /// <summary>
        /// Links one invocation child to a lifeline element. setIvocation rejects null and rejects
        /// a second attach. resetInvocation does nothing when empty.
        /// </summary>
        new private abstract class NoTimeInvocationWrapper
		{
			private LMNoTimeInvocationOccurence myInvocationOccurence;
			
			internal abstract LMNoTimeBracketGen.LifeLineElementImpl getLifeLineElementImpl();
			
			internal void  setIvocation(LMNoTimeInvocationOccurence noTimeInvocationOccurence)
			{
				if (noTimeInvocationOccurence == null)
				{
					throw new System.Exception("noTimeInvocationOccurence is null");
				}
				if (myInvocationOccurence != null)
				{
					throw new System.Exception("invocation is already set");
				}
				myInvocationOccurence = noTimeInvocationOccurence;
				// Gives the invocation this wrapper's element, so the invocation's position and
				// horizontal-constraint slot become that element's.
				noTimeInvocationOccurence.setAlienLifeLineElement(getLifeLineElementImpl());
			}
			
			/// <summary>
			/// Detaches the invocation from the element and drops the reference, so
			/// getInvocationOccurence returns null afterwards.
			/// </summary>
			internal void  resetInvocation()
			{
				if (myInvocationOccurence == null)
					return ;
				myInvocationOccurence.setAlienLifeLineElement(null);
				myInvocationOccurence = null;
			}
			
            internal LMNoTimeInvocationOccurence getInvocationOccurence()
			{
				return myInvocationOccurence;
			}
		}

        new private class PrimaryNoTimeInvocationWrapper : NoTimeInvocationWrapper
        {
            private LMNotimeExecutionOccurence myNotimeExecution;

            private void InitBlock(LMNotimeExecutionOccurence notimeExecution)
            {
                this.myNotimeExecution = notimeExecution;
            }

            /// <summary>
            /// Shares the execution's own element, so the first invocation and the execution use
            /// one position and one horizontal-constraint slot.
            /// </summary>
            internal override LMNoTimeBracketGen.LifeLineElementImpl getLifeLineElementImpl()
            {
                return myNotimeExecution.myLifeLineElement;
            }

            internal PrimaryNoTimeInvocationWrapper(LMNotimeExecutionOccurence notimeExecution)
            {
                InitBlock(notimeExecution);
            }
        }

        /// <summary>
        /// Wrapper that also serves as a virtual position: its value is 0 and it has no priority.
        /// Its own element is built in the constructor with offset 5, size 10 and this wrapper as
        /// the position.
        /// </summary>
        new private class SecondaryNoTimeInvocationWrapper : NoTimeInvocationWrapper, LMNoTimeBracketGen.NoTimePosition
        {
            private LMNotimeExecutionOccurence myNotimeExecution;

            private void InitBlock(LMNotimeExecutionOccurence notimeExecution)
            {
                this.myNotimeExecution = notimeExecution;
            }

            public int getPositionValue()
            {
                return 0;
            }

            public void setPositionValue(int pos)
            {
                setPositionValue(pos, false);
            }

            /// <summary>
            /// Only forwards pos to the attached invocation's messages and stores nothing, so
            /// getPositionValue stays 0. An invocation must be attached whenever
            /// doNotReshapeMessages is false.
            /// </summary>
            public void setPositionValue(int pos, bool doNotReshapeMessages)
            {
                if (!doNotReshapeMessages)
                {
                    getInvocationOccurence().setVerticalPosition(pos);
                }
            }

            public bool isVirtual()
            {
                return true;
            }

            public bool isFirstPrioritedPosition()
            {
                return false;
            }

            public bool isLastPrioritedPosition()
            {
                return false;
            }

            internal override LMNoTimeBracketGen.LifeLineElementImpl getLifeLineElementImpl()
            {
                return myLifeLineElementImpl;
            }

            internal SecondaryNoTimeInvocationWrapper(LMNotimeExecutionOccurence notimeExecution)
            {
                InitBlock(notimeExecution);
                // InitBlock must run first, because this line reads myNotimeExecution.
                myLifeLineElementImpl = new LMNoTimeBracketGen.LifeLineElementImpl(myNotimeExecution, 5, 10, this);
            }

            private readonly LMNoTimeBracketGen.LifeLineElementImpl myLifeLineElementImpl;

        }

        /// <summary>
        /// Keeps two ArrayLists of equal length in the same index order: the child brackets, and
        /// for each one its invocation wrapper, or null for a non-invocation child. Every change
        /// updates both lists together. getListView and enumeration expose a read-only wrapper over
        /// the bracket list.
        /// </summary>
        new private class NotimeExecutionBracketsList : LmBracketsList
        {
            private LMNotimeExecutionOccurence myNotimeExecution;

            private void InitBlock(LMNotimeExecutionOccurence notimeExecution)
            {
                this.myNotimeExecution = notimeExecution;
            }

            public IList getListView()
            {
                return myListView;
            }

            public IEnumerator GetEnumerator()
            {
                return myListView.GetEnumerator();
            }

            public int size()
            {
                return myBracketsList.Count;
            }

            public bool isEmpty()
            {
                return myBracketsList.Count == 0;
            }

            /// <summary>
            /// oldIndexList gives, for each new slot, the old index to take, and the wrappers move
            /// the same way. Example: [2,0,1] on [A,B,C] yields [C,A,B]. Only the length is
            /// checked. Clear plus AddRange keep the same ArrayList instances, so the read-only
            /// view made in the constructor still reflects the new order.
            /// </summary>
            public void reorderList(IList oldIndexList)
            {
                if (oldIndexList.Count != myBracketsList.Count)
                {
                    throw new System.Exception("Wrong size of list");
                }
                IList newBracketsList = new ArrayList(myBracketsList.Count);
                IList newInvocationWrapperList = new ArrayList(myBracketsList.Count);
                foreach (int intOldIndex in oldIndexList)
                {
                    int oldIndex = intOldIndex;
                    newBracketsList.Add(myBracketsList[oldIndex]);
                    newInvocationWrapperList.Add(myInvocationWrapperList[oldIndex]);
                }
                myBracketsList.Clear();
                myBracketsList.AddRange(newBracketsList);
                myInvocationWrapperList.Clear();
                myInvocationWrapperList.AddRange(newInvocationWrapperList);
            }

            /// <summary>
            /// Non-invocation children are stored with a null wrapper, which keeps the two lists
            /// aligned.
            /// </summary>
            public void Add(LMLifeLineBracket lifeLineBracket)
            {
                NoTimeInvocationWrapper noTimeInvocationWrapper;
                if (lifeLineBracket is LMNoTimeInvocationOccurence)
                {
                    LMNoTimeInvocationOccurence noTimeInvocationOccurence = (LMNoTimeInvocationOccurence)lifeLineBracket;
                    // Only the first invocation takes the primary wrapper. Removing it clears
                    // the primary, so the next invocation added takes it.
                    if (myNotimeExecution.myPrimaryNoTimeInvocationWrapper.getInvocationOccurence() == null)
                    {
                        noTimeInvocationWrapper = myNotimeExecution.myPrimaryNoTimeInvocationWrapper;
                    }
                    else
                    {
                        noTimeInvocationWrapper = new SecondaryNoTimeInvocationWrapper(myNotimeExecution);
                    }
                    noTimeInvocationWrapper.setIvocation(noTimeInvocationOccurence);
                }
                else
                {
                    noTimeInvocationWrapper = null;
                }
                myBracketsList.Add(lifeLineBracket);
                myInvocationWrapperList.Add(noTimeInvocationWrapper);
            }
            /// <summary>
            /// Finds the index by IndexOf, detaches the invocation from its wrapper, then removes
            /// both entries at that index. A bracket not in the list throws before anything
            /// changes.
            /// </summary>
            public void Remove(LMLifeLineBracket lifeLineBracket)
            {
                int index = myBracketsList.IndexOf(lifeLineBracket);
                if (index == - 1)
                {
                    throw new System.Exception("Cannot find bracket in list");
                }
                NoTimeInvocationWrapper noTimeInvocationWrapper = (NoTimeInvocationWrapper) myInvocationWrapperList[index];
                if (noTimeInvocationWrapper != null)
                {
                    noTimeInvocationWrapper.resetInvocation();
                }

                myBracketsList.RemoveAt(index);
                myInvocationWrapperList.RemoveAt(index);
            }
            /// <summary>
            /// Detaches every attached invocation before clearing both lists.
            /// </summary>
            public void RemoveAll()
            {
                foreach (NoTimeInvocationWrapper noTimeInvocationWrapper in myInvocationWrapperList)
                {
                    if (noTimeInvocationWrapper != null)
                    {
                        noTimeInvocationWrapper.resetInvocation();
                    }
                }
                myBracketsList.Clear();
                myInvocationWrapperList.Clear();
            }

            private readonly ArrayList myListView;

            private readonly ArrayList myBracketsList = new ArrayList();

            private readonly ArrayList myInvocationWrapperList = new ArrayList();

            internal NotimeExecutionBracketsList(LMNotimeExecutionOccurence notimeExecution)
            {
                InitBlock(notimeExecution);
                // ArrayList.ReadOnly wraps the live bracket list, so later changes show through
                // the view without copying.
                myListView = ArrayList.ReadOnly(myBracketsList);
            }
        }
    }
}
