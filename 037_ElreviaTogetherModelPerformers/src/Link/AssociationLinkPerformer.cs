using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.SCI;
using ModelLink = Elrevia.Together.OpenAPI3.Model.Elements.Link;

namespace Elrevia.Together.ModelPerformers.Link
{
	/// <summary>
	/// The Performer for AssociationLink.
	/// </summary>
	public class AssociationLinkPerformer : BasicLinkPerformer
	{
		/// <see cref="BasicLinkPerformer.GetSource">
		protected override System.String GetSource(Element link)
		{
			// The source end is the UIN of the code member that backs the link, so the link starts
			// from that member rather than from its owning class; null when no code element is
			// found.
			System.String theElementUIN = null;
			SciElement theCodeElement = (SciElement)SciUtils.FindCodeElement(link);
			if(theCodeElement != null)
			{
				theElementUIN = SciHelperAccess.SciHelper.getUin(theCodeElement);
			}
			return theElementUIN;
		}

		/// <see cref="BasicLinkPerformer.GetDestination">
		protected override System.String GetDestination(Element link)
		{
			System.String theElementUIN = null;
			// A non-blank "@Associates" value takes priority over the member's declared type when
			// resolving the destination.
			System.String theSourceAssociatedElementFqn = GetSourceAssociatedElementFqn(link);
			if(theSourceAssociatedElementFqn != null)
			{
				// The class is looked up by FQN relative to this link; an FQN that resolves to
				// nothing yields a null destination.
				Element theElement = SciHelperAccess.SciHelper.FindClassByFQName(theSourceAssociatedElementFqn, link);
				if(theElement != null)
				{
					theElementUIN = theElement.getUniqueName().getUin();
				}
			}
			else
			{
				SciElement theCodeElement = (SciElement)SciUtils.FindCodeElement(link);
				if(theCodeElement != null)
				{
					// Only fields and compound members carry an association type; any other code
					// element leaves the destination null.
					if(theCodeElement is SciField)
					{
						Element theDestinationElement = SciUtils.GetAssociationLinkDestination((SciMember)((SciField)theCodeElement));
						if(theDestinationElement != null)
						{
							theElementUIN = theDestinationElement.getUniqueName().getUin();
						}
					}
					else
					{
						if(theCodeElement is SciCompoundMember)
						{
							Element theDestinationElement2 = SciUtils.GetAssociationLinkDestination((SciMember)((SciCompoundMember)theCodeElement));
							if(theDestinationElement2 != null)
							{
								theElementUIN = theDestinationElement2.getUniqueName().getUin();
							}
						}
					}
				}
			}
			return theElementUIN;
		}

