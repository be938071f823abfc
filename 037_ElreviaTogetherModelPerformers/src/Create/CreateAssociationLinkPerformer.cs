/*
 * Creates and vets association links between classes. Create adjusts the registration class, finds
 * the parent's SciClass and the destination's code element, and instantiates that element when it
 * is a template. It then obtains the member that carries the association: either the SciElement
 * attached to the template, or an attribute newly created under GetParent(parent) whose type
 * refers to the destination. The link descriptor joins that member to the destination. CanCreate
 * adds one rule to the base check: a struct cannot be linked to itself.
 */
#region Using Directives
using System;
using System.Collections;

using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// This class is a performer that should create allowed link.
	/// <p>
	/// This class implement:
	/// <ul>
	/// <li> CreateLink functions: Create, CanCreate</li>
	/// </ul>
	/// </p>
	/// </summary>
	[PerformerCapability(MetaType = new string[] { "mt:AssociationLink", "mt:OneDirectionalAssociationLink", "mt:BiDirectionalAssociationLink", "mt:GenericAssociationLink", "mt:GenericOneDirectionalAssociationLink", "mt:GenericBiDirectionalAssociationLink" })]
	public class CreateAssociationLinkPerformer : SciCreateLinkPerformer
	{

		/// <returns>UniqueNameDescriptor of created link or null</returns>
		protected override UniqueNameDescriptor Create(
			Entity parent, string chilRegclass, Entity template, Entity source, Entity destination)
		{
			chilRegclass = SciUtils.AssociationLink.AdjustRegistrationClass(source, destination, chilRegclass);
			// The owning project's "$profile" selects the registration class of the member created
			// below, through GetSourceCodeMemberRegClass.
			Entity modelObject = ModelSearchHelper.FindParentByMetaclass(parent, "Project", true);
			string projectProfile = modelObject.getPropertyValue("$profile");
			UniqueNameDescriptor link_descriptor = null;
   
			SciClass sciParent = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
			if (sciParent == null)
			{
				return null;
			}

			Elrevia.SCI.SciElement sciDestination = SciUtils.FindCodeElement(destination);
			if (sciDestination == null)
			{
				return null;
			}

			// A template class destination is replaced by an instantiation made for the parent,
			// and a null instantiation ends creation.
			if(SciUtils.Generics.isTemplateClass(sciDestination))
			{
				sciDestination = SciUtils.Generics.instantiateTemplate((SciTemplate)sciDestination,sciParent,null);
			}

			if (sciDestination == null)
			{
				return null;
			}

			String sciDestnDeclaredInNsQual = null;
			if (sciDestination is SciClass)
			{
				sciDestnDeclaredInNsQual = 
					((SciClass)sciDestination).ContainingNamespace.QualifiedName;
			}
			else if (sciDestination is SciTemplateInstantiation)
			{
				sciDestnDeclaredInNsQual = 
					((SciClass)((SciTemplateInstantiation)sciDestination).InstantiatedTemplate).ContainingNamespace.QualifiedName;
			}

			SciElement cdeTemplate = null;
			if (template != null)
			{
				cdeTemplate = template.getObjectPropertyValue(
					"SciElement") as SciElement;
			}

			parent = GetParent(parent);

			// Without a SciElement in the template, a member is created. Its entity template's
			// "ElementProperties" hold "$TypeRefElement" set to the destination's ID as a string,
			// and it is created on the parent returned by GetParent.
			if ((cdeTemplate == null) && (parent != null))
			{
				Entity dummyCodeMember = ModelAccess.getInstance().createEntityTemplate();
				Hashtable elementProperties = new Hashtable();
				dummyCodeMember.setObjectPropertyValue("ElementProperties", elementProperties);
				elementProperties["$TypeRefElement"] = destination.getUniqueName().getID().ToString();
                
				Entity sourceCodeMember = parent.createChildEntity(GetSourceCodeMemberRegClass(projectProfile), dummyCodeMember);
			
				// Search for SciElement
				cdeTemplate = SciUtils.FindCodeElement(sourceCodeMember);
			}

			// The link's display name is the localized name of the adjusted registration class,
			// and the descriptor runs from the member to the destination, which may have been
			// instantiated.
			if (cdeTemplate != null)
			{
				string localizedLinkName = getLocalizedMetaclassName(chilRegclass);
				link_descriptor = SciUinDescriptorAdapter.CreateLinkUNDescriptor(
					 chilRegclass, localizedLinkName, cdeTemplate, sciDestination);
			}
			return link_descriptor;
		}
		// Hook that lets subclasses redirect where the association member is created; this class
		// uses the parent as given.
		protected virtual Entity GetParent(Entity parent)
		{
			return parent;
		}

		/// <returns>True if allowed or false otherwise.</returns>
		protected override bool CanCreate(
			Entity parent, string chilRegclass, Entity template, Entity source, Entity destination)
		{
			bool retval = false;
			chilRegclass = SciUtils.AssociationLink.AdjustRegistrationClass(source, destination, chilRegclass);
			if (base.CanCreate(parent, chilRegclass, template, source, destination))
			{
				Model modelAccess = ModelAccess.getInstance();      
				MetaInfo mi_begin = modelAccess.getMetaInfo(source);
               
				// Self-links are refused only for "mt:Struct": a source equal to the destination
				// with that meta type gives false, and every other case that passed the base check
				// gives true.
				if (source != null
					&& source == destination
					&& mi_begin.TheMetaType == "mt:Struct")
				{
					retval = false;
				}
				else
				{
					retval = true;
				}
			}
			return retval;
		}

		/// <returns>full regclass name or null if valid access modifiers cannot be determined</returns>
		protected virtual string GetSourceCodeMemberRegClass(string profile)
		{
			// Only the "uml15" profile maps to "rc:Attribute"; any other value, including null,
			// yields null.
			if ("uml15".Equals(profile))
			{
				return "rc:Attribute";
			}
			else
			{
				return null; // projects with no profile
			}
		}

	}
}
