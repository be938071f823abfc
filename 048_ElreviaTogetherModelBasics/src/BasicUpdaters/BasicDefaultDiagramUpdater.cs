namespace Elrevia.Together.ModelBasics.BasicUpdaters
{

	using ArrayList = System.Collections.ArrayList;

	using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
	using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using MetaInfo = Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
	using ReferenceCollectionEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.ReferenceCollectionEnumeration;


	using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

	using EnumerationConverter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter;


	/// <summary>
	/// Provides updater of the default diagram references.
	/// Besides the child references of the base updater, the default diagram
	/// contains the elements of its parent that the diagram can hold and the
	/// other reference collections of its parent.
	/// </summary>
	public class BasicDefaultDiagramUpdater : ReferenceCollectionUpdater
	{

		///	 
		///	 <summary>
		///	 * Returns child references of specified reference collection. </summary>
		///	 * <param name="refColl"> the reference collection of the default diagram </param>
		///	 <returns> child reference collection</returns>
		///	 
		public override EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl)
		{
			// The meta info of the default diagram itself decides which of the parent's elements
			// it may show.
			MetaInfo metaInfo = ((Entity) refColl).getMetaInfo();
			ArrayList arrayList = new ArrayList();
			// The base updater's children come first, so the result keeps them ahead of the
			// parent's elements.
			EntityEnumeration entityEnumerationFromDefaultDiagram = base.getChildReferenceEntities(refColl);
			while ( entityEnumerationFromDefaultDiagram.hasMoreElements() )
			{
				arrayList.Add(entityEnumerationFromDefaultDiagram.next());
			}
			Entity parent = ((Entity) refColl).getParent();
			// The parent is cast to Container without a check, so a default diagram must sit
			// directly under a container.
			EntityEnumeration elementsFromPackage = ((Container) parent).childEntities();
			while ( elementsFromPackage.hasMoreElements() )
			{
				Entity nextElement = elementsFromPackage.next();
				// Elements are matched by their "$registrationClass" property, not by metaclass;
				// an element whose class the diagram cannot hold is left out.
				string registrationClassName = ((PropertyMap) nextElement).getPropertyValue("$registrationClass");

				if (metaInfo.canHaveChildNode(registrationClassName))
				{
					arrayList.Add(nextElement);
				}
			}

			// Sibling reference collections of the parent are added too, so other diagrams of the
			// same package appear on the default diagram.
			ReferenceCollectionEnumeration rce = ((Container) parent).childReferenceCollections();

			while( rce.hasMoreElements() )
			{
				ReferenceCollection rcoll = rce.next();
				// The diagram itself is skipped by reference, so it never lists itself as its own
				// child.
				if( rcoll != refColl )
				{
					arrayList.Add( rcoll );
				}
			}
			return EnumerationConverter.CreateEntityEnumeration(arrayList);
		}
	}

}
