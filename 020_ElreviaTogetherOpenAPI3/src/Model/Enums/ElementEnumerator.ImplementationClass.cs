/*
 * Enumerator over any IEnumerable. CurrentElement casts the current item to Element and gives null
 * for items of other types.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class ElementEnumerator : EnumeratorAdapter, IElementEnumerator, IEnumerator
	{
		public Element CurrentElement
		{
			get
			{
				return Current as Element;
			}
		}

		public ElementEnumerator(IEnumerable enumerable)
			: base(enumerable)
		{
		}
	}
}
