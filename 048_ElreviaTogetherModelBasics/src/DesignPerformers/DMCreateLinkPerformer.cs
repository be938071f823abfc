/*
 * Creates a link element in the design model between two entities and returns a descriptor for it.
 * Create finds the parent's design element and reuses a link passed in through the template's
 * DSElement property. Otherwise it creates a new link in the parent diagram or in the parent's
 * package, and createUNDescriptor then names the link and sets its ends. When a template is given,
 * the new descriptor is also written back to it under $UNDescriptor.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer is used to create any diagram elements, which derived from DSDiagramElement.
	/// </summary>
	public class DMCreateLinkPerformer : BasicCreateLinkPerformer
	{
		protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template, Entity source, Entity destination)
		{
			IDSElement parentDSElement = DMPerformerUtil.FindDSElement(parent);
			if(parentDSElement == null)
			{
				return null;
			}

			IDSDiagramElement newDSLink = null;
			UniqueNameDescriptor newDescriptor = null;
			object linkTemplateElemento = template == null ? null : template.getObjectPropertyValue("DSElement");
			string metaClass = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;

			// process packages as sources or destinations: actually allow connecting classifiers only because 
			// cross diagram connection using package isn't implemented at the moment    
			if("Package" == source.getPropertyValue("$metaclass"))
            {
				// A package end is swapped for its default class diagram; if none is found, that
				// end becomes null, and without a reusable link in the template Create then
				// returns null.
				source = ModelSearchHelper.FindDefaultClassDiagram(source);
            }

			if("Package" == destination.getPropertyValue("$metaclass"))
			{
				destination = ModelSearchHelper.FindDefaultClassDiagram(destination);
			}

			if(linkTemplateElemento is IDSDiagramElement)
			{
				// A link already held by the template is adopted as is: no new element is made,
				// and its name and ends are left untouched.
				newDSLink = (IDSDiagramElement)linkTemplateElemento;
				newDescriptor = new DesignUniqueNameDescriptorAdapter(newDSLink);
			}
			else if(source == null || destination == null)
			{
				return null;
			}
			else if(source is ReferenceCollection 
				&& parentDSElement is IDSDiagram)
			{
				// A reference-collection source on a diagram parent puts the link directly into
				// that diagram. Every other case creates the link through the parent's package,
				// and without a package nothing is created and null is returned.
				newDSLink = ((IDSDiagram)parentDSElement).CreateLink(metaClass, parentDSElement);
				newDescriptor = createUNDescriptor(newDSLink, regClass, source, destination);
			}
			else
			{
				IDSPackage pack = DSUtils.getPackage(parentDSElement);
				if (pack != null)
				{
					newDSLink = pack.CreateLink(metaClass, parentDSElement);
					newDescriptor = createUNDescriptor(newDSLink, regClass, source, destination);
				}
			}

			if(newDSLink != null)
			{
				AfterCreateDSLink(newDSLink);
				if(template != null)
				{
					template.setObjectPropertyValue("$UNDescriptor", newDescriptor);
				}
			}
			return newDescriptor;
		}

		protected virtual UniqueNameDescriptor createUNDescriptor(IDSDiagramElement newDSLink, string regClass, Entity source, Entity destination)
		{
			if(newDSLink == null)
			{
				return null;
			}

			// The generated name is made unique within the link's parent, or within its storage
			// when it has no parent yet.
			IDSElement dsElement =
				newDSLink.Parent == null 
				? (IDSElement)newDSLink.Storage
				: newDSLink.Parent;

			if(dsElement == null)
			{
				return null;
			}

			string newName = generateNewElementName(dsElement, getLocalizedMetaclassName(regClass));
			newDSLink.setProperty("$name",newName);

			// Both ends are stored as UIDs derived from the participants' UINs.
			newDSLink.setSource(DSUtils.UinHelper.getUid(source.getUniqueName().getUin()));
			newDSLink.setDestination(DSUtils.UinHelper.getUid(destination.getUniqueName().getUin()));
			return new DesignUniqueNameDescriptorAdapter(newDSLink);
		}

		protected override bool isReadonly(Entity parent)
		{
			return false;
		}

		protected virtual void AfterCreateDSLink(IDSElement dsElement)
		{
		}


		protected override void bindModelElement(Entity entity)
		{
			DMPerformerUtil.BindWithModel(entity);
		}

		protected virtual Entity CreateLinkTemplate(Element source, Element destination)
		{
			Entity template = ModelAccess.getInstance().createEntityTemplate();
			if(source != null)
			{
				// Participants are recorded by numeric ID, as strings, under the Source and
				// Destination keys; a null participant leaves its key unset.
				template.setPropertyValue("Source", source.getUniqueName().getID().ToString());
			}
			if(destination != null)
			{
				template.setPropertyValue("Destination", destination.getUniqueName().getID().ToString());
			}
			return template;
		}

		protected virtual void SetLinkParticipantForTemplate(Entity template, Element participant, string role)
		{
			if(participant != null)
			{
				template.setPropertyValue(role, participant.getUniqueName().getID().ToString());
			}
		}

		protected virtual string generateNewElementName(IDSElement dsElement, string metaclass)
		{
			return DSUtils.GenerateNewDSElementName(dsElement, metaclass);
		}
	}
}
