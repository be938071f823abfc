/*
 * Decides how a generalization-type link is moved and whether it becomes an extends or an
 * implements relation. CanMove rejects moves onto the link's own destination and, for C++
 * containers, moves that would detach the link from its source. It then asks the container whether
 * it can create the link under a template built from the container and the destination.
 * GetLinkMetaclass and GetSciContainer make the same interface-based choice: GetLinkMetaclass
 * picks the metaclass and registration class for the descriptor, and GetSciContainer picks which
 * list of the code class receives the moved element. The entity container stays unchanged.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelPerformers.Basics;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using BC = Elrevia.SCI;
using System;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
	/// <include file='Doc/C#/SciPasteGeneralizationLinkPerformer.cs.xml' path='SciPasteGeneralizationLinkPerformerExplain/SciPasteGeneralizationLinkPerformer/Class[@name="SciPasteGeneralizationLinkPerformer"]/ClassExplain/*'/>
	public class SciPasteGeneralizationLinkPerformer : SciPasteLinkPerformer
	{
		/// <include file='Doc/C#/SciPasteGeneralizationLinkPerformer.cs.xml' path='SciPasteGeneralizationLinkPerformerExplain/SciPasteGeneralizationLinkPerformer/Method[@name="CanMove(Element,Entity,Entity)"]/MethodExplain/*'/>
		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			bool result = false;

			Entity linkEntity = ModelSearchHelper.GetEntity(element);
			// Moving a link into the class it points to is refused; for example, a link whose
			// destination is class B cannot be moved into B.
			if ((object)((Link)linkEntity).Destination != (object)container)
			{
				// For a container whose "$language" is "cpp", a link that has a source may only
				// move into that same source.
				if ("cpp".Equals(container.getPropertyValue("$language")))
				{
					Element source = ((Link)linkEntity).Source;
					if (source != null && (object)container != (object)source)
					{
						return false;
					}
				}
				// Permission is asked with the link's own metaclass under a template describing
				// the new container and the existing destination.
				Entity linkTemplate = TemplateHelper.CreateTemplateForLink(container, ((Link)linkEntity).Destination as Entity);
				if (container.canCreateChildEntity(((Element)linkEntity).getUniqueName().getMetaclass(), linkTemplate))
				{
					result = true;
				}
			}
			return result;
		}

		/// <include file='Doc/C#/SciPasteGeneralizationLinkPerformer.cs.xml' path='SciPasteGeneralizationLinkPerformerExplain/SciPasteGeneralizationLinkPerformer/Method[@name="GetLinkMetaclass(Element,out string)"]/MethodExplain/*'/>
		protected override string GetLinkMetaclass(Element element,Entity container, out string regclass)
		{
			string metaclass;
			Entity source = element is Reference ? ((Reference)element).getEntity() : element as Entity;

			MetaInfo destinationMetaInfo = ModelAccess.getInstance().getMetaInfo((Entity)((Link)source).Destination);
			MetaInfo containerMetaInfo = ModelAccess.getInstance().getMetaInfo(container);

			// For example, an interface container with any destination gives Generalization Link;
			// a class with an interface destination gives Implementation Link; a class with a
			// class destination gives Generalization Link.
			if ("mt:Interface" == containerMetaInfo.TheMetaType)
			{
				regclass = "rc:sc:GeneralizationLink";
				metaclass = "Generalization Link";
			}
			else if ("mt:Interface" == destinationMetaInfo.TheMetaType)
			{
				regclass = "rc:sc:ImplementationLink";
				metaclass = "Implementation Link";
			}
			else
			{
				regclass = "rc:sc:GeneralizationLink";
				metaclass = "Generalization Link";
			}
			return metaclass;
		}

		/// <include file="Doc/C#/SciPasteGeneralizationLinkPerformer.cs.xml" path='SciPasteGeneralizationLinkPerformerExplain/SciPasteGeneralizationLinkPerformer/Method[@name="GetSciContainer(Entity,Element)"]/MethodExplain/*'/>
		protected override BC.SciContainer GetSciContainer(Entity entity, Element pastedElement)
		{
			BC.SciContainer result = null;
			// Only a class code container qualifies; anything else returns null and the move
			// stops.
			BC.SciClass sciClass = base.GetSciContainer(entity, pastedElement) as BC.SciClass;
			if (sciClass != null)
			{
				Entity link = ModelSearchHelper.GetEntity(pastedElement);
				if (link != null)
				{
					Entity destination = ModelSearchHelper.GetEntity(((Link)link).Destination);
					MetaInfo destinationMetaInfo = ModelAccess.getInstance().getMetaInfo(destination);
					MetaInfo containerMetaInfo = ModelAccess.getInstance().getMetaInfo(entity);
					if ("mt:Interface" == containerMetaInfo.TheMetaType)
					{
						result = sciClass.ExtendsList;
					}//Extends list
					else
					{
						BC.SciElement sciDestination = Basics.SciUtils.FindCodeElement(destination);
						// Unlike GetLinkMetaclass, a destination whose code element is a typedef
						// to an interface type also selects the implements list.
						if ("mt:Interface" == destinationMetaInfo.TheMetaType || Basics.SciUtils.IsTypedefToKind(sciDestination, BC.SciElementKind.InterfaceType))
						{
							result = sciClass.ImplementsList;
						} // implements list
						else
						{
							result = sciClass.ExtendsList;
						} // extends list
					}
				}
			}

			return result;
		}

		protected override Entity GetEntityContainer(BC.SciObject sciContainer, Entity container)
		{
			// The list chosen above lives inside the container's own class, so the entity
			// container is the original target.
			return container;
		}
	}
}
