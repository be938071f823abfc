/*
 * Holds an edge label as a mutable descriptor and draws it as an outline. The descriptor holds an
 * integer position, a size, a rotation stored as a cosine/sine pair, and a constraint set.
 * LabelImpl owns one DescriptorImpl and routes copying, translation, bounds, text and painting
 * through it. DescriptorImpl.readFrom copies values field by field, so a copied label has its own
 * rotation object. calculateRotation and paint act on the rotation only when bool constraint 1 or
 * 2 is set, so a rotation written by calculateRotation shows in paint only under those same
 * constraints.
 */
namespace com.tormera.modules.impl.nlayout.graph.edge {
    using System.Drawing;
    using Rectangle = System.Drawing.Rectangle;
    using com.tormera.modules.nlayout.geometry;
    using Rotation = com.tormera.modules.nlayout.Rotation;
    using com.tormera.modules.nlayout.graph.edge;
    using com.tormera.modules.nlayout.util;
    using com.tormera.modules.impl.nlayout.util;
    
    
    public class LabelImpl : Label {
        
        /// <summary>
        /// The label's only state. getDescriptor hands out this same object, so a caller that
        /// changes the returned descriptor changes the label.
        /// </summary>
        protected internal LabelDescriptor myDescriptor;
        
        /// <summary>
        /// Builds a fresh label and pulls position, size, rotation and constraints into its
        /// descriptor through readFrom, so the copy's rotation can change without touching this
        /// label.
        /// </summary>
        public virtual Label Copy {
            get {
                Label c = new LabelImpl();
                c.getDescriptor().readFrom(this.myDescriptor);
                return c;
            }
        }
        
        /// <summary>
        /// The setters ignore Point.Empty and Size.Empty, so a label built this way starts at (0,0)
        /// with zero size from the field defaults.
        /// </summary>
        public LabelImpl() : 
                this(Point.Empty, Size.Empty) {
        }
        
        public LabelImpl(Point position, Size size) {
            this.myDescriptor = new DescriptorImpl();
            this.myDescriptor.setSize(size);
            this.myDescriptor.setPosition(position);
        }
        
        public virtual Rectangle getBoundsTo(Rectangle storage) {
            // Rectangle is a struct passed by value, so the incoming storage is replaced rather
            // than filled in; only the returned rectangle carries the bounds.
            storage = new Rectangle(this.myDescriptor.X, this.myDescriptor.Y, this.myDescriptor.Width, this.myDescriptor.Height);
            return storage;
        }
        
        public virtual LabelDescriptor getDescriptor() {
            return this.myDescriptor;
        }
        
        /// <summary>
        /// Turns the label to follow a guide segment only when bool constraint 2 or 1 is set;
        /// otherwise, or when the line through the two points is not valid, the stored rotation is
        /// left as it was.
        /// </summary>
        public virtual void calculateRotation(Point startPointOfGuideSegment, Point endPointOfGuideSegment) {
            ConstraintSet c = this.myDescriptor.Constraints;
            if ((c.getBoolConstraint(2) 
                        || c.getBoolConstraint(1))) {
                PlaneLine l = new PlaneLine();
                l.setGeneratrixPoints(startPointOfGuideSegment, endPointOfGuideSegment);
                if ((l.Valid == false)) {
                    return;
                }
                // Cos takes the negated line sine and Sin takes the line cosine: for sinPHY 0 and
                // cosPHY 1 the rotation becomes Cos 0 (as -0) and Sin 1.
                this.myDescriptor.Rotation.Cos = (-1 * l.sinPHY());
                this.myDescriptor.Rotation.Sin = l.cosPHY();
            }
        }
        
        public override string ToString() {
            return this.myDescriptor.ToString();
        }
        
        /// <summary>
        /// Moves only the position; size, rotation and constraints stay as they are.
        /// </summary>
        public virtual void applyParallelTranslation(int shiftX, int shiftY) {
            this.myDescriptor.X = (this.myDescriptor.X + shiftX);
            this.myDescriptor.Y = (this.myDescriptor.Y + shiftY);
        }
        
        public virtual void paint(GraphicsUtil.Graphics g) {
            // Draws at unit scale, with text and no offset.
            this.paint(g, 1, 1, true, Point.Empty);
        }
        
