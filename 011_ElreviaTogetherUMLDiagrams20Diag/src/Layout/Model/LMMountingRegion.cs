/*
 * Models a lifeline bracket region that can carry one mounting link and keeps that link in step
 * with the region's position. Horizontal moves set the diagram node's X and shift the link by a
 * fixed offset. The nested top and bottom position classes update the bracket edge through their
 * base class, then push the same value to the link's frame top or bottom. Subclasses supply how Y
 * and height come from the frame and which lifeline elements bound the region for constraints.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
    internal abstract class LMMountingRegion : LMLifeLineBracket
    {
        /// <summary>
        /// Null until setMountLink runs; every link-driven update below is skipped while it stays
        /// null.
        /// </summary>
        private LMMountingLink myMountingLink;

        internal LMMountingRegion(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
            : base(diagramBracketNode, bracketMetaObject, lmOwner)
        { }

        public override bool isLimitedHorizontally()
        {
            return false;
        }

        /// <summary>
        /// Replacing one non-null link with another throws, but passing null clears the field, so a
        /// new link can then be set.
        /// </summary>
        internal virtual void setMountLink(LMMountingLink mountingLink)
        {
            if (myMountingLink != null && mountingLink != null)
            {
                throw new Exception("mounting link already set");
            }
            myMountingLink = mountingLink;
        }

        public LMMountingLink getMountingLinkConstructed()
        {
            return myMountingLink;
        }

        public LMMountingLink getMountingLink()
        {
            return myMountingLink;
        }

        /// <summary>
        /// The link's X sits 10 units right of the node, e.g. newPos 100 puts the link at 110.
        /// </summary>
        public override void setHorizontalPosition(int newPos)
        {
            getDiagramNode().X = newPos;
            if (myMountingLink != null)
            {
                myMountingLink.setXPosition(newPos + 10);
            }
        }

        internal class MountingRegionTopPosition : LMBracketContainer.BracketTopPosition,
            MountingRegionPosition, LifeLineElement_Position
        {
            private readonly LMMountingRegion myMountingRegion;

            internal MountingRegionTopPosition(LMMountingRegion mountingRegion)
                : base(mountingRegion)
            {
                myMountingRegion = mountingRegion;
            }

            public override void setPositionValue(int pos)
            {
                setPositionValue(pos, false);
            }

            /// <summary>
            /// Passing true moves only the bracket edge and leaves the link's frame top unchanged.
            /// </summary>
            public void setPositionValue(int pos, bool doNotReshapeFrame)
            {
                base.setPositionValue(pos);
                if (!doNotReshapeFrame && myMountingRegion.getMountingLink() != null)
                {
                    myMountingRegion.getMountingLink().setFrameTopPosition(pos);
                }
            }
        }

        internal class MountingRegionBottomPosition : LMBracketContainer.BracketBottomPosition,
            MountingRegionPosition, LifeLineElement_Position
        {
            private readonly LMMountingRegion myMountingRegion;

            internal MountingRegionBottomPosition(LMMountingRegion mountingRegion)
                : base(mountingRegion)
            {
                myMountingRegion = mountingRegion;
            }

            public override void setPositionValue(int pos)
            {
                setPositionValue(pos, false);
            }

            /// <summary>
            /// Same as the top position, but for the bottom edge: passing true leaves the link's
            /// frame bottom unchanged.
            /// </summary>
            public void setPositionValue(int pos, bool doNotReshapeFrame)
            {
                base.setPositionValue(pos);
                if (!doNotReshapeFrame && myMountingRegion.getMountingLink() != null)
                {
                    myMountingRegion.getMountingLink().setFrameBottomPosition(pos);
                }
            }
        }

        internal interface MountingRegionPosition : LifeLineElement_Position
        {
            void setPositionValue(int pos, bool doNotReshapeFrame);
        }

        /// <summary>
        /// Subclasses set the region's vertical extent from frame values, given the reshape state.
        /// </summary>
        internal abstract void setYAndHeightFromFrame(int y, int height, JustReshapedState justReshapedState);

        internal abstract LifeLineElement getTopLifeLineElementForConstraint();

        internal abstract LifeLineElement getBottomLifeLineElementForConstraint();
    }
}
