using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;


namespace Elrevia.Together.Diagram.Basics.Diagram.Viewmap
{
    /**
     * A base viewmap that implements some of the methods from the viewmap
     * interface with non-performing methods.
     *
     */
    public abstract class BaseViewmap : IViewmap
	{
         public abstract IDiagramElement createDiagramElement(Reference reference, IDiagramElement parent,
            string view);

        /**
         * Check whether shape representing this element has to be re-build. Default implementation
         * checks if the reference has the property for marking rebuild of the shape is set. If yes
         * the property is set to null and TRUE is returned. If no base implementation returns
         * FALSE.
         */
        public virtual bool doesElementHaveToBeRebuiltOnModify(IDiagramElement diagel)
        {
            bool res = false;
            if (diagel.ElementReference.getObjectPropertyValue("$rebuild_shape") != null)
            {
                diagel.ElementReference.setObjectPropertyValue("$rebuild_shape", null);
                res = true;
            }
            return res;
        }

        public virtual  string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            return "Nothing";
        }

        /**
         *  The default implementation does nothing and
         *  returns <code>false</code>.
         */
        public virtual bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return false;
        }

        public virtual bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return false;
        }

        public virtual bool doesParentHaveToBeRebuiltOnChildRemove(IDiagramElement parent, IDiagramElement child)
		{
			return false;
		}

       
        /// <summary>
        /// By default an element is contained by its model parent. The diagram argument is not used
        /// here.
        /// </summary>
        public virtual Reference resolveContainer(Reference reference, IDiagramDrawing diagram)
        {
            return reference.getParentReference();
        }
	}
}
