/*
 * Shows and edits an event member of a class diagram as one line of text and maps edits back onto
 * the entity's properties. GetValue builds the stereotype, visibility sign, alias or name, and
 * type according to the diagram's detail level and member format. TrySetValue strips the
 * stereotype and visibility. It then either reads a UML-style type and name, or has the project's
 * factory parse the rest as an event declaration and copies its name, type, modifiers and
 * visibility onto the entity. CanSetValue runs this with a template carrying a copy of the member,
 * and SetValue runs it with no template.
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
	public class EventInplacePropertyPerformer : BasicSCInplacePropertyPerformer
	{
		private static EventInplacePropertyPerformer myInstance = null;
		/// <summary>
		/// Maps SCI modifier keys to the entity properties that SetModifiers writes; for events
		/// only static and new are mapped.
		/// </summary>
		protected System.Collections.Hashtable MODIFIERS;

		private EventInplacePropertyPerformer()
		{
			MODIFIERS = new System.Collections.Hashtable();
			MODIFIERS[SciProperty.STATIC] = "@Static";
			MODIFIERS[SciProperty.NEW] = "@New";

		}
		public static EventInplacePropertyPerformer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new EventInplacePropertyPerformer();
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
			// The type is shown at normal and full detail: in UML format AppendType adds it, and
			// otherwise it is written as ":" followed by the type.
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
			// Every detail level except short shows the visibility sign, placed in front of the
			// name.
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
				// Inserted at 0 after the visibility sign, so the stereotype ends up first.
				sb.Insert(0, InplaceUtils.CreateStereotype(stereotype));
			}
						return sb.ToString();
		}
		
		protected override System.Boolean CanSetValue(Element element, System.String propName, System.String propValue, Element aTemplate)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciElement eventCopy = SciInplaceUtils.CreateMemberCopy(entity);
			if (eventCopy == null)
			{
				return false;
			}
			Element template = ModelAccess.getInstance().createEntityTemplate();
			template.setObjectPropertyValue("SciElement", eventCopy);
			return TrySetValue(entity, propValue, eventCopy, template);
		}
		protected override Property SetValue(Element element, System.String propName, System.String propValue, Element template)
		{
			Property resultProperty = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciElement eventCopy = SciInplaceUtils.CreateMemberCopy(entity);
			if (eventCopy != null && TrySetValue(entity, propValue, eventCopy, null))
			{
				resultProperty = new PropertyAdapter(propName, propValue, element);
			}
			return resultProperty;
		}
		protected bool TrySetValue(Entity entity, System.String propValue, SciElement eventCopy, Element template)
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

						// UML-style text is split by the string helpers, and any other text is
						// treated as source and parsed by the factory.
						if (IsUmlNotation(propValue))
			{
								System.String type = GetType(propValue);
				if (type != null)
				{
					if (entity.setPropertyValue("$typeName", type, template) == null)
					{
						return false;
					}
					propValue = CutType(propValue);
				}

				if (!InplaceUtils.SetNameOrAlias(entity, propValue, template))
				{
					return false;
				}				
			}
			else
			{
								bool bChangeType;
				// A parse failure leaves newEvent null, and the edit is refused before any name or
				// type is written.
				SciField newEvent = CreateTestMember(
					getClassScope(eventCopy.ContainingScope), propValue, (Entity)entity,
					out bChangeType) as SciField;
				if (newEvent == null)
				{
					return false;
				}
				if (entity.setPropertyValue("$name", (System.String)newEvent.Name, template) == null)
				{
					return false;
				}
				// bChangeType is false when the parse only succeeded after the default handler
				// type was added, so the entity's type is left as it was.
				if (bChangeType && entity.setPropertyValue("$typeName", newEvent.Type.GetText(), template) == null)
				{
					return false;
				}
				if (!SciInplaceUtils.SetModifiers(MODIFIERS, newEvent, entity, template))
				{
					return false;
				}
				if (!SciInplaceUtils.SetVisibility(newEvent, entity, template))
				{
					return false;
				}
			}
			return true;
		}
		protected virtual SciElement CreateTestMember(SciClass scope, System.String text,
			Entity field, out bool changeType)
		{
			changeType = true;
			SciElement member = null;
			SciGenericFactory factory = scope.Project.GetGenericFactory();
			try
			{
				// Text such as "System.EventHandler Clicked" becomes "event System.EventHandler
				// Clicked;". If the factory rejects it, the text is retried with
				// System.EventHandler as its type, so a bare "Clicked" becomes "event
				// System.EventHandler Clicked;" and changeType becomes false.
				member = factory.NewMember("event " + text + ";", scope);
			}
			catch (SciGenericFactoryException)
			{
				text = "event System.EventHandler " + text + ";";
				changeType = false;
				try
				{
					member = factory.NewMember(text, scope);
				}
				catch (SciGenericFactoryException)
				{
				}
			}
			// Null when the factory rejected both attempts.
			return member;
		}







		static EventInplacePropertyPerformer() {
		}
	}
	
}
