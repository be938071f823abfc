/*
 * Wraps one Delphi formal parameter as a source element whose operations edit the file text
 * through an updater taken from the file. Most operations fetch this parameter's parse node with
 * fu.Get(this) and convert it to a FakeFieldNode, which pairs the declaration it belongs to
 * (field) with this parameter's own name. When the owner is a DelphiMethod whose GetDefinitionNode
 * is non-null, edits are repeated on the parameter at the same index in that node's list, so the
 * two parameter lists change together. Modifier edits are limited to parameters declared alone,
 * and type-reference renames spread to the definition node or to property accessor methods.
 */
using System;
using Elrevia.SCI;
using System.Text;
using System.Collections.Generic;
using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Node = Elrevia.Delphi.Node;

namespace Elrevia.SCI.Impl.Delphi {

[Serializable]
internal sealed class DelphiParameter : SourceParameter, IHasAssociatedTypes {
		private const string KEYWORD_VAR = "var";
		private const string KEYWORD_OUT = "out";
		private const string KEYWORD_CONST = "const";
		
		public DelphiParameter(SourceFile file, SourceObject owner) : base(file, owner) { }

		/// <summary>
		/// Builds an expression from the default-value initializer only when the wrapped field is a
		/// formal-parameter node that has one.
		/// </summary>
		protected override SciExpression GetInitialValue() {
			using (IFileUpdater fu = file.GetUpdater()) {
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(fu.Get(this));
				if (fieldNode.field != null && fieldNode.field.kind == Node.Kind.nkFormalParam) {
					FormalParamNode fpn = (FormalParamNode)fieldNode.field;
					if (fpn.initializer != null)
						return ElementFactory.CreateExpression(fpn.initializer, file, this);
				}
			}
			return null; //this function doc: implementation can return null if parameter is initialized with absence text.
		}

		/// <summary>
		/// The new instance is bound to the target file and owner first, so the base CloneTo(dpar)
		/// copies this element's state into an object already placed in its destination.
		/// </summary>
		public override SourceObject CloneTo(SourceFile file, SourceObject owner) {
			DelphiParameter dpar = new DelphiParameter(file, owner);
			this.CloneTo(dpar);
			return dpar;
		}

		/// <summary>
		/// Joins the owner's qualified name and this name with a dot, e.g. owner "TForm1.Click" and
		/// parameter "Sender" give "TForm1.Click.Sender".
		/// </summary>
		public override string GetQualifiedName() {
			return ((SciElement)this.Owner).QualifiedName + '.' + this.GetName();
		}
		
		/// <summary>
		/// If this is the owner's only parameter, the whole parameter-list text is removed: the
		/// array parameters of a property, or the parms of both the method node and its definition
		/// node. Otherwise only this parameter's text and one adjacent separator are removed
		/// through removeParameterText. For owners that are neither property nor method, hasNoText
		/// stays false and the sibling path runs.
		/// </summary>
		protected override void doDelete() {
			using (IFileUpdater fu = file.GetUpdater()) {
				INode functn = fu.Get(this.Owner);
				INode node = fu.Get(this);
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(node);
				bool hasNoText = false;
				Parameters paramSet = null;
				if (this.Owner is DelphiProperty) {
					paramSet = ((DelphiProperty) this.Owner).parameters;
					hasNoText = (paramSet.Count == 1);
					if (hasNoText) {
						PropertyNode proper = (PropertyNode) NewParserHelper.Convert(functn);
						fu.Replace(proper.arrayParameters.startLoc, proper.arrayParameters.endLoc, "");
					}
				} else if (this.Owner is DelphiMethod) {
					DelphiMethod meth = (DelphiMethod) this.Owner;
					paramSet = meth.parameters;
					hasNoText = (paramSet.Count == 1);
					if (hasNoText) {
						MethodNode def = meth.GetDefinitionNode();
						if (def != null) {
							NewParserHelper.Convert(def);
							fu.Replace(def.parms.startLoc, def.parms.endLoc, "");
						}
						MethodNode mnode = (MethodNode) NewParserHelper.Convert(functn);
						fu.Replace(mnode.parms.startLoc, mnode.parms.endLoc, "");
					}
				}
				if (!hasNoText) {
					INode bef;
					INode aft;
					file.project.Helper.ChildPerformer.Parameters(functn).FindSibling(node, out bef, out aft);
					FakeFieldNode before = (FakeFieldNode) NewParserHelper.Convert(bef);
					FakeFieldNode after = (FakeFieldNode) NewParserHelper.Convert(aft);
					if (this.Owner is DelphiMethod) {
						DelphiMethod meth = (DelphiMethod) this.Owner;
						// This index locates the matching parameter in the definition node, which
						// relies on both lists having the same order.
						int ind = meth.parameters.Find(this);
						MethodNode def = meth.GetDefinitionNode();
						if (def != null) {
							/*findSibling for deffinition node*/
							INode ddef = NewParserHelper.Convert(def);
							System.Collections.IEnumerable  parms = file.Helper.ChildPerformer.Parameters(ddef);
							INode aftX;
							INode befX;
							INode thisOne = (INode) parms.Nth(ind);
							file.Helper.ChildPerformer.Parameters(ddef).FindSibling(thisOne, out befX, out aftX);
							FakeFieldNode beforeDef = (FakeFieldNode) NewParserHelper.Convert(befX);
							FakeFieldNode afterDef = (FakeFieldNode) NewParserHelper.Convert(aftX);
							removeParameterText(fu, (FakeFieldNode) NewParserHelper.Convert((INode) parms.Nth(ind)), beforeDef, afterDef);
						}
					}
					removeParameterText(fu, fieldNode, before, after);
				}
			}
		}

