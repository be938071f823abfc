/*
 * Configures the chooser for a message's signature, where operations and constructors can be
 * picked. Unlike the base editor, the tree is rooted at the type of the lifeline that receives the
 * message. That lifeline is found from the message's destination or, for an occurrence
 * specification, from its receiving execution. When no such type exists, the whole project is the
 * root.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation invocation-signature
    internal class InvocationSignatureEditor : SDPropertyEditor
    {
        internal InvocationSignatureEditor(Entity entity) : base(entity, "$interaction20.editor.invocation.signature")
        {
            myTitle = "InvocationSignatureChooser.Title";
            myHelpKeyword = 15038;
            myVisibleParents = new string[] { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20", "ComponentDiagram20", "CompositeStructureDiagram20", "rc:design:Class20" };
            myVisibleElements = new string[] { "rc:design:Operation20", "rc:design:Constructor20" };
        }

        protected override Entity Root
        {
            get
            {
                Entity proj = InteractionModelHelper.GetType(this.GetDestLifeline((Entity)myEntity));
                // No type for the receiving lifeline, so the chooser falls back to the enclosing
                // Project.
                if (proj == null)
                {
                    proj = ModelSearchHelper.FindParentByMetaclass(this.myEntity, "Project");
                }
                return proj;
            }
        }


        private Entity GetDestLifeline(Entity entity)
        {
            // Works on myEntity, not the argument; messages and returns are cast to Link, so
            // entities of those metaclasses must be links.
            if ((myEntity.getUniqueName().getMetaclass().Equals("SD20_Message")) || (myEntity.getUniqueName().getMetaclass().Equals("SD20_return")))
                return ModelSearchHelper.FindParentByMetaclass(((Link)myEntity).Destination as Entity, "SD20_Lifeline", true);
            else //myEntity is an occurence specification
            {
                Entity executionSpec = InteractionModelHelper.GetReceiveExecution(myEntity);

                return ModelSearchHelper.FindParentByMetaclass(executionSpec, "SD20_Lifeline", true);
            }
        }
    }
}
