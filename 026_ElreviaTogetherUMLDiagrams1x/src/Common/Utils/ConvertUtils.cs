using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.Utils
{
	using System.Text;
	using Elrevia.Together.InternalAPI.Util;

	/// <summary>
	/// 	<para>
	/// Help utility for for transforming IDs to qualified names and vice versa..
	/// 	</para>
	/// </summary>
	public class ConvertUtils
	{
			/// <summary>Elements are extracted from the link destinations property using this prefix.</summary>
		public const string LINKABLE_PROPERTY_PREFIX = "$@id=";
		
		/// <summary>
		/// Converts the specified element to a string
		/// describing the element.</summary>
		/// <param name="element">the requested element or null</param>
		/// <returns>a string describing the element</returns>
		public static string ConvertToInternalForm(Element element) {
			// A null element maps to an empty string rather than a prefixed ID.
			if (element == null) return "";
			return LINKABLE_PROPERTY_PREFIX + ModelSearchHelper.GetEntity(element).getUniqueName().getID();
		}
		
		/// <summary>
		/// Joins the internal forms with commas and drops the trailing comma. An empty enumeration
		/// gives an empty string.
		/// </summary>
		public static string ConvertToInternalForm(Elrevia.Together.OpenAPI3.Model.Enums.ElementEnumeration elements)
		{
			System.Text.StringBuilder _builder = new System.Text.StringBuilder();
			while (elements.hasMoreElements())
			{
				_builder.Append(ConvertToInternalForm(elements.next())+",");
			}
			if (_builder.Length > 0)
			{
				_builder.Remove(_builder.Length-1,1);
			}
			return _builder.ToString();
		}
		
		/// <summary>
		/// Every entry is cast to Link, and the destination is what gets encoded. A non-Link entry
		/// throws.
		/// </summary>
		public static string ConvertToInternalFormLinkDestinations(Entity[] links)
		{
			System.Text.StringBuilder _builder = new System.Text.StringBuilder();
			foreach (Entity link in links)
			{
				_builder.Append(ConvertToInternalForm(((Link)link).Destination)+",");
			}
			if (_builder.Length > 0)
			{
				_builder.Remove(_builder.Length-1,1);
			}
			return _builder.ToString();
		}
		
		/// <summary>
		/// 	<para>
		/// Get the linked Entity for the given value.
		/// The given value needs to be of the format: "$@id=objectId".
		/// The results will be the Entity with the requested objectId or
		/// null if there is no such element.
		/// 	</para>
		/// </summary>
		/// <param name="val"> </param>
		/// <returns> </returns>
		public static Entity GetLinkedEntity(string val)
		{
			return GetLinkedEntity(val, null);
		}

		/// <summary>
		/// 	<para>
		/// Get the linked Entity's for the given value.
		/// The given value needs to be of the format: "$@id=&lt;objectId&gt;,$@id=&lt;objectId&gt;,...".
		/// The results will be the Entity's with the reqested objectIds or
		/// null if an element was not found.
		/// 	</para>
		/// </summary>
		/// <param name="val"> </param>
		/// <returns> </returns>
		public static Entity[] GetLinkedEntities(string val)
		{
			return GetLinkedEntities(val, null);
		}
		
		/// <summary>
		/// Converts the specified string representation
		/// to the described entity.</summary>
		/// <param name="val">the entity representation</param>
		/// <returns>the described entity or <code>null</code></returns>
		public static Entity GetLinkedEntity(string val, Entity diagram) {
			Entity result = null;
			// A value with the ID prefix is looked up by numeric ID. Any other value is resolved
			// as a qualified name, but only when a diagram is given.
			if (val != null) {
				if (val.StartsWith(LINKABLE_PROPERTY_PREFIX)) {
					int id = -1;
					try {
						// A non-numeric ID is swallowed, and the lookup then runs with -1.
						id = int.Parse(val.Substring(LINKABLE_PROPERTY_PREFIX.Length));
					}
					catch {
					}
					result = ModelAccess.getInstance().findElement(id) as Entity;
				} else if (diagram != null) {
					result = ProjectUtils.FindEntityByQName(val, diagram);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Duplicates collapse in the set, and order follows set iteration, not input order. An
		/// entity that cannot be found adds a null entry. A null input gives an empty array.
		/// </summary>
		public static Entity[] GetLinkedEntities(string val, Entity diagram) {
			Hashset destinations = new Hashset();
			if (val != null) {
				string[] values = SplitToValues(val);
				foreach (string value in values) {
					Entity destination = GetLinkedEntity(value, diagram);
					destinations.Add(destination);
				}
			}
			Entity[] dest = new Entity[destinations.Count];
			destinations.CopyTo(dest, 0);
			return dest;
		}
		
		private static string InternalConvertToDisplayForm(string val, Entity anchor) {
			string result;
			// A prefixed ID that resolves to nothing yields an empty string. A non-prefixed value
			// passes through unchanged as a name.
			if (val != null && val.StartsWith(LINKABLE_PROPERTY_PREFIX)) {
				result = "";
				Entity linkedEntity = GetLinkedEntity(val);
				if (linkedEntity != null)
					result = PerformerUtils.GetEntityQName(linkedEntity, anchor);
			}else {
				result = val;
			}
			return result;
		}
		
		public static string ConvertToDisplayForm(string val, Entity anchor) {
			StringBuilder result = new StringBuilder();
			if (val != null) {
				string[] multipleValues = SplitToValues(val);
				// The commas are restored between the converted pieces. An empty piece stays
				// empty, so the count of pieces is kept.
				for (int i=0; i<multipleValues.Length; i++) {
					result.Append(InternalConvertToDisplayForm(multipleValues[i], anchor));
					if (i != multipleValues.Length-1) {
						result.Append(",");
					}
				}
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Splits on commas only, without trimming. A null input returns null.
		/// </summary>
		public static string[] SplitToValues(string val)
		{
			if (val == null) return null;
			return val.Split(",".ToCharArray());
		}
		
	}
}
