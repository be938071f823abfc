/*
 * Describes one element on a diagram: a shape that is also a visible object, tied to a model
 * Reference and Entity and typed by a metaclass and a registration class. It knows its parent, its
 * containers and its owning diagram. It carries selected and hidden flags and raises ViewChanged
 * and SelectionChanged through the ElementChanged delegate.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections.Specialized;
using Elrevia.Together.DrawingSurface;
using System.Drawing;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramElement : IShape, IVisibleObject {
        Reference ElementReference {
            get;
        }

        Entity ElementEntity {
            get;
        }

        String getMetaclass();
        String getRegistrationClass();
         
        int Id {
            get;
        }

        IDiagramElementContainerSet ElementContainer {
            get;
        }

        IDiagramElement Parent {
            get;
        }

        IDiagramElement ParentReferenceElement {
            get;
        }

        StringCollection getLabelCollection();
        void setContainerOrdered(IDiagramElement oneOfContainedElements, Boolean value);

        String ShapeView {
            get;
        }

        String ShapePosition {
            get;
        }

        void updateView();

        event ElementChanged ViewChanged;
        event ElementChanged SelectionChanged;
        
        IDiagramDrawing Diagram {
            get;
        }
        
        Point getChildOffset (Reference child);

        /// <summary>
        /// Selected and Hidden can be set; Selectable can only be read.
        /// </summary>
        bool Selected {
            get;
            set;
        }

        bool Hidden {
            get;
            set;
        }

        bool Selectable {
            get;
        }

         // does contain persistent properties
        bool IsBoundsPersistent {
            get;
        }


        int getPaintLayer();
        IDiagramElement getPaintPredecessor();
        /// <summary>
        /// BaseShapeInplace takes no argument, while getShapeInplace takes a Point, so the
        /// IShapeInplace returned may depend on where the element is hit.
        /// </summary>
        IShapeInplace BaseShapeInplace {
            get;
        }
        IShapeInplace getShapeInplace(Point p);

        /// <summary>
        /// Toggles the list-view selection state (like minus key at the catalog window)
        /// </summary>
        void pointTouched(Point p, bool ctrl);

        bool ContainsMoveOverHandles {
            get;
        }
    }
}
