/*
 * Maps a generalization link onto the inheritance held in code. The source end is the inheriting
 * class and the destination is the referenced base, with template instantiations unwrapped.
 * CanSetParticipants vets a retarget against element kinds and the C++ language flag.
 * SetParticipants carries it out by building a replacement inheritance, deleting the old one and
 * pasting the new one into the inheritor's extends or implements list. A failure records a reason
 * that is traced when the method exits.
 */
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers.Link
{

	/// <summary>
	/// The Performer for GeneralizationLink.
	/// </summary>
	public class GeneralizationLinkPerformer : BasicLinkPerformer
	{
		/// <summary>
		/// Holds the reason for the latest SetParticipants failure. It is reset at the start of
		/// each call and traced in the finally block. Being static, one value is shared by every
		/// instance.
		/// </summary>
		private static System.String myErrorExplanation;

		/// <see cref="BasicLinkPerformer.GetSource">
		protected override System.String GetSource(Element link)
		{
			System.String theElementUin= null;
			SciElement theCodeElement = (SciElement)SciUtils.FindCodeElement(link);
			if(theCodeElement != null)
			{
				// The cast has no type check, so the code element found for a generalization link
				// is expected to be a SciInheritance.
				SciClass theInheritorSciClass = ((SciInheritance)theCodeElement).Inheritor;
				if(theInheritorSciClass != null)
				{
					theElementUin = SciHelperAccess.SciHelper.getUin(theInheritorSciClass);
				}
			}
			return theElementUin;
		}

		/// <see cref="BasicLinkPerformer.GetDestination">
		protected override System.String GetDestination(Element link)
		{
			System.String theElementUin= null;
			SciElement theCodeElement = SciHelperAccess.SciHelper.FindSciElement(link);
			// A deleted inheritance yields no destination UIN.
			if((theCodeElement != null) && !(theCodeElement.Deleted))
			{
				SciElement theReferencedElement  = ((SciInheritance)theCodeElement).ReferencedElement;
				if(theReferencedElement != null)
				{
					// unwrap new template instantiations
					while(theReferencedElement is SciTemplateInstantiation)
					{
						// Nested instantiations are peeled level by level until the element is no
						// longer a SciTemplateInstantiation.
						theReferencedElement = ((SciTemplateInstantiation)theReferencedElement).InstantiatedTemplate;
					}
					theElementUin = SciHelperAccess.SciHelper.getUin(theReferencedElement);
				}
			}
			return theElementUin;
		}

		/// <see cref="BasicLinkPerformer.CanSetParticipants">
		protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			SciInheritance theGeneralizationLink = SciHelperAccess.SciHelper.FindSciElement(link) as SciInheritance;
			SciElement theTargetSciElement = SciHelperAccess.SciHelper.FindSciElement(newDest);
			// An existing generalization between the owner and the new destination rules the
			// change out before any other check.
			if(SciUtils.IsGeneralizationLinkExists(link.getParent(), newDest))
			{
				return false;
			}
			if((theTargetSciElement == null) || (theGeneralizationLink == null))
			{
				return false;
			}
			SciClass theInheritor = theGeneralizationLink.Inheritor;
			// The source end cannot move: newSource must resolve to the inheritor already recorded
			// on the inheritance.
			if((theInheritor == null) || (theInheritor != SciHelperAccess.SciHelper.FindSciElement(newSource)))
			{
				return false;
			}
			SciElementKind theTargetKind = theTargetSciElement.Kind;
			// C++ defs
			bool isCppTarget = "cpp".Equals(theTargetSciElement.Language);
			switch(theTargetKind)
			{
				case SciElementKind.SCI_NAMESPACE:
					if(!isCppTarget)
					{
						return false;
					}
					// A namespace target is accepted only for C++ and then goes through the class
					// checks. Any other kind falls through to the final return false.
					goto case SciElementKind.SCI_CLASS;
				case SciElementKind.SCI_CLASS:
				case SciElementKind.SCI_INTERFACE:
				case SciElementKind.SCI_TYPEDEF:
					if(theTargetSciElement.SciProperties[SciProperty.NativeInterface])
					{
						return false;
					}
					SciElementKind theSourceKind = theInheritor.Kind;
					// An interface may inherit only from an interface or a typedef to one.
					if(theSourceKind == SciElementKind.SCI_INTERFACE && theTargetKind != SciElementKind.SCI_INTERFACE && !SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_INTERFACE))
					{
						return false;
					}
					if(theSourceKind == SciElementKind.SCI_CLASS)
					{
						// For a class inheritor, a C++ namespace target or a typedef to a
						// namespace is let through. Otherwise the target must be a class or a
						// typedef to a class. For example, a Java class pointing at an interface
						// is refused here.
						if(!isCppTarget || (theTargetKind != SciElementKind.SCI_NAMESPACE && !SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_NAMESPACE)))
						{
							if(theTargetKind != SciElementKind.SCI_CLASS && !SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_CLASS))
							{
								return false;
							}
						}
					}
					if(newDest == newSource)
					{
						return false;
					}
					if(newDest != null)
					{						
						// Implicit packages: Conversion client crashed if set invalid link				
                        Entity linkOwner = link.getParent();
						// Both the circular-inheritance test and CanCreateInheritance must pass.
						return SciUtils.CheckForCircularInheritances(linkOwner, newDest) && SciUtils.CanCreateInheritance(linkOwner, newDest);
					}
					return true;
			}
			return false;
		}

		/// <see cref="BasicLinkPerformer.SetParticipants">
		protected override bool SetParticipants(Entity link, Entity newSource, Entity newDest) 
		{
			myErrorExplanation = null;
			// Returning here still runs the finally block, but with no reason set nothing is
			// traced.
			if(newDest == null)
			{
				return false;
			}
			try
			{
				SciElement theTargetSciElement = SciHelperAccess.SciHelper.FindSciElement((Element)newDest);
				SciInheritance theGeneralizationLink = SciHelperAccess.SciHelper.FindSciElement(link) as SciInheritance;
				SciClass theInheritor = theGeneralizationLink.Inheritor;
				if(!theGeneralizationLink.CanDelete())
				{
					myErrorExplanation = "Cannot delete old inheritance";
					return false;
				}
				// The replacement comes from the factory for the inheritor's code and is validated
				// before anything is removed. Failures up to the delete below therefore leave the
				// old inheritance untouched.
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
				SciElementKind theInheritorKind = theInheritor.Kind;
				SciElementKind theTargetKind = theTargetSciElement.Kind;
				// C++ defs
				bool isCppTarget = "cpp".Equals(theTargetSciElement.Language);
				SciObject thePastedObject = null;
				bool isPastingToExtendsList = false;
				// Picks the extends list for interface to interface, class to class, or a C++
				// class to namespace, and a C++ namespace to class or namespace. Every other
				// pairing leaves the flag false.
				switch(theInheritorKind)
				{
					case SciElementKind.SCI_INTERFACE:
						if(theTargetKind == SciElementKind.SCI_INTERFACE || SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_INTERFACE))
						{
							isPastingToExtendsList = true;
							break;
						}
						break;
					case SciElementKind.SCI_CLASS:
						if(theTargetKind == SciElementKind.SCI_CLASS || SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_CLASS) || (isCppTarget && (theTargetKind == SciElementKind.SCI_NAMESPACE || SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_NAMESPACE))))
						{
							isPastingToExtendsList = true;
						}
						break;
					case SciElementKind.SCI_NAMESPACE:
						if(isCppTarget)
						{
							if(theTargetKind == SciElementKind.SCI_CLASS || theTargetKind == SciElementKind.SCI_NAMESPACE)
							{
								isPastingToExtendsList = true;
							}
						}
						break;
				}
				// A class pointing at an interface or interface typedef goes to the implements
				// list. If both flags were set, the extends list wins below.
				bool isPastingToImplementsList = (theInheritorKind == SciElementKind.SCI_CLASS) && ((theTargetKind == SciElementKind.SCI_INTERFACE) || SciUtils.IsTypedefToKind(theTargetSciElement, SciElementKind.SCI_INTERFACE));
				if(!isPastingToExtendsList && !isPastingToImplementsList)
				{
					myErrorExplanation = "Cannot paste to Extends/Implements List of " + theInheritor;
					return false;
				}
				// The old inheritance is deleted before pasting, so a null paste result returns
				// false after that deletion has happened.
				theGeneralizationLink.Delete();
				if(isPastingToExtendsList)
				{
					thePastedObject = theInheritor.ExtendsList.Paste(theNewInheritance, null, false);
				}
				else
				{
					//pasting to implements list only makes sense for Java classes ... C# and VB have no concept of
					//implements/extends, they only have extends.
					thePastedObject = theInheritor.ImplementsList.Paste(theNewInheritance, null, false);
				}
				if(thePastedObject == null)
				{
					myErrorExplanation = "Cannot paste to Extends/Implements List of " + theInheritor;
					return false;
				}
				return true;
			}
			finally
			{
				// Runs on every exit, so each failure with a recorded reason is traced once at
				// level 80.
				if(myErrorExplanation != null)
				{
					GlobalLog.Instance.Trace(80, "Logic error", "ModelPerformers", this, "Could not set participants, explanation in detail", myErrorExplanation);
				}
			}
		}

	}
}
