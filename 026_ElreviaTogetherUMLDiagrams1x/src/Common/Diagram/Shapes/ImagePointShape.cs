using System;
using System.Drawing;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Handles;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes {
	/// <summary> ImagePointViewmap</summary>
	public class ImagePointViewmap : MutableNodeViewmap {
		/*
		 * Creates the top graphical representation of the model element
		 *
		 * @param reference the Reference of the modelElement
		 * @param parent the parent shape for the newly created shape passed in order to correctly position feedback
		 * @return the new shape
		 */
		protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent ) {
			return new ImagePointShape( reference, parent );
		}//createTopShape
	}//ImagePointViewmap

	/// <summary> ImagePointShape</summary>
	public class ImagePointShape : TopShape {

		/* ==================================== CONSTRUCTORS ==================================== */

		/*
		 * ImagePointShape constructor
		 *
		 * @param reference the shape reference
		 * @param parent the parent shape
		 */
		public ImagePointShape( Reference reference, IDiagramElement parent ) :
			base( reference, parent ) {

			// A point can be resized between 1 and 60 pixels per side and starts at 6 by 6.
			this.MaximumSize = new Size( 60, 60 );
			this.MinimumSize = new Size( 1, 1 );
			this.PreferredSize = new Size( 6, 6 );
            // No move handles are shown over the point, so dragging it does not show move
            // feedback.
            ContainsMoveOverHandles = false;
		}//ImagePointShape

		/* ==================================== PROTECTED METHODS ==================================== */

		/*
		 * Creates a layout container
		 *
		 * @return null
		 */
		protected override ILayoutableShapeContainer createDefaultContainer() {
			// A point has no child layout container, so nothing can be nested inside it.
			return null;
		}//createDefaultContainer

		/*
		 * Creates the shape style
		 *
		 * @return the shape style
		 */
		protected override ShapeStyle createStyle() {
			// A style with no shadow and full opacity.
			return new ImagePointStyle();
		}//createStyle

		/*
		 * Creates the shape graphical representation
		 *
		 * @return the created shape's graphical representation
		 */
        protected override AbstractFigure createFigure() {
            return new ImagePointFigure();
        }//createFigure

		/*
		 * Initializes the resize handles collection.
		 *
		 * @return empty collection
		 */
		protected override IList createSelfHandles() {
			// With no resize handles, the point cannot be resized by dragging; only its bounds set
			// its size.
			return Shape.EMPTY_COLLECTION;
		}//createSelfHandles

		/*
		 * Handles the selection of the shape
		 *
		 * @param selected bool variable that indicates whether the shape is selected
		 */
		protected override void OnSelected( bool selected ) {
            ((ImagePointFigure)GeomFigure).DrawInnerEllipse = selected;
		}//OnSelected

		/* ==================================== PUBLIC PROPERTIES ==================================== */
		/*
		 * Gets the level of the shape
		 *
		 * @return the level of the link's arrow
		 */
		public override int Level {
			get {
				// Drawn one level above its base, so it stays on top of the image it marks.
				return base.Level + 1;
			}
		}//Level

		/*
		 * Tests whether the shape contains the specified point
		 *
		 * @param x the x coordinate of the point to test
		 * @param y the y coordinate of the point to test
		 * @param visibleRequest indicates which of the model element's Shape representation to be used
		 * as basis for point testing
		 * @return whether the shape contains the specified point
		 */
		protected override bool containsPointSelf( int x, int y, VisibleRequest visibleRequest ) {
            Rectangle rect = getVisibleRectSelf( visibleRequest );

            // Points narrower than 10 pixels get a 10 by 10 hit area so they can still be clicked.
            // The area's corner is offset by half the resize handle size, so it is centred only
            // when that handle is 10 by 10.
            if( rect.Width < 10 ) {
                Point p = new Point( rect.X + rect.Width / 2 - ResizeHandle.RESIZE_HANDLE_SIZE.Width / 2,
                    rect.Y + rect.Height / 2 - ResizeHandle.RESIZE_HANDLE_SIZE.Height / 2 );
                rect = new Rectangle( p, new Size( 10, 10 ) );
            }

            return rect.Contains( x, y );
        }//containsPointSelf

		/* ==================================== PROTECTED CLASSES ==================================== */
        
        /*
		 * ImagePointStyle
         *
         * Default Shape Style for ImagePointShape
         *
         * @version $Revision$
		 */
		public class ImagePointStyle : DynamicShapeStyle {
			/* ----------------------------- PRIVATE MEMBERS ----------------------------- */
			private static Hashtable table;
			
			/// <summary>
			/// The table is built once and shared by all instances through getInitialState, so
			/// changing it affects every image point style.
			/// </summary>
			static ImagePointStyle() {
				//an upper estimate for the number of attributes saved in this style
                //proudice small hashtable
				table = new Hashtable( 1, 1F );

				// Populate the hashtable with the standard properties defined in this style
				table[ShapeStyleProperties.DrawShadow] = false;
				// The float suffix matters: the value is stored boxed, so a double here would have
				// a different type.
				table[ShapeStyleProperties.BackOpacity] = 1.0F;
			}//static

			/*
			 * Gets a hashtable containing all standard shape properties to be saved with this style and
			 * whose default value is not null. The keys of the table contains the meta-key for the settings,
			 * i.e. ShapeStyleProperties provides constants naming the well-known settings.
			 *
			 * @return a hashtable containing the keys and the default values of all standard properties to be saved
			 */
			protected override Hashtable getInitialState() {
				// The same shared table is returned every time, not a copy.
				return table;
			}//getInitialState
		}//ImagePointStyle

		/*
		 * ImagePointFigure
         *
         * Customized graphical representation of ImagePoint shape.
         *
         * @version $Revision$
		 */
		private class ImagePointFigure : EllipseFigure {
            /* -------------------------- MEMBER FIELDS ------------------------- */
            private bool myDrawInnerEllipse = false;

            /* ---------------------- PUBLIC METHODS --------------------- */

            /*
             * Paints the background of the figure with a given graphics.
             *
             * @param g the graphics to use when painting background
             */
			public override void paintBackground( IDrawingGraphics g ) {
                // The inner dot is drawn over the normal ellipse fill, centred on the bounds.
                base.paintBackground( g );
                if( myDrawInnerEllipse ) {
                    Rectangle rect = Bounds;
                    Point p = new Point( rect.X + rect.Width / 2 - ResizeHandle.RESIZE_HANDLE_SIZE.Width / 2,
                        rect.Y + rect.Height / 2 - ResizeHandle.RESIZE_HANDLE_SIZE.Height / 2 );
                    g.FillEllipse( ResizeHandle.RESIZE_HANDLE_BRUSH,
                        new Rectangle( p, ResizeHandle.RESIZE_HANDLE_SIZE ) );
                }
			}//paintBackground

			/*
			 * Gets a copy of the figure that has the same look and characteristics.
			 * This method is used when a new figure which has the same graphical characteristics
			 * is needed.
			 *
			 * @return new figure
			 */
            protected override AbstractFigure cloneFigure() {
                // The clone always starts unselected; the inner-ellipse flag is not copied.
                return new ImagePointFigure();
            }//cloneFigure
        
            /* -------------------------- PUBLIC PROPERTIES ------------------------- */
            /*
             * Sets value that specify visibility of Inner ellipse
             *
             * @param the visibility of inner ellipse
             */
            public bool DrawInnerEllipse {
                set {
                    // Takes effect on the next paint; this setter does not repaint by itself.
                    myDrawInnerEllipse = value;
                }
            }//DrawInnerEllipse
		}//ImagePointFigure
	}//ImagePointShape
}
