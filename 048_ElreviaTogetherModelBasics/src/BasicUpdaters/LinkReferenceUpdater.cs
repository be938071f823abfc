namespace Elrevia.Together.ModelBasics.BasicUpdaters
{

	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

	using MetaInfo = Elrevia.Together.OpenAPI3.Model.Elements.MetaInfo;

	using ILinkReferenceUpdater = Elrevia.Together.OpenAPI3.Model.Extension.Update.ILinkReferenceUpdater;

	using TemplateHelper = Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper;
	using LinkHelper = Elrevia.Together.OpenAPI3.Model.Utils.LinkHelper;
	using Property = Elrevia.Together.OpenAPI3.Model.Elements.Property;

	/// <summary>
	/// Default implementation for <code>ILinkReferenceUpdater</code> interface.
	/// </summary>
	public class LinkReferenceUpdater : ILinkReferenceUpdater
	{

		///	 
		///	 <summary>
		///	 * Determines references to both participants (source, destination) and assembles
		///	 * parent reference template, depending on the best solution. </summary>
		///	 * <param name="parentRef"> current link parent reference (if exists)
		///	 * </param>
		///	 * <param name="template"> relation template entity. Having valid template, the implementation
		///	 * may split it into appropriate template for Source and Destination.<br>
		///	 * Updater may need parent reference in such important place as its parent
		///	 * entity may be used as entity for suitable template to assist process of link
		///	 * creation. For example, Java method call may be needed to have specific reference
		///	 * namespace referring parent's declaring class, to use Call wizard.<br>
		///	 * If <code>template</code> will be destinated to be used for source and destination
		///	 * both, it should be split and passed to the parent reference implementation. </param>
		///	 
		public virtual void resolveParentAndParticipantReferences(Entity origin, ReferenceCollection refColl, ref Reference parentRef, Reference template)
		{
			// Source and destination references come from the template; either becomes null if the
			// template has no Reference there.
			Reference sourceRef = TemplateHelper.GetElement(template, "Source") as Reference;
			Reference destRef = TemplateHelper.GetElement(template, "Destination") as Reference;

			// The template is filled only when validation succeeds, and the default validation
			// always fails, so by default nothing is filled.
			if (validateLinkReference(origin, refColl, ref parentRef, ref sourceRef, ref destRef))
			{
				TemplateHelper.FillTemplateForLink(template, sourceRef, destRef);
			}
		}

		  

		public virtual void resolveParticipantReferenceEntities(Entity origin, ReferenceCollection refColl, ref Entity source, ref Entity destination)
		{
			// The origin must be a Link; any other entity makes the cast throw.
			source = ((Link) origin).Source as Entity;
			destination = ((Link) origin).Destination as Entity;
		}

		public virtual bool isValidParticipantAndParentReferences(Entity origin, ReferenceCollection refColl, Reference sourceRef, Reference destRef, ref Reference parentRef)
		{
			// The link is always parented under its source reference, and the pair is always
			// accepted.
			parentRef = sourceRef;
			return true;
		}

		protected virtual bool validateLinkReference(Entity origin, ReferenceCollection refColl, ref Reference parentRef, ref Reference sourceRef, ref Reference destRef)
		{
			return false;
		}
	}
}
