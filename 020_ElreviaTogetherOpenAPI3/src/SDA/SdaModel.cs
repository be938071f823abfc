/*
 * Exposes the factory, lookups from model elements to events and objects, and the initial events.
 * initialProcessingEvents returns a non-generic IEnumerator, so items arrive as object and
 * MoveNext must be called before Current.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaModel {
		
		SdaFactory Factory {
			get;
		}

		SdaProcessingEvent getProcessingEvent( Element element );

		SdaObject getObject( Entity objectNode );

		IEnumerator initialProcessingEvents();
		
		ReferenceCollection CorrespondingDiagram {
		    get;
		}
	}
}