        /// <summary>
        /// Draws the label as a closed four-sided outline, with optional coordinate text and a
        /// small red mark at the pivot corner; a null graphics draws nothing.
        /// </summary>
        public virtual void paint(GraphicsUtil.Graphics g, double xProportion, double yProportion, bool withText, Point offset) {
            if ((g == null)) {
                return;
            }
            Rectangle bounds = this.getBoundsTo(Rectangle.Empty);
            // Four corners of the unrotated bounds are taken by their corner codes; c is the
            // pivot, and the outline runs c, g1, g2, g3 and back to c.
            System.Drawing.Point c = BoxInfo.getCornerTo(bounds, 11);
            System.Drawing.Point g1 = BoxInfo.getCornerTo(bounds, 13);
            System.Drawing.Point g2 = BoxInfo.getCornerTo(bounds, 15);
            System.Drawing.Point g3 = BoxInfo.getCornerTo(bounds, 17);
            ConstraintSet constraints = this.myDescriptor.Constraints;
            // Only the three other corners are rotated about c, so c stays fixed and the text and
            // mark below sit at the unrotated pivot.
            if ((constraints.getBoolConstraint(1) 
                        || constraints.getBoolConstraint(2))) {
                GraphicalUtil.rotate(ref g1, c, this.myDescriptor.Rotation);
                GraphicalUtil.rotate(ref g2, c, this.myDescriptor.Rotation);
                GraphicalUtil.rotate(ref g3, c, this.myDescriptor.Rotation);
            }
            // The offset is added before scaling, so it is scaled too: an offset of (10,0) at
            // xProportion 0.5 moves points by 5.
            if ((offset.IsEmpty == false)) {
                c.Offset(offset.X, offset.Y);
                g1.Offset(offset.X, offset.Y);
                g2.Offset(offset.X, offset.Y);
                g3.Offset(offset.X, offset.Y);
            }
            proportPoint(ref c, xProportion, yProportion);
            proportPoint(ref g1, xProportion, yProportion);
            proportPoint(ref g2, xProportion, yProportion);
            proportPoint(ref g3, xProportion, yProportion);
            g.drawLine(c.X, c.Y, g1.X, g1.Y);
            g.drawLine(g1.X, g1.Y, g2.X, g2.Y);
            g.drawLine(g2.X, g2.Y, g3.X, g3.Y);
            g.drawLine(g3.X, g3.Y, c.X, c.Y);
            // The text shows the descriptor's unscaled, unrotated position and size, for example
            // (3,4 20x10), drawn just right of and below the scaled pivot.
            if (withText) {
                g.drawString(("(" 
                                + (this.myDescriptor.X + ("," 
                                + (this.myDescriptor.Y + (" " 
                                + (this.myDescriptor.Width + ("x" 
                                + (this.myDescriptor.Height + ")")))))))), (c.X + 1), (c.Y + 9));
            }
            // The previous colour is restored after the mark, so later drawing on g is unaffected.
            GraphicsUtil.Color oldColor = g.Color;
            g.Color = RED;
            int ovalSize = 1;
            g.fillOval((c.X - ovalSize), (c.Y - ovalSize), (2 * ovalSize), (2 * ovalSize));
            g.Color = oldColor;
        }
        
        /// <summary>
        /// Scales in place and truncates toward zero: X 7 at 0.5 becomes 3, and X -7 becomes -3.
        /// </summary>
        private void proportPoint(ref Point point, double xProportion, double yProportion) {
            point.X = ((int)(point.X * xProportion));
            point.Y = ((int)(point.Y * yProportion));
        }
        
        /// <summary>
        /// One colour instance shared by every label for the pivot mark.
        /// </summary>
        private static readonly GraphicsUtil.Color RED = new GraphicsUtil.Color(255, 0, 0);
        
        public class ConstraintsImpl : ConstraintSetImpl {
            
            public ConstraintsImpl() : 
                    base() {
                // resetDefault writes all four slots, so the array must exist before it runs;
                // base() runs first, and this allocation comes before the reset.
                this.myFloatConstraints = new double[4];
                this.resetDefault();
            }
            