		/// <see cref="BasicLinkPerformer.CanSetParticipants">
		protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			bool result = false;
			if((newDest == null) || (newSource == null))
			{
				result = false;
				return result;
			}
			SciElement oldSourceElement = SciHelperAccess.SciHelper.FindSciElement(((ModelLink)link).Source);
			SciElement newSourceElement = SciUtils.AssociationLink.getLinkSource(SciHelperAccess.SciHelper.FindSciElement((Element)link));
			SciElement requestedSourceElement = SciHelperAccess.SciHelper.FindSciElement((Element)newSource);
			SciElement oldDestElement = SciHelperAccess.SciHelper.FindSciElement(((ModelLink)link).Destination);
			// Only the destination may change: the source must stay the same, either as the link's
			// own source element or as the one the association resolves to.
			if((oldSourceElement == requestedSourceElement) || (newSourceElement == oldSourceElement))
			{
				SciElement newDestElement = SciHelperAccess.SciHelper.FindSciElement((Element)newDest);
				// Re-targeting to the same destination is rejected, so a no-op change reports
				// false.
				if(newDestElement != oldDestElement)
				{
					if(IsAssociatedPropertyUsed(link))
					{
						//the value of associates property is view dependent
						//it ovls much better with the old notion of destination
						//based on the FQN of the source memeber where link is rooted
						System.String fqn = SciHelperAccess.SciHelper.GetElementFQN((Element)newDest);
						// With "@Associates" in use, the property map on the source decides
						// whether the new FQN is acceptable.
						result = ((PropertyMap)((ModelLink)link).Source).canSetPropertyValue("@Associates", fqn);
					}
					else
					{
						// this is supposed to be used to restore old
						// Association Source / Destination model, as before OTM 4.1 release
						// we know that the link source is of valid type
						// check for the contaiment links created by User as contains, so if
						// the new destination class element is same with the link owner does not allow to set
						MetaInfo miDestination = ModelAccess.getInstance().getMetaInfo(newDest);
						// A struct destination is refused when it is the link's own parent, which
						// prevents a struct from associating with itself.
						if("mt:Struct" == miDestination.TheMetaType)
						{
							//the struct might contain the link with the class that created the link
							result = (link.getParent() != newDest);
						}
						else
						{
							result = ("mt:Class" == miDestination.TheMetaType
								|| "mt:Typedef" == miDestination.TheMetaType
								|| "mt:Interface" == miDestination.TheMetaType
								|| "mt:Delegate" == miDestination.TheMetaType
								|| "mt:Enum" == miDestination.TheMetaType
								|| "mt:Union" == miDestination.TheMetaType);
						}
					}
				}
			}
			return result;
		}

		/// <see cref="BasicLinkPerformer.SetParticipants">
		protected override bool SetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			// !!! newSource is not used
			bool result = false;
			// newSource is ignored; only the destination is rewritten on the existing code member.
			SciElement theSciElement = SciUtils.FindCodeElement(link);
			if(theSciElement == null)
			{
				return false;
			}
			SciElement theTargetSciElement = SciHelperAccess.SciHelper.FindSciElement(newDest);
			if(theTargetSciElement == null)
			{
				return false;
			}
			if(IsAssociatedPropertyUsed(link))
			{
				//this is an specific property of the link that holds the fqn
				//of the destination element
				System.String fqn = SciHelperAccess.SciHelper.GetElementFQN(newDest);
				// A veto from the property map is swallowed, so the method still returns true even
				// though the value was not changed.
				try
				{
					((PropertyMap)((ModelLink)link).Source).setPropertyValue("@Associates", fqn);
				}
				catch(VetoException)
				{
					//ignore
				}
			}
			else
			{
				SciType theTargetSciType = null;
				if(theSciElement is SciField)
				{
					theTargetSciType = ((SciVariable)((SciField)theSciElement)).Type;
				}
				else
				{
					if(theSciElement is SciCompoundMember)
					{
						theTargetSciType = ((SciCompoundMember)theSciElement).Type;
					}
				}
				if(theTargetSciType == null)
				{
					return false;
				}
				// When the type refuses the new element, nothing changes but true is still
				// returned.
				if(theTargetSciType.CanSetReferencedElement(theTargetSciElement))
				{
					// The cached "$Supplier" value is cleared so the next read reflects the new
					// referenced element.
					theTargetSciType.ReferencedElement = theTargetSciElement;
					((PropertyCache)link).ClearPropertyCache("$Supplier");
				}
			}
			result = true;
			return result;
		}

		private bool IsAssociatedPropertyUsed(Element link)
		{
			return (GetSourceAssociatedElementFqn(link) != null);
		}

		private string GetSourceAssociatedElementFqn(Element link)
		{
			System.String theResult = null;
			Entity pe = ModelSearchHelper.GetEntity(link);
			if((pe != null) && (((ModelLink)pe).Source != null))
			{
				//test if the property is defined
				System.String fqn = ((PropertyMap)((ModelLink)pe).Source).getPropertyValue("@Associates");
				if((fqn != null) && (fqn.Trim().Length > 0))
				{
					theResult = fqn;
				}
			}
			return theResult;
		}
	}
}
