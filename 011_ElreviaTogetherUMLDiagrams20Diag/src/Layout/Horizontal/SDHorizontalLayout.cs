/*
 * Places the lifelines, frames, messages and leftover elements of a sequence diagram along the x
 * axis. applyConstraints first wraps and sorts the lifelines, then lets each one scan its
 * brackets, which feeds the shared FrameManager and a message list. FramesAnalizer then assigns
 * each mounted frame to the dresses of the leftmost and rightmost lifelines it spans, and it
 * gathers the top-level unmounted frames. Lifelines are laid out left to right, each kept clear of
 * the previous one's extent. Only after that are messages and bad elements positioned.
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

	internal class SDHorizontalLayout
	{
        private readonly SDLayoutModel mySDLayoutModel;

        internal SDHorizontalLayout(SDLayoutModel sdLayoutModel)
		{
            this.mySDLayoutModel = sdLayoutModel;
        }

		public void applyConstraints()
		{
            //sort lifelines
			IList lifelinesList = mySDLayoutModel.getLifeLinesList();
			ArrayList sortedLifelines = new ArrayList(lifelinesList.Count);

			foreach (object lifeline in lifelinesList)
			{
				if (lifeline is LMLifeLine)
				{
                    LMLifeLine lmLifeLine = (LMLifeLine)lifeline;
					sortedLifelines.Add(new LifeLineHorizontalLayouter(lmLifeLine));
				}
			}
			// The index i used below ties together the FrameManager lifeline index,
			// preparedLayoutsList and lifeLineDresses, so all three follow this sorted order.
			sortedLifelines.Sort(new ComparableVerticalElement.COMPARATOR());

            FrameManager frameManager = new FrameManager(mySDLayoutModel.getRootFrameContainer().getChildList());

            //collecting lifelines widths + messages
            IList preparedLayoutsList = new ArrayList(sortedLifelines.Count);
            IList foundMessages = new ArrayList();
            for (int i = 0; i < sortedLifelines.Count; i++)
            {
                LifeLineHorizontalLayouter lifeLineHorizontalLayouter = (LifeLineHorizontalLayouter)sortedLifelines[i];
                // The lifeline index is set before the scan, because the scan reports frame
                // references to this same frame manager.
                frameManager.setLifeLineIndex(i);
				LifeLineHorizontalLayouter.PreparedLayout preparedLayout = lifeLineHorizontalLayouter.scanAndPrepareLayout(frameManager, foundMessages);
                preparedLayoutsList.Add(preparedLayout);
			}

            LifeLineDressImpl[] lifeLineDresses = new LifeLineDressImpl[sortedLifelines.Count];
            for (int i=0; i < lifeLineDresses.Length; i++)
            {
                lifeLineDresses[i] = new LifeLineDressImpl();
            }

            int currentLifelinePos = 20;
            IList frameFoundMessages = new ArrayList(3);
            IList topUntiedFrames = new ArrayList(0);
            // Runs after every lifeline has been scanned and before any is positioned, because the
            // dresses' inset widths are read in the loop below.
            new FramesAnalizer(mySDLayoutModel, frameManager, topUntiedFrames, frameFoundMessages, lifeLineDresses).go();
            
            // Unmounted top-level frames take a column starting at x = 20, and the first lifeline
            // starts 20 pixels past it.
            if (topUntiedFrames.Count != 0)
            {
                UntiedFrameHorizontalLayouter untiedFrameLayouter = new UntiedFrameHorizontalLayouter(topUntiedFrames);
                untiedFrameLayouter.layout(currentLifelinePos);
                currentLifelinePos += untiedFrameLayouter.getWidth() + 20;
            }

            int headStartPos = currentLifelinePos;

            //finally layouting lifelines
			for (int i = 0; i < preparedLayoutsList.Count; i++)
			{
                LifeLineHorizontalLayouter.PreparedLayout preparedLayout = (LifeLineHorizontalLayouter.PreparedLayout)preparedLayoutsList[i];
                int preferedCenter = preparedLayout.getCurrentCenterPos();
                // A lifeline keeps its current centre unless that would overlap what lies to its
                // left; in that case it moves right to the nearest allowed centre. Example: start
                // 80, left half 30 and left inset 12 give 122, so a preferred centre of 100
                // becomes 122 while 150 stays 150.
                int separatedCenterPos = headStartPos + preparedLayout.getLeftHalfWidth() + lifeLineDresses[i].getLeftAdditionalSpace();
                int actualCenterPos = separatedCenterPos;
                if (preferedCenter > separatedCenterPos)
                {
                    actualCenterPos = preferedCenter;
                }

                preparedLayout.layout(actualCenterPos);


                // The dress gets the lifeline's full extent, from the left half to the right half
                // around the centre.
                lifeLineDresses[i].layout(actualCenterPos - preparedLayout.getLeftHalfWidth(), preparedLayout.getLeftHalfWidth() + preparedLayout.getRightHalfWidth());

                // The next lifeline starts past this one's right half, its right frame inset and a 60
                // pixel gap, measured from the actual center position.
                headStartPos = actualCenterPos + preparedLayout.getRightHalfWidth() + lifeLineDresses[i].getRightAdditionalSpace() + 60;

			}
            int nextPos = headStartPos + 20;

            // Messages are laid out only after every lifeline and bracket has its position.
            foreach (LMMessage lmMessage in foundMessages)
            {
                lmMessage.layoutHorizontally();
            }

            foreach (LMMessage lmMessage in frameFoundMessages)
            {
                lmMessage.layoutHorizontally();
            }

            int headPos = nextPos;
            // Bad elements are lined up in a row 20 pixels past the last lifeline's end, with 5
            // pixels between them.
            foreach (LMBadElement lmBadElement in mySDLayoutModel.getBadElementsList())
            {
                int elementWidth = lmBadElement.layoutAndReturnWidth(headPos);
                headPos += elementWidth + 5;
            }
		}

        #region types

        private class FramesAnalizer
        {
            private readonly SDLayoutModel faLayoutModel;
            private readonly FrameManager faFrameManager;
            private readonly IList faTopUntiedFrames;
            private readonly ArrayList faFoundMessages;
            private readonly LifeLineDressImpl[] faLifeLineDresses;

            private int myLeftIndex;
            private int myRightIndex;

            internal FramesAnalizer(SDLayoutModel sdLayoutModel, FrameManager frameManager, IList topUntiedFrames, IList foundMessages, LifeLineDressImpl[] lifeLineDresses)
            {
                this.faLayoutModel = sdLayoutModel;
                this.faFrameManager = frameManager;
                this.faTopUntiedFrames = topUntiedFrames;
                // Adapter wraps the caller's list, so AddRange below writes straight into
                // frameFoundMessages.
                this.faFoundMessages = ArrayList.Adapter(foundMessages);
                this.faLifeLineDresses = lifeLineDresses;
            }

            public void go()
            {
                processFrameContainerRecursively(faLayoutModel.getRootFrameContainer(), faTopUntiedFrames);
            }

            /// <summary>
            /// On return, myLeftIndex and myRightIndex hold the lifeline span of the mounted frames
            /// in this container, or the sentinels Length and -1 when there are none.
            /// </summary>
            private void processFrameContainerRecursively(LMFrameContainer frameContainer, IList untiedFramesOutput)
            {
                IList frameChildList = frameContainer.getChildList();
                int leftMostLifeLine = faLifeLineDresses.Length;
                int rightMostLifeLine = -1;
                foreach (LMFrame lmFrame in frameChildList)
                {
                    if (lmFrame.hasAnyMountingLinks())
                    {
                        processFrameRecursively(lmFrame);
                    }
                    else
                    {
                        untiedFramesOutput.Add(lmFrame);
                        // An unmounted frame resets the fields to the sentinels, so a span left
                        // over from an earlier frame or call is not counted for it.
                        myLeftIndex = faLifeLineDresses.Length;
                        myRightIndex = -1;
                    }
                    if (myLeftIndex < leftMostLifeLine)
                    {
                        leftMostLifeLine = myLeftIndex;
                    }
                    if (myRightIndex > rightMostLifeLine)
                    {
                        rightMostLifeLine = myRightIndex;
                    }
                }
                myLeftIndex = leftMostLifeLine;
                myRightIndex = rightMostLifeLine;

                collectFoundMessages(frameContainer);
            }

            /// <summary>
            /// Child frames are handled before this frame is added to the dresses; OneSide.addFrame
            /// relies on that order to absorb the children's widths.
            /// </summary>
            private void processFrameRecursively(LMFrame lmFrame)
            {
                FrameManager.FrameInfo frameInfo = faFrameManager.getFrameInfo(lmFrame);
                IList childUntiedFrames = new ArrayList(0);
                processFrameContainerRecursively(lmFrame, childUntiedFrames);

                // The frame spans at least its children's lifelines and the range the FrameManager
                // reports for it.
                if (myLeftIndex > frameInfo.getMinLifeLineIndex())
                {
                    myLeftIndex = frameInfo.getMinLifeLineIndex();
                }
                if (myRightIndex < frameInfo.getMaxLifeLineIndex())
                {
                    myRightIndex = frameInfo.getMaxLifeLineIndex();
                }
                UntiedFrameHorizontalLayouter untiedFrameLayouter;
                if (childUntiedFrames.Count == 0)
                {
                    untiedFrameLayouter = null;
                }
                else
                {
                    untiedFrameLayouter = new UntiedFrameHorizontalLayouter(childUntiedFrames);
                }
                // Unmounted child frames travel with the left side only.
                faLifeLineDresses[myLeftIndex].addLeftFrame(lmFrame, untiedFrameLayouter);
                faLifeLineDresses[myRightIndex].addRightFrame(lmFrame);
            }

            private void collectFoundMessages(LMFrameContainer frameContainer)
            {
                foreach(LMFoundInvocationOccurence invocationOccurence in frameContainer.getFoundInvocationsList())
                {
                    faFoundMessages.AddRange(invocationOccurence.getOutgoingLMMessages());
                }
            }
        }
		#endregion
    }
}