		/// <summary>
		/// A neighbour that shares the same declaration, as in "a, b: Integer", means only a name
		/// and its comma are cut: deleting b cuts from the end of a to the end of b, and deleting a
		/// cuts from the start of a to the start of b. Otherwise the whole declaration is cut
		/// together with the separator before or after it. With no neighbour, only the
		/// declaration's own span is removed.
		/// </summary>
		private static void removeParameterText(IFileUpdater fu, FakeFieldNode p, FakeFieldNode before, FakeFieldNode after) {
			if (before != null && before.field == p.field)
				fu.Replace(before.name.endLoc, p.name.endLoc, "");
			else if (after != null && after.field == p.field)
				fu.Replace(p.name.startLoc, after.name.startLoc, ""); 
			else if (before != null)
				fu.Replace(before.field.endLoc, p.field.endLoc, "");
			else if (after != null)
				fu.Replace(p.field.startLoc, after.field.startLoc, "");
			else fu.Replace(p.field.startLoc, p.field.endLoc, "");
		}

		public override string GetText() {
			return base.GetText();
		}

		/// <summary>
		/// Emits at most one keyword, checked in the order INOUT, IN, CONSTANT, then "name : type".
		/// For example, a CONSTANT parameter X of type Integer gives "const X : Integer".
		/// </summary>
		public override string GetTextToPaste(SciElementKind destContainerkind) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			if (SourceElement.HaveProperty(this.modifiers, SciProperty.INOUT)) {
				builder.Append(KEYWORD_VAR).Append(" ");
			}
			else if (SourceElement.HaveProperty(this.modifiers, SciProperty.IN)) {
				builder.Append(KEYWORD_OUT).Append(" ");
			}
			else if (SourceElement.HaveProperty(this.modifiers, SciProperty.CONSTANT)) {
				builder.Append(KEYWORD_CONST).Append(" ");
			}
			builder.Append(this.GetName());
			builder.Append(" : ");
			builder.Append(this.Type.GetText());
			return builder.ToString();
		}

		protected override bool CanSetName(string newName) {
			// An invalid identifier is rejected before any other check.
			if (!NewParserHelper.IsValidId(newName)) {
				return false;
			}
			// A change that only alters letter case, such as "value" to "Value", is accepted here
			// before the duplicate-name check can run.
			if ((string.Compare(newName, this.GetName(), true) == 0) && !newName.Equals(this.GetName())) {
				return true;
			}
			// The owner must be a SciDelegate or a SciFunction; any other owner makes this cast
			// throw.
			SciParameterList parameterList = (this.Owner is SciDelegate) ? ((SciDelegate) this.Owner).ParameterList : ((SciFunction) this.Owner).ParameterList;
			if (SourceUtil.IsContainerContainsName(newName, parameterList, DelphiProject.GetNameComparer())) {
				return false;
			}
			return base.CanSetName(newName);
		}

