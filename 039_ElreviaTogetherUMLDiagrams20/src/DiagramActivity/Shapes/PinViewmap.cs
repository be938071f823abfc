/*
 * Creates pin shapes for activity diagrams. The viewmap ignores the requested view and always
 * builds a one-section PinShape20. The shape attaches a link-creation handle based on its
 * registration class: input pins and output pins get one each, with opposite flags, and value pins
 * get none.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    #region PinViewmap
    public class PinViewmap : BaseViewmap
    {

        public PinViewmap()
        {

        }

        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent, string view)
        {
            // With one section the pin gets a 10 x 10 minimum and preferred size.
            PinShape20 topShape = new PinShape20(reference, parent, 1);
            return topShape;
        }

    }
    #endregion

    #region PinShape
    public class PinShape20 : TopShape
    {
        protected override void createLinkHandles(ArrayList selfHandles)
        {
            string metaclass = getRegistrationClass();
            // Registration classes other than these three also get no link handle.
            switch (metaclass)
            {
                case "InputPin20":
                    selfHandles.Add(new CreateLinkHandle(this, false, CreateLinkHandle.PositionAlignment.Center));
                    break;
                case "OutputPin20":
                    selfHandles.Add(new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.Center));
                    break;
                case "ValuePin20":
                    break;
            }
        }

        private int myNumSections;

        public PinShape20(Reference reference, IDiagramElement parent, int numSections)
            : base(reference, parent)
        {
            this.myNumSections = numSections;
            // Each section adds 10 pixels of width; for example, three sections give a 30 x 10
            // size.
            this.MinimumSize = new Size(10 * myNumSections, 10);
            this.PreferredSize = new Size(10 * myNumSections, 10);
        }
    }
    #endregion
}
