/*
 * Shows and edits an indexer member of a class diagram as one line of text. GetValue writes the
 * stereotype, visibility sign and alias or name, adds bracketed parameters at full detail, and
 * adds the type at normal or full detail. TrySetValue undoes this in order: it strips the
 * stereotype and visibility. For UML-style text it cuts the type and bracketed parameters with the
 * string helpers and sets the rest as the name. Otherwise it builds a full indexer declaration
 * from the text, has the project's factory parse it, and copies the result's name, type,
 * parameters, modifiers and visibility to the entity.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.SCI;
using System;
using System.Collections;
using System.Text;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
	public class IndexerInplacePropertyPerformer : BasicSCInplacePropertyPerformer
	{
		private static IndexerInplacePropertyPerformer myInstance = null;
		/// <summary>
		/// Maps SCI modifier keys to the entity properties that SetModifiers writes; the
		/// constructor fills it.
		/// </summary>
		private static System.Collections.Hashtable MODIFIERS = new System.Collections.Hashtable();

		private IndexerInplacePropertyPerformer()
		{
			MODIFIERS[SciProperty.ABSTRACT] = "$abstract";
			MODIFIERS[SciProperty.LEAF] = "$Sealed";
			MODIFIERS[SciProperty.VIRTUAL] = "$Virtual";
			MODIFIERS[SciProperty.OVERRIDE] = "$Override";
			MODIFIERS[SciProperty.NEW] = "@New";

		}
		public static IndexerInplacePropertyPerformer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new IndexerInplacePropertyPerformer();
				}
				return myInstance;
			}
		}

		protected override System.String GetValue(Element element, System.String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			ClassDgrMemberFormat memberFormat = GetMemberFormat(element);
			DiagramDetail detForShow = GetDetailLevel(element);
			StringBuilder sb = new StringBuilder();
			System.String alias = ((Element)entity).getPropertyValue("Alias");
			if (alias == null || alias.Length == 0)
			{
				alias = ((Element)entity).getPropertyValue("$name");
			}
			sb.Append(alias);
			// Append Params.
			if (detForShow == DiagramDetail.DETAIL_ALL)
			{
				// Language format shows "$UmlTextParams" and the other formats show "$Params". The
				// value is wrapped in "[" and "]" even when it is empty or null, which gives "[]".
				System.String param = memberFormat == ClassDgrMemberFormat.DGR_MEMBER_LANGUAGE_FORMAT
					? ((Element)entity).getPropertyValue("$UmlTextParams")
					: ((Element)entity).getPropertyValue("$Params");
				sb.Append("[");
				sb.Append(param);
				sb.Append("]");
			}
			if (detForShow == DiagramDetail.DETAIL_NORMAL || detForShow == DiagramDetail.DETAIL_ALL)
			{
				// Append type
				System.String type = SciInplaceUtils.ResolveRetType((Entity)entity);
				if (type != null && type.Trim().Length > 0)
				{
					if (memberFormat == ClassDgrMemberFormat.DGR_MEMBER_UML_FORMAT)
					{
						AppendType(sb, type);
					}
					else
					{
						sb.Append(":");
						sb.Append(type);
					}
				}
			}
			// Every detail level except short gets the visibility sign, inserted in front of the
			// name and parameters.
			if (detForShow != DiagramDetail.DETAIL_SHORT)
			{
				// Append visibility
				sb.Insert(0, GetVisibilitySign(((Element)entity).getPropertyValue("@visibility")));
			}
						// Append @stereotype
			System.String stereotype = ((Element)entity).getPropertyValue(
				"@stereotype");
			if (stereotype != null && stereotype.Trim().Length > 0)
			{
				// Inserted last at position 0, so it comes before the visibility sign.
				sb.Insert(0, InplaceUtils.CreateStereotype(stereotype));
			}
						return sb.ToString();
		}
		
		protected override System.Boolean CanSetValue(Element element, System.String propName, System.String propValue, Element aTemplate)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			// Only members whose copy is a SciCompoundMember can be edited; for anything else
			// CanSetValue returns false and SetValue returns null.
			SciCompoundMember propCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciCompoundMember;
			if (propCopy == null)
			{
				return false;
			}
			Element template = ModelAccess.getInstance().createEntityTemplate();
			template.setObjectPropertyValue("SciElement", propCopy);
			return TrySetValue(entity, propValue, propCopy, template);
		}
		protected override Property SetValue(Element element, System.String propName, System.String propValue, Element template)
		{
			Property resultProperty = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciCompoundMember propCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciCompoundMember;
			if (propCopy != null && TrySetValue(entity, propValue, propCopy, null))
			{
				resultProperty = new PropertyAdapter(propName, propValue, element);
			}
			return resultProperty;
		}
		protected virtual bool TrySetValue(Entity entity, System.String propValue, SciCompoundMember propCopy, Element template)
		{
			propValue = propValue.Trim();
			// get $stereotype
			System.String stereotype = InplaceUtils.GetStereotype(propValue);
			if (stereotype != null)
			{
				if (entity.setPropertyValue("@stereotype", stereotype, template) == null)
				{
					return false;
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}
			// get $Visibility
			System.String visibility = GetVisibility(propValue);
			if (visibility != null)
			{
				if (entity.setPropertyValue("@visibility", visibility, template) == null)
				{
					return false;
				}
				propValue = CutVisibility(propValue);
			}

						if (IsUmlNotation(propValue))
			{
								// get $typeName
				System.String type = GetType(propValue);
				if (type != null)
				{
					if (entity.setPropertyValue("$typeName", type, template) == null)
					{
						return false;
					}
					propValue = CutType(propValue);
				}
								// Get $UmlTextParams
				System.String umlParams = GetIndexerParameters(propValue);
				if (umlParams != null)
				{
					if (entity.setPropertyValue("$UmlTextParams", umlParams, template) == null)
					{
						return false;
					}
					propValue = CutIndexerParameters(propValue);
				}

				if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
				{
					return false;
				}				
			}
			else
			{
								bool bChangeType, bChangeParam;
								SciCompoundMember newProperty = CreateTestMember(
					getClassScope(propCopy.ContainingScope), entity, propValue, entity,
					out bChangeType, out bChangeParam) as SciCompoundMember;
				if (newProperty == null)
				{
					return false;
				}
				if (entity.setPropertyValue("$name", (System.String)newProperty.Name, template) == null)
				{
					return false;
				}
				// The type is written only when the declaration parsed without the "int" fallback.
				if (bChangeType && entity.setPropertyValue("$typeName",
					((SciReference)newProperty.Type).ReferenceText, template) == null)
				{
					return false;
				}
								// Parameters are written only when the user typed brackets and the
								// parsed member is a SciFunction.
								if (bChangeParam &&
					newProperty is SciFunction &&
					entity.setPropertyValue("$Params",
					((SciFunction)newProperty).ParameterList.Text, template) == null)
				{
					return false;
				}
				if (!SciInplaceUtils.SetModifiers(MODIFIERS, newProperty, entity, template))
				{
					return false;
				}
				if (!SciInplaceUtils.SetVisibility(newProperty, entity, template))
				{
					return false;
				}
			}
			return true;
		}
		protected virtual SciElement CreateTestMember(SciClass scope, Entity entity, System.String text,
			Entity field, out bool changeType, out bool changeParam)
		{
			changeType = true;
			changeParam = true;
			// Text without "[" gets the placeholder "[int i]" and changeParam is set to false, so
			// the placeholder is not stored as the parameters.
			if (text.IndexOf("[") < 0)
			{
				text += "[int i]";
				changeParam = false;
			}
			// Abstract entities get accessor declarations without bodies, and others get empty
			// bodies: on a non-abstract entity, "string this[int k]" becomes "string this[int
			// k]{get{} set{}}".
			if (SciInplaceUtils.IsAbstract(entity))
				{
				text += "{get;set;}";
			}
			else
			{
				text += "{get{} set{}}";
			}
			SciElement member = null;
			SciGenericFactory factory = scope.Project.GetGenericFactory();
			try
			{
				member = factory.NewMember(text, scope);
			}
			catch (SciGenericFactoryException)
			{
				// If the factory rejects the text, it is retried with "int" as the type and
				// changeType set to false; a second rejection returns null.
				text = "int " + text;
				changeType = false;
				try
				{
					member = factory.NewMember(text, scope);
				}
				catch (SciGenericFactoryException)
				{
				}
			}
			return member;
		}
		/// <summary>
		/// Returns the text between the first "[" and the last "]". It returns null when "[" is
		/// missing or at index 0, or when no "]" follows it. For "Item[int i, int j]" the indexes
		/// are 4 and 17, giving "int i, int j".
		/// </summary>
		protected System.String GetIndexerParameters(System.String str)
		{
			System.String result = null;
			int i1 = str.IndexOf("[");
			if (i1 > 0)
			{
				int i2 = str.LastIndexOf("]");
				if (i2 > i1)
				{
					result = str.Substring(i1 + 1, i2 - i1 - 1);
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps only the text before the first "[" under the same conditions as
		/// GetIndexerParameters and otherwise returns str unchanged, so "Item[int i, int j]"
		/// becomes "Item".
		/// </summary>
		protected System.String CutIndexerParameters(System.String str)
		{
			System.String result = str;
			int i1 = str.IndexOf("[");
			if (i1 > 0)
			{
				int i2 = str.LastIndexOf("]");
				if (i2 > i1)
				{
					result = str.Substring(0, i1);
				}
			}
			return result;
		}






		static IndexerInplacePropertyPerformer() {
		}
	}
	
}
