/*
 * Maps an implementation link onto an inheritance in code, with the inheritor as source and the
 * unwrapped referenced element as destination. CanSetParticipants admits class, interface or
 * typedef targets and refuses a struct pointing at a class. SetParticipants builds a replacement
 * inheritance and pastes it before deleting the old one. A class-to-class pairing goes to the
 * extends list and also removes the source's generalization links. A class or namespace pointing
 * at an interface goes to the implements list.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using ModelLink = Elrevia.Together.OpenAPI3.Model.Elements.Link;

namespace Elrevia.Together.ModelPerformers.Link
{
	/// <summary>
	/// The Performer for ImplementationLink.
	/// </summary>
	public class ImplementationLinkPerformer : BasicLinkPerformer
	{
		/// <summary>
		/// Holds the reason for the latest SetParticipants failure and is reset at the start of
		/// each call. Unlike the generalization performer's field, it belongs to each instance.
		/// </summary>
		private string myErrorExplanation;

        /// <see cref="BasicLinkPerformer.GetSource"/>
        protected override System.String GetSource(Element link)
		{
			System.String theElementUin= null;
			SciElement theCodeElement = (SciElement)SciUtils.FindCodeElement(link);
			if(theCodeElement != null)
			{
				SciClass theInheritorSciClass = ((SciInheritance)theCodeElement).Inheritor;
				if(theInheritorSciClass != null)
				{
					theElementUin = SciHelperAccess.SciHelper.getUin(theInheritorSciClass);
				}
			}
			return theElementUin;
		}

        /// <see cref="BasicLinkPerformer.GetDestination"/>
        protected override System.String GetDestination(Element link)
		{
			System.String theElementUin= null;
			SciElement theCodeElement = SciHelperAccess.SciHelper.FindSciElement(link);
			if(theCodeElement != null)
			{
				SciElement theReferencedElement  = ((SciInheritance)theCodeElement).ReferencedElement;
				if(theReferencedElement != null)
				{
					// unwrap new template instantiations
					while(theReferencedElement is SciTemplateInstantiation)
					{
						// Peels nested template instantiations until the underlying template is
						// reached, so the link points at that template.
						theReferencedElement = ((SciTemplateInstantiation)theReferencedElement).InstantiatedTemplate;
					}
					theElementUin = SciHelperAccess.SciHelper.getUin(theReferencedElement);
				}
			}
			return theElementUin;
		}

        /// <see cref="BasicLinkPerformer.CanSetParticipants(Entity, Entity, Entity)"/>
        protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			SciInheritance theImplementationLink = SciHelperAccess.SciHelper.FindSciElement(link) as SciInheritance;
			SciElement theTargetSciElement = SciHelperAccess.SciHelper.FindSciElement(newDest);
			if((theTargetSciElement == null) || (theImplementationLink == null))
			{
				return false;
			}
			// Refuses the change when the owner already has a generalization to the new
			// destination.
			if(SciUtils.IsGeneralizationLinkExists(link.getParent(), newDest))
			{
				return false;
			}
			SciClass theInheritor = theImplementationLink.Inheritor;
			// The source end cannot be moved; only the current inheritor is accepted.
			if((theInheritor == null) || (theInheritor != SciHelperAccess.SciHelper.FindSciElement(newSource)))
			{
				return false;
			}
			// Only class, interface and typedef targets pass. A namespace is refused here
			// regardless of language.
			if(theTargetSciElement.Kind != SciElementKind.SCI_CLASS && theTargetSciElement.Kind != SciElementKind.SCI_INTERFACE && theTargetSciElement.Kind != SciElementKind.SCI_TYPEDEF)
			{
				return false;
			}
			// struct can only implement interfaces, not extend classes
			MetaInfo miSource = ModelAccess.getInstance().getMetaInfo(newSource);
			MetaInfo miDestination = ModelAccess.getInstance().getMetaInfo(newDest);
			// For example, a struct source with a class destination is refused, while a struct
			// pointing at an interface goes on.
			if(miSource.TheMetaType == "mt:Struct" && miDestination.TheMetaType == "mt:Class")
			{
				return false;
			}
			if(newDest == newSource)
			{
				return false;
			}
            // Only CanCreateInheritance is consulted at the end; no circular-inheritance test is
            // made here.
            return SciUtils.CanCreateInheritance(link.getParent(), newDest);
		}

        /// <see cref="BasicLinkPerformer.SetParticipants(Entity, Entity, Entity)"/>
        protected override bool SetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			myErrorExplanation = null;
			SciInheritance theImplementationLink = SciHelperAccess.SciHelper.FindSciElement(link) as SciInheritance;
			SciElement theTargetSciElement = SciHelperAccess.SciHelper.FindSciElement(newDest);
			SciClass theInheritor = theImplementationLink.Inheritor;
			SciElement theReferencedElement = theImplementationLink.ReferencedElement;
			if(!theImplementationLink.CanDelete())
			{
				myErrorExplanation = "Cannot delete old inheritance";
				return false;
			}
			// The replacement is built and validated before anything is deleted, so these early
			// failures keep the old inheritance.
			SciInheritance theNewInheritance = SciUtils.GetSciFactory(theInheritor).NewInheritance();
			if(theNewInheritance == null)
			{
				myErrorExplanation = "Cannot create new inheritance";
				return false;
			}
			if(!theNewInheritance.CanSetReferencedElement(theTargetSciElement))
			{
				myErrorExplanation = "Cannot use given destination as ReferencedElement: " + theTargetSciElement;
				return false;
			}
			theNewInheritance.ReferencedElement = theTargetSciElement;
			// An implementation link retargeted to a class or class typedef becomes an extends
			// entry instead.
			if(theInheritor.Kind == SciElementKind.SCI_CLASS && ( theTargetSciElement.Kind == SciElementKind.SCI_CLASS ||  SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_CLASS)))
			{
				System.Collections.ArrayList outgoingImplLinks = null;
				// newSource is cast to Container to walk its children. Every undeleted child whose
				// metaclass is Generalization Link is gathered before the paste.
				EntityEnumeration enumOutgoingLinks = ((Container)newSource).childEntities();
				while(enumOutgoingLinks.hasMoreElements())
				{
					Entity entChild = enumOutgoingLinks.next();
					if(!entChild.isDeleted() && "Generalization Link" == entChild.getUniqueName().getMetaclass())
					{
						if(outgoingImplLinks == null)
						{
							outgoingImplLinks = new System.Collections.ArrayList();
						}
						outgoingImplLinks.Add(entChild);
					}
				}
				SciObject thePastedObject = theInheritor.ExtendsList.Paste(theNewInheritance, null, false);
				if(thePastedObject == null)
				{
					myErrorExplanation = "Cannot paste to ExtendsList of " + theInheritor;
					return false;
				}
				// The old inheritance is deleted only after the paste succeeds, so a null paste
				// result leaves it in place.
				theImplementationLink.Delete();
				// delete so they don't draw when flattened
				if(outgoingImplLinks != null)
				{
					foreach(Entity entImplLink in outgoingImplLinks)
					{
						// Each gathered link is removed through its model entity after the old
						// inheritance is gone.
						entImplLink.delete();
					}
				}
				return true;
			}
			else if((theInheritor.Kind  == SciElementKind.SCI_CLASS || theInheritor.Kind  == SciElementKind.SCI_NAMESPACE) && (theTargetSciElement.Kind == SciElementKind.SCI_INTERFACE ||  SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_INTERFACE)))
			{
				//pasting to implements list only makes sense for Java classes
				//C# and VB have no concept of implements/extends, they only have extends.
				SciObject thePastedObject = theInheritor.ImplementsList.Paste(theNewInheritance, null, false);
				if(thePastedObject == null)
				{
					myErrorExplanation = "Cannot paste to ImplementsList of " + theInheritor;
					return false;
				}
				// Same order as the extends branch: the old inheritance is deleted only after a
				// successful paste.
				theImplementationLink.Delete();
				return true;
			}
			// Any other kind pairing fails and leaves the old inheritance in place.
			return false;
		}
	}
}
