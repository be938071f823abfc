/*
 * Adds a method, constructor, class constructor or destructor to a class through a dialog. Invoke
 * gets the host class from WizardUtil and shows AddOperationDialog with a fast and a slow
 * validator. On OK it builds the operation, pastes it into the class and fires the model change
 * event. The slow validator and the creation step both use makeMethod, so they produce the same
 * kind of element.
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
	/// ActionListener that opens a dialog box to create a new operation.
	/// </summary>
	internal class CBNewOperationAction: CBMenuAction {
		private enum CreateResult {
			HAPPY,
			NO_HOST_CLASS,
			CANT_CREATE,
			CANT_PASTE,
			UNKNOWN
		}

		/// <summary>
		/// Set on each Invoke; a null result ends Invoke before the dialog opens.
		/// </summary>
		private SciClass hostClass;

		public CBNewOperationAction()
				:base("image_menuitem_new_operation", "text_menuitem_new_operation", 20) {
		}

		public override void Invoke(SciElement context) {
			hostClass = WizardUtil.getHostClass(context);

			if (hostClass == null) return;

			AddOperationDialog addOperationDialog = new AddOperationDialog(hostClass, testCreateOperationFast, testCreateOperationSlow);
			switch (addOperationDialog.ShowDialog()) {
				case DialogResult.OK:
					break;

				default:
					return;
			}

			createOperation(addOperationDialog.getData());
			SciModelAccess.Model.FireChangeEvent();
		}

		public override bool IsEnabled(SciElement context) {
			return base.IsEnabled(context) 
				&& new Predicate<SciElement>((c) => {
					switch (c.Kind) {
						case SciElementKind.SCI_CLASS:
						case SciElementKind.SCI_RECORD:
						case SciElementKind.SCI_INTERFACE:
						case SciElementKind.SCI_CONSTRUCTOR:
						case SciElementKind.SCI_METHOD:
						case SciElementKind.SCI_PROGRAM:
							return true;

						default:
							return false;
					}
				}).Invoke(context);
		}

		/// <summary>
		/// Visible for classes and for constructor or method members, while other members hide it.
		/// </summary>
		public override bool IsVisible(SciElement context) {
			bool contextIsClass = true;
			if (TVUtil.isMember(context)) {
				switch (context.Kind) {
					case SciElementKind.SCI_CONSTRUCTOR:
					case SciElementKind.SCI_METHOD:
						break;
					default:
						contextIsClass = false;
						break;
				}
			}
			if (base.IsVisible(context)) {
				return contextIsClass;
			} else
				return false;
		}

		/// <summary>
		/// The host class comes from the dialog data, not from the field. Class constructors and
		/// destructors skip the name and return type checks. The slow path builds a throwaway
		/// operation and applies its name, parameter text and, for plain methods only, return type,
		/// failing as soon as one is refused. It then asks the class whether the operation can be
		/// pasted. Any exception means invalid.
		/// </summary>
		private bool testCreateOperation(AddOperationData aod, bool slow) {
			try {
				SciClass hostClass = WizardUtil.findSciClass(aod.project, aod.hostClass);
				if (hostClass == null) {
					return false;
				}

				if (aod.kind != SciElementKind.SCI_CLASS_CONSTRUCTOR && aod.kind != SciElementKind.SCI_DESTRUCTOR) {
					if (!TVUtil.isValidIdentifier(aod.operationName))
						return false;
					if (!TVUtil.isValidTypeIdentifier(aod.returnType))
						return false;
				}
				if (slow) {
					SciMethod method = makeMethod(aod.project, aod.kind);
					if (method == null)
						return false;
					if (aod.kind != SciElementKind.SCI_CLASS_CONSTRUCTOR && aod.kind != SciElementKind.SCI_DESTRUCTOR) {
						if (method.CanSetName(aod.operationName)) {
							method.Name = aod.operationName;
						} else {
							return false;
						}
					}
					if (method.ParameterList.CanSetText(aod.parameters)) {
						method.ParameterList.Text = aod.parameters;
					} else {
						return false;
					}
					if (aod.kind == SciElementKind.SCI_METHOD) {
						if (method.ReturnType.CanSetText(aod.returnType)) {
							method.ReturnType.SetText(aod.returnType);
						} else {
							return false;
						}
					}

					WizardUtil.setVisibility(method, aod.visibility);

					return hostClass.CanPaste(method, null, false);
				}
				return true;
			} catch (Exception e) {
				return false;
			}
		}

		private bool testCreateOperationFast(AddOperationData aod) {
			return testCreateOperation(aod, false);
		}

		private bool testCreateOperationSlow(AddOperationData aod) {
			return testCreateOperation(aod, true);
		}

		/// <summary>
		/// Plain methods and constructors come from NewMethod with false or true. Every other kind
		/// goes through NewMember and a cast, which throws if the factory returns a non-method.
		/// </summary>
		private SciMethod makeMethod(SciProject project, SciElementKind kind) {
			SciFactory factory = project.GetFactory();
			SciMethod method = null;
			switch (kind) {
				case SciElementKind.SCI_METHOD:
					method = factory.NewMethod(false);
					break;
				case SciElementKind.SCI_CONSTRUCTOR:
					method = factory.NewMethod(true);
					break;
				default:
					method = (SciMethod)factory.NewMember(kind);
					break;
			}
			return method;
		}

		/// <summary>
		/// The name is skipped for class constructors and destructors, and the parameter text is
		/// applied only if it is accepted. After pasting, the return type is set on the pasted copy
		/// except for the three constructor and destructor kinds. Each parameter type found in the
		/// model then gets a forward declaration through the Delphi helper. Returns HAPPY if the
		/// paste happened, even when a later step threw, and CANT_CREATE when makeMethod gives
		/// null.
		/// </summary>
		private CreateResult createOperation(AddOperationData data) {
			CreateResult retVal = CreateResult.UNKNOWN;

			SciClass klaas = WizardUtil.findSciClass(data.project, data.hostClass);
			if (klaas == null) {
				return CreateResult.NO_HOST_CLASS;
			}

			SciMethod method = makeMethod(data.project, data.kind);
			if (method == null) {
				retVal = CreateResult.CANT_CREATE;
			} else {
				switch (data.kind) {
					case SciElementKind.SCI_CLASS_CONSTRUCTOR:
					case SciElementKind.SCI_DESTRUCTOR:
						break;
					default:
						method.Name = data.operationName;
						break;
				}

				WizardUtil.setVisibility(method, data.visibility);

				if (method.ParameterList.CanSetText(data.parameters))
					method.ParameterList.Text = data.parameters;

				SciMethod pastedMethod = null;
				try {
					if (klaas.CanPaste(method, null, false)) {
						pastedMethod = (SciMethod)klaas.Paste(method, null, false);
						switch (data.kind) {
							case SciElementKind.SCI_CONSTRUCTOR:
							case SciElementKind.SCI_CLASS_CONSTRUCTOR:
							case SciElementKind.SCI_DESTRUCTOR:
								break;
							default:
								setReturnType(klaas, pastedMethod, data.returnType);
								break;
						}
						foreach (SciParameter parameter in pastedMethod.ParameterList.Parameters) {
							SciElement type = WizardUtil.findTypeRE(parameter.Type.GetText(), klaas);
							if (type != null) {
								((SciDelphiHelper)pastedMethod.Project.GetLanguageHelper()).EnsureForward(pastedMethod, type);
							}
						}
					}
				} catch (Exception ex) {
					retVal = CreateResult.CANT_PASTE;
				}
				if (pastedMethod != null)
					retVal = CreateResult.HAPPY;
			}
			return retVal;
		}

		/// <summary>
		/// A type that the parent scope can resolve is linked by reference; otherwise the text is
		/// written as typed.
		/// </summary>
		private void setReturnType(SciScope parent, SciMethod method, string returnType) {
			SciElement type = WizardUtil.findTypeRE(returnType, parent);
			if (type != null) {
				method.ReturnType.ReferencedElement = type;
			} else {
				method.ReturnType.SetText(returnType);
			}
		}
	}
}