		/// <summary>
		/// The readable and writable sets are identical, so every flag listed here can be read and
		/// also changed.
		/// </summary>
		protected override SciPropertiesAsFlags GetReadible() {
			return SciPropertiesAsFlags.IN |
						 SciPropertiesAsFlags.CONSTANT |
						 SciPropertiesAsFlags.INOUT |
						 SciPropertiesAsFlags.OUT |
						 SciPropertiesAsFlags.VISIBLE_OUTSIDE_OWNER |
						 SciPropertiesAsFlags.ABSOLUTE |
						 SciPropertiesAsFlags.NO_STANDARD_PARAMETER_PASSING;
		}

		protected override SciPropertiesAsFlags GetWritable() {
			return SciPropertiesAsFlags.IN |
						 SciPropertiesAsFlags.CONSTANT |
						 SciPropertiesAsFlags.INOUT |
						 SciPropertiesAsFlags.OUT |
						 SciPropertiesAsFlags.VISIBLE_OUTSIDE_OWNER |
						 SciPropertiesAsFlags.ABSOLUTE |
						 SciPropertiesAsFlags.NO_STANDARD_PARAMETER_PASSING;
		}

		/// <summary>
		/// A keyword would be inserted at the start of the whole declaration, so a declaration that
		/// holds more than one name (such as "a, b: Integer") is refused. A modifier can be added
		/// only when the parameter has none yet.
		/// </summary>
		protected override bool doCanSetProperty(SciProperty p) {
			using (IFileUpdater fu = file.GetUpdater()) {
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(fu.Get(this));
				System.Collections.ArrayList names = new System.Collections.ArrayList();
				NewNodeHelper.CollectFieldsNames(names, fieldNode.field, fieldNode.name, false);
				if (names.Count != 1)
					return false;
			}
			return modifiers == 0;
		}

		/// <summary>
		/// Clearing follows the same single-name rule but does not look at the current modifiers.
		/// </summary>
		protected override bool doCanClearProperty(SciProperty p) {
			using (IFileUpdater fu = file.GetUpdater()) {
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(fu.Get(this));
				System.Collections.ArrayList names = new System.Collections.ArrayList();
				NewNodeHelper.CollectFieldsNames(names, fieldNode.field, fieldNode.name, false);
				if (names.Count != 1)
					return false;
			}
			return true;
		}


