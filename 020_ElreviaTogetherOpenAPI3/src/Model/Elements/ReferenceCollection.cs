using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>An entity that holds references to other entities, such as a diagram.</summary>
	public interface ReferenceCollection : Entity, Reference, PropertyCache
	{
		ReferenceEnumeration references(RCEventHandler rcEH);

		void initialize(RCEventHandler rcEH);

		void Reload();

		void Unload();

		IIdEnumerator getLinkReferencesByParticipant(int id);

		Reference FindReferenceForOrigin(Entity origin);

		ReferenceEnumeration FindReferencesForOrigin(Entity origin, ReferenceFilter accept);

		ReferenceEnumeration FindReferencesForOrigin(int originId, ReferenceFilter accept);

		ReferenceFilter AcceptEntityReferences { get; }

		ReferenceFilter AcceptPropertyReferences { get; }
	}

	/// <summary>Tells whether a reference is taken.</summary>
	public delegate bool ReferenceFilter(Reference reference);

	/// <summary>Called for each top-level reference while a reference collection initializes, with their count.</summary>
	public delegate void RCEventHandler(Reference reference, int count);
}
