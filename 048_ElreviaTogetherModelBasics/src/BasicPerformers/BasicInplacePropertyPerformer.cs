/*
 * Supports in-place property editing of diagram members. Adding properties is turned off and the
 * class reports no property names of its own. It reads the detail level and member format from the
 * designer config of the element's diagram. The lookup goes from the element to its diagram, then
 * to that diagram's config, keyed by the diagram's uin. The string helpers come in Get/Cut pairs
 * that split inline member text on the same delimiter. The Get method returns the text after the
 * delimiter and the Cut method the text before it. They cover the visibility, parameters, generic
 * parameters, type and initial value.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicInplacePropertyPerformer : BasicPropertyPerformer
	{
		/// <summary>
		/// Static, so every instance and subclass shares it; PropertyNames returns this same list
		/// object.
		/// </summary>
		private static ArrayList myPropNames = new ArrayList();

		public BasicInplacePropertyPerformer() : base()
		{
		}

		/// <summary>
		/// In-place performers create no properties: AddProperty returns null and CanAddProperty
		/// returns false.
		/// </summary>
		protected override Property AddProperty(Element element, String propName,
			String propValue)
		{
			return null;
		}

		protected override Boolean CanAddProperty(Element element, String propName,
			String propValue)
		{
			return false;
		}

		/// <summary>
		/// Returns an empty enumeration whatever name is asked for.
		/// </summary>
		protected override PropertyEnumeration Properties(Element element,
			String propName)
		{
			return EmptyEnumeration.getPropertyEnumeration();
		}

		protected override ICollection PropertyNames(Element element)
		{
			return myPropNames;
		}

		protected DiagramDetail GetDetailLevel(Element element)
		{
			// Falls back to High when the diagram has no config, the item is missing, or its value
			// is not a DiagramDetail.
			object det_obj = getConfigOptionValue(element, "Diagram.DetailLevel");
			DiagramDetail det = (det_obj != null && det_obj is DiagramDetail) ?
				(DiagramDetail)det_obj : DiagramDetail.High;

			return det;
		}

		protected ClassDgrMemberFormat GetMemberFormat(Element element)
		{
			// Falls back to Signature under the same three conditions as the detail level.
			object format_obj = getConfigOptionValue(element, "Diagram.MemberFormat");
			ClassDgrMemberFormat format = (format_obj != null && format_obj is ClassDgrMemberFormat) ?
				(ClassDgrMemberFormat)format_obj : ClassDgrMemberFormat.Signature;

			return format;
		}

		/// <summary>
		/// Returns null when there is no config for the diagram or no item of that name; callers
		/// choose the default.
		/// </summary>
		protected object getConfigOptionValue(Element element, String optionName)
		{
			object result = null;
			IDesignerConfig designerConfig = GetConfigLevel(element);
			if (designerConfig != null)
			{
				IDesignerConfigItem configItem = designerConfig.Items[optionName];
				if (configItem != null)
					result = configItem.Value;
			}
			return result;
		}

		/// <summary>
		/// An entity counts as a member when its parent is neither a reference collection nor a
		/// Package or Project. A reference counts as one when its parent reference differs from its
		/// own collection. Any element that is not an Entity is cast to Reference.
		/// </summary>
		protected bool IsMember(Element element)
		{
			bool result;
			if (element is Entity)
			{
				Entity parent = ((Entity)element).getParent();
				if (parent is ReferenceCollection)
					result = false;
				else
				{
					String parentType = parent.getUniqueName().getMetaclass();
					result = parentType != "Package" &&
						parentType != "Project";
				}
			}
			else
			{
				Reference reference = (Reference)element;
				result = reference.getParentReference() != reference.getReferenceCollection();
			}
			return result;
		}

		/// <summary>
		/// Gets the visibility sign from the given string.		 
		/// </summary>
		protected virtual string GetVisibilitySign(string visibility)
		{
			return InplaceUtils.GetVisibilitySign(visibility);
		}

		/// <summary>
		/// Gets the visibility from the given string.
		/// </summary>
		protected virtual string GetVisibility(string str)
		{
			return InplaceUtils.GetVisibility(str);
		}

		/// <summary>
		/// Cut the visibility from the given string.
		/// </summary>
		protected virtual string CutVisibility(string str)
		{
			return InplaceUtils.CutVisibility(str);
		}

		protected virtual void AppendType(StringBuilder sb, string type)
		{
			// Inserting the space first and then the type in front of it turns "count" into "int
			// count".
			sb.Insert(0, " ");
			sb.Insert(0, type);
		}

		protected virtual bool IsUmlNotation(string propValue)
		{
			// Any colon counts as UML notation, as in "count : int".
			return (propValue.IndexOf(":") > -1);
		}

		/// <summary>
		/// Gets the return type from the given string.		 
		/// </summary>
		protected virtual string GetReturnType(string str)
		{
			string returnType = null;
			// Uses the last colon, so "a : b : int" gives "int". The result is null without a
			// colon, and a trailing colon as in "x:" gives an empty string.
			int index = str.LastIndexOf(":");
			if (index > -1)
			{
				if (index == str.Length)
					returnType = "";
				else
					returnType = str.Substring(index + 1).Trim();
			}
			return returnType;
		}

		/// <summary>
		/// Gets the type from the given string.
		/// </summary>
		protected virtual string GetType(string str)
		{
			return GetReturnType(str);
		}


		/// <summary>
		/// Cut the return type from the given string.
		/// </summary>
		protected virtual string CutReturnType(string str)
		{
			// Keeps the text before the last colon untrimmed, so "x : int" becomes "x ".
			int index = str.LastIndexOf(":");
			if (index > -1)
				return str.Substring(0, index);
			return str;
		}

		/// <summary>
		/// Cut the type from the given string.
		/// </summary>
		protected virtual string CutType(string str)
		{
			return CutReturnType(str);
		}

		protected virtual string GetParameters(string str)
		{
			string paramString = null;
			// Takes the text between the first "(" and the last ")", so "f(a, g(b))" gives "a,
			// g(b)". It returns null if either is missing or ")" comes first.
			int index = str.IndexOf("(");
			if (index > -1)
			{
				int index2 = str.LastIndexOf(")");
				if (index2 > index)
				{
					paramString = str.Substring(index + 1, index2 - index - 1);
				}

			}
			return paramString;
		}

		protected virtual string CutParameters(string str)
		{
			string trimStr = str;
			// Cuts from the first "(" only when a later ")" exists, so "f(a) : int" becomes "f";
			// otherwise str comes back unchanged.
			int index = str.IndexOf("(");
			if (index > -1)
			{
				int index2 = str.LastIndexOf(")");
				if (index2 > index)
				{
					trimStr = str.Substring(0, index);
				}
			}
			return trimStr;
		}

		/// <summary>
		/// Gets the generic parameter string from the given string.
		/// </summary>
		protected virtual string GetGenericParameters(string str)
		{
			string paramString = null;
			// Spans the first "<" to the last ">", so "List<Map<K,V>>" gives "Map<K,V>"; null if
			// either is missing or out of order.
			int index = str.IndexOf("<");
			if (index > -1)
			{
				int index2 = str.LastIndexOf(">");
				if (index2 > index)
					paramString = str.Substring(index + 1, index2 - index - 1);
			}
			return paramString;
		}

		/// <summary>
		/// Cuts the generic parameter string from the given string.
		/// </summary>
		protected virtual string CutGenericParameters(string str)
		{
			string trimStr = str;
			// Follows the same rule as CutParameters: "List<T> x" becomes "List", and unmatched
			// text is returned unchanged.
			int index = str.IndexOf("<");
			if (index > -1)
			{
				int index2 = str.LastIndexOf(">");
				if (index2 > index)
				{
					trimStr = str.Substring(0, index);
				}
			}
			return trimStr;
		}

		private IDesignerConfig GetConfigLevel(Element element)
		{
			// Entities find their diagram through ModelSearchHelper; references use their own
			// reference collection.
			ReferenceCollection diagram;
			if (element is Entity)
				diagram = ModelSearchHelper.FindDiagramForEntity((Entity)element, true) as ReferenceCollection;
			else
				diagram = ((Reference)element).getReferenceCollection();

			return TogetherConfigManagerAccess.Instance.GetConfigForDiagram(
				diagram.getUniqueName().getUin());
		}

		/// <summary>
		/// Gets the initial value string from the given string.		 
		/// </summary>
		protected virtual string GetInitialValue(string str)
		{
			string paramString = null;
			// Keeps everything after the first "=", so "x = 5" gives " 5" with its leading space;
			// null without "=".
			int index = str.IndexOf("=");
			if (index > -1 && index < str.Length)
			{
				paramString = str.Substring(index + 1);
			}
			return paramString;
		}

		/// <summary>
		/// Cuts the initial value string from the given string.
		/// </summary>
		protected virtual string CutInitialValue(string str)
		{
			string paramString = null;
			// Returns the text before the first "=", untrimmed. With no "=" it returns null, where
			// the other Cut helpers return the input unchanged.
			int index = str.IndexOf("=");
			if (index > -1)
			{
				paramString = str.Substring(0, index);
			}
			return paramString;
		}
	}
}
