namespace Elrevia.Together.ModelBasics.BasicUpdaters
{

	using INodeReferenceUpdater = Elrevia.Together.OpenAPI3.Model.Extension.Update.INodeReferenceUpdater;
	using LinkHelper = Elrevia.Together.OpenAPI3.Model.Utils.LinkHelper;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;

	using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;

	using MetaInfo = Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

	using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
	using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
	using EnumerationConverter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter;
	using TemplateHelper = Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper;
	using ModelSearchHelper = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper;


	/// <summary>
	/// Provides default implementation of the <code>INodeReferenceUpdater</code> interface.
	/// 
	/// <para>Each valid node reference should be a child-reference of reference collection
	/// and should have a parent specified. The updater assures that any available
	/// node may be referenced only once in the E-R Diagram model.</para>
	/// 
	/// <para>The updater guarantees proper updates for all reference specifications:
	/// 1) New element may be inserted into or moved into element's package.
	/// 2) New element may be inserted into or moved into sub-package of element's package.
	///    In such a case a new package should be constructed in element's package.
	///    So the new element would not be moved from element's package.
	/// 3) New element may be inserted into or moved into imported package of element's package
	///    if the package is a CollaborationPackage.
	/// 4) New element may not be inserted into any other Packages.</para>
	/// </summary>
	public class NodeReferenceUpdater : INodeReferenceUpdater
	{
		//-------------------------------------------------------
		// IReferenceUpdater interface impl
		//-------------------------------------------------------

		/// <summary>
		/// Resolves an actual parent reference for reference creation.
		/// 
		/// <para>If the found parent reference is a package reference, the parent is reset
		/// when the default class diagram of the package cannot hold the origin element
		/// or the origin element is an association class link aspect.</para>
		/// </summary>
		public virtual void resolveParentReference(Entity origin, ReferenceCollection refColl, ref Reference draftParent, Reference template)
		{
			// Only package parents are checked here; any other draft parent is left as it is.
			if ("Package" == draftParent.getEntity().getUniqueName().getMetaclass())
			{
				ReferenceCollection draftParentForDefaultDiagram = ModelSearchHelper.FindDefaultClassDiagram(draftParent.getEntity());
				MetaInfo metaInfo = draftParentForDefaultDiagram.getMetaInfo();
				string registrationClass = origin.getMetaInfo().TheRegistrationClass;
				// Association class link aspects in all three registration forms are always
				// refused under a package, even when the default class diagram could hold them.
				if (!metaInfo.canHaveChildNode(registrationClass) || "rc:AssociationClassLinkAspect" == registrationClass || "rc:design:AssociationClassLinkAspect" == registrationClass || "rc:design:AssociationClassLinkAspect20" == registrationClass)
				{
					// A null parent tells the caller no parent reference is to be used.
					draftParent = null;
				}
			}
		}

		/// <summary>
		/// Checks validity of the parent reference for the origin element.
		/// </summary>
		/// <returns> <code>true</code> if new node specified by a reference template
		/// could be placed (or relocated) under the parent reference specified;
		/// <code>false</code> otherwise. </returns>
		public virtual bool isValidParentReference(Entity in_origin, ReferenceCollection refColl, Reference parentRef, Reference template)
		{
			bool valid = false;
			Entity origin = in_origin;
			// special treatment for targeting/pasting onto the existing nodes
			if (template != null)
			{
				// Property references, imported templates and deletions aimed at a reference
				// collection are accepted at once, before any parent or metaclass check.
				if ("property-reference".Equals(template.getObjectPropertyValue("element-kind")) || template.hasProperty("$imported") || (template.hasProperty("for-delete") && parentRef is ReferenceCollection))
				{
					valid = true;
					// given entity will be moved to surrounding reference collection
					return valid;
				}
			}

			Entity enclosingEntity = parentRef.getEntity();
			// the package references may be different from the origin.
			if( in_origin is ReferenceCollection && in_origin.hasProperty("$defaultDiagram") )
			{
				origin = in_origin.getParent();
			}
			string origMetaclass = origin.getMetaInfo().TheRegistrationClass;
			// An element can never be placed under a reference to itself.
			if (origin == parentRef.getEntity())
			{
				valid = false;
			}
			else if (enclosingEntity is ReferenceCollection)
			{
				// On a default diagram, the element must be allowed by the diagram's meta info and
				// must also belong to the package that owns the diagram.
				if ( parentRef.hasProperty("$defaultDiagram"))
				{
					string parentRegistrationClass = ((PropertyMap) enclosingEntity).getPropertyValue("$registrationClass");
					MetaInfo meta = enclosingEntity.getMetaInfo();
					if (meta == null || !meta.canHaveChildNode(origMetaclass))
					{
						valid = false;
						return valid;
					}
					enclosingEntity = enclosingEntity.getParent();
					valid = origin.getParent() == enclosingEntity;
				}
				else
				{
					// Any other reference collection accepts the element without further checks.
					valid = true;
				}
			}
			else
			{
				// Under a plain node reference the element must be a direct child of that node's
				// entity.
				valid = (origin.getParent() == enclosingEntity);
			}
			// Under a package reference only reference collections pass; other elements are shown
			// through the package's diagrams instead.
			if (valid && parentRef.getUniqueName().getMetaclass() == "Package")
			{
				valid = origin is ReferenceCollection;
			}
			// Automatic references get one more check, which subclasses can tighten through
			// approveAutoReferenceFor.
			if( valid && template != null && template.getObjectPropertyValue("autoreference") != null )
			{
				valid = approveAutoReferenceFor(refColl, origMetaclass);
			}
			return valid;
		}

		/// <summary>
		/// Returns enumeration of the child entities of the package specified by its reference.
		/// This can only be a package reference since child references of the given parent reference
		/// may only be node references.
		/// </summary>
		public virtual EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
		{
			Entity refTarget = reference.getEntity();
			// The target is cast to Container without a check, so the reference must point at a
			// container.
			return ((Container) refTarget).childEntities();
		}

		/// <summary>
		/// By default a node is referenced under its own parent in the model.
		/// </summary>
		public virtual Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl)
		{
			return origin.getParent();
		}

		/// <summary>
		/// Protected method to get additional information about approved children. This version
		/// doesn't care about the children of the refColl. It is a subject for customization in
		/// successor classes.
		/// </summary>
		/// <param name="rc"> the enclosing reference collection </param>
		/// <param name="registrationClass"> a name of the registration class to be approved
		/// el </param>
		protected virtual bool approveAutoReferenceFor(ReferenceCollection rc, string registrationClass)
		{
			// The collection's meta info alone decides; the collection's current children are not
			// consulted.
			return ((Element) rc).getMetaInfo().canHaveChildNode(registrationClass);
		}
	}

}
