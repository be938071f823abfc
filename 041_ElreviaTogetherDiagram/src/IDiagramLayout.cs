using System;
using System.Collections;
using System.Drawing;

namespace Elrevia.Together.Diagram
{
    public interface IDiagramLayout
    {
        /// <summary>
        /// Sets named layout settings, for example LayoutProperty.CURRENT_ALGORITHM, and picks the
        /// algorithm by a LayoutAlgorithm name.
        /// </summary>
        void setProperty(string propName, string propValue);
        
        void setAlgorithm(string algorithm);
        
        /// <summary> Layout the diagram.  </summary>        
        void layout(bool forPrinting);

        /// <summary> Special layout for layout partially selected diagrams </summary>
        void layoutPartial(ICollection diagramElements);

        /// <summary> Route specific links. </summary>
        void routeLinks(ICollection linksEnum);

        //some layouters cannot dynamically layout the inner substructure of the nested node
        //e.g. the layout SequenceDiagAdapter.layoutPartial() does not layout nested activation 
        //properly
        //this method is also thought to be called when moving a node to another node
        //and when the nested node is expanded.
        void layoutInnerSubstructure(IDNode diagnode);

        /// <summary> Routes a link taking the endpoints from link and mouse position. </summary>
        /// <param name="link">     The link element to be routed.  </param>
        /// <param name="actPoint"> Last pressed mouse point.  </param>
        /// <param name="segNo">    Handled segment. indexed from 0.   <paramref>
        ///                                                               <name></name> </paramref> </param>
        /// <param name="changeType">Type of change. Constants can be found in LayoutTool class.  </param>
        /// <param name="applyDefaultBody">True if routing should be based on the default link body.  </param>
        /// <returns>The new point set for link.</returns>
        Point[] calculateLink(IDLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody);
    }
}
