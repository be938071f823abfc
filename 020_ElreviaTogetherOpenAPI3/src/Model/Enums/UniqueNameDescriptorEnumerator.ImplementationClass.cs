/*
 * Enumerator over any IEnumerable. CurrentDescriptor returns the current item as a
 * UniqueNameDescriptor, or null when the item has another type.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class UniqueNameDescriptorEnumerator : EnumeratorAdapter, IUniqueNameDescriptorEnumerator, IEnumerator
	{
		public UniqueNameDescriptor CurrentDescriptor
		{
			get
			{
				return Current as UniqueNameDescriptor;
			}
		}

		public UniqueNameDescriptorEnumerator(IEnumerable enumerable)
			: base(enumerable)
		{
		}
	}
}
