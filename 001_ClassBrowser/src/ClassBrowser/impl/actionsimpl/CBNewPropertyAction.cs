/*
 * Adds a property through a dialog. Invoke picks the host class from the selection, runs
 * AddPropertyDialog with one validator and, on OK, passes a settings table to the project's
 * language helper. The helper generates the property and, as requested, its getter, setter and
 * backing field. Afterwards visibility is set, a known type gets a forward declaration, and the
 * model change event fires.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using ClassBrowser.impl.actions;
using ClassBrowser.impl.actionsimpl.dialogs;
using Elrevia.Together.OpenAPI3.Resources;
using System.Windows.Forms;
using ClassBrowser.impl.view;

namespace ClassBrowser.impl.actionsimpl {

	/// <summary>
	/// ActionListener that opens a dialog box to create a new property.
	/// </summary>
	internal class CBNewPropertyAction: CBMenuAction {
		/// <summary>
		/// Set from the selected class, or from the containing class of a selected member.
		/// </summary>
		private SciClass hostClass;

		public CBNewPropertyAction()
				:base("image_menuitem_new_property", "text_menuitem_new_property", 30) {
		}

		public override void Invoke(SciElement context) {
			if (context != null) {
				if (TVUtil.isMember(context)) {
					hostClass = ((SciMember)context).ContainingClass;
				} else if (TVUtil.isClass(context)) {
					hostClass = (SciClass)context;
				}
			}
            
			if (hostClass == null)
				return;

			AddPropertyDialog dialog = new AddPropertyDialog(hostClass, testCreateProperty);
			switch (dialog.ShowDialog()) {
				case DialogResult.OK:
					break;

				default:
					return;
			}

			createProperty(dialog.getData());
			SciModelAccess.Model.FireChangeEvent();
		}

		/// <summary>
		/// Enabled for classes, records, interfaces and properties.
		/// </summary>
		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) 
				&& new Predicate<SciElement>((c) => {
					switch (c.Kind) {
						case SciElementKind.SCI_CLASS:
						case SciElementKind.SCI_RECORD:
						case SciElementKind.SCI_INTERFACE:
							return true;

						case SciElementKind.SCI_PROPERTY:
							return true;

						default:
							return false;
					}
				}).Invoke(context);
		}

		/// <summary>
		/// Members other than properties hide the entry.
		/// </summary>
		public override bool IsVisible(SciElement context) {
			bool contextIsClass = true;
			if (TVUtil.isMember(context)) {
				if (context.Kind != SciElementKind.SCI_PROPERTY) {
					contextIsClass = false;
				}
			}
			if (base.IsVisible(context)) {
				return contextIsClass;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Rejects a null host class, invalid names, and a property or field name already used by
		/// any member. It also rejects a property with neither a getter nor a setter reference, and
		/// an invalid name for an accessor that is to be created. Any exception also counts as
		/// invalid.
		/// </summary>
		private bool testCreateProperty(AddPropertyData apd) {
			bool retVal = false;

			try {
				if (apd.hostClass != null) {
					if (!TVUtil.isValidIdentifier(apd.propertyName))
						return false;
					if (!TVUtil.isValidTypeIdentifier(apd.propertyType))
						return false;
					if (findMember(apd.hostClass, apd.propertyName) != null)
						return false;
					if (apd.createField) {
						if (!TVUtil.isValidIdentifier(apd.propertyFieldName))
							return false;
						if (findMember(apd.hostClass, apd.propertyFieldName) != null)
							return false;
					}
					if (apd.getMember == null && apd.setMember == null)
						return false; // To prevent invalid code generation

					if (apd.createGetter) {
						if (!TVUtil.isValidIdentifier(apd.getMember))
							return false;
					}
					if (apd.createSetter) {
						if (!TVUtil.isValidIdentifier(apd.setMember))
							return false;
					}

					return true;
				}
			} catch (Exception e) {
				return false;
			}
			return retVal;
		}

		private SciMember findMember(SciClass klaas, string memberName) {
			foreach (SciMember member in klaas.Members) {
				if (memberName == member.Name)
					return member;
			}
			return null;
		}

		/// <summary>
		/// A getter reference that does not start with F is marked as a method. When a field is
		/// wanted without a getter, the field becomes the getter reference; for example, field
		/// FCount gives both getterReference FCount and addfield FCount. Exceptions are swallowed,
		/// and the result can then be null or a partly set up property.
		/// </summary>
		private SciCompoundMember createProperty(AddPropertyData apd) {
			SciCompoundMember retVal = null;

			try {
				SciClass klaas = apd.hostClass;
				Hashtable settings = new Hashtable();
				if (apd.createGetter) {
					settings.Add("createGetter", "");
					if (!apd.getMember.StartsWith("F")) {
						settings.Add("getterIsMethod", string.Empty);
					}
				}
				if (apd.getMember != string.Empty) {
					settings.Add("getterReference", apd.getMember);
				}
				if (apd.createSetter) {
					settings.Add("createSetter", "");
				}
				if (apd.setMember != string.Empty) {
					settings.Add("setterReference", apd.setMember);
				}
				settings.Add("name", apd.propertyName);
				settings.Add("type", apd.propertyType);
				if (apd.createField) {
					if (apd.createGetter) {
						settings.Add("addfield", apd.propertyFieldName);
					} else {
						settings.Add("createGetter", string.Empty);
						settings["getterReference"] = apd.propertyFieldName;
						settings["addfield"] = apd.propertyFieldName;
					}
				}
				settings.Add("createAssignment", string.Empty);
				SciLanguageHelper helper = klaas.Project.GetLanguageHelper();
				retVal = helper.PasteNewMember(SciElementKind.SCI_PROPERTY, klaas, settings) as SciCompoundMember;

				WizardUtil.setVisibility(retVal, apd.visibility);

				SciElement type = WizardUtil.findTypeRE(apd.propertyType, klaas);
				if (type != null) {
					((SciDelphiHelper)retVal.Project.GetLanguageHelper()).EnsureForward(retVal, type);
				}
			} catch (Exception e) {
			}
			return retVal;
		}
	}
}
