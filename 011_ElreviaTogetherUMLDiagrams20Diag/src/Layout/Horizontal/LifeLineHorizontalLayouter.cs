/*
 * Measures the horizontal room one lifeline needs, then applies the centre position its caller
 * picks. scanAndPrepareLayout walks the lifeline's bracket tree once. During the walk it records
 * an offset from the centre line for each nested bracket, widens the left and right half widths,
 * tells the frame manager which frames are entered and left, and adds outgoing messages to a
 * shared list. The result is a PreparedLayout holding the widths and bracket records. The caller
 * picks a centre line and calls layout, which sets the lifeline and the X and Width of each
 * recorded bracket's node from that centre.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal
{
	using System.Collections;




	using Elrevia.Together.Diagram.Basics;
	using Elrevia.Together.Diagram.Basics.Diagram;




	using Elrevia.Together.UMLDiagrams20.DiagramInteraction;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;

	internal class LifeLineHorizontalLayouter : ComparableVerticalElement
	{
		private readonly LMLifeLine myLMLifeLine;

		internal LifeLineHorizontalLayouter(LMLifeLine lifeLine)
		{
			this.myLMLifeLine = lifeLine;
		}

		public override int getX()
		{
			return myLMLifeLine.getDiagramNode().X;
		}

		public override int getWidth()
		{
			return myLMLifeLine.getDiagramNode().Width;
		}

		/// <summary>
		/// Half widths are measured from the lifeline's centre line, and layout must be given the
		/// centre the caller settled on.
		/// </summary>
		public interface PreparedLayout
		{
			int getLeftHalfWidth();
			int getRightHalfWidth();
			int getCurrentCenterPos();

			void layout(int centerLinePos);
		}

		internal PreparedLayout scanAndPrepareLayout(FrameManager frameManager, IList messagesCollection)
		{
			PerLifeLineSession plls = new PerLifeLineSession(this, frameManager, messagesCollection);
			return plls.go();
		}

		#region Class per-life-line-seesion

		private class PerLifeLineSession
		{
			private readonly LifeLineHorizontalLayouter myLifelineHorizontalLayouter;
			private readonly FrameManager myFrameManager;
			private readonly IList myMessagesCollection;

			private int myLeftHalfWidth;
			private int myRightHalfWidth;
			private readonly IList myShiftedBracketInfoList = new ArrayList();
			private readonly IList myCenteredBracketInfoList = new ArrayList();

			internal PerLifeLineSession(LifeLineHorizontalLayouter lifelineHorizontalLayouter, FrameManager frameManager, IList messagesCollection)
			{
				this.myLifelineHorizontalLayouter = lifelineHorizontalLayouter;
				this.myFrameManager = frameManager;
				this.myMessagesCollection = messagesCollection;
			}

			internal PreparedLayout go()
			{
				// The root record stands for the lifeline itself, with no bracket, no parent and
				// offset 0; it is never added to the shifted list, so layout does not place it.
				ShiftedBracketInfo rootBracketInfo = new ShiftedBracketInfo(null, null, 0);
				//increase the width of root ShiftedBracketInfo
				rootBracketInfo.adjustMaxLeftPos(20);

				// After the walk, the root's maximum holds the furthest right extent of any nested
				// bracket, and it is at least 20.
				processBracketList(myLifelineHorizontalLayouter.myLMLifeLine.getChildBracketsList().getListView(), 0, false, rootBracketInfo);
                //real width of this lifeline is width by vertical bracket info
                adjustRigthHalfWidth(rootBracketInfo.getMaxLeftPos());
    
				//adjust width to preferred width.
				adjustLeftHalfWidth(10);
				adjustRigthHalfWidth(10);

				// Integer halving, so a head name 75 wide needs 37 on each side.
				int headHalfWidth = myLifelineHorizontalLayouter.myLMLifeLine.getHeadNameWidth() / 2;
				adjustLeftHalfWidth(headHalfWidth);
				adjustRigthHalfWidth(headHalfWidth);

				return new PerLifeLineSessionPreparedLayout(myLifelineHorizontalLayouter.myLMLifeLine, myLeftHalfWidth, myRightHalfWidth, headHalfWidth, myShiftedBracketInfoList, myCenteredBracketInfoList);
			}

			/// <summary>
			/// Simple brackets are centred on the parent's offset; every other bracket gets a
			/// shifted record and its subtree is walked. The parent's maximum is then raised to the
			/// largest maximum among these children, so extents bubble up to the root.
			/// </summary>
			private void processBracketList(IList subbrackets, int offset, bool shouldShiftRight, ShiftedBracketInfo parentBracketInfo)
			{
                //to signal that no subbrackets have been processed
                int myMaxLeftPos = 0;
				foreach (LMLifeLineBracket lmLifeLineBracket in subbrackets)
				{
					if (lmLifeLineBracket is LMSimpleLifeLineBracket)
					{
						processSimpleBracket((LMSimpleLifeLineBracket) lmLifeLineBracket, parentBracketInfo);
						continue;
					}

					ShiftedBracketInfo lbi = processBracket(lmLifeLineBracket, offset, shouldShiftRight, parentBracketInfo);
                    if (lbi.getMaxLeftPos() > myMaxLeftPos)
                    {
                        myMaxLeftPos = lbi.getMaxLeftPos();
                    }
				}
                parentBracketInfo.adjustMaxLeftPos(myMaxLeftPos);
            }

			private void processSimpleBracket(LMSimpleLifeLineBracket bracket, ShiftedBracketInfo parentBracketInfo)
			{
				CenteredBracketInfo centeredBracketInfo = new CenteredBracketInfo(bracket, parentBracketInfo.getOffset());
				addCenteredBracketInfo(centeredBracketInfo);
			}

			/// <summary>
			/// Nested execution occurrences step 10 pixels right of an enclosing execution, while
			/// the first execution on a path keeps the parent's offset. Example: executions nested
			/// three deep get offsets 0, 10 and 20, with maxima 20, 30 and 40. Invocation
			/// occurrences step 2 right with width 16, and any other bracket keeps the offset with
			/// width 10. Changing shouldShiftRight here affects only what this bracket's children
			/// receive, not its siblings.
			/// </summary>
			private ShiftedBracketInfo processBracket(LMLifeLineBracket bracket, int offset, bool shouldShiftRight, ShiftedBracketInfo parentBracketInfo)
			{
				int maxWidth = 10;

				if (bracket is LMExecutionOccurence)
				{
					if (shouldShiftRight)
					{
						offset += 10;
					}

					shouldShiftRight = true;
					maxWidth = 20;
				}
				else if (bracket is LMInvocationOccurence)
				{
               	              offset += 2;
					maxWidth = 16;
				}

				// Added before the children are walked, so the list is in pre-order, with each
				// parent ahead of its descendants.
				ShiftedBracketInfo shiftedBracketInfo = new ShiftedBracketInfo(bracket, parentBracketInfo, offset);
				shiftedBracketInfo.adjustMaxWidth(maxWidth);
				addShiftedBracketInfo(shiftedBracketInfo);

				if (bracket is LMSendMessageEnd)
				{
					LMSendMessageEnd lmSendMessageEnd = (LMSendMessageEnd) bracket;
					collectLMMessages(lmSendMessageEnd);
				}

				LMFrame boundedFrame = null;
				if (bracket is LMMountingRegion)
				{
					LMMountingRegion lmMountingRegion = (LMMountingRegion) bracket;
					LMMountingLink lmMountingLink = lmMountingRegion.getMountingLinkConstructed();
					if (lmMountingLink != null)
					{
						boundedFrame = lmMountingLink.getFrame();
					}
				}
				// The frame manager sees this frame as entered while the bracket's subtree is
				// scanned; the finally block ends the reference even if the walk throws.
				if (boundedFrame != null)
				{
					myFrameManager.frameReferenceStarted(boundedFrame);
				}

				try
				{
					processBracketList(bracket.getChildBracketsList().getListView(), offset, shouldShiftRight, shiftedBracketInfo);
				}
				finally
				{
					if (boundedFrame != null)
					{
						myFrameManager.frameReferenceFinished(boundedFrame);
					}
				}

				return shiftedBracketInfo;
			}

			/// <summary>
			/// Messages go into the caller's list, which collects them across all lifelines.
			/// </summary>
			private void collectLMMessages(LMSendMessageEnd sendMessageEnd)
			{
				ICollection subCollection = sendMessageEnd.getOutgoingLMMessages();
				foreach (object message in subCollection)
				{
					myMessagesCollection.Add(message);
				}
			}

			private void addShiftedBracketInfo(ShiftedBracketInfo shiftedBracketInfo)
			{
				myShiftedBracketInfoList.Add(shiftedBracketInfo);
			}

			/// <summary>
			/// A centred bracket widens the left half by how far its left border lies left of the
			/// centre, and the right half by its right border. Example: width 25 at offset 10 gives
			/// borders -2 and 23, so the left half becomes at least 2 and the right half at least
			/// 23.
			/// </summary>
			private void addCenteredBracketInfo(CenteredBracketInfo centeredBracketInfo)
			{
				myCenteredBracketInfoList.Add(centeredBracketInfo);
				adjustLeftHalfWidth(-centeredBracketInfo.getLeftBorderPos());
				adjustRigthHalfWidth(centeredBracketInfo.getRightBorderPos());
			}

			/// <summary>
			/// Both adjust methods only ever grow the value, so each half width ends as the largest
			/// requirement seen.
			/// </summary>
			private void adjustLeftHalfWidth(int leftHalfWidth)
			{
				if (myLeftHalfWidth < leftHalfWidth)
				{
					myLeftHalfWidth = leftHalfWidth;
				}
			}

			private void adjustRigthHalfWidth(int rigthHalfWidth)
			{
				if (myRightHalfWidth < rigthHalfWidth)
				{
					myRightHalfWidth = rigthHalfWidth;
				}
			}
		
			private class PerLifeLineSessionPreparedLayout : PreparedLayout
			{
				private readonly LMLifeLine pllsLifeline;
				private readonly int pllsLeftHalfWidth;
				private readonly int pllsRightHalfWidth;
				private readonly int pllsHeadHalfWidth;
				private readonly IList pllsShiftedBracketInfoList;
				private readonly IList pllsCenteredBracketInfoList;

				internal PerLifeLineSessionPreparedLayout(LMLifeLine lifeline, int leftHalfWidth, int rightHalfWidth, int headHalfWidth, IList shiftedBracketInfoList, IList centeredBracketInfoList)
				{
                    this.pllsLifeline = lifeline;
                    this.pllsLeftHalfWidth = leftHalfWidth;
					this.pllsRightHalfWidth = rightHalfWidth;
                    this.pllsHeadHalfWidth = headHalfWidth;
					this.pllsShiftedBracketInfoList = shiftedBracketInfoList;
					this.pllsCenteredBracketInfoList = centeredBracketInfoList;
				}

				public int getLeftHalfWidth()
				{
					return pllsLeftHalfWidth;
				}

				public int getRightHalfWidth()
				{
					return pllsRightHalfWidth;
				}

				/// <summary>
				/// The centre this lifeline would have if its node kept its current X.
				/// </summary>
				public int getCurrentCenterPos()
				{
					return pllsLifeline.getDiagramNode().X + pllsLeftHalfWidth;
				}

				/// <summary>
				/// Each shifted bracket node's left side is placed 10 left of the centre plus its
				/// offset, so a top-level execution 20 wide is centred on the line.
				/// </summary>
				public void layout(int centerLinePos)
				{
					pllsLifeline.setHorizontalPos(centerLinePos, pllsLeftHalfWidth, pllsRightHalfWidth, pllsHeadHalfWidth);

					foreach (ShiftedBracketInfo shiftedBracketInfo in pllsShiftedBracketInfoList)
					{
						LMLifeLineBracket bracket = shiftedBracketInfo.getBracket();
						IDiagramNode visibleElement = bracket.getDiagramNode();

						int botwidth;
                        
						if (bracket is LMExecutionOccurence)
						{
							botwidth = 20;
						}
						else if (bracket is LMNoTimeBracketGen)
						{
							botwidth = 20;
						}
						else if (bracket is LMSimpleLifeLineBracket)
						{
							botwidth = shiftedBracketInfo.getWidth();
						}
						else if (bracket is LMInvocationOccurence)
						{
							botwidth = 16;
						}
						else
						{
							// Other brackets stretch to their parent's maximum and then take it on
							// as their own. Parents come before children in the list, so a parent
							// has already been stretched when its children read it. Example: a
							// parent maximum of 40 and an offset of 10 give a width of 30.
							int parentMaxLeftPos = shiftedBracketInfo.getParentBracketInfo().getMaxLeftPos();
							botwidth = parentMaxLeftPos - shiftedBracketInfo.getOffset();
							
							//updating parent information
							shiftedBracketInfo.adjustMaxLeftPos(parentMaxLeftPos);
						}
						int botLeftPos = centerLinePos + shiftedBracketInfo.getOffset() - 10;
						visibleElement.X = botLeftPos;
						visibleElement.Width = botwidth;
                        
						shiftedBracketInfo.getBracket().setHorizontalPosition(botLeftPos);
					}

					foreach (CenteredBracketInfo centeredBracketInfo in pllsCenteredBracketInfoList)
					{
						int botwidth = centeredBracketInfo.getWidth();
						// Centred brackets are drawn at least 20 wide, centred on their offset
						// from the line.
						if (botwidth < 20)
						{
							botwidth = 20;
						}
						// Example: width 30 at offset 0 with the centre at 200 gives X = 185.
						int botLeftPos = centeredBracketInfo.getOffset() + centerLinePos - botwidth / 2;
						IDiagramNode visibleElement = centeredBracketInfo.getBracket().getDiagramNode();
						visibleElement.X = botLeftPos;
						visibleElement.Width = botwidth;
					}
				}
			}
		}

		#endregion

		#region ShiftedBracketInfo
		/// <summary>
		/// The maximum is a running largest value of offset + width over this bracket and its
		/// descendants, and getWidth is the span from the offset up to it.
		/// </summary>
		private class ShiftedBracketInfo
		{
			private readonly LMLifeLineBracket myBracket;
			private readonly ShiftedBracketInfo myParentBracketInfo;
			private readonly int myOffset;

			public ShiftedBracketInfo getParentBracketInfo()
			{
				return myParentBracketInfo;
			}

			public LMLifeLineBracket getBracket()
			{
				return myBracket;
			}
			
			
			private int myMaxLeftPos;

			internal ShiftedBracketInfo(LMLifeLineBracket lmLifeLineBracket, ShiftedBracketInfo parentBracketInfo, int offset)
			{
				this.myBracket = lmLifeLineBracket;
				this.myParentBracketInfo = parentBracketInfo;
				this.myMaxLeftPos = 0;
				this.myOffset = offset;
			}

			internal int getOffset()
			{
				return myOffset;
			}

			internal int getWidth()
			{
				return myMaxLeftPos - myOffset;
			}

			internal int getMaxLeftPos()
			{
				return myMaxLeftPos;
			}

			internal void adjustMaxLeftPos(int leftPos)
			{
				if (myMaxLeftPos < leftPos)
				{
					myMaxLeftPos = leftPos;
				}
			}

			internal void adjustMaxWidth(int width)
			{
				adjustMaxLeftPos(myOffset + width);
			}
		}
		#endregion

		#region CenteredBracketInfo
		private class CenteredBracketInfo
		{
			private readonly LMSimpleLifeLineBracket mySimpleLifeLineBracket;
			private readonly int myOffset;

			internal CenteredBracketInfo(LMSimpleLifeLineBracket simpleLifeLineBracket, int offset)
			{
				this.mySimpleLifeLineBracket = simpleLifeLineBracket;
				this.myOffset = offset;
			}

			/// <summary>
			/// For odd widths the extra pixel goes to the right, so 25 splits into 12 on the left
			/// and 13 on the right.
			/// </summary>
			public int getLeftBorderPos()
			{
				return myOffset - getHalf(getWidth());
			}

			public int getRightBorderPos()
			{
				return myOffset + getAnotherHalf(getWidth());
			}

			internal int getWidth()
			{
				return mySimpleLifeLineBracket.getPreferedWidth();
			}

			internal int getOffset()
			{
				return myOffset;
			}

			internal LMSimpleLifeLineBracket getBracket()
			{
				return mySimpleLifeLineBracket;
			}

			private static int getHalf(int n)
			{
				return n / 2;
			}

			private static int getAnotherHalf(int n)
			{
				return n - n / 2;
			}
		}
		#endregion
	}
}
