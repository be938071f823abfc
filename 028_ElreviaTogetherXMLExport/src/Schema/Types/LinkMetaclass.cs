/*
 * Link-kind value for the XML schema, a string type that carries one of the fixed link names
 * below, an explicit string, or the metaclass name looked up for a model element.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.XMLExport.Schema.BaseTypes;

namespace Elrevia.Together.XMLExport.Schema.Types
{
	public class LinkMetaclass : XSString 
	{
		public static readonly string MESSAGES_LINK = "Messages Link";
		public static readonly string GENERALIZATION_LINK = "Generalization Link";
		public static readonly string IMPLEMENTATION_LINK = "Implementation Link";
		public static readonly string ASSOCIATION_LINK = "Association Link";
		
		public static readonly string DEPENDENCY_LINK = "Dependency Link";
		public static readonly string COLLABORATION_LINK = "Collaboration Link";
		public static readonly string INCLUDES_LINK = "Includes Link";
		public static readonly string EXTENDS_LINK = "Extends Link";

		public static readonly string MESSAGE = "Message Link";
		public static readonly string SEQUENCE_MESSAGE = "Message Link";
		public static readonly string RETURN_LINK = "Return Link";
		public static readonly string ACTIVATION = "Activation";
		 
		/// <summary>
		/// Starts with a null value rather than any of the link names.
		/// </summary>
		public LinkMetaclass() : base(null) {}
		
		/// <summary>
		/// Reads the "MetaclassName" string resource for the element's registration class, so
		/// element must not be null and the resulting text depends on the loaded resources.
		/// </summary>
		public LinkMetaclass(Element element)
			: base(ResourcesAccess.ResManager.GetStringResource("MetaclassName", element.getMetaInfo().TheRegistrationClass))
		{
		}

		public LinkMetaclass(string value) : base(value) {}
	}
	
}
