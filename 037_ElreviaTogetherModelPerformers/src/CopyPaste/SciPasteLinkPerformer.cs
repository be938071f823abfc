/*
 * Serves as the base for pasting links, and it never allows copying them. Pasting requires the
 * library and language checks to pass, and the target container must be able to create a child of
 * the link's registration class under a template built from the container and the link's
 * destination. The unique-name descriptor combines the metaclass and registration class from the
 * overridable GetLinkMetaclass, a localized metaclass name, the moved code element and the code
 * element of the link's destination. Binding registers the code element as a link under the model
 * element's ID.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelPerformers.Basics;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using BC = Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <include file='Doc/C#/SciPasteLinkPerformer.cs.xml' path='SciPasteLinkPerformerExplain/SciPasteLinkPerformer/Class[@name="SciPasteLinkPerformer"]/ClassExplain/*'/>
	public class SciPasteLinkPerformer : SciPastePerformer
	{
		protected override bool CanPaste(Element element, Entity container, Entity template)
		{
			bool result = false;
			// The two checks short-circuit, so the language check runs only for elements that pass
			// the library check.
			if (CheckForLibraryElement(element, container) && CheckForLanguages(element, container))
			{
				// The "$registrationClass" property names the child kind that the container is
				// asked to create.
				string regClass = ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass");
				Entity linkTemplate = (Entity)ModelAccess.getInstance().createEntityTemplate();
				Entity copyContainer = container;
				Entity copyDestination = ((Link)ModelSearchHelper.GetEntity(element)).Destination as Entity;
				// The template is filled in place through the ref parameter, keyed on the target
				// container and the existing destination.
				TemplateHelper.CreateTemplateForLink(ref linkTemplate, copyContainer, copyDestination);
				result = container.canCreateChildEntity(regClass, linkTemplate);
			}
			return result;
		}

		/// <include file='Doc/C#/SciPasteLinkPerformer.cs.xml' path='SciPasteLinkPerformerExplain/SciPasteLinkPerformer/Method[@name="CanCopy(Element,Entity,IClipboardBuffer,Entity)"]/MethodExplain/*'/>
		protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			// Links always fail the copy check, so they can only be pasted by moving.
			return false;
		}

		/// <include file='Doc/C#/SciPasteLinkPerformer.cs.xml' path='SciPasteLinkPerformerExplain/SciPasteLinkPerformer/Method[@name="CreateUniqueNameDescriptor(SciElement,Element,Entity)"]/MethodExplain/*'/>
		protected override UniqueNameDescriptor CreateUniqueNameDescriptor(BC.SciElement sciElement, Element element, Entity container)
		{
			string regclass;
			// Subclasses can change the metaclass per target; the generalization performer turns
			// it into an implementation link for interface destinations.
			string metaclass = GetLinkMetaclass(element,container, out regclass);
			string localizedMetaclassName = getLocalizedMetaclassName(regclass);
			// The link's destination is looked up again as a code element so the descriptor names
			// both ends.
			BC.SciElement link = SciHelper.FindSciElement(((Link)ModelSearchHelper.GetEntity(element)).Destination);
			return SciUinDescriptorAdapter.CreateLinkUNDescriptor(metaclass, localizedMetaclassName, sciElement, link);
		}

		/// <include file='Doc/C#/SciPasteLinkPerformer.cs.xml' path='SciPasteLinkPerformerExplain/SciPasteLinkPerformer/Method[@name="BindSciObject(Element,SciElement)"]/MethodExplain/*'/>
		protected override void BindSciObject(Element element, BC.SciElement sciElement)
		{
			SciHelper.BindSciObjectAsLink(sciElement, element.getUniqueName().getID());
		}

		/// <include file='Doc/C#/SciPasteLinkPerformer.cs.xml' path='SciPasteLinkPerformerExplain/SciPasteLinkPerformer/Method[@name="GetLinkMetaclass(Element,out string)"]/MethodExplain/*'/>
		protected virtual string GetLinkMetaclass(Element element, Entity container, out string regclass)
		{
			// By default the registration class comes from the entity property and the metaclass
			// from the element's unique name, independent of the container.
			regclass = ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass");
			return element.getUniqueName().getMetaclass();
		}
	}
}
