/*
 * Draws a collaboration-diagram link that groups the message shapes exchanged between its two
 * objects and keeps their arrow directions in step with the link. Messages are held in a sorted
 * list keyed by shape, with a bool value telling whether each runs in the link's direction;
 * messages present at construction are collected from the model, and later ones register through
 * assignMessage. The link subscribes to each message's change and dispose events, and changed()
 * re-aims every message arrow unless the event started from a message, which is tracked in
 * messageEventSender. A reentrancy flag stops nested changed() calls.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    public class CollaborationLinkViewmap : LinkViewmap
    {
        protected override IDiagramElement createShape(Reference reference,
                    IDiagramElement parent,
                    IDiagramElement source,
                    IDiagramElement dest)
        {
            // Builds a CollaborationLinkShape for every link this viewmap handles.
            return new CollaborationLinkShape(reference, parent, source, dest);
        }
    }

    public class CollaborationLinkShape : DiagramLinkShape
    {
        #region comparator

        /// <summary>
        /// Orders the link's messages for the sorted list and its labels.
        /// </summary>
        private class MessagesComparator : IComparer
        {
            public int Compare(Object x, Object y)
            {
                // this also copes with x == y == null, -> 0
                if (!(x is CMessageLinkShape) || !(y is CMessageLinkShape))
                    return 0; // not sortable
                Reference lmsgx = ((CMessageLinkShape)x).ElementReference;
                Reference lmsgy = ((CMessageLinkShape)y).ElementReference;

                // Because x is checked first, two messages without references compare as -1 both
                // ways.
                if (lmsgx == null) return -1; // incomplete messages appear first
                if (lmsgy == null) return 1; // incomplete messages appear first

                string lSeqNoX = lmsgx.getPropertyValue("@SequenceNumber");
                string lSeqNoY = lmsgy.getPropertyValue("@SequenceNumber");

                // Messages with a sequence number sort before those without.
                if (lSeqNoY == null && lSeqNoX != null) return -1;
                if (lSeqNoX == null && lSeqNoY != null) return 1;

                // compared alphabetically, descending
                int lResult = lSeqNoY == null ? 0 : lSeqNoY.CompareTo(lSeqNoX);
                if (lResult != 0) return lResult;
                // Ties on sequence number are broken by the ordinal order of the element IDs, so
                // distinct messages do not compare equal.
                return String.CompareOrdinal(lmsgx.getUniqueName().getID().ToString(),
                    lmsgy.getUniqueName().getID().ToString());
            }
        }

        #endregion

        /// <summary>
        /// Reentrancy guard for changed().
        /// </summary>
        private bool changing;
        /// <summary>
        /// Holds the message that raised the last event; changed() then skips redirecting all
        /// messages once and clears it.
        /// </summary>
        private IShape messageEventSender; // sender of event for repaint avoidance
        private ShapeChangeHandler messageChangeHandler;
        private ShapeDisposeHandler messageDisposeHandler;
        /// <summary>
        /// Values are the forward flags passed to assignMessage; keys that compare equal share one
        /// entry.
        /// </summary>
        private SortedList messages = new SortedList(new MessagesComparator());

        public CollaborationLinkShape(Reference reference, IDiagramElement parent, IDiagramElement src, IDiagramElement dest)
            : base(reference, parent, src, dest)
        {
            // The handlers must exist before assignExitingMessages, because assignMessage
            // subscribes them.
            messageChangeHandler = new ShapeChangeHandler(messageChanged);
            messageDisposeHandler = new ShapeDisposeHandler(messageDisposed);
            assignExitingMessages();
        }

        private void assignExitingMessages()
        {
            System.Collections.IList messageList = InteractionModelUtil.CollectMessagesBetweenObjects_Collaboration(
                ((Link)ElementReference).Source as Reference,
                ((Link)ElementReference).Destination as Reference);
            // Only messages that already have a shape on this diagram are assigned; the others are
            // skipped.
            foreach (Reference link in messageList)
            {
                IDiagramElement diagElem = Diagram.getDiagramElement(link.getUniqueName().getID());
                if (diagElem != null)
                    assignMessage(diagElem, ((Link)ElementReference).Source == link.Source);
            }
        }

        public override System.Collections.ICollection GetLabelsInfos()
        {
            System.Collections.ArrayList rv = new System.Collections.ArrayList();
            // One label info per message, in the comparator's order.
            foreach (CMessageLinkShape shape in messages.Keys)
            {  
                rv.Add(new Elrevia.Together.DrawingSurface.Shapes.Link.LinkShape.LinkLabelInfo(shape, 2));
            }
            return rv;
        }

        #region events

        public override void changed(int eventCategory)
        {
            if (changing)
                return;

            // Set before the work so that changed() calls made by setMessagesDirections or the
            // base class return at once.
            changing = true;
            if (checkCategory(eventCategory, 515))
            {
                // Directions of all messages are recomputed only when the event did not start from
                // a message.
                if (messageEventSender == null)
                {
                    ShapeUtils.setMessagesDirections(this, messages, true);
                }
                else messageEventSender = null;
            }
            // Runs for every category, whether or not the directions were updated.
            base.changed(eventCategory);
            changing = false;
        }

        //_____________ assignMessage_________________

        public void assignMessage(IShape msg, bool forward)
        {
            // Indexer assignment, so registering the same message again just replaces its forward
            // flag.
            messages[msg] = forward;
            msg.ShapeChanged += messageChangeHandler;
            msg.ShapeDisposed += messageDisposeHandler;
            // The last argument is false, so setting the initial direction fires no change event.
            ShapeUtils.setMessageDirection(this, msg as CMessageLinkShape, forward, false);
            // Unlocks the message's events after the direction has been set.
            msg.EventsLocked = false;
        }

        private void messageChanged(ShapeEventType type, IShape msg, int eventCategory)
        {
            // Only position changes are handled; other event types are ignored.
            if (type == ShapeEventType.POSITION_CHANGED)
            {
                // Marks the message as the sender so that changed(3) does not redirect all
                // messages in reply to its own move.
                messageEventSender = msg;
                changed(3);
            }
        }

        private void messageDisposed(IShape msg)
        {
            // Removed and unsubscribed before changed(3), so the disposed shape gets no further
            // events from this link.
            messages.Remove(msg);
            msg.ShapeChanged -= messageChangeHandler;
            msg.ShapeDisposed -= messageDisposeHandler;
            messageEventSender = msg;
            changed(3);
        }
        #endregion
    }
}
