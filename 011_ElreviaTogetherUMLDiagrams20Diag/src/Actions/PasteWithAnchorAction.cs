/*
 * Extends pasting so that an element pasted at a non-empty location is anchored to an existing
 * element of the target frame. The base template supplies the "Location" point. Its Y coordinate,
 * the frame and the diagram drawing go to InteractionToolsHelper.GetAnchor. Any anchor found is
 * stored on the template as "anchorBefore" or "anchorAfter", depending on the flag the helper
 * returns by reference.
 */
using System.Drawing;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Actions;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions
{
    class PasteWithAnchorAction : PasteAction
    {
        public PasteWithAnchorAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        { }


        protected override Entity CreateTemplateForPaste(IActionContext context)
        {
            Entity template = base.CreateTemplateForPaste(context);
            object locationValue = template.getObjectPropertyValue("Location");
            if (locationValue != null)
            {
                Point position = (Point)locationValue;
                // Point.IsEmpty is true only at (0,0), so an element pasted at the origin gets no
                // anchor.
                if (!position.IsEmpty)
                {
                    IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.getDiagram(context.Diagram);
                    if (drawing != null)
                    {
                        Entity frame = ModelSearchHelper.GetEntity(context.Subject);
                        // The flag starts as true and GetAnchor may clear it through the ref
                        // parameter; true stores the anchor as "anchorBefore" and false as
                        // "anchorAfter".
                        bool anchorPosition = true;
                        // Only the vertical position is passed, so the anchor is chosen by height
                        // alone.
                        Entity anchor = InteractionToolsHelper.GetAnchor(frame, context.Diagram, drawing, position.Y, ref anchorPosition);
                        if (anchor != null)
                        {
                            if (anchorPosition)
                            {
                                template.setObjectPropertyValue("anchorBefore", anchor);
                            }
                            else
                            {
                                template.setObjectPropertyValue("anchorAfter", anchor);
                            }
                        }

                    }
                }
            }
            return template;
        }
    }
}
