/*
 * Works out how much room the frames around one lifeline need on its left and right, and later
 * places those frames' borders. Each side keeps wrappers that record a frame's offset from the
 * lifeline edge, and that offset grows with nesting. A frame must be added after the frames it
 * contains, because adding it absorbs their widths and drops them from the outer list. Once all
 * frames are added, the side widths can be read. layout then sets every frame border outward from
 * the lifeline edges it is given.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal
{
	using System;
	using System.Collections;



	

	using Elrevia.Together.Diagram.Basics;
	using Elrevia.Together.Diagram.Basics.Diagram;




	using Elrevia.Together.UMLDiagrams20.DiagramInteraction;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;

	internal class LifeLineDressImpl : LifeLineDress
	{
		private readonly OneSide myLeftSide = new OneSide("l");
		private readonly OneSide myRightSide = new OneSide("r");

		/// <summary>
		/// The furthest inset among the outermost left frames, meaning how far the left frames
		/// reach past the lifeline's left edge; this is 0 when no frame was added.
		/// </summary>
		public int getLeftAdditionalSpace()
		{
			return myLeftSide.getInsetWidth();
		}

		public int getRightAdditionalSpace()
		{
			return myRightSide.getInsetWidth();
		}

		/// <summary>
		/// x is the lifeline's left edge and x + width is its right edge; left borders go to x
		/// minus each frame's offset and right borders to x + width plus it.
		/// </summary>
		public void layout(int x, int width)
		{
			PositionSetter leftPositionSetter = new LeftPositionSetter(x);
			myLeftSide.layout(leftPositionSetter);
			
			PositionSetter rightPositionSetter = new RightPositionSetter(x + width);
			myRightSide.layout(rightPositionSetter);
		}

		/// <summary>
		/// Only left frames carry a layouter for unmounted child frames, so that column sits inside
		/// the left border.
		/// </summary>
		internal void addLeftFrame(LMFrame lmFrame, UntiedFrameHorizontalLayouter untiedFrameLayouter)
		{
			myLeftSide.addFrame(lmFrame, untiedFrameLayouter);
		}

		/// <summary>
		/// Right frames never get an untied layouter, so RightPositionSetter.setUntiedFramePosition
		/// is not reached from OneSide.layout.
		/// </summary>
		internal void addRightFrame(LMFrame lmFrame)
		{
			myRightSide.addFrame(lmFrame, null);
		}

		#region types

		private abstract class PositionSetter
		{
			internal abstract void setFrameBorderPosition(LMFrame lmFrame, int offset);
			internal abstract void setUntiedFramePosition(UntiedFrameHorizontalLayouter untiedFrameLayouter, int outerSizePos);
		}

		private class LeftPositionSetter : PositionSetter
		{
			private readonly int myLeftPos;

			public LeftPositionSetter(int leftPos)
			{
				this.myLeftPos = leftPos;
			}

			internal override void setFrameBorderPosition(LMFrame lmFrame, int offset)
			{
				lmFrame.setLeftBorderPosByLayout(myLeftPos - offset);
			}

			/// <summary>
			/// OneSide.layout passes offset - 5, so the untied frames start 5 pixels inside the
			/// border: a left edge of 100 and offset 30 put the border at 70 and the untied frames
			/// at 75.
			/// </summary>
			internal override void setUntiedFramePosition(UntiedFrameHorizontalLayouter untiedFrameLayouter, int outerSizePos)
			{
				untiedFrameLayouter.layout(myLeftPos - outerSizePos);
			}
		}

		private class RightPositionSetter : PositionSetter
		{
			private readonly int myRightPos;

			public RightPositionSetter(int rightPos)
			{
				this.myRightPos = rightPos;
			}

			internal override void setFrameBorderPosition(LMFrame lmFrame, int offset)
			{
				lmFrame.setRightBorderPosByLayout(myRightPos + offset);
			}

			internal override void setUntiedFramePosition(UntiedFrameHorizontalLayouter untiedFrameLayouter, int outerSizePos)
			{
				//never called because empty frame cannot be at the right side of the lifeline
				throw new System.Exception("lifelinedressimpl:rightpositionsetter");
			}
		}

		private class OneSide
		{
			private readonly string myDebugId;
			/// <summary>
			/// Wrappers not yet enclosed by a frame added later on this side; only these decide the
			/// side's inset width.
			/// </summary>
			private readonly IList myOuterFrameWrappers = new ArrayList();
			/// <summary>
			/// Every wrapper ever added, in order of addition, so that layout also positions frames
			/// nested inside others.
			/// </summary>
			private readonly IList myFrameWrappers = new ArrayList();

			internal OneSide(string debugId)
			{
				this.myDebugId = debugId;
			}

			/// <summary>
			/// The new frame's offset is the largest inset offset among the outer wrappers it
			/// directly contains, plus its own inner padding, plus the untied frames' width and a
			/// 10 pixel gap. For example, a child at offset 8 with outer padding 4 has inset offset
			/// 12, so a parent with inner padding 6 and no untied frames gets offset 18. Contained
			/// wrappers leave the outer list, so only the outermost frames count toward the side's
			/// inset width.
			/// </summary>
			internal void addFrame(LMFrame lmFrame, UntiedFrameHorizontalLayouter untiedFrameLayouter)
			{
				int XPos = 0;
				for (int i = 0; i < myOuterFrameWrappers.Count; i++)
				{
					FrameWrapper frameWrapper = myOuterFrameWrappers[i] as FrameWrapper;
					if (frameWrapper.getLMFrame().getContainer() == lmFrame)
					{
						int frameOffset = frameWrapper.getInsetOffset();
						if (frameOffset > XPos)
						{
							XPos = frameOffset;
						}

						myOuterFrameWrappers.RemoveAt(i);

						// Steps back so that the element shifted into slot i by RemoveAt is not
						// skipped.
						i--;

					}
				}
				XPos += lmFrame.getInnerHorizontalPadding();
				if (untiedFrameLayouter != null)
				{
					XPos += untiedFrameLayouter.getWidth() + 10;
				}

				FrameWrapper outerFrameWrapper = new FrameWrapper(lmFrame, XPos, untiedFrameLayouter);

				myOuterFrameWrappers.Add(outerFrameWrapper);

				myFrameWrappers.Add(outerFrameWrapper);
			}

			internal void layout(PositionSetter positionSetter)
			{
				// Walks from last added to first, so enclosing frames are positioned before the
				// frames inside them.
				for (int i = myFrameWrappers.Count - 1; i >=0 ; i--)
				{
                    		        FrameWrapper frameWrapper = (FrameWrapper) myFrameWrappers[i];
                                        positionSetter.setFrameBorderPosition(frameWrapper.getLMFrame(), frameWrapper.getOffset());
					UntiedFrameHorizontalLayouter untiedFrameLayouter = frameWrapper.getUntiedFrameLayouter();
					if(untiedFrameLayouter != null)
					{
						positionSetter.setUntiedFramePosition(untiedFrameLayouter, frameWrapper.getOffset() - 5);
					}
				}
			}

			internal int getInsetWidth()
			{
				int insetWidth = 0;
				foreach (FrameWrapper frameWrapper in myOuterFrameWrappers)
				{
					int frameOffset = frameWrapper.getInsetOffset();
					if (frameOffset > insetWidth)
					{
						insetWidth = frameOffset;
					}
				}

				return insetWidth;
			}
		}

		private class FrameWrapper
		{
			private readonly LMFrame myLMFrame;
			private readonly int myOffset;
			private readonly UntiedFrameHorizontalLayouter myUntiedFrameLayouter;

			internal FrameWrapper(LMFrame frame, int offset, UntiedFrameHorizontalLayouter untiedFrameLayouter)
			{
				this.myLMFrame = frame;
				this.myOffset = offset;
				this.myUntiedFrameLayouter = untiedFrameLayouter;
			}

			internal LMFrame getLMFrame()
			{
				return myLMFrame;
			}
			internal int getOffset()
			{
				return myOffset;
			}
			/// <summary>
			/// Distance from the lifeline edge to the frame's outer side: its offset plus its outer
			/// padding.
			/// </summary>
			internal int getInsetOffset()
			{
				return myOffset + myLMFrame.getOuterHorizontalPadding();
			}
			internal UntiedFrameHorizontalLayouter getUntiedFrameLayouter()
			{
				return myUntiedFrameLayouter;
			}
		}

		#endregion
	}
}
