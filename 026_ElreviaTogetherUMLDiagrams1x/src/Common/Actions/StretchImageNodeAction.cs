using System;
using System.Drawing;
using System.Resources;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Actions.Utils;

using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Util;

using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions {
	/// <summary> StretchImageNodeAction</summary>
	internal class StretchImageNodeAction : BaseDiagramAction {	  
        /* ==================================== CONSTRUCTORS ==================================== */

        /*
         * StretchImageNodeAction Constructor
         *
         * @param initializer the action initializer
         */
        public StretchImageNodeAction ( ActionInitializer initializer ) :
            base( initializer ) {
        }//StretchImageNodeAction

        /* ==================================== PUBLIC METHODS ==================================== */

        /*
         * Does this action apply on several subjects simultaneously? Should return 
         * false unless implementors are absolutely sure that their action is usable 
         * on several subjects i.e. with IActionContext#getSelectedSubjects.
         *
         * @return false <font style="color:green">// since not so often actions 
         * can be processed for several subjects</font>
         */
        public override bool CanProcessSeveralSubjects {
            get {
                // The stretch is computed from one subject's element and the active view, so it
                // never runs on a multiple selection.
                return false;
            }
        }//CanProcessSeveralSubjects

        /*
         * Tests if this action is applicable on the specified context.
         *
         * @param context the Model context on which this action is applicable.
         * @return true if this action can be applied on the specified Model context.
         * Should return false unless implementors are absolutely sure that their 
         * action can always be processed for the given context.
         */
        public override bool IsApplicable( IActionContext context ) {
            if( base.IsApplicable( context ) ) {
                // Without an active diagram there is no element to stretch.
                IDiagramDrawing activeDiagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
                IDiagramElement element = activeDiagram == null ? null : activeDiagram.getDiagramElement( context.Subject.getUniqueName().getID() );
                // Only resizable elements present on the active diagram can be stretched.
                if( element != null && element.Resizable == true ) {
                    return true;
                }
            }

            return false;
        }//IsApplicable

        /*
         * Executes the business code.
         *
         * @param context the model context on which the action is performed.
         * @return whether it is performed successfully
         */
        public override bool Apply( IActionContext context ) {
            // Set to true once the bounds are saved.
            bool bStretched = false;

            try {
                IDiagramDrawing activeDiagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
                if( activeDiagram != null ) {
                    // The view is read but not null-checked; a null view throws later and is
                    // logged below.
                    IDiagramView activeDiagramView = DiagramDrawingManagerAccess.Manager.ActiveDiagramView;

                    //remove proportional property
                    context.Subject.setPropertyValue( "proportional", null );
                    // Clearing proportional lets width and height change independently, and the
                    // user flag keeps the new bounds from being re-laid out.
                    context.Subject.setPropertyValue( "location_set_by_user",
                        bool.TrueString );

                    Rectangle visibleRect = activeDiagramView.ControlBounds;
                    IDiagramElement element = activeDiagram.getDiagramElement( context.Subject.getUniqueName().getID() );
                    Rectangle boundingRect = element.getVisibleRect( VisibleRequest.BOUNDS );
                    Rectangle displayBox = element.DisplayBox;
                    // The view bounds are shrunk by the gap between the drawn bounds and the
                    // display box, so the full visible extent, decorations included, fills the
                    // view. For example, with view (0,0,800,600), bounds (8,8,120,90) and display
                    // box (10,10,116,86), the result is (2,2,796,596).
                    visibleRect = new Rectangle( visibleRect.X + displayBox.X - boundingRect.X,
                        visibleRect.Y + displayBox.Y - boundingRect.Y,
                        visibleRect.Width + displayBox.Width - boundingRect.Width, 
                        visibleRect.Height + displayBox.Height - boundingRect.Height );

                    DesignPropUtil.SaveReferenceBounds( (Reference)context.Subject, visibleRect );
                    bStretched = true;
                }
            } catch( Exception e ) {
                // Any failure is only traced; the model may already have lost the proportional
                // property by then.
                GlobalLog.Instance.TraceException( "DiagramBasics", this, e );
            }

            return bStretched;
        }//Apply
    }//StretchImageNodeAction
}
