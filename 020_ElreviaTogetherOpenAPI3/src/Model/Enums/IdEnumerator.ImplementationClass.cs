/*
 * CurrentId unboxes the current item to int, which throws if the item is not a boxed int.
 */
using Elrevia.Together.OpenAPI3.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class IdEnumerator : EnumeratorAdapter, IIdEnumerator, IEnumerator
	{
		public int CurrentId
		{
			get
			{
				return (int)Current;
			}
		}

		public IdEnumerator(IEnumerable enumerable)
			: base(enumerable)
		{
		}
	}
}
