/*
 * Tracks, for every layout frame, the lowest and highest lifeline index at which the frame is
 * referenced. Construction walks the root frames and their children recursively, creating one
 * FrameInfo per frame in a hashtable. The caller then sets or advances the current lifeline index
 * and reports each frame reference it meets. A started reference widens that frame's range to
 * include the current index; a finished one only asks the frame to check its consistency.
 */
using System;
using System.Collections;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal {
    class FrameManager {

        private int myLifeLineIndex;
        private Hashtable myLMFrame2frameInfo;

        internal FrameManager(IList lmRootFramesList) {

            // The capacity comes from the root count only, and the table grows as child frames are
            // added.
            myLMFrame2frameInfo = new Hashtable(lmRootFramesList.Count);
            createFrameInfos(lmRootFramesList);
        }

        public Hashtable getLMFrame2frameInfoMap() {
            return myLMFrame2frameInfo;
        }

        private int getLifeLineIndex() {
            return myLifeLineIndex;
        }

        internal void setLifeLineIndex(int index) {
            myLifeLineIndex = index;
        }

        public void nextLifeLine() {
            myLifeLineIndex++;
        }

        public void frameReferenceStarted(LMFrame lmFrame) {
            FrameInfo frameInfo = getFrameInfo(lmFrame);
            // The current index is recorded as is, so the caller must set or advance it to the
            // right lifeline before reporting references.
            frameInfo.tieToLifeLine(myLifeLineIndex);
        }

        public void frameReferenceFinished(LMFrame lmFrame) {
            lmFrame.checkConsistancy();
        }

        public FrameInfo getFrameInfo(LMFrame lmFrame) {
            FrameInfo frameInfo = (FrameInfo)myLMFrame2frameInfo[lmFrame];
            // Any frame outside the tree given at construction has no entry, and asking for it
            // throws.
            if (frameInfo == null) {
                throw new Exception("Unknown frame");
            }
            return frameInfo;
        }

        private void createFrameInfos(IList lmFramesList) {
            for (int i = 0; i < lmFramesList.Count; i++) {
                LMFrame lmFrame = (LMFrame)lmFramesList[i];
                // The recursion descends into every child list, so nested frames get entries too.
                // A frame met twice is given a new FrameInfo, and its range starts over.
                myLMFrame2frameInfo[lmFrame] = new FrameInfo(lmFrame);
                createFrameInfos(lmFrame.getChildList());
            }
        }

        internal class FrameInfo {
            private readonly LMFrame myLMFrame;
            private FrameInfo myParentFrameInfo;
            /// <summary>
            /// -1 in both bounds means no lifeline has been tied yet; both become real indices on
            /// the first tie.
            /// </summary>
            private int myMaxLifeLineIndex = -1;
            private int myMinLifeLineIndex = -1;

            internal FrameInfo(LMFrame lmFrame) {
                myLMFrame = lmFrame;
            }

            private LMFrame getLMFrame() {
                return myLMFrame;
            }

            /// <summary>
            /// The first tie sets both bounds, and later ties only widen them. Ties at 3, then 1,
            /// then 2 leave min 1 and max 3.
            /// </summary>
            internal void tieToLifeLine(int lifeLineIndex) {
                if (myMaxLifeLineIndex == -1) {
                    myMaxLifeLineIndex = lifeLineIndex;
                    myMinLifeLineIndex = lifeLineIndex;
                } else {
                    if (myMaxLifeLineIndex < lifeLineIndex) {
                        myMaxLifeLineIndex = lifeLineIndex;
                    }
                    if (myMinLifeLineIndex > lifeLineIndex) {
                        myMinLifeLineIndex = lifeLineIndex;
                    }
                }
            }

            internal int getMaxLifeLineIndex() {
                return myMaxLifeLineIndex;
            }

            internal int getMinLifeLineIndex() {
                return myMinLifeLineIndex;
            }

            /// <summary>
            /// A -1 in the output means the frame was never tied to any lifeline.
            /// </summary>
            public string toString() {
                return "<FrameInfo:hasParent=" +
                       (myParentFrameInfo != null) +
                       ":myMaxLifeLineIndex=" +
                       myMaxLifeLineIndex +
                       ":myMinLifeLineIndex=" +
                       myMinLifeLineIndex +
                       ">";
            }
        }
    }
}
