/*
 * Base for sequence diagram processing events that form a tree: each event keeps its parent, a
 * list of children and an optional target object. Assigning a parent adds the event to that
 * parent's child list when the parent is of this class, and a message parent supplies its
 * destination object. Object falls back up the parent chain when no object is set.
 */
using System;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.SDA {
	public abstract class SdaProcessingEventImpl : SdaPropertyMapImpl, SdaProcessingEvent {
		#region get, set
        public virtual Elrevia.Together.OpenAPI3.SDA.SdaObject Object
        {
            get
            {
                // With no own object the value comes from the parent, recursively, so an event
                // without object needs a parent here.
                if (sdaObject == null)
                    return ParentProcessingEvent.Object;
                return sdaObject;
            }
            set
            {
                sdaObject = value;
            }
        }

        public virtual SdaProcessingEvent ParentProcessingEvent
        {
            get
            {
                return parentProcessingEvent;
            }
            set
            {
                // Setting a parent again adds this event to the new parent's children without
                // removing it from the earlier one.
                parentProcessingEvent = value;
                if (parentProcessingEvent is SdaProcessingEventImpl)
                    ((SdaProcessingEventImpl) parentProcessingEvent).addChildProcessingEvent(this);
                if (value is SdaMessage)
                    sdaObject = ((SdaMessage)value).DestinationObject;
            }
        }

        public virtual Elrevia.Together.OpenAPI3.SDA.SdaEventType Type
        {
            get
            {
                return default(SdaEventType);
            }
        }
		#endregion
        public virtual IEnumerator childProcessingEvents() {
            return childProcessingEventsList.GetEnumerator();
        }

		public SdaProcessingEventImpl() {
		}

		public SdaProcessingEventImpl(SdaProcessingEvent parentEvent) {
			ParentProcessingEvent = parentEvent;

		    if (parentEvent is SdaMessage)
		    {
		        sdaObject = ((SdaMessage) parentEvent).DestinationObject;
		    }
		}


		public abstract Object accept(SdaProcessingEventVisitor visitor, Object o, String lang);

		public void addChildProcessingEvent(SdaProcessingEvent childEvent) {
            childProcessingEventsList.Add(childEvent);
		}

        private System.Collections.IList childProcessingEventsList = new ArrayList();
        private SdaProcessingEvent parentProcessingEvent;
        private SdaObject sdaObject;
    }//end SdaProcessingEventImpl
}
