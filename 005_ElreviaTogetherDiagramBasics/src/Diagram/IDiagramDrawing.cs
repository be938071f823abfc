/*
 * Describes one diagram as a drawing. It exposes the root node, the elements, the selection,
 * visibility, and the identifying reference and type strings. It also offers hit-testing, z-order,
 * layout, link routing and options. Changes can be grouped by passing a DiagramBatch to execute,
 * optionally with a DiagramNotifyMode. Several members take the same parameters as
 * IDiagramLayout's, such as calculateLink, and adjustAffixedChildPosition alongside
 * predictAffixedChild.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    public interface IDiagramDrawing : IDrawing {

        // accessors
        IDiagramNode RootDiagramNode {
            get;
        }

        ICollection Elements {
            get;
        }

        /// <summary>
        /// Returns the connected links of the given element as an untyped collection.
        /// </summary>
        ICollection getConnectedLinks(IDiagramElement element);

        IDiagramSelection DiagramSelection {
            get;
        }

        IDiagramVisibility DiagramVisibility {
            get;
        }

        int DiagramId {
            get;
        }

        ReferenceCollection DiagramReference {
            get;
        }

        String DiagramMetaclass {
            get;
        }

        String DiagramRegclass {
            get;
        }
        
        String DiagramViewtype {
            get;
        }

        // metods
        IDiagramElement getDiagramElement(int refId);
        
        /// <summary>
        /// Each overload accepts an optional params list of ApplicableShape checkers. The startNode
        /// overloads add a starting element, and findElements returns a collection instead of one
        /// element.
        /// </summary>
        IDiagramElement findElement(int x, int y, params ApplicableShape[] checkers);
        IDiagramElement findTopLevelElement(int x, int y, params ApplicableShape[] checkers);
        IDiagramElement findElement(IDiagramElement startNode, int x, int y, params ApplicableShape[] checkers);
        ICollection findElements(int x, int y, params ApplicableShape[] checkers);
        ICollection findElements(IDiagramElement startNode, int x, int y, params ApplicableShape[] checkers);
        
        void moveElementToFront(IDiagramElement diagElem);
        void moveNodeToBack(IDiagramNode diagNode);
        
        /// <summary>
        /// layout takes the same forPrinting flag as IDiagramLayout.doLayout; partialLayout and
        /// routeLinks take untyped collections.
        /// </summary>
        void layout(bool forPrinting);
        void partialLayout(ICollection elements);
        void setInheritanceLinksHierarchical(bool hierarchical);
        void routeLinks(ICollection linkIds);
        Point[] calculateLink(IDiagramLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody);
        Point adjustAffixedChildPosition(IDiagramNode node, Point pt);
        void layoutInnerSubstructure(IDiagramNode diagnode);
        /// <summary>
        /// Both overloads take a DiagramBatch and its object arguments; the second also takes a
        /// DiagramNotifyMode.
        /// </summary>
        void execute(DiagramBatch batch, params Object[] data);
        void execute(DiagramNotifyMode notifyMode, DiagramBatch batch, params Object[] data);

        void optimizeAllShapeSizes();
        void optimizeSelectedShapeSizes();
        
        /// <summary>
        /// After change of drawing options via setOption all affected shapes are rebuild and the diagram is updated.
        /// </summary>
        /// <param name="opValue">option value</param>
        void setOption(String opName, Object opValue);
        
        /// <returns>option value</returns>
        Object getOption(String opName);
        
        bool containsOption(String opName);

        /// <summary>
        /// After refresh all shapes are rebuild but diagram is not updated.
        /// </summary>
        void refresh();
        void update();

        // disposable
        void dispose();
    }
}