		protected override void doSetProperty(SciProperty p) {
			using (IFileUpdater fu = file.GetUpdater()) {
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(fu.Get(this));
				string text = null;
				// Only three properties map to keyword text; any other property returns without
				// editing.
				switch (p) {
					case SciProperty.INOUT: text = KEYWORD_VAR; break;
					case SciProperty.CONSTANT: text = KEYWORD_CONST; break;
					case SciProperty.IN: text = KEYWORD_OUT; break;
					default: return;
				}
				DelphiMethod method = this.Owner as DelphiMethod;
				if (method != null) {
					MethodNode def = method.GetDefinitionNode();
					if (def != null) {
						int index = method.parameters.Find(this);
						FakeFieldNode fEditor = (FakeFieldNode) NewParserHelper.Convert((INode) file.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(def)).Nth(index));
						fu.Replace(fEditor.field.startLoc, fEditor.field.startLoc, text + " ");
					}
				}
				// The keyword and a trailing space are inserted as zero-length replacements at the
				// declaration start, after the same insertion in the definition node.
				fu.Replace(fieldNode.field.startLoc, fieldNode.field.startLoc, text + " ");
			}
		}

		public override void doClearProperty(SciProperty p) {
			using (IFileUpdater fu = file.GetUpdater()) {
				FakeFieldNode fieldNode = (FakeFieldNode) NewParserHelper.Convert(fu.Get(this));
				// A parameter without a modifier has a null paramModifierNode and is left as it
				// is.
				ParamModifierNode mod = ((FormalParamNode) fieldNode.field).paramModifierNode;
				if (mod != null) {
					fu.Replace(mod.startLoc, mod.endLoc, String.Empty);
				}
				DelphiMethod method = this.Owner as DelphiMethod;
				if (method != null) {
					MethodNode def = method.GetDefinitionNode();
					if (def != null) {
						int index = method.parameters.Find(this);
						FakeFieldNode fEditor = (FakeFieldNode) NewParserHelper.Convert((INode) file.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(def)).Nth(index));
						ParamModifierNode defMod = ((FormalParamNode) fEditor.field).paramModifierNode;
						if (defMod != null) {
							fu.Replace(defMod.startLoc, defMod.endLoc, String.Empty);
						}
					}
				}
			}
		}
 		/// <summary>
 		/// Only a method owner yields a link, its parameter signature; other owners get null, and
 		/// AdjustTypeText then does nothing.
 		/// </summary>
 		object IHasAssociatedTypes.BeforeTypeChange() {
			 if (Owner is DelphiMethod) {
				 return ((DelphiMethod) this.Owner).ParametersSignature;
        }
      return null;
		}
    /// <summary>
    /// Rewrites only the type name of the same-index parameter in the definition node; this
    /// parameter's own node is not edited here.
    /// </summary>
    void IHasAssociatedTypes.AdjustTypeText(object link, string newText) {
			if (link != null) {
				DelphiMethod method = (DelphiMethod) this.Owner;
					using(IFileUpdater fu = file.GetUpdater()) {
						INode owner = fu.Get(Owner);
						int index = ((SourceMethod)Owner).parameters.Find(this);
						MethodNode def = ((DelphiMethod) this.Owner).GetDefinitionNode();
						if (def != null) {
							System.Collections.IEnumerable  parms = file.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(def));
							FormalParamNode fpn = (FormalParamNode) ((FakeFieldNode) NewParserHelper.Convert((INode) parms.Nth(index))).field;
							if (fpn != null) {
								fu.Replace(fpn.typeName.startLoc, fpn.typeName.endLoc, newText);
							}
						}
					}
			}
		}

		bool IHasAssociatedTypes.SetReferenceName(SciElement element, INode obj, string newName, IUpdaterProvider up) {
			using (IFileUpdater fu = up.GetUpdater()) {
				// Implicit elements are converted by TransformToFunction instead of having their
				// text edited.
				if (element.SciProperties[SciProperty.IMPLICIT]) {
					var processedElement = element as IProcFuncTransformable;
					if (processedElement != null) { 
				  				processedElement.TransformToFunction(newName);
								}
				}
				else {
					Node name = NewParserHelper.Convert(obj);
					INode realTypeObj = fu.Get(element);
					Node realType = NewParserHelper.Convert(fu.File.Helper.Characteristics.GetTypeNode(realTypeObj));
					// The text before and after the referenced name inside the type node is read
					// from the file text before the replacement below. For example, if the type
					// reads "array of TFoo" and the name is TFoo, renaming it to TBar gives "array
					// of TBar" for the definition node.
					string brack = fu.FileText.Substring(realType.startLoc, name.startLoc - realType.startLoc);
					string parent = fu.FileText.Substring(name.endLoc, realType.endLoc - name.endLoc);
					string text = brack + newName + parent;
					fu.Replace(name.startLoc, name.endLoc, newName);    // replacing type name in parameter itself
					if (this.Owner is DelphiMethod) {
						var meth = (DelphiMethod)this.Owner;
						MethodNode def = meth.GetDefinitionNode();
						// With no definition node or no parameter list there, only this
						// parameter's own text is changed.
						if (def == null || def.parms == null)
							return true;
						var nd = (ParametersHolder)Owner;
						var parms = fu.File.Helper.ChildPerformer.Parameters(NewParserHelper.Convert(def));
						INode rl = (INode) parms.Nth(nd.GetParameters().Find(this));
						Node real = NewParserHelper.Convert(fu.File.Helper.Characteristics.GetTypeNode(rl));
						if (real != null)
							fu.Replace(real.startLoc, real.endLoc, text);
					}
					else if (this.Owner is DelphiProperty) {
						var prop = (DelphiProperty) this.Owner;
						var nd = (ParametersHolder)Owner;
						int index = nd.GetParameters().Find(this);
						// For a property, the same-index parameter of each accessor that refers to
						// a method gets its type text set to the new name.
						foreach (DelphiAccessor acc in prop.accessors) {
							SciMember accessor = acc.GetReferencedMember();
							if (accessor != null && accessor.Kind == SciElementKind.METHOD) {
								SciMethod definerAccessor = (SciMethod)accessor;
								SciParameter myParam = (SciParameter) definerAccessor.ParameterList.Parameters.Nth(index);
								myParam.Type.SetText(newName);
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// No references are linked to a parameter, so a shared empty sequence is returned.
		/// </summary>
		IEnumerable<SciReference> IHasAssociatedTypes.GetReferenceLinkedTo() {
			return StubEmptyEnumerable<SciReference>.Instance;
		}
	}

}
