/*
 * Declares a message event in a sequence: its name, parameter, return and generic-argument text,
 * the called routine and the target object. It also carries creation, destruction and self-call
 * flags. DestinationObject, ToSelf and SequenceNumber are read-only.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaMessage : SdaProcessingEvent, SdaPropertyMap {
		string Name {
			get;
			set;
		}

		string Parameters {
			get;
			set;
		}

		string Return {
			get;
			set;
		}

		string GenericArgs {
			get;
			set;
		}

        /// <summary>
        /// Marked obsolete, so any use is flagged at build time; the message names Routine as the
        /// replacement.
        /// </summary>
        [System.Obsolete("to be removed. use routine instead")]
		SciMethod Operation
        {
            get;
            set;
        }
        SciRoutine Routine
        {
            get;
            set;
        }

		string OperationName {
			get;
			set;
		}

		SdaObject DestinationObject {
			get;
		}

		bool ToSelf {
			get;
		}

		bool Creation {
			get;
			set;
		}

		bool Destruction {
			get;
			set;
		}

		string SequenceNumber {
			get;
		}

		string SendTime {
			get;
			set;
		}
	}
}
