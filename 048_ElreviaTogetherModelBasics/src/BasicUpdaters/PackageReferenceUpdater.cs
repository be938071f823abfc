namespace Elrevia.Together.ModelBasics.BasicUpdaters
{
	using ArrayList = System.Collections.ArrayList;


	using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;

	using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;


	using EnumerationConverter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter;




	/// <summary>
	/// This updater substitutes PackageReferenceUpdater of the Core API 3.0.
	/// 
	/// <para>The updater guarantees proper updates for all reference specifications:
	/// 1) New element may be inserted into or moved into element's direct child package.
	///    In such a case a new package should be constructed in element's package.
	///    So the new element would not be moved from element's package.</para>
	/// 
	/// <para>Any valid node reference should have a parent <code>ReferenceCollection</code> reference specified.
	/// Also only elements supported by diagrams are approved as candidates
	/// for reference creation.</para>
	/// </summary>
	public class PackageReferenceUpdater : BilevelNodeReferenceUpdater
	{
		public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
		{
			EntityEnumeration result = null;

			// Only the collection and its direct child references yield children; deeper
			// references get null.
			if (reference == refColl || reference.getParentReference() == refColl)
			{
				Entity refTarget = reference.getEntity();
				System.Collections.ArrayList arrList = new System.Collections.ArrayList();
				// children() is used here instead of childEntities(), so reference collections are
				// among the candidates.
				EntityEnumeration nodeElements = ((Container) refTarget).children();
				while (nodeElements.hasMoreElements())
				{
					Entity entity = nodeElements.next();
					if (entity is ReferenceCollection)
					{
						// Default diagrams are left out; every other diagram under the package is
						// listed.
						if (!((PropertyMap) entity).hasProperty("$defaultDiagram"))
						{
							arrList.Add(entity);
						}
					}
					else
					{
						string metaclass = entity.getUniqueName().getMetaclass();
						// Only these metaclasses are shown; any other node element is left out.
						switch (metaclass)
						{
						case "Class":
						case "Class20":
						case "Interface":
						case "Interface20":
						case "Package":
						case "AssociationClass":
						case "Dependency Link":
						case "Dependency20":
							arrList.Add(entity);
							break;
						}
					}
				}
				result = EnumerationConverter.CreateEntityEnumeration(arrList);
			}
			return result;
		}
	}
}
