/*
 * Adds a field to a class through a dialog. Invoke takes the host class from the selected class or
 * from a selected member's containing class, then shows AddFieldDialog with a fast and a slow
 * validator. On OK it pastes the new field and fires the model change event. The fast check tests
 * only the name, the type text and duplicates. The slow check also builds a throwaway field and
 * asks the class whether it can be pasted.
 */
using System;
using Elrevia.SCI;
using ClassBrowser.impl.actions;
using Elrevia.Together.OpenAPI3.Resources;
using ClassBrowser.impl.actionsimpl.dialogs;
using System.Windows.Forms;
using ClassBrowser.impl.view;

namespace ClassBrowser.impl.actionsimpl {

	/// <summary>
	/// ActionListener that opens a dialog box to create a new field.
	/// </summary>
	internal class CBNewFieldAction: CBMenuAction {
		private enum CreateResult {
			HAPPY,
			NO_HOST_CLASS,
			CANT_CREATE_FIELD,
			CANT_PASTE,
			UNKNOWN
		}

		/// <summary>
		/// Set by Invoke and read by the validators, which need the host class's project to resolve
		/// the dialog's chosen class.
		/// </summary>
		private SciClass hostClass;

		public CBNewFieldAction()
				:base("image_menuitem_new_field", "text_menuitem_new_field", 10) {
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

			AddFieldDialog addFieldDialog = new AddFieldDialog(hostClass, testCreateFieldFast, testCreateFieldSlow);
			switch (addFieldDialog.ShowDialog()) {
				case DialogResult.OK:
					break;

				default:
					return;
			}

			createField(hostClass.Project, addFieldDialog.getData());
			SciModelAccess.Model.FireChangeEvent();
		}

		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) 
				&& new Predicate<SciElement>((c) => {
					switch (c.Kind) {
						case SciElementKind.SCI_CLASS:
						case SciElementKind.SCI_RECORD:
						case SciElementKind.SCI_FIELD:
						case SciElementKind.SCI_PROGRAM:
							return true;

						default:
							return false;
					}
				}).Invoke(context);
		}

		/// <summary>
		/// Hidden only for members that are not fields, so classes and fields keep it visible.
		/// </summary>
		public override bool IsVisible(SciElement context) {
			bool contextIsClass = true;
			if (TVUtil.isMember(context)) {
				if (context.Kind != SciElementKind.SCI_FIELD) {
					contextIsClass = false;
				}
			}
			if (base.IsVisible(context)) {
				return contextIsClass;
			} else {
				return false;
			}
		}

		private bool testCreateFieldSlow(AddFieldData afd) {
			return testCreateField(afd, true);
		}

		private bool testCreateFieldFast(AddFieldData afd) {
			return testCreateField(afd, false);
		}

		/// <summary>
		/// Any exception counts as invalid, and so does a name already used by a field of the
		/// chosen class. The slow path also requires that the factory create a field, that the
		/// field accept the name, and that the class allow pasting it.
		/// </summary>
		private bool testCreateField(AddFieldData afd, bool slow) {
			try {
				if (!TVUtil.isValidIdentifier(afd.fieldName.Trim()))
					return false;
				if (!TVUtil.isValidTypeIdentifier(afd.fieldType.Trim()))
					return false;

				SciClass klaas = WizardUtil.findSciClass(hostClass.Project, afd.hostClass);
				if (klaas == null)
					return false;
				foreach (SciField f in klaas.Fields) {
					if (f.Name == afd.fieldName)
						return false;
				}

				if (slow) {
					SciField field = (SciField)klaas.Project.GetFactory().NewMember(SciElementKind.SCI_FIELD);
					if (field == null)
						return false;
					if (!field.CanSetName(afd.fieldName))
						return false;
					field.Name = afd.fieldName;
					WizardUtil.setVisibility(field, afd.visibility);

					return klaas.CanPaste(field, null, false);
				}

				return true;
			} catch (Exception e) {
				return false;
			}
		}

		/// <summary>
		/// The field is pasted before its type is set. A type found in the model is linked by
		/// reference; otherwise the raw type text is used. Returns HAPPY whenever the paste
		/// succeeded, even if a later step threw, and Invoke ignores the result.
		/// </summary>
		private CreateResult createField(SciProject project, AddFieldData data) {
			CreateResult retVal = CreateResult.UNKNOWN;

			SciClass klaas = WizardUtil.findSciClass(project, data.hostClass);
			if (klaas == null) {
				return CreateResult.NO_HOST_CLASS;
			}

			SciField field = klaas.Project.GetFactory().NewMember(SciElementKind.SCI_FIELD) as SciField;
			if (field == null) {
				retVal = CreateResult.CANT_CREATE_FIELD;
			} else {
				field.Name = data.fieldName;

				SciField pastedField = null;

				try {
					pastedField = (SciField)klaas.Paste(field, null, false);
					SciElement type = WizardUtil.findTypeRE(data.fieldType, klaas);
					if (type != null) {
						pastedField.Type.ReferencedElement = type;
					} else {
						pastedField.Type.SetText(data.fieldType);
					}

					WizardUtil.setVisibility(pastedField, data.visibility);
				} catch (Exception ex) {
					retVal = CreateResult.CANT_PASTE;
				}
				if (pastedField != null)
					retVal = CreateResult.HAPPY;
			}
			return retVal;
		}
	}
}
