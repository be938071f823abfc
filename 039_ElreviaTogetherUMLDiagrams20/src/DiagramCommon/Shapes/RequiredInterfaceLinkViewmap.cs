using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
	/// <summary>
	/// Defines a viewmap for UML2 required interface links.
	/// </summary>
	public class RequiredInterfaceLinkViewmap : LinkViewmap
	{
		#region Constructor(s)
		public RequiredInterfaceLinkViewmap(){}

		#endregion
		#region Member(s)
		/// <summary>
		/// Creates and returns a new required interface link shape corresponding to the specified 
		/// <code>reference</code> instance.
		/// </summary>
		/// <param name="reference">The element corresponding to this shape.</param>
		/// <param name="parent">The parent of this shape.</param>
		/// <param name="source">The source edge element of this link shape.</param>
		/// <param name="dest">The destination edge element of this link shape.</param>
		/// <returns>A new <code>RequiredInterfaceLinkShape20</code> instance.</returns>
		protected override IDiagramElement createShape (Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new RequiredInterfaceLinkShape20 (reference, parent, source, dest);
		}
		
		#endregion

        #region Static Member(s)

        /// <summary>
        /// Built lazily on first call and shared by all required interface links; the list is not
        /// locked against concurrent first use.
        /// </summary>
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        /// <summary>
        /// Returns a list containing the nested property satellite viewmaps of a required interface link.
        /// </summary>
        /// <returns>A non-null list containing property satellite viewmap objects.</returns>
        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                // Both satellites use position code 2, unlike the provided link whose label uses
                // 3.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, 2));                
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));                
            }
            return ourSatelliteViewmaps;
        }
        #endregion
    }
}
