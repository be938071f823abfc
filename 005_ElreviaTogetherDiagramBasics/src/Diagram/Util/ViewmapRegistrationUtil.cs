/*
 * Registers each property satellite viewmap from a list with a diagram extension provider.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Util {
	using System.Collections.Generic;
	
	using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
	using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
	
	public class ViewmapRegistrationUtil
	{
		public static void addSatelliteViewmaps(
			DiagramExtensionProvider provider,
			string registrationClass, 
			IList<PropertySatelliteViewmap> satelliteViewmaps)
		{
			if (satelliteViewmaps != null)
			{
				foreach (PropertySatelliteViewmap psv in satelliteViewmaps)
				{
					// Each entry is passed as a three-element array: property name, registration
					// class, then the viewmap itself.
					provider.addSatelliteViewmap(
						new object[] { 
							psv.PropertyName, 
							registrationClass, 
							psv 
						});
				}
			}
		}
	}
}
