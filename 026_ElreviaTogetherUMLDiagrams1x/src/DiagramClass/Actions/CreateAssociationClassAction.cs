/*
 * Creates an association class node together with its link aspect and the connector between them.
 * The base action creates the class entity. Apply then creates a link-aspect child in the real
 * parent, places a view of it 200 pixels to the right of the requested bounds when a diagram is
 * present, and creates a connector under the new class. The connector is filled from a template
 * that joins the class and the aspect. Only successful creation of that connector makes Apply
 * return true.
 */
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Actions
{
    public class CreateAssociationClassAction : CreateUmlNodeAction
    {
        /// <summary>
        /// These defaults serve the one- and two-argument constructors; the six-argument
        /// constructor replaces both registration classes.
        /// </summary>
        private string myAspectRegClass = "rc:design:AssociationClassLinkAspect";
        private string myConnectorRegClass = "rc:design:AssociationClassConnectorAspect";

        public CreateAssociationClassAction(AbstractAction.ActionInitializer initializer)
            :
            this(initializer, null)
        {
        }

        public CreateAssociationClassAction(AbstractAction.ActionInitializer initializer, string linkActionId)
            :
            base(initializer, "rc:design:AssociationClass", "uml15", true, linkActionId)
        {
        }

        public CreateAssociationClassAction(AbstractAction.ActionInitializer initializer,
            string regClass,
            string aspectRegClass,
            string connectorRegClass,
            string profile,
            string linkActionId)
            :
            base(initializer, regClass, profile, true, linkActionId)
        {
            myAspectRegClass = aspectRegClass;
            myConnectorRegClass = connectorRegClass;
        }

        public override bool Apply(IActionContext context)
        {
            bool result = false;

            // The base result is ignored; success is judged by whether CreatedEntity exists and
            // the connector is created.
            base.Apply(context);

            if (CreatedEntity != null)
            {
                Entity parent = GetRealParent(context);
                try
                {
                    Entity linkAspect = ((Container)parent).createChildEntity(myAspectRegClass, null);
                    if (linkAspect != null)
                    {
                        if (context.Diagram != null)
                        {
                            // Without a Rectangle under "$bounds", the offset starts from
                            // Rectangle.Empty, so the aspect view lands at (200, 0).
                            Rectangle bounds = Rectangle.Empty;
                            object boundsObject = context.GetParameter("$bounds");
                            if (boundsObject is Rectangle)
                            {
                                bounds = (Rectangle)boundsObject;
                            }
                            bounds.Offset(200, 0);

                            Reference newDiagramReference = CreateReference(linkAspect, context.Subject as Reference);
                            SetBoundsForCreatedReference(newDiagramReference, bounds);
                        }
                        // The connector is created as a child of the new class, from a template
                        // filled with the class and the link aspect.
                        Entity connectorTemplate = ModelAccess.getInstance().createEntityTemplate();
                        TemplateHelper.FillTemplateForLink(connectorTemplate, CreatedEntity, linkAspect);
                        Entity linkConnecor = ((Container)CreatedEntity).createChildEntity(myConnectorRegClass, connectorTemplate);
                        result = linkConnecor != null;
                    }
                }
                catch (VetoException e)
                {

                }
            }
            return result;
        }

    }
}
