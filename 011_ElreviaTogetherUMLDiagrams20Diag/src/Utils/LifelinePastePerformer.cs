/*
 * Adjusts copying and moving a lifeline when it is pasted onto a sequence or communication
 * diagram. Unless the template asks for a standard paste, a diagram container is replaced by the
 * interaction it shows, so the lifeline lands in that interaction. The Can methods check that this
 * interaction accepts an SD20_Lifeline child, and a move into the lifeline's own interaction is
 * refused. In a non-standard paste, execution specifications and communication links are left out
 * of the copied children, and a copy pasted into its source's own parent gets a new selector. The
 * standardPaste field tells the child hooks which mode is running.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
    public class LifelinePastePerformer : DMPasteNodePerformer
	{
        /// <summary>
        /// Set only around a standard base Copy or Move and reset afterwards; ProcessChildNodes and
        /// ProcessChildLinks read it.
        /// </summary>
        private bool standardPaste;

		protected override bool CanCopy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			if (InteractionModelHelper.IsStandardPaste(template))
			{
				return base.CanCopy(element, container, buffer, template);
			}

			// Containers other than the two diagram kinds get the base rule unchanged.
			string metaclass = container.getUniqueName().getMetaclass();
			if (!"SequenceDiagram20".Equals(metaclass) && !"CommunicationDiagram20".Equals(metaclass))
			{
				return base.CanCopy(element, container, buffer, template);
			}
			Entity lifeline = ModelSearchHelper.GetEntity(element);
			Entity lifelineTemplate = container.getModel().createEntityTemplate(lifeline);
			Entity interactionFromContainer = InteractionModelHelper.GetInteraction(container as ReferenceCollection);
			bool canCreateChild = false;
			// A veto from the interaction counts as a refusal and leaves canCreateChild false.
			try
			{
				canCreateChild = interactionFromContainer.canCreateChildEntity("SD20_Lifeline", lifelineTemplate);
			}
			catch (VetoException)
			{
			}
			return canCreateChild;
		}

		protected override bool CanMove(Element element, Entity container, Entity template)
		{
			if (InteractionModelHelper.IsStandardPaste(template))
			{
				return base.CanMove(element, container, template);
			}

            string metaclass = container.getUniqueName().getMetaclass();
			if (!"SequenceDiagram20".Equals(metaclass) && !"CommunicationDiagram20".Equals(metaclass))
			{
				return base.CanMove(element, container, template);
			}
			Entity lifeline = ModelSearchHelper.GetEntity(element);
			Entity lifelineParentInteraction = ModelSearchHelper.FindParentByMetaclass(lifeline, "SD20_Interaction", false);
			Entity interactionFromContainer = InteractionModelHelper.GetInteraction(container as ReferenceCollection);
			// A move onto a diagram of the interaction that already owns the lifeline is refused.
			if (lifelineParentInteraction == interactionFromContainer)
			{
				return false;
			}
			Entity lifelineTemplate = interactionFromContainer.getModel().createEntityTemplate(lifeline);
			bool canCreateChild = false;
			try
			{
				canCreateChild = interactionFromContainer.canCreateChildEntity("SD20_Lifeline", lifelineTemplate);
			}
			catch (VetoException)
			{
			}
			return canCreateChild;
		}
		
        protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
		{
			if (InteractionModelHelper.IsStandardPaste(template))
			{
                standardPaste = true;
				Element element0 = base.Copy(element, container, buffer, template);
                standardPaste = false;
				return element0;
			}
			// A diagram container is replaced by its interaction, and an SD20_Interaction
			// container is used as is. For any other container, parent stays null.
			Entity parent = null;
			string metaclass = container.getUniqueName().getMetaclass();
			if ("SequenceDiagram20".Equals(metaclass) || "CommunicationDiagram20".Equals(metaclass))
			{
				parent = InteractionModelHelper.GetInteraction(container as ReferenceCollection);
			}
			else 
			if ("SD20_Interaction".Equals(metaclass))
			{
				parent = ModelSearchHelper.GetEntity(container);
			}
			Reference ref1 = (template == null) ? null : template.getObjectPropertyValue("ParentReference") as Reference;
			// A parent reference that is not the interaction is replaced by the reference in the
			// same collection whose origin is the new parent, and that reference is written back
			// into the template.
			if (ref1 != null && !"SD20_Interaction".Equals(ref1.getMetaInfo().TheMetaclass))
			{
				ReferenceCollection rc = ref1.getReferenceCollection();
				ref1 = rc.FindReferenceForOrigin(parent);
				template.setObjectPropertyValue("ParentReference", ref1);
			}
			Element pasted = base.Copy(element, parent, buffer, template);
			Entity lifelineParent = ModelSearchHelper.GetEntity(element).getParent();
			// Only a copy made into the source lifeline's own parent is given a new selector.
			if (lifelineParent == parent)
			{
				SetSelector(ModelSearchHelper.GetEntity(pasted));
			}
			return pasted;
		}
        /// <summary>
        /// Collects the non-blank selectors of the other lifelines in the interaction. It then sets
        /// the new lifeline's selector to the name the generator builds from them with the prefix
        /// "k". A veto on setting the selector is ignored.
        /// </summary>
        private void SetSelector(Entity newLifeline)
		{
			Entity interaction = ModelSearchHelper.FindParentByMetaclass(newLifeline, "SD20_Interaction");
			System.Collections.IList lifelines = ModelSearchHelper.FindChildEntitiesByMetaclass(interaction, "SD20_Lifeline", false);
			System.Collections.IList selectors = new System.Collections.ArrayList();
			foreach (Entity lifeline in lifelines)
			{
				if (lifeline != newLifeline)
				{
					string selector = lifeline.getPropertyValue("SD20_selector");
					if (selector != null && selector.Trim().Length > 0)
					{
						selectors.Add(selector);
					}
				}
			}
			ConnectableElementNameGenerator generator = new ConnectableElementNameGenerator(selectors, "k");
			string name = generator.getName();
			try
			{
				newLifeline.setPropertyValue("SD20_selector", name);
			}
			catch (VetoException)
			{
			}
		}
		
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
		{
			if (InteractionModelHelper.IsStandardPaste(template))
			{
                standardPaste = true;
				UniqueNameDescriptor desc = base.Move(element, ref container, template);
                standardPaste = false;
				return desc;
            }
			
			string metaclass = container.getUniqueName().getMetaclass();
			if ("SequenceDiagram20".Equals(metaclass) || "CommunicationDiagram20".Equals(metaclass))
			{
				// Because container is passed by ref, the caller's container also becomes the
				// interaction.
				container = InteractionModelHelper.GetInteraction(container as ReferenceCollection);
			}
			return base.Move(element, ref container, template);
		}

		protected override bool ProcessChildNodes(Entity objParent, Entity objChild)
		{
			if (standardPaste)
				return base.ProcessChildNodes(objParent, objChild);
				
			string childMetaclass = objChild.getUniqueName().getMetaclass();
			// Execution specifications are not copied with the lifeline in a non-standard paste.
			if("SD20_ExecutionSpecification".Equals(childMetaclass))
				return false;
			return base.ProcessChildNodes(objParent, objChild);
		}
		
        protected override bool ProcessChildLinks(Entity objParent, Entity objChild)
		{
		    if(standardPaste)
				return base.ProcessChildLinks(objParent, objChild);

			string childMetaclass = objChild.getUniqueName().getMetaclass();
			// Communication links are skipped the same way.
			if("SD20_Int_CommunicationLink".Equals(childMetaclass))
				return false;
			return base.ProcessChildLinks(objParent, objChild);
		}

	}
}
