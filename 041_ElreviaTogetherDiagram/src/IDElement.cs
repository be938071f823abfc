using System;
using System.Collections;
using System.Collections.Generic;

using System.Collections.Specialized;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;

namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// represents an element of a diagram (abstract visual category)
    /// </summary>
    public interface IDElement : IShape, IVisibleObject
    {
        #region general

        /// <summary>
        /// an unique identifier for the diagram element
        /// </summary>
        int Id { get; }

        /// <summary>
        /// a computed offset of a child from its container
        /// </summary>
        /// <param name="de">child to get its offset from the container</param>
        /// <returns>offset</returns>
        Point getChildOffset(IDElement de);

        /// <summary>
        /// represents a diagram element kind, e.g. "Class", 
        /// "Message", "Activation", etc.
        /// </summary>
        string Kind { get; }

        #endregion general

        #region containment handling

        /// <summary>
        /// returns a collection of all elements contained into the given element
        /// </summary>
        IDElementContainerSet ElementContainer { get; }

        /// <summary>
        /// gets the element owning the given one (if exists)
        /// </summary>
        IDElement Parent { get; }

        #endregion containment handling

        #region labels

        /// <summary>
        /// gets the collection of labels of the diagram element
        /// </summary>
        /// <returns>list of labels</returns>
        StringCollection getLabelCollection();

        #endregion labels

        #region dynamic ordering

        /// <summary>
        /// sets position of this diagram element in a diagram modification 
        /// sequence to be rendered and to provide access to diagram elements 
        /// in the SetModeInteractionaware diagram.
        /// </summary>
        /// <param name="oneOfContainedElements">this diagram element position 
        /// in the container is to be modified</param>
        void setContainerOrdered(IDElement oneOfContainedElements, bool value);

        #endregion dynamic ordering

        #region representation

        /// <summary>
        /// represents visual structure parts such as 'Inner' and 'Top'
        /// </summary>
        /// <remarks>Should be NodeView but since Links cannot belong to Nodes we
        /// are dealing with views similar ot Nodes but located at IDElement. </remarks>
        string ShapeView { get; }

        /// <summary>
        /// represents spatial structure parts such as 'Absolute' and 'RelativeToParent'
        /// </summary>
        string ShapePosition { get; }


        /// <summary>
        /// This method has to be called whenever state of the ShapeContainer
        /// has changed in a way that the view should be updated
        /// (element moved up and down, content set to top or inner, etc.)
        /// </summary>
        void updateView();

        #endregion representation

        #region events

        /// <summary>
        /// fires whenever a view of the diagram element is changed
        /// </summary>
        event ElementChanged ViewChanged;

        /// <summary>
        /// fires whenever a selection state is changed
        /// </summary>
        event ElementChanged SelectionChanged;

        #endregion events

        #region additional properties

        /// <summary>
        /// parent diagram
        /// </summary>
        IDDrawing Diagram { get; }

        /// <summary>
        /// selection indicator
        /// </summary>
        Boolean Selected
        {
            get;
            set;
        }

        /// <summary>
        /// hidden state indicator
        /// </summary>
        new Boolean Hidden
        {
            get;
            set;
        }

        /// <summary>
        /// indicates whether this element can be selected or not in current state
        /// </summary>
        Boolean Selectable
        {
            get;
        }

        /// <summary>
        /// When false, NodeBoundsToString returns null and no bounds are saved.
        /// </summary>
        bool IsBoundsPersistent
        {
            get;
        }

        /// <summary>
        /// Paint order helpers used when shapes overlap.
        /// </summary>
        int getPaintLayer();

        IDElement getPaintPredecessor();

        #endregion additional properties

        #region inplace

        IShapeInplace BaseShapeInplace
        {
            get;
        }

        IShapeInplace getShapeInplace(Point p);

        #endregion inplace

        /// <summary>
        /// <para>
        /// this method must be called when clicking a point 
        /// that did not belong to the element so that it can 
        /// do things like removing its handles
        /// </para>
        /// </summary>
        /// <param name="p">Point which was clicked</param>
        /// <param name="ctrl">whether or not Control was pressed</param>
        void pointTouched(Point p, bool ctrl);


        /// <summary>
        /// specifies whether or not the anchors of this element
        /// contain any "mover" handles (e.g. rubber handles).
        /// The element must know that since it has to include them in its size then.
        /// </summary>
        bool ContainsMoveOverHandles
        {
            get;
        }


        IList<IDNode> getNodeLabels();

        /// <summary>
        /// An element this one is attached to, if it has one.
        /// </summary>
        IDElement Anchor { get; }
    }
}
