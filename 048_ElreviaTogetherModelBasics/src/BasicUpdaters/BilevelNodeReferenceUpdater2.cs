/*
 * Narrows the one-level child references chosen by the base updater to links and to entities whose
 * metaclass is in a set held by each instance. The base call decides the depth, and this override
 * only filters its result.
 */
namespace Elrevia.Together.ModelBasics.BasicUpdaters
{


	using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;

	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;

	using EnumerationConverter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter;
	using LinkHelper = Elrevia.Together.OpenAPI3.Model.Utils.LinkHelper;

	/// <summary>
	/// This is the extension of BilevelNodeReferenceUpdater.
	/// Only links and elements of the applicable metaclasses are returned as child references.
	/// </summary>
	public class BilevelNodeReferenceUpdater2 : BilevelNodeReferenceUpdater
	{

		public BilevelNodeReferenceUpdater2()
		{
		}

	   // ****************** Public Methods ******************

		public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
		{
			// Stays null when the base rejects a reference deeper than one level below refColl, so
			// callers get null rather than an enumeration.
			EntityEnumeration res = null;
			EntityEnumeration children = base.getChildReferenceEntities(reference, refColl);

			if (children != null)
			{
				System.Collections.ArrayList arrList = new System.Collections.ArrayList();
				while ( children.hasMoreElements() )
				{
					Entity child = children.next();
					// A link is kept whatever its metaclass. Any other child needs its metaclass
					// in the set, which starts empty, so until entries are added only links
					// survive.
					if (LinkHelper.IsLink(child) || ApplicableChildrenMetaclasses.Contains(child.getUniqueName().getMetaclass()))
					{
						arrList.Add(child);
					}
				}
				res = EnumerationConverter.CreateEntityEnumeration(arrList);
			}

			return res;
		}

		protected Hashset ApplicableChildrenMetaclasses
		{
			get
			{
				// Returns the same instance the filter reads, not a copy, so anything a derived
				// class puts into it widens the filter.
				return myChildrenMetaclasses;
			}
		}
		// ****************** Private Attributes ******************

		private Hashset myChildrenMetaclasses = new Hashset();

	}

}
