/*
 * Shows and edits an enum value on a class diagram as one line of text: an optional stereotype,
 * then the alias or name, then "=" and the initial value at full detail. GetValue builds that text
 * from the entity's properties. TrySetValue takes it apart again in order: stereotype first, then
 * initial value, then the remaining name. CanSetValue runs TrySetValue with a template carrying a
 * copy of the field, while SetValue runs it with no template. Both fail when the entity cannot be
 * copied as a field.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.SCI;
using System;
using System.Text;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace
{
	public class EnumValueInplacePropertyPerformer : BasicSCInplacePropertyPerformer
	{
		/// <summary>
		/// Single shared instance, created on the first read of Instance and reused after that.
		/// </summary>
		private static EnumValueInplacePropertyPerformer myInstance = null;
		
		private EnumValueInplacePropertyPerformer()
		{
		}
		public static EnumValueInplacePropertyPerformer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new EnumValueInplacePropertyPerformer();
				}
				return myInstance;
			}
		}

		protected override System.String GetValue(Element element, System.String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			GetMemberFormat(element);
			DiagramDetail detForShow = GetDetailLevel(element);
			StringBuilder sb = new StringBuilder();
			System.String alias = ((Element)entity).getPropertyValue("Alias");
			// An empty or missing alias falls back to the model name.
			if (alias == null || alias.Length == 0)
			{
				alias = ((Element)entity).getPropertyValue("$name");
			}
			sb.Append(alias);
			if (detForShow == DiagramDetail.DETAIL_NORMAL || detForShow == DiagramDetail.DETAIL_ALL)
			{
				// Append initial value
				System.String initValue = ((Element)entity).getPropertyValue("$InitialValue");
				// Called at both normal and full detail, but the helper appends only at full
				// detail: with name "Red" and initial value "1" the text is "Red=1" at full detail
				// and "Red" at normal.
				AppendInititialValue(initValue, detForShow, sb);
			}
			// Append @stereotype
			System.String stereotype = ((Element)entity).getPropertyValue("@stereotype");
			if (stereotype != null && stereotype.Trim().Length > 0)
			{
				// Inserted at position 0 after the rest is built, so the stereotype comes before
				// the name.
				sb.Insert(0, InplaceUtils.CreateStereotype(stereotype));
			}
			return sb.ToString();
		}
		private void AppendInititialValue(System.String initValue, DiagramDetail detail, StringBuilder sb)
		{
			if (detail == DiagramDetail.DETAIL_ALL)
			{
				if (initValue != null && initValue.Length > 0)
				{
					sb.Append("=");
					sb.Append(initValue);
				}
			}
			
		}
		protected override System.Boolean CanSetValue(Element element, System.String propName, System.String propValue, Element aTemplate)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciField;
			if (fieldCopy == null)
			{
				return false;
			}
			Element template = ModelAccess.getInstance().createEntityTemplate();
			// The template carries the field copy under "SciElement", so TrySetValue runs the same
			// steps as SetValue but with a non-null template.
			template.setObjectPropertyValue("SciElement", fieldCopy);
			DiagramDetail detForShow = GetDetailLevel(element);
			return TrySetValue(entity, propValue, fieldCopy, template, detForShow);
		}
		protected override Property SetValue(Element element, System.String propName, System.String propValue, Element template)
		{
			Property resultProperty = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciField fieldCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciField;
			if (fieldCopy != null)
			{
				DiagramDetail detForShow = GetDetailLevel(element);
				if (TrySetValue(entity, propValue, fieldCopy, null, detForShow))
				{
					resultProperty = new PropertyAdapter(propName, propValue, element);
				}
			}
			return resultProperty;
		}
		protected bool TrySetValue(Entity entity, System.String propValue, SciField fieldCopy, Element template, DiagramDetail detail)
		{
			// Each piece that is found is cut from propValue before the next one is looked for, so
			// only the name reaches SetNameOrAlias.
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
			System.String initialValue = GetInitialValue(propValue);
			System.String curInitialValue = ((Element)entity).getPropertyValue("$InitialValue");
			if((detail == DiagramDetail.DETAIL_NORMAL) || (detail == DiagramDetail.DETAIL_ALL))
			{
				// The initial value is written only at normal or full detail and only when it
				// differs from the current one. An exception while writing it is ignored, and the
				// name is still set.
				if(curInitialValue != initialValue)
				{
					try
					{
						if (entity.setPropertyValue("$InitialValue", initialValue, template) == null)
						{
							return false;
						}
					}
					catch (System.Exception)
					{}
				}
			}
			if (initialValue != null)
			{
				// Cut even when the detail level skipped writing it, so the initial-value part is
				// not passed on as part of the name.
				propValue = CutInitialValue(propValue);
			}
			if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Parses text as a member of scope with the project's factory and returns null instead of
		/// throwing when the factory rejects the text.
		/// </summary>
		protected virtual SciElement CreateTestMember(SciClass scope, System.String text,
			Entity field)
		{
			SciElement member = null;
			SciGenericFactory factory = scope.Project.GetGenericFactory();
			try
			{
				member = factory.NewMember(text, scope);
			}
			catch (SciGenericFactoryException)
			{
			}
			return member;
		}


		static EnumValueInplacePropertyPerformer() {
		}
	}
	
	
}