            /// <summary>
            /// Restores the bool constraint value 4 and the float values 16, 4, 0 and 0.5,
            /// overwriting whatever earlier calls stored.
            /// </summary>
            public override void resetDefault() {
                this.myBoolConstraints = 4;
                this.myFloatConstraints[0] = 16;
                this.myFloatConstraints[1] = 4;
                this.myFloatConstraints[2] = 0;
                this.myFloatConstraints[3] = 0.5;
            }
        }
        
        /// <summary>
        /// Plain holder of the label's geometry. The setters of Rotation and Constraints can swap
        /// in other objects, unlike readFrom, which copies values into the existing rotation.
        /// </summary>
        public class DescriptorImpl : LabelDescriptor {
            
            private int myX;
            
            private int myY;
            
            private int myWidth;
            
            private int myHeight;
            
            private Rotation myRotation = new Rotation();
            
            /// <summary>
            /// Each descriptor starts with its own default constraint set.
            /// </summary>
            protected internal ConstraintSet myConstraints = new ConstraintsImpl();
            
            public virtual int Width {
                get {
                    return myWidth;
                }
                set {
                    this.myWidth = value;
                }
            }
            
            public virtual int Height {
                get {
                    return myHeight;
                }
                set {
                    this.myHeight = value;
                }
            }
            
            public virtual int X {
                get {
                    return myX;
                }
                set {
                    this.myX = value;
                }
            }
            
            public virtual int Y {
                get {
                    return myY;
                }
                set {
                    this.myY = value;
                }
            }
            
            public virtual ConstraintSet Constraints {
                get {
                    return myConstraints;
                }
                set {
                    this.myConstraints = value;
                }
            }
            
            public virtual Rotation Rotation {
                get {
                    return myRotation;
                }
                set {
                    this.myRotation = value;
                }
            }
            
            /// <summary>
            /// A 0x0 size counts as empty and is skipped, so this overload cannot shrink a label to
            /// zero; the int overload below can.
            /// </summary>
            public virtual void setSize(Size size) {
                if ((size.IsEmpty == false)) {
                    this.myWidth = size.Width;
                    this.myHeight = size.Height;
                }
            }
            
            public virtual void setSize(int width, int height) {
                this.myWidth = width;
                this.myHeight = height;
            }
            
            /// <summary>
            /// A point at (0,0) counts as empty and is skipped, leaving the old position. readFrom
            /// uses the int overload, so a source at (0,0) is still copied.
            /// </summary>
            public virtual void setPosition(Point position) {
                if ((position.IsEmpty == false)) {
                    this.myX = position.X;
                    this.myY = position.Y;
                }
            }
            
            public virtual void setPosition(int x, int y) {
                this.myX = x;
                this.myY = y;
            }
            
            /// <summary>
            /// Copies another descriptor into this one; a null source leaves this one unchanged.
            /// </summary>
            public virtual void readFrom(LabelDescriptor descriptor) {
                if ((descriptor == null)) {
                    return;
                }
                this.setPosition(descriptor.X, descriptor.Y);
                this.setSize(descriptor.Width, descriptor.Height);
                // Cos and sin are copied into this descriptor's own rotation object rather than
                // sharing the source's.
                this.myRotation.Cos = descriptor.Rotation.Cos;
                this.myRotation.Sin = descriptor.Rotation.Sin;
                ConstraintSet descriptorConstraints = descriptor.Constraints;
                // A null source constraint set makes this one null too. If this descriptor has no
                // set, it takes a copy of the source's; otherwise its existing set reads the
                // values in place.
                if ((descriptorConstraints == null)) {
                    this.Constraints = null;
                    return;
                }
                if ((this.myConstraints == null)) {
                    this.myConstraints = descriptorConstraints.Copy;
                    return;
                }
                this.myConstraints.readFrom(descriptorConstraints);
            }
            
            public override string ToString() {
                // The format is (x,y wxh) rot=... cns=..., with rotation and constraints rendered
                // by their own ToString.
                return ("(" 
                            + (this.myX + ("," 
                            + (this.myY + (" " 
                            + (this.myWidth + ("x" 
                            + (this.myHeight + (") rot=" 
                            + (this.myRotation + (" cns=" 
                            + this.myConstraints)))))))))));
            }
        }
    }
}
