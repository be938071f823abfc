using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.Diagram.Layout;

namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap
{
    /**
     * This class implements a default set of shape creation
     * methods. A "Top" view is created by createTopShape and
     * an "Inner" view by createInnerShape; children of a "Top"
     * shape are shown as "Inner" shapes.
     */
    public abstract class MutableNodeViewmap : BaseViewmap
    {
        /// <summary>
        /// The view names are compared exactly. Any view other than "Top" or "Inner" yields no
        /// element.
        /// </summary>
        public override IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent,
            string view)
        {
            if ("Top" == view)
            {
                return createTopShape(reference, parent);
            }

            if ("Inner" == view)
            {
                return createInnerShape(reference, parent);
            }

            return null;
        }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // Only children of "Top" shapes get an "Inner" view. Children of any other view,
            // including "Inner", are not shown.
            if ("Top" == parent.ShapeView)
            {
                return "Inner";
            }

            return "Nothing";
        }

        /// <summary>
        /// The default creates no top shape, so subclasses must override this for "Top" elements to
        /// appear.
        /// </summary>
        protected virtual IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return null;
        }

        protected virtual IDiagramElement createInnerShape(Reference reference, IDiagramElement parent)
        {
            // The trailing true turns on the default inplace editing of the name.
            return new InnerMemberShape(reference, parent, true);
        }
    }
}
