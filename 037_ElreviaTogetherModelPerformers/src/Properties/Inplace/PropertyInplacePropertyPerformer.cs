/*
 * Builds and parses the one-line diagram label of a property member. GetValue assembles the label
 * from the member's alias or name, an optional type, a visibility sign and a stereotype, depending
 * on the diagram's detail level and member format. CanSetValue and SetValue both hand the edited
 * text to TrySetValue, which peels off stereotype and visibility and then reads the rest either as
 * UML-style "name:type" or as a language declaration compiled through CreateTestMember.
 * CanSetValue passes a template holding a copy of the member, while SetValue passes no template. A
 * single lazily created instance is reached through Instance.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Properties.Inplace {

	/// <remarks>
	/// Title: PropertyInplacePropertyPerformer<br>
	/// </remarks>
	public class PropertyInplacePropertyPerformer : BasicSCInplacePropertyPerformer {

		private static PropertyInplacePropertyPerformer myInstance;

		/// <summary>
		/// Maps each SciProperty modifier to the entity property name that
		/// SciInplaceUtils.SetModifiers writes when applying a parsed member.
		/// </summary>
		protected Hashtable MODIFIERS = new Hashtable();

		private PropertyInplacePropertyPerformer() {
			MODIFIERS[SciProperty.Abstract] = "$abstract";
			MODIFIERS[SciProperty.Static] = "@Static";
			MODIFIERS[SciProperty.Sealed] = "$Sealed";
			MODIFIERS[SciProperty.Virtual] = "$Virtual";
			MODIFIERS[SciProperty.Override] = "$Override";
			MODIFIERS[SciProperty.New] = "@New";
		}

		public static PropertyInplacePropertyPerformer Instance {
			get {
				if(myInstance == null) {
					myInstance = new PropertyInplacePropertyPerformer();
				}
				return myInstance;
			}
		}

		/// <summary>
		/// Example: with Alias empty, $name "Count", detail Design, return type "int" and a
		/// non-Language format, the text is "Count:int". The visibility sign is then inserted
		/// before it, and the stereotype before that, so the stereotype ends up first.
		/// </summary>
		protected override string GetValue(Element element, string propName) {
			Entity entity = ModelSearchHelper.GetEntity(element);
			ClassDgrMemberFormat format = base.GetMemberFormat(element);
			DiagramDetail detail = base.GetDetailLevel(element);
			StringBuilder text = new StringBuilder();

			string name = entity.getPropertyValue("Alias");
			if(name == null || name.Length == 0) {
				name = entity.getPropertyValue("$name");
			}
			text.Append(name);

			// The type is shown only at Design or Implementation detail.
			if(detail == DiagramDetail.Design || detail == DiagramDetail.Implementation) {
				string typeName = SciInplaceUtils.ResolveRetType(entity);
				if(typeName != null && typeName.Trim().Length > 0) {
					if(format == ClassDgrMemberFormat.Language) {
						AppendType(text, typeName);
					} else {
						text.Append(":");
						text.Append(typeName);
					}
				}
			}
			// Visibility is shown at every level except Analysis.
			if(detail != DiagramDetail.Analysis) {
				text.Insert(0, GetVisibilitySign(entity.getPropertyValue("@visibility")));
			}
			string stereotype = entity.getPropertyValue("@stereotype");
			if(stereotype != null && stereotype.Trim().Length > 0) {
				text.Insert(0, InplaceUtils.CreateStereotype(stereotype));
			}
			return text.ToString();
		}

		/// <summary>
		/// Parses against a member copy and a fresh template whose "SciElement" object property is
		/// that copy, so every setPropertyValue call in TrySetValue receives this template.
		/// </summary>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate) {
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciCompoundMember memberCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciCompoundMember;
			if(memberCopy == null) {
				return false;
			}
			Element template = ModelAccess.getInstance().createEntityTemplate();
			template.setObjectPropertyValue("SciElement", memberCopy);
			return TrySetValue(entity, propValue, memberCopy, template);
		}

		protected override Property SetValue(Element element, string propName, string propValue, Element template) {
			Property propRtnVal = null;
			Entity entity = ModelSearchHelper.GetEntity(element);
			SciCompoundMember memberCopy = SciInplaceUtils.CreateMemberCopy(entity) as SciCompoundMember;
			if(memberCopy != null && TrySetValue(entity, propValue, memberCopy, null)) {
				propRtnVal = new PropertyAdapter(propName, propValue, element);
			}
			return propRtnVal;
		}

		/// <summary>
		/// The order matches GetValue in reverse: the stereotype is cut first, because it is the
		/// outermost prefix, and then visibility. A null result from any setPropertyValue stops
		/// with false, and the steps already applied are not undone here.
		/// </summary>
		protected bool TrySetValue(Entity entity, string propValue, SciCompoundMember propCopy, Element template) {
			propValue = propValue.Trim();

			string stereotype = InplaceUtils.GetStereotype(propValue);
			if(stereotype != null) {
				if(entity.setPropertyValue("@stereotype", stereotype, template) == null) {
					return false;
				}
				propValue = InplaceUtils.CutStereotype(propValue);
			}

			string visibility = GetVisibility(propValue);
			if(visibility != null) {
				if(entity.setPropertyValue("@visibility", visibility, template) == null) {
					return false;
				}
				propValue = CutVisibility(propValue);
			}

			// For UML notation, the type part goes to $typeName and the remainder to name or
			// alias. Otherwise the whole text is compiled into a test member, and its name, type,
			// modifiers and visibility are copied onto the entity.
			if(IsUmlNotation(propValue)) {
				string typeName = GetType(propValue);
				if(typeName != null) {
					if(entity.setPropertyValue("$typeName", typeName, template) == null) {
						return false;
					}
					propValue = CutType(propValue);
				}
				if(!InplaceUtils.SetNameOrAlias(entity, propValue, template)) {
					return false;
				}
			} else {
				bool changeType;
				SciCompoundMember testMember = CreateTestMember(getClassScope(propCopy.ContainingScope), entity, propValue, entity, out changeType) as SciCompoundMember;
				if(testMember == null) {
					return false;
				}
				if(entity.setPropertyValue("$name", testMember.Name, template) == null) {
					return false;
				}
				// changeType is false when CreateTestMember had to invent an "int" type, so the
				// entity keeps its existing type.
				if(changeType && entity.setPropertyValue("$typeName", testMember.Type.GetText(), template) == null) {
					return false;
				}
				if(!SciInplaceUtils.SetModifiers(MODIFIERS, testMember, entity, template)) {
					return false;
				}
				if(!SciInplaceUtils.SetVisibility(testMember, entity, template)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Appends accessors so the text parses as a property: "{get;set;}" for abstract entities,
		/// otherwise "{get{} set{}}". If the factory rejects it, the text is retried with "int " in
		/// front and changeType set to false. Example: "Count" becomes "int Count{get{} set{}}". If
		/// both attempts throw, null is returned and TrySetValue fails.
		/// </summary>
		protected virtual SciElement CreateTestMember(SciClass scope, Entity entity, string text, Entity field, out bool changeType) {
			changeType = true;
			if(SciInplaceUtils.IsAbstract(entity)) {
				text += "{get;set;}";
			} else {
				text += "{get{} set{}}";
			}
			SciElement member = null;
			SciGenericFactory factory = scope.Project.GetGenericFactory();
			try {
				member = factory.NewMember(text, scope);
			} catch (SciGenericFactoryException) {
				text = "int " + text;
				changeType = false;
				try {
					member = factory.NewMember(text, scope);
				} catch (SciGenericFactoryException) {
				}
			}
			return member;
		}
	}
}
