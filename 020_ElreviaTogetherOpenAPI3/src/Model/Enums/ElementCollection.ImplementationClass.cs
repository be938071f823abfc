/*
 * Collection of model elements without duplicates, built on ExtendedCollection. EMPTY_COLLECTION
 * is one shared instance created empty. ElementEnumerator walks the items in insertion order with
 * Element-typed access.
 */
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class ElementCollection : ExtendedCollection, IElementCollection, IExtendedCollection, ICollection, IEnumerable
	{
		public static IElementCollection EMPTY_COLLECTION = new ElementCollection(new ArrayList());

		public ElementCollection(ICollection collection)
			: base(collection)
		{
		}

		public ElementCollection(object obj)
			: base(obj)
		{
		}

		public IElementEnumerator ElementEnumerator
		{
			get
			{
				return new ElementEnumerator(Collection);
			}
		}
	}
}
