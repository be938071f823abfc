/*
 * Wraps an IShapeInplace and forwards each of its members to it, so subclasses can override a
 * member such as OnEditFinished and add work around the wrapped behaviour.
 */
using System;
using System.Drawing;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public class ShapeInplaceAdapter: IShapeInplace {
        private IShapeInplace myShapeInplace;

        /// <summary>
        /// Leaves the wrapped instance null, so the forwarding members throw NullReferenceException
        /// until ShapeInplace is set.
        /// </summary>
        public ShapeInplaceAdapter() {}

        public ShapeInplaceAdapter(IShapeInplace shapeInplace) {
            myShapeInplace = shapeInplace;
        }

        public virtual string Type {
            get {return myShapeInplace.Type;}
            set {myShapeInplace.Type = value;}
        }
        
        public virtual Rectangle Bounds {
            get {return myShapeInplace.Bounds;}
        }

        public virtual string Text {
            get {return myShapeInplace.Text;}
        }

        public virtual string ToolTip {
            get {return myShapeInplace.ToolTip;}
        }

        public virtual Font Font {
            get {return myShapeInplace.Font;}
        }

        public virtual IShape Shape {
            get {return myShapeInplace.Shape;}
            set {myShapeInplace.Shape = value;}
        }

        public virtual void OnEditFinished(string newText) {
            myShapeInplace.OnEditFinished(newText);
        }

        /// <summary>
        /// Replaces the wrapped instance that all the forwarding members use.
        /// </summary>
        public IShapeInplace ShapeInplace {
            get {return myShapeInplace;}
            set {myShapeInplace = value;}
        }
    }
}
