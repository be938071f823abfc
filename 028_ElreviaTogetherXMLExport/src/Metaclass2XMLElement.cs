/*
 * Maps tool metaclass names such as "Class" or "Use Case Diagram" to XML element names and to
 * schema types used to build nodes for them. Both tables are static and filled once when the type
 * initializes. getInstantiator resolves a type name under the Schema namespace, with fallbacks for
 * unknown names and failed lookups, and cleanup empties both tables.
 */
using System;
using System.Collections;

namespace Elrevia.Together.XMLExport
{
	public class Metaclass2XMLElement
	{
		#region Fields

		/// <summary>
		/// Static field initializers run at type initialization, so both tables are filled before
		/// any public method can read them.
		/// </summary>
		static private Hashtable myElementsMap		= initElementsMap();
		static private Hashtable myInstantiatorsMap	= initInstantiatorsMap();

		#endregion

		#region Initialization
		/// <summary>
		/// Several diagram and link metaclasses share one element name; Hashtable.Add throws on a
		/// duplicate key, so each metaclass key may appear only once.
		/// </summary>
		protected static Hashtable initElementsMap()
		{
			Hashtable newMap = new Hashtable();
		
			newMap.Add("Model",					"Model");
			newMap.Add("Package",				"Package");
			newMap.Add("Class",					"Classifier");
			newMap.Add("Operation",				"Method");
			newMap.Add("Attribute",				"Field");
			newMap.Add("Activity Diagram",		"Diagram");
			newMap.Add("Class Diagram",			"Diagram");
			newMap.Add("Interaction Diagram",	"Diagram");
			newMap.Add("Component Diagram",		"Diagram");
			newMap.Add("Deployment Diagram",	"Diagram");
			newMap.Add("Package Diagram",		"Diagram");
			newMap.Add("State Diagram",			"Diagram");
			newMap.Add("Use Case Diagram",		"Diagram");
			newMap.Add("Generalization Link",	"Link");
			newMap.Add("Implementation Link",	"Link");
			newMap.Add("Association Link",		"Link");
			newMap.Add("Collaboration Link",	"Link");
			newMap.Add("Dependency Link",		"Link");
			newMap.Add("Extends Link",			"Link");
			newMap.Add("Message Link",			"Link");
			newMap.Add("Note Link",				"Link");
		
			return newMap;
		}

		/// <summary>
		/// Same keys as the element map, except that "Model" maps to the Package schema type.
		/// </summary>
		protected static Hashtable initInstantiatorsMap()
		{
			Hashtable newMap = new Hashtable();
		
			newMap.Add("Model",					"Package");
			newMap.Add("Package",				"Package");
			newMap.Add("Class",					"Classifier");
			newMap.Add("Operation",				"Method");
			newMap.Add("Attribute",				"Field");
			newMap.Add("Activity Diagram",		"Diagram");
			newMap.Add("Class Diagram",			"Diagram");
			newMap.Add("Interaction Diagram",	"Diagram");
			newMap.Add("Component Diagram",		"Diagram");
			newMap.Add("Deployment Diagram",	"Diagram");
			newMap.Add("Package Diagram",		"Diagram");
			newMap.Add("State Diagram",			"Diagram");
			newMap.Add("Use Case Diagram",		"Diagram");
			newMap.Add("Generalization Link",	"Link");
			newMap.Add("Implementation Link",	"Link");
			newMap.Add("Association Link",		"Link");
			newMap.Add("Collaboration Link",	"Link");
			newMap.Add("Dependency Link",		"Link");
			newMap.Add("Extends Link",			"Link");
			newMap.Add("Message Link",			"Link");
			newMap.Add("Note Link",				"Link");
		
			return newMap;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns null for a metaclass not in the map, or for any metaclass after cleanup; a null
		/// argument makes the Hashtable indexer throw.
		/// </summary>
		public static String getElementName(String metaclass)
		{
			return (String)myElementsMap[metaclass];
		}

		public static Type getInstantiator(String metaclass)
		{
			String key = (String)myInstantiatorsMap[metaclass];
			// Unmapped metaclasses fall back to DesignElement, e.g. "Actor" resolves to
			// "Elrevia.Together.XMLExport.Schema.DesignElement".
			if (null == key)
			{
				key = "DesignElement";
			}

			String metaclass2XMLElement = typeof(Metaclass2XMLElement).ToString();
			String namespacePrefix = typeof(Metaclass2XMLElement).Namespace.ToString();
			// For example, "Class" becomes "Elrevia.Together.XMLExport.Schema.Classifier".
			String instantiator = namespacePrefix + ".Schema." + key;
			
			try
			{
				// GetType with a name that has no assembly part searches only the calling assembly
				// and mscorlib, and returns null instead of throwing when nothing matches, so a
				// null result goes straight back to the caller.
				return System.Type.GetType(instantiator);
			}
			catch (StackOverflowException exception)
			{
				Tracer.error(exception, null);	
			}		
			catch (System.Exception exception)
			{
				Tracer.error(exception, null);	
			}

			// Reached only when GetType threw; the error has already been logged.
			return typeof(Elrevia.Together.XMLExport.Schema.Dom.XMLNode);
		}

		/// <summary>
		/// The tables are not refilled afterwards, so later lookups return null element names and
		/// DesignElement instantiators.
		/// </summary>
		public static void cleanup()
		{
			myElementsMap.Clear();
			myInstantiatorsMap.Clear();
		}
		#endregion
	}
}
