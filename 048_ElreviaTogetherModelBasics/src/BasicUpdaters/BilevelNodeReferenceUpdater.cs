namespace Elrevia.Together.ModelBasics.BasicUpdaters
{

	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
	using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;

	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;

	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;

	using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
	using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;


	/// <summary>
	/// Provides implementation of the NodeReferenceUpdater 
	/// for a reference collection with bilevel hierarchy.
	/// It means that all child references of the given reference collection
	/// should be 1 level deep only.
	/// This updater guarantees existence of the contextual reference
	/// (the package name or child's of the parent package name),
	/// before creating references
	/// to the child elements.
	/// 
	/// <para>The updater assures that the Model element has only one reference in the model.
	/// Also one element cannot be placed under other just created element with a new name
	/// (e.g. subsytems are allowed to be places only as children of contextual packages).</para>
	/// </summary>
	public class BilevelNodeReferenceUpdater : NodeReferenceUpdater
	{
		//-------------------------------------------------------
		// IReferenceUpdater interface impl
		//-------------------------------------------------------

		public override void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, Reference template)
		{
			// Unlike the base class, any parent that fails validation is dropped, not only package
			// parents.
			if (!isValidParentReference(origin, refColl, parentRef, template))
			{
				parentRef = null;
			}
		}

		public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
		{
			bool valid = false;
			// The collection itself and any nested reference collection are always valid parents.
			if (parentRef == refColl || parentRef is ReferenceCollection)
			{
				valid = true;
			}
			else if (parentRef.getParentReference() == refColl)
			{
				valid = (origin.getParent() == parentRef.getEntity());
			}
			return valid;
		}

		public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
		{
			// Only the collection and its direct child references yield children; deeper
			// references return null.
			if (reference == refColl || reference.getParentReference() == refColl)
			{
				// only 1 level child references are candidates.
				return base.getChildReferenceEntities(reference, refColl);
			}
			// Callers must handle null here, which means no candidates.
			return null;
		}
	}

}
