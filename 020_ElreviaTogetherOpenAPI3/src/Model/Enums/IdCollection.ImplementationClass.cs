/*
 * Collection of integer IDs without duplicates. The single-ID constructor boxes the int into the
 * base collection, and IdEnumerator reads the items back as ints.
 */
using Elrevia.Together.OpenAPI3.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	public class IdCollection : ExtendedCollection, IIdCollection, IExtendedCollection, ICollection, IEnumerable
	{
		public IIdEnumerator IdEnumerator
		{
			get
			{
				return new IdEnumerator(Collection);
			}
		}

		public IdCollection(ICollection collection)
			: base(collection)
		{
		}

		public IdCollection(int id)
			: base(id)
		{
		}

		public IdCollection()
		{
		}
	}
}
