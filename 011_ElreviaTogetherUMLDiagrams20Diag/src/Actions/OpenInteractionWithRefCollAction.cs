/*
 * Opens or creates a diagram reference collection for an interaction, stored in the interaction's
 * parent package. Apply first searches that package for a collection of the action's registration
 * class already linked to the interaction, and opens that collection if one is found. Otherwise it
 * builds a template that names the new diagram from a localized prefix and the interaction name,
 * and points $subject at the package. The base class then creates the collection, and it is linked
 * to the interaction.
 */
using System.Collections;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
	internal class OpenInteractionWithRefCollAction : BaseCreateDiagramAction
	{
		public OpenInteractionWithRefCollAction(ActionInitializer initializer, string metaclass)
			: base(initializer, metaclass, "uml20")
		{
		}

		public override bool CanApply(IActionContext context)
		{
			// The base check runs against a child context whose subject is the parent package,
			// where the diagram is created.
			Entity subject = ModelSearchHelper.GetEntity(context.Subject);
			Entity parentPackage = ModelSearchHelper.FindParentPackage(subject);
			IActionContext subContext = ActionsAccess.ContextCreator.CreateContext(context);
			ActionsAccess.ContextCreator.AddContextParameter(subContext, "$subject", parentPackage);

			return base.CanApply(subContext);
		}

		public override bool Apply(IActionContext context)
		{
			Entity subject = GetRealSubject(context);
			Entity package = ModelSearchHelper.FindParentPackage(subject);

			ReferenceCollection refColl = FindExistingReferenceCollection(subject, package, ElementRegistrationClass);
			if (refColl != null)
			{
				//there is associated ref coll, open it and return false
				DiagramManagerAccess.Manager.openDiagram(refColl);
				// Returning false signals that nothing new was created, even though a diagram was
				// opened.
				return false;
			}

			Entity template = package.getModel().createEntityTemplate();
			System.Collections.Hashtable templateValues = new System.Collections.Hashtable();
			templateValues["$name"] = GenRefCollName(subject, ElementMetaclass);
			template.setObjectPropertyValue("ElementProperties", templateValues);
			ActionsAccess.ContextCreator.AddContextParameter(context, "$subject", package);
			ActionsAccess.ContextCreator.AddContextParameter(context, "$template", template);

			bool result = base.Apply(context);
			if (result)
			{
				InteractionModelHelper.LinkReferenceCollectionToInteraction(CreatedReferenceCollection, subject);				
			}

			return result;
		}

		protected override Reference CreateReference(Entity entity, Reference parentReference)
		{
			// Returning null means no reference is produced for the created entity.
			return null;
		}

		private string GenRefCollName(Entity interaction, string refCollMeta)
		{
			string interactionName = interaction.getPropertyValue("$name");
			string prefix = "";
			// Any metaclass other than SequenceDiagram20 gets the communication prefix. For
			// example, prefix P and interaction Order give "P Order".
			if ("SequenceDiagram20".Equals(refCollMeta))
			{
				prefix = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Interaction.SequencePrefix");
			}
			else
			{
				prefix = ResourcesAccess.ResManager.CallerResourceProvider().GetString("Interaction.CommunicationPrefix");
			}

			System.Text.StringBuilder refCollName = new System.Text.StringBuilder();
			return refCollName.Append(prefix).Append(' ').Append(interactionName).ToString();
		}

		private ReferenceCollection FindExistingReferenceCollection(Entity interaction, Entity package, string meta)
		{
			// The first child collection whose linked interaction is the same entity is returned;
			// the result is null when none matches.
			EntityEnumeration children = ModelSearchHelper.Children(package, meta);
			while (children.hasMoreElements())
			{
				ReferenceCollection refColl = children.next() as ReferenceCollection;
				Entity refInteraction = InteractionModelHelper.GetInteraction(refColl);
				if (refInteraction == interaction)
				{
					return refColl;
				}
			}

			return null;
		}
	}
}
