/*
 * Declares an event as a node in a tree. Its parent is settable, its children come through a
 * non-generic IEnumerator, and accept passes the event to a visitor.
 */
using System.Collections;

namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaProcessingEvent : SdaPropertyMap {

		SdaObject Object {
			get;
		}
		
		SdaProcessingEvent ParentProcessingEvent {
			get;
			set;
		}
		IEnumerator childProcessingEvents();

		SdaEventType Type {
			get;
		}

		object accept( SdaProcessingEventVisitor visitor, object o, string lang );
	}
}
