/*
 * Declares a sequence object with a settable name, class and generic arguments; ObjectClassName is
 * read-only.
 */
using Elrevia.SCI;

namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaObject : SdaPropertyMap {

		string Name {
			get;
			set;
		}

		SciClass ObjectClass {
			get;
			set;
		}

		string ObjectClassName {
			get;
		}

		string GenericArgs {
			get;
			set;
		}
	}

}
