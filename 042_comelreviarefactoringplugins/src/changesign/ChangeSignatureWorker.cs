/*
 * Runs a change-signature refactoring on one method. init searches for references to the method
 * and to the ancestor declarations it overrides or implements, finds references to its current
 * parameters, and gathers local variable names, names from the containing class and a type
 * resolver. The Problems property checks the requested parameter list against those results and
 * builds a canonical signature text to detect overload clashes. prepare turns the results into
 * changes: a signature change per affected method, rewritten argument lists for calls (nested
 * calls are merged into their enclosing call), and renamed parameter references. _refactor then
 * performs them, adds imports and commits, so init must run before Problems or prepare, and
 * prepare before _refactor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.SCI;

using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using com.elrevia.refactoring.plugins.bases;
using SetSupport = com.elrevia.refactoring.plugins.util.SupportClass.SetSupport;
using HashSetSupport = com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport;

namespace com.elrevia.refactoring.plugins.changesign {
	/// <summary>
	/// Carries state across the phases. Most fields are filled by init, or by the SearchElements
	/// getter that init calls, and are read later by Problems, prepare and addImports.
	/// </summary>
	public class ChangeSignatureWorker : RefactoringWorkerBase {
		// infos gathered by searchers during the Searching phase
		private ReferenceSearchResults opSearchResults;
		/// <summary>
		/// References to the operation's current parameters. init uses them to mark which
		/// parameters are used, and prepare uses them to rewrite references to renamed ones.
		/// </summary>
		private ReferenceSearchResults parSearchResults;
		/// <summary>
		/// Ancestor methods the operation overrides or implements. They are searched together with
		/// the operation, and they are changed as well when RefactorAncestors is set.
		/// </summary>
		private SetSupport overridenAncestorOperations;
		/// <summary>
		/// Checked in Problems when ancestors are refactored. A writable entry gives a warning, and
		/// an entry with the tested property flag gives an error.
		/// </summary>
		private SetSupport overridenFromOtherProjects;
		/// <summary>
		/// createSignatureChange passes membership in this set as the last argument of each
		/// SignatureChange.
		/// </summary>
		private SetSupport overridenToCheck;
		/// <summary>
		/// Classes whose declarations are checked for overload clashes with the new signature.
		/// </summary>
		private SetSupport ancestors;
		/// <summary>
		/// Created up front because OvrChecker.addOverrides adds to it while the method search is
		/// still running.
		/// </summary>
		private SetSupport descendants = new HashSetSupport();
		/// <summary>
		/// Snapshot taken in prepare so that addImports works on the same set of methods that got
		/// signature changes.
		/// </summary>
		private BaseSet operationsToChange;

		/// <summary>
		/// Maps each renamed old SciParameter to its new name. Built in prepare and used to rewrite
		/// parameter references.
		/// </summary>
		private IDictionary renamedParameters;
		/// <summary>
		/// Starts empty so that a method without a body has no local name conflicts. init replaces
		/// it when a body exists.
		/// </summary>
		private ICollection<string> localVarNames = new List<string>();
		/// <summary>
		/// Names found by FieldsSearcher in the containing class. A parameter name in this set is
		/// reported as an ERROR.
		/// </summary>
		private SetSupport usedShortNames;

		// helper for resolving the type name of a newly added parameter
		private TypeNameResolverNet2 typeNameResolver;

		/// <summary>
		/// The method's current parameters in declaration order, used as targets for the parameter
		/// reference search.
		/// </summary>
		private SciElement[] ParametersToSearch {
			get {
				List<SciElement> searchList = new List<SciElement>();
                IEnumerable params_ = Operation.ParameterList.Parameters;
                foreach (SciParameter p in params_) {
					searchList.Add(p);
				}
				return searchList.ToArray();
			}
		}

		/// <summary>
		/// This getter has side effects: besides returning the search targets, it assigns ancestors
		/// and the three override sets. The operation is always first in the array, so any extra
		/// element is an ancestor override.
		/// </summary>
		private SciElement[] SearchElements {
			get {
				List<SciElement> searchList = new List<SciElement>();
				SciMethod op = Operation;
				searchList.Add(op);
				if (LanguageHelper.canOverride(op) || LanguageHelper.canImplement(op)) {
					AncestorOverrideChecker ancChecker = new AncestorOverrideChecker(op);
					ancChecker.gatherAncestorOverrides();
					ancestors = ancChecker.Ancestors;
					overridenAncestorOperations = ancChecker.AncestorOverrides;
					overridenToCheck = ancChecker.AncestorOverridesToCheck;
					overridenFromOtherProjects = ancChecker.AncestorOverridesFromOtherProjects;
					Util.addAll(searchList, overridenAncestorOperations);
				}
				else {
					// Empty sets stand in when the method cannot override or implement, so later
					// loops and Contains calls need no null checks.
					ancestors = new HashSetSupport();
					overridenAncestorOperations = new HashSetSupport();
					overridenToCheck = new HashSetSupport();
					overridenFromOtherProjects = new HashSetSupport();
				}
				return searchList.ToArray();
			}
		}

		/// <summary>
		/// Rebuilt on every read from the operation, each override found by the method search and,
		/// if RefactorAncestors is set, the ancestor overrides. It reads opSearchResults, so it is
		/// valid only after init.
		/// </summary>
		private BaseSet OperationsToChange {
			get {
				BaseSet opsToChange = new BaseSet();
				opsToChange.add(Operation);
				foreach (SciMember p in opSearchResults.Overrides) {
					opsToChange.add(p);
				}
				if (CSParameters.RefactorAncestors) {
					opsToChange.addAll(overridenAncestorOperations);
				}
				return opsToChange;
			}
		}

		/// <summary>
		/// Collects each new-expression of a delegate type whose tree holds a reference to a method
		/// being changed. The shape matched is a reference expression whose parent is a
		/// function-call expression whose parent is the new-expression. Such uses cannot be
		/// rewritten, so they are reported and shown in the preview.
		/// </summary>
		private ICollection DelegatesUsed {
			get {
				BaseSet opsToChange = OperationsToChange;
				IList list = new System.Collections.ArrayList();
				IEnumerable<SciReference> references = opSearchResults.getReferences();
				foreach (SciReference r in references) {
					SciElement e = opSearchResults.getReferencedElement(r);
					if (r is SciReferenceExpression && opsToChange.contains(e)) {
						SciReferenceExpression re = (SciReferenceExpression) r;
						// is
						SciExpression parent = re.Parent;
						if (parent is SciFunctionCallExpression) {
							// new
							SciExpression newExpression = parent.Parent;
							if (newExpression is SciNewExpression) {
								SciElement createdType = ((SciNewExpression) newExpression).Type.ReferencedElement;
								// is delegate
								if (createdType.Kind == SciElementKind.DELEGATE) {
									list.Add(newExpression);
								}
							}
						}
					}
				}
				return list;
			}
		}

        /// <summary>
        /// Starts from the base problems. If nothing changed, it returns at once with one FATAL.
        /// Otherwise it checks every parameter slot and then checks for overload, ancestor,
        /// delegate and indirect-implementation conflicts.
        /// </summary>
        public override ProblemList Problems {
			get {
				ProblemList problems = base.Problems;
				ChangeSignatureParameters.ParamInfoSet parInfos = CSParameters.ParametersInfos;
                // Deleting a parameter counts as a change even when the remaining parameters keep
                // their order.
                bool changed = parInfos.OldParameterDeleted;
                for (int i = 0; i < parInfos.size(); i++) {
					ChangeSignatureParameters.ParamInfo pi = parInfos[i];
					// check if parameter changed
					if (pi.OldOrder == -1 || pi.NameChanged || pi.OldOrder != i) {
						changed = true;
					}
				}
				if (!changed) {
					problems.add(
						new Problem(
							Problem.Severity.FATAL,
							I18n.getInstance().loadString("ChangeSignature.Unchanged.brief"),
							I18n.getInstance().loadString("ChangeSignature.Unchanged.full")));
					return problems;
				}
                // dups makes sure each duplicated name is reported only once. For names a, b, a, a
                // there is a single duplicate problem for a.
                SetSupport paramNames = new HashSetSupport();
                SetSupport dups = new HashSetSupport();
                // Builds text in the form of Operation.Signature: the name, then comma-separated
                // slots, each written as modifier@type when a modifier exists, for example
                // Foo(A,m@B). Primitive types use their canonical name and other types their
                // qualified name.
                StringBuilder newSignature = new StringBuilder(Operation.Name);
				newSignature.Append('(');
				bool validTypes = true;
				for (int i = 0; i < parInfos.size(); i++) {
					ChangeSignatureParameters.ParamInfo pi = parInfos[i];
					// Array brackets are removed so that only the element type is resolved. As a
					// result, the brackets never appear in the signature text.
					string type = stripArrayCharsFromType(pi.Type);
					String mod = pi.CanonicalModifiers;
					if (i > 0) {
						newSignature.Append(',');
					}
					if (!"".Equals(mod)) {
						newSignature.Append(mod);
						newSignature.Append('@');
                    }
					// Besides returning whether the modifiers are valid, this call may itself add
					// a FATAL problem to the list.
					bool isPrimitiveOrValidType = areValidParameterModifiers(mod, problems);
					if (isPrimitiveOrValidType) {
						// A slot with no type ends the check immediately, and the problems found
						// so far are returned.
						if (type.Equals("")) {
							problems.add(
								   new Problem(
									   Problem.Severity.FATAL,
									   I18n.getInstance().loadString("ChangeSignature.Parameter.Without.Type.brief"),
									   I18n.getInstance().loadString("ChangeSignature.Parameter.Without.Type.full")));
							return problems;
						}

						if (LanguageHelper.isPrimitiveType(type)) {
							newSignature.Append(LanguageHelper.getCanonicalPrimitiveType(type));
						}
						else {
							// Non-primitive names are resolved in the method's containing scope. A
							// null result means the type is unknown, and no type text is appended
							// for that slot.
							SciClass res = typeNameResolver.resolveName(type);
							isPrimitiveOrValidType = res != null;
							if (res != null) {
								// a valid non-primitive type
								newSignature.Append(res.QualifiedName);
							}
						}
					}
					// Reached when the modifiers are invalid or the type did not resolve. This is
					// an ERROR, not a FATAL, and it also suppresses the closing parenthesis below.
					if (!isPrimitiveOrValidType) {
						problems.add(
							new Problem(
								Problem.Severity.ERROR,
								I18n.getInstance().loadString("ChangeSignature.InvalidParamType.brief", type),
								I18n.getInstance().loadString("ChangeSignature.InvalidParamType.full", type)));
						validTypes = false;
					}

					// name of param
					string paramName = pi.Name;

					// check name
					if (!isValidIdentifier(paramName, false)) {
						problems.add(
							new Problem(
								Problem.Severity.FATAL,
								I18n.getInstance().loadString("ChangeSignature.InvalidParamName.brief", paramName),
								I18n.getInstance().loadString("ChangeSignature.InvalidParamName.full", paramName)));
					}

					// duplicates
					if (paramNames.Contains(paramName)) {
						if (!dups.Contains(paramName)) {
							dups.Add(paramName);
							problems.add(
								new Problem(
									Problem.Severity.FATAL,
									I18n.getInstance().loadString("ChangeSignature.ParamNameDuplicates.brief", paramName),
									I18n.getInstance().loadString("ChangeSignature.ParamNameDuplicates.full", paramName)));
						}
					}
					else {
						paramNames.Add(paramName);
					}
					// A name that clashes with a local variable declared in the method body.
					if (localVarNames.Contains(paramName)) {
						problems.add(
							new Problem(
								Problem.Severity.ERROR,
								I18n.getInstance().loadString("ChangeSignature.LocalVarConflict.brief", paramName),
								I18n.getInstance().loadString("ChangeSignature.LocalVarConflict.full", paramName)));
					}
					if (usedShortNames.Contains(paramName)) {
						problems.add(
							new Problem(
								Problem.Severity.ERROR,
								I18n.getInstance().loadString("ChangeSignature.ShortNameConflict.brief", paramName),
								I18n.getInstance().loadString("ChangeSignature.ShortNameConflict.full", paramName)));
					}

					// New parameters need a default value because prepare writes it as the
					// argument text at every call site.
					if (pi.OldOrder == -1) {
						string defVal = ((ChangeSignatureParameters.NewParamInfo) pi).DefaultValue;
						if (defVal == null || defVal.Length == 0) {
							problems.add(
								new Problem(
									Problem.Severity.ERROR,
									I18n.getInstance().loadString("ChangeSignature.NoDefaultValue.brief", paramName),
									I18n.getInstance().loadString("ChangeSignature.NoDefaultValue.full", paramName)));
						}
					}
				}
				// The signature text gets its closing parenthesis only when every slot's type
				// resolved.
				if (validTypes) {
					newSignature.Append(')');
				}

				string newSig = newSignature.ToString();
				bool signatureChanged = !Operation.Signature.Equals(newSig);
				// Overload clashes are possible only when the parameter count or the signature text
				// changes. Renames keep the same signature text.
				if (parInfos.NewParameterInserted || parInfos.OldParameterDeleted
					|| signatureChanged) {
					// Check for overloads
					if (signatureChanged) {
						checkOverloads(Operation.ContainingClass, newSig, problems,
							"ChangeSignature.OverloadInSelf.brief",
							"ChangeSignature.OverloadInSelf.full", true);
					}
					// The severity for ancestors depends on whether they will be refactored as
					// well.
					foreach (SciClass cls in ancestors) {
						checkOverloads(cls, newSig, problems,
							"ChangeSignature.OverloadInAncestor.brief",
							"ChangeSignature.OverloadInAncestor.full", CSParameters.RefactorAncestors);
					}
					if (signatureChanged) {
						foreach (SciClass cls in descendants) {
							checkOverloads(cls, newSig, problems,
								"ChangeSignature.OverloadInDescendant.brief",
								"ChangeSignature.OverloadInDescendant.full", true);
						}
					}

					// When ancestors are refactored, the first writable method from another
					// project produces one WARNING and ends the loop. Earlier entries carrying the
					// tested property produce an ERROR named after that method.
					if (CSParameters.RefactorAncestors) {
						if (overridenFromOtherProjects.Count > 0) {
							System.Collections.IEnumerator iter = overridenFromOtherProjects.GetEnumerator();
							while (iter.MoveNext()) {
								var p = (SciMethod)iter.Current;
								if (!p.ReadOnly) {
									problems.add(
										new Problem(
											Problem.Severity.WARNING,
											I18n.getInstance().loadString("Refactoring.OtherLanguage.brief"),
											I18n.getInstance().loadString("Refactoring.OtherLanguage.full")));
									break;
								}
								if (p.SciProperties[(SciProperty)9]) {
									problems.add(
										new Problem(
											Problem.Severity.ERROR,
											I18n.getInstance().loadString(
												"Refactoring.MemberAncestors.brief",
												p.Name),
											I18n.getInstance().loadString(
												"Refactoring.MemberAncestors.full",
												p.Name)));
								}
							}
						}
					} else {
						// When ancestors are not refactored but ancestor overrides exist, they
						// will keep the old signature, so a WARNING is added.
						if (overridenAncestorOperations != null && overridenAncestorOperations.Count != 0
							|| overridenFromOtherProjects != null && overridenFromOtherProjects.Count != 0) {
							problems.add(
								new Problem(
									Problem.Severity.WARNING,
									I18n.getInstance().loadString("Refactoring.MemberAncestors.brief", Operation.Name),
									I18n.getInstance().loadString("Refactoring.MemberAncestors.full", Operation.Name)));
						}
					}
				}

				IEnumerable delegatesUsed = DelegatesUsed;
				// Only the existence of a delegate use matters here, so the first element is
				// enough.
				if (delegatesUsed.GetEnumerator().MoveNext()) {
					problems.add(
						new Problem(
							Problem.Severity.ERROR,
							I18n.getInstance().loadString("ChangeSignature.DelegatesUsed.brief"),
							I18n.getInstance().loadString("ChangeSignature.DelegatesUsed.full")));
				}

				// indirect implementations
				if (SciHelper.doesIndirectlyImplement(Operation)) {
					problems.add(new Problem(Problem.Severity.ERROR,
												I18n.getInstance().loadString("Refactoring.member." + "indirectlyImplement"
																					+ ".brief"
								                                    ,Operation.Name),
												I18n.getInstance().loadString("Refactoring.member." + "indirectlyImplement"
																					+ ".full"
								                                    , Operation.Name)));
				}
				else if (SciHelper.isIndirectlyImplemented(Operation)) {
					problems.add(new Problem(Problem.Severity.ERROR,
												I18n.getInstance().loadString("Refactoring.member." + "isIndirectlyImplemented"
																					+ ".brief"
								                                    , Operation.Name),
												""));
				}

				return problems;
			}
		}

		private SciMethod Operation {
			get {
				return CSParameters.Operation;
			}
		}

		private ChangeSignatureParameters CSParameters {
			get {
				return (ChangeSignatureParameters) Parameters;
			}
		}

		public override string Name {
			get {
				return I18n.getInstance().loadString("ChangeSignature.worker.name");
			}
		}

		public override string Description {
			get {
				string presentableSignature = SciTools.getPresentableSignature(Operation);
				return I18n.getInstance().loadString("ChangeSignature.worker.description", presentableSignature);
			}
		}

		/// <summary>
		/// Registers the worker with its parameters object so the two can refer to each other.
		/// </summary>
		internal ChangeSignatureWorker(ChangeSignatureParameters parameters):base(parameters) {
			// register this refactoring with parameters
			parameters.setWorker(this);
		}

		/// <summary>
		/// Order matters here. SearchElements fills the ancestor sets before the search, and the
		/// search fills descendants through OvrChecker. The later steps feed the checks in Problems
		/// and the rewrites in prepare.
		/// </summary>
		public override void init() {
			SciMethod op = Operation;
			string name = I18n.getInstance().loadString("ChangeSignature.Search.Progress");
			ReferenceSearcher searcher = new MethodUsageSearcher(
                this, UiFactoryAccess.Factory.createProgressIndicator(name));
			SciElement[] searchElements = SearchElements;
			// The array is longer than one element only when ancestor overrides were added, so
			// that is when ancestors can be, and by default are, refactored.
			bool refAncestors = searchElements.Length > 1;
			CSParameters.CanRefactorAncestors = refAncestors;
			CSParameters.RefactorAncestors = refAncestors;
			// If search returns false, init aborts with a RefactoringException that has an empty
			// message.
			if (!searcher.search(searchElements)) {
				throw new RefactoringException("", false);
			}
			addSearcherProblems(searcher.Problems);
			opSearchResults = searcher.Results;

			// A plain searcher is used here, so no descendants are collected for parameters.
			searcher = new ReferenceSearcher(UiUtils.DummyProgressIndicator);
			if (!searcher.search(ParametersToSearch)) {
				throw new RefactoringException("", false);
			}
			parSearchResults = searcher.Results;

			FieldsSearcher fieldsSearcher = new FieldsSearcher();
			usedShortNames = fieldsSearcher.search(op.ContainingClass);

			ChangeSignatureParameters.ParamInfoSet parInfos = CSParameters.ParametersInfos;
			for (int i = 0; i < parInfos.size(); i++) {
				ChangeSignatureParameters.ParamInfo pi = parInfos[i];
				// Marks each slot as used or unused depending on whether its old parameter is
				// referenced anywhere.
				pi.setUsed(parSearchResults.isReferenced(pi.Parameter));
			}

			SciCodeBlock body = op.Body;
			if (body != null) {
				DeclarationStatementsSearcher declarationStatementsSearcher = new DeclarationStatementsSearcher();
				localVarNames = declarationStatementsSearcher.search(body);
			}
			// This resolver is shared by Problems, addImports and getDefaultConstantOfType.
			typeNameResolver = new TypeNameResolverNet2(op.ContainingScope);
		}
		/// <summary>
		/// Adds changes in this order: signature changes for each method, then rewritten call
		/// argument lists, then renamed parameter references, and finally the affected files.
		/// </summary>
		public override void prepare() {
			operationsToChange = OperationsToChange;
			ChangeSignatureParameters.ParamInfoSet parInfos = CSParameters.ParametersInfos;
			foreach (SciMethod p in operationsToChange.elements()) {
				ChangesList.add(createSignatureChange(p));
			}
			IList fcallExpressionChanges = new System.Collections.ArrayList();
			// Call sites are rewritten only if a parameter was deleted, renamed or moved. A new
			// parameter counts as moved, because OldOrder -1 never equals its index.
			bool cleanUp = parInfos.OldParameterDeleted;
            renamedParameters = new System.Collections.Hashtable();
			for (int i = 0; i < parInfos.size(); i++) {
				ChangeSignatureParameters.ParamInfo pi = parInfos[i];
				if (pi.NameChanged) {
					cleanUp = true;
                    renamedParameters[pi.Parameter] = pi.Name;
				}
				else if (pi.OldOrder != i ) {
					cleanUp = true;
				}
            }

            IEnumerable<SciReference> references = opSearchResults.getReferences();
            foreach (SciReference reference in references) {
                SciReference r = reference;
                SciElement referencedElement = opSearchResults.getReferencedElement(r);
                // The referenced element is looked up on the split reference itself, but the type
                // test and the call lookup use the original reference.
                if (r is SplitReference) {
                    r = ((SplitReference) r).OriginalReference;
                }
                if (r is SciReferenceExpression) {
                    // Only references to changed methods that sit in a function call are
                    // rewritten. Each call is merged into fcallExpressionChanges so that nested
                    // calls end up inside their enclosing call's change.
                    if (cleanUp && operationsToChange.contains(referencedElement)) {
                        SciFunctionCallExpression fcc = SciUtil.getFunctionCallFromReference((SciReferenceExpression) r);
                        if (fcc != null) {
                            recordFunctionCallChange(fcallExpressionChanges, fcc, parInfos);
                        }
                    }
                }
            }
            // Each merged top-level call becomes one ExpressionChange covering the whole call.
            IEnumerator iter = getFCallAsExpressionChanges(fcallExpressionChanges).GetEnumerator();
            while (iter.MoveNext()) {
                ChangesList.add((Change)iter.Current);
            }

            IEnumerable<SciReference> refs = parSearchResults.getReferences();
            foreach (SciReference references0 in refs) {
                SciReference reference = references0;
                SciElement referencedElement = parSearchResults.getReferencedElement(reference);
                // Every reference to a renamed parameter is replaced with the new name.
                if (reference is SciReferenceExpression && renamedParameters.Contains(referencedElement)) {
                    ChangesList.add(
                        new ExpressionChange(
                            (SciReferenceExpression) reference, 
                            (string) renamedParameters[referencedElement]));
				}
			}
			ChangesList.addAffectedFiles();
		}
		/// <summary>
		/// Builds the full call text from the old argument texts, placed by OldOrder, and the
		/// default values. For example, f(a, b) with slots OldOrder 1, OldOrder 0 and a new slot
		/// with default 0 gives f(b, a, 0).
		/// </summary>
		private ExpressionChange createExpressionChange(SciFunctionCallExpression fcall, ChangeSignatureParameters.ParamInfoSet infoSet) {
			StringBuilder newText = new StringBuilder();
            newText.Append(fcall.Function.GetText());
            newText.Append('(');
            string[] texts = getParameterExpressionTexts(fcall);
            for (int i = 0; i < infoSet.size(); i++) {
                ChangeSignatureParameters.ParamInfo pi = infoSet[i];
                int oldOrder = pi.OldOrder;
                if (oldOrder >= 0) {
                    newText.Append(texts[oldOrder]);
                } else {
                    newText.Append(((ChangeSignatureParameters.NewParamInfo)pi).DefaultValue);
                }
				if (i + 1 < infoSet.size()) {
					newText.Append(", ");
				}
			}
			newText.Append(')');
			return new ExpressionChange(fcall, newText.ToString());
        }

		/// <summary>
		/// A pending rewrite of one call's argument list, with one ExprInfo per new slot. Rewrites
		/// of calls nested in its arguments are held by the ExprInfo whose expression contains
		/// them.
		/// </summary>
		public class FunctionCallChange {
			private ChangeSignatureWorker enclosingInstance;
			private SciFunctionCallExpression fcall;
			private ExprInfo[] exprInfos;

			/// <summary>
			/// Returns only the parenthesized argument list with ", " separators, for example (b,
			/// a, 0). The function part is left out.
			/// </summary>
			public virtual string NewText
			{
				get {
					StringBuilder newText = new StringBuilder();
					newText.Append('(');
					if (exprInfos.Length > 0) {
						newText.Append(exprInfos[0].NewText);
					}
					for (int i = 1; i < exprInfos.Length; i++) {
						ExprInfo info = exprInfos[i];
						newText.Append(", ");
						newText.Append(info.NewText);
					}
					newText.Append(')');
					return newText.ToString();
				}
			}

			public virtual SciTextPositions OldPositions
			{
				get {
					return fcall.Positions;
				}
			}

			public virtual SciFunctionCallExpression Expression
			{
				get {
					return fcall;
				}
			}

			/// <summary>
			/// The offset where the argument list starts, which is the end of the function part. It
			/// is used to order and nest changes.
			/// </summary>
			public virtual int NewStartPosition
			{
				get {
					return fcall.Function.Positions.EndOffset;
				}
			}

			public virtual SciFile AffectedFile
			{
				get {
					return fcall.ContainingFile;
				}
			}

			public ChangeSignatureWorker Enclosing_Instance
			{
				get {
					return enclosingInstance;
				}
			}

			public FunctionCallChange(ChangeSignatureWorker enclosingInstance, SciFunctionCallExpression fcall, ExprInfo[] exprInfos) {
				this.enclosingInstance = enclosingInstance;
				this.fcall = fcall;
				this.exprInfos = exprInfos;
			}

			/// <summary>
			/// Hands a nested call to the first argument expression whose range covers the call. A
			/// call inside a deleted argument has no ExprInfo, so it is dropped together with that
			/// argument.
			/// </summary>
			public virtual void adjust(FunctionCallChange fcc) {
				for (int i = 0; i < exprInfos.Length; i++) {
					ExprInfo info = exprInfos[i];
					if (info.Expression != null) {
						SciTextPositions pos = info.Expression.Positions;
						SciTextPositions callPositions = fcc.OldPositions;
						if (pos.StartOffset <= callPositions.StartOffset && pos.EndOffset >= callPositions.EndOffset) {
							info.adjust(fcc);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// One argument slot: either an existing expression, possibly with nested rewrites, or
		/// literal text such as a default value.
		/// </summary>
		public class ExprInfo {
			private ChangeSignatureWorker enclosingInstance;
			private SciExpression expr;
			private string newText;

			public virtual SciExpression Expression
			{
				get {
					return expr;
				}
			}
			/// <summary>
			/// Literal text takes precedence, then the rebuilt expression. An ExprInfo built with
			/// null text and no expression yields "".
			/// </summary>
			public virtual string NewText
			{
				get {
					if (newText != null) {
						return newText;
					}
					else if (expr != null) {
						// Offsets are made relative to the expression start. For text g(x) + h(y)
						// starting at 100, with changes at g (start 101, end 104) and h (start
						// 108, end 111), it copies "g", g's new list, " + h", h's new list, and
						// then the empty remainder. This needs adjustments sorted and
						// non-overlapping.
						int last = 0;
						int newPos = expr.Positions.StartOffset;
						string text = expr.GetText();
						StringBuilder newText = new StringBuilder();
						for (int i = 0; i < adjustments.Count; i++) {
							FunctionCallChange fcc = (FunctionCallChange) adjustments[i];
							newText.Append(text.Substring(last, fcc.NewStartPosition - newPos - last));
							newText.Append(fcc.NewText);
							last = fcc.OldPositions.EndOffset - newPos;
						}
						newText.Append(text.Substring(last, text.Length - last));
						// After splicing, the language helper may change the text to reflect the
						// parameter's modifier.
						ChangeSignatureLanguageHelperAccess.getHelper(expr).applyModifierToParameterExpression(expr, newText);
						return newText.ToString();
					}
					return "";
				}

			}

			public ChangeSignatureWorker Enclosing_Instance
			{
				get {
					return enclosingInstance;
				}
			}

			/// <summary>
			/// Nested call changes inside this argument, kept in position order by
			/// addFunctionCallChangeToList.
			/// </summary>
			private IList adjustments = new System.Collections.ArrayList();

			public ExprInfo(ChangeSignatureWorker enclosingInstance, SciExpression expr) {
				this.enclosingInstance = enclosingInstance;
				this.expr = expr;
			}

			public ExprInfo(ChangeSignatureWorker enclosingInstance, string newText) {
				this.enclosingInstance = enclosingInstance;
				this.newText = newText;
			}

			public virtual void adjust(FunctionCallChange fcc) {
				addFunctionCallChangeToList(adjustments, fcc);
			}
		}

		/// <summary>
		/// Keeps the list sorted by position with no entry nested inside another. A new change
		/// starting inside an existing one is passed to that entry. One ending before an entry's
		/// start is inserted before it. One enclosing entries absorbs every following entry that
		/// ends within it and takes the first absorbed entry's place. Otherwise it is appended.
		/// This lets calls arrive in any order.
		/// </summary>
		protected internal static void addFunctionCallChangeToList(IList list, FunctionCallChange fcc) {
			int insertIndex = list.Count;
			// Removal is deferred so indexes stay valid during the scan. All marked entries sit at
			// or after insertIndex, so inserting there stays correct after removal.
			bool[] removeValue = new bool[list.Count];
			for (int i = 0; i < list.Count; i++) {
				FunctionCallChange fcall = (FunctionCallChange) list[i];
				if (fcall.OldPositions.EndOffset > fcc.NewStartPosition) {
					if (fcall.NewStartPosition <= fcc.NewStartPosition) {
						fcall.adjust(fcc);
						return;
					}
					else if (fcc.OldPositions.EndOffset < fcall.NewStartPosition) {
						list.Insert(i, fcc);
						return;
					}
					else {
						insertIndex = i;
						for (; i < list.Count; i++) {
							fcall = (FunctionCallChange) list[i];
							if (fcall.OldPositions.EndOffset > fcc.OldPositions.EndOffset) {
								break;
							}
							else {
								fcc.adjust(fcall);
								removeValue[i] = true;
							}
						}
						break;
					}
				}
			}
			for (int i = list.Count - 1; i >= 0; i--) {
				if (removeValue[i]) {
					list.RemoveAt(i);
				}
			}
			list.Insert(insertIndex, fcc);
		}

		/// <summary>
		/// Argument expressions in source order, so an OldOrder value indexes directly into the
		/// array.
		/// </summary>
		private SciExpression[] getParameterExpressions(SciFunctionCallExpression fcall) {
            List<SciExpression> expressions = new List<SciExpression>();
            foreach (SciExpression exp in fcall.ParameterList.Expressions) {
                expressions.Add(exp);
            }
            return expressions.ToArray();
        }

		/// <summary>
		/// Slot i takes the argument at position OldOrder, and new slots take their default text.
		/// For f(x, y) with slots 1, -1 (default null) and 0, the later text is (y, null, x). The
		/// call must pass an argument for every OldOrder used.
		/// </summary>
		private void recordFunctionCallChange(IList list, SciFunctionCallExpression fcall, ChangeSignatureParameters.ParamInfoSet infoSet) {
            SciExpression[] exprs = getParameterExpressions(fcall);
			ExprInfo[] infos = new ExprInfo[infoSet.size()];
			for (int i = 0; i < infoSet.size(); i++) {
				ChangeSignatureParameters.ParamInfo pi = infoSet[i];
				int oldOrder = pi.OldOrder;
				if (oldOrder >= 0) {
					infos[i] = new ExprInfo(this, exprs[oldOrder]);
				}
				else {
					infos[i] = new ExprInfo(this, ((ChangeSignatureParameters.NewParamInfo) pi).DefaultValue);
				}
			}
			FunctionCallChange fcc = new FunctionCallChange(this, fcall, infos);
			addFunctionCallChangeToList(list, fcc);
		}

		/// <summary>
		/// Keeps the call's text from its start to the end of the function part and appends the new
		/// list. For example, obj.f(x, y) becomes obj.f plus (y, null, x).
		/// </summary>
		private IList getFCallAsExpressionChanges(IList list) {
			ArrayList newChanges = new System.Collections.ArrayList();
			System.Collections.IEnumerator it = list.GetEnumerator();
			while (it.MoveNext())
            {
                FunctionCallChange fcc = (FunctionCallChange)it.Current;
                SciFunctionCallExpression fcall = fcc.Expression;
				newChanges.Add(
					new ExpressionChange(
						fcall, 
						fcall.GetText().Substring(0, fcall.Function.Positions.EndOffset - fcall.Positions.StartOffset)
						+ fcc.NewText));
			}
			return newChanges;
		}

		/// <summary>
		/// Argument texts in source order, indexed by OldOrder in createExpressionChange.
		/// </summary>
		private string[] getParameterExpressionTexts(SciFunctionCallExpression fcall) {
            List<string> texts = new List<string>();
            foreach (SciExpression exp in fcall.ParameterList.Expressions) {
                texts.Add(exp.GetText());
			}
			return texts.ToArray();
		}

		/// <summary>
		/// Delegate uses go under a warning node that is inserted as the root's first child, ahead
		/// of the change nodes.
		/// </summary>
		protected override PreviewInfoNode createPreviewRoot() {
			MutablePreviewNode root = new MutablePreviewNode(Description, NodeKind.ROOT);
			PreviewTreeBuilder builder = new PreviewTreeBuilder(root);
			ChangesList.createPreviewNodes(builder);
			ICollection delegates = DelegatesUsed;
			if (delegates.Count > 0) {
				MutablePreviewNode delegateNode = new MutablePreviewNode(I18n.getInstance()
						.loadString("ChangeSignature.Delegates.BranchPreviewNode"),
						NodeKind.WARNING);
				PreviewTreeBuilder delegateBuilder = new PreviewTreeBuilder(delegateNode);
				foreach (SciObject usedDelegate in delegates) {
					delegateBuilder.addNode(usedDelegate);
				}
				root.addChild(delegateNode, 0);
			}
			return root;
		}

		/// <summary>
		/// Checks timestamps first so changes are not applied to files that have since changed.
		/// Imports are added after the changes and before the commit.
		/// </summary>
		protected override void _refactor() {
			checkTimestamps();
			ChangesList.perform();
			addImports();
			Changer.commit();
		}

		/// <summary>
		/// Starts from the operation's class imports. A new parameter's type is imported when the
		/// written name differs from the qualified name of the class it resolves to. Every other
		/// changed method's class is then given the collected imports.
		/// </summary>
		private void addImports() {
            ImportManager importmanager = new ImportManager();
            importmanager.collectImports(Operation.ContainingClass);
			ChangeSignatureParameters.ParamInfoSet parInfos = CSParameters.ParametersInfos;
			for (int i = 0; i < parInfos.size(); i++) {
				ChangeSignatureParameters.ParamInfo pi = parInfos[i];
				if (pi.OldOrder == -1) { // new param
					string type = stripArrayCharsFromType(pi.Type);
					SciClass cls = typeNameResolver.resolveName(type);
					if (cls != null && !type.Equals(cls.QualifiedName)) {
                        importmanager.addClassToImport(cls);
					}
				}
			}
			SciMethod op = Operation;
			foreach (SciMethod p in operationsToChange.elements()) {
				if (!op.Equals(p)) {
                    importmanager.addImports(p.ContainingClass);
				}
			}
		}

		/// <summary>
		/// Each parameter text comes from the language helper given type, name and modifier. Old
		/// parameters keep their own modifier, and new slots use the fixed property value set
		/// below.
		/// </summary>
		private Change createSignatureChange(SciMethod op) {
			ChangeSignatureParameters.ParamInfoSet infoSet = CSParameters.ParametersInfos;
			List<String> parameters = new List<string>();
			for (int i = 0; i < infoSet.size(); i++) {
				ChangeSignatureParameters.ParamInfo pi = infoSet[i];
				SciProperty mod = (SciProperty)48;
				ChangeSignatureLanguageHelper helper = ChangeSignatureLanguageHelperAccess.getHelper(Language);
				if (pi.OldOrder >= 0) {
					SciParameter oldPar = ((ChangeSignatureParameters.OldParamInfo) pi).Parameter;
					if (oldPar != null) {
						mod = helper.getModifierFromParameter(oldPar);
					}
				}
				parameters.Add(helper.createMethodParameter(pi.Type, pi.Name, mod));
			}
			return new SignatureChange(op, parameters.ToArray(), overridenToCheck.Contains(op));
		}

		/// <summary>
		/// Runs the full Problems evaluation again through checkParameters.
		/// </summary>
		protected override bool _canRefactor() {
			return checkParameters();
		}

		/// <summary>
		/// isArray is read before stripping. For T[] it is true and the lookup uses T. An
		/// unresolved name is passed through unchanged, and a resolved one as its qualified name.
		/// </summary>
		internal virtual string getDefaultConstantOfType(string type) {
			bool isArray = LanguageHelper.isArrayType(type);
			type = LanguageHelper.stripTypeModifiers(LanguageHelper.stripArrayChars(type));
			SciClass cls = typeNameResolver.resolveName(type);
			if (cls == null) {
				return LanguageHelper.getDefaultConstantOfType(type, Project, type, isArray);
			}
			else {
				return LanguageHelper.getDefaultConstantOfType(
						cls.QualifiedName, Project, type, isArray);
			}
		}

		// returns true if it is possible to refactor
		public override bool checkParameters() {
			// Refactoring is allowed when no problem reaches FATAL, so ERRORs and WARNINGs do not
			// block here.
			ProblemList problems = Problems;
			return problems.MaxSeverity.compareTo(Problem.Severity.FATAL) < 0;
		}

		/// <summary>
		/// Keeps only the text before the first LanguageHelper.ArrayLeftBracket, so all bracket
		/// pairs are dropped at once. A type without it is returned unchanged.
		/// </summary>
		private string stripArrayCharsFromType(string type) {
			int pos = type.IndexOf(LanguageHelper.ArrayLeftBracket);
			if (pos >= 0) {
				return type.Substring(0, (pos) - (0));
			}
			else {
				return type;
			}
		}

		private bool areValidParameterModifiers(string modifiers, ProblemList problems) {
			bool valid = LanguageHelper.areValidModifiers(modifiers);
			// For csharp, any modifier text containing params adds a FATAL, whatever valid says.
			if ("csharp".Equals(Language) && modifiers.IndexOf("params") >= 0) {
				problems.add(new Problem(Problem.Severity.FATAL, "ChangeSignature.CantProcessParams.brief", "ChangeSignature.CantProcessParams.full"));
			}
			return valid;
		}

        /// <summary>
        /// Reports only if cls already has a member with the new signature. If the class is not
        /// being refactored, the result is a WARNING. If it is, the result is FATAL when the class
        /// also has the current signature, because that member would become a duplicate, and ERROR
        /// otherwise.
        /// </summary>
        private void checkOverloads(SciClass cls, string signature, ProblemList problems,
                                    string keyBrief, string keyFull, bool willBeRefactored) {
            if (SciUtil.findMemberBySignature(cls, signature.ToString()) != null) {
                Problem.Severity severity;
                if (willBeRefactored) {
                    if (SciUtil.findMemberBySignature(cls, Operation.Signature) != null) {
                        severity = Problem.Severity.FATAL;
                    }
                    else {
                        severity = Problem.Severity.ERROR;
                    }
                } else {
                    severity = Problem.Severity.WARNING;
                }
                problems.add(
                    new Problem(
                        severity,
                        I18n.getInstance().loadString(keyBrief, cls.Name),
                        I18n.getInstance().loadString(keyFull, cls.QualifiedName)));
            }
        }

		/// <summary>
		/// Uses OvrChecker so that descendant classes are collected while the method search runs.
		/// </summary>
		private class MethodUsageSearcher : ReferenceSearcher {
			private ChangeSignatureWorker enclosingInstance;
			public ChangeSignatureWorker Enclosing_Instance
			{
				get {
					return enclosingInstance;
				}
			}

			internal MethodUsageSearcher(ChangeSignatureWorker enclosingInstance, ProgressIndicator progress)
				: base(progress) {
				this.enclosingInstance = enclosingInstance;
			}

			protected internal override OverridesChecker createOverridesChecker(SciElement[] _searchElements, ReferenceSearchResults _results, ProgressIndicator _progress) {
				return new OvrChecker(enclosingInstance, _searchElements, _results, _progress);
			}
		}

		/// <summary>
		/// Records every class where overrides are added into the worker's descendants set, which
		/// feeds the descendant overload checks. needCheck returning true forces override checking
		/// on every search.
		/// </summary>
		private class OvrChecker : OverridesChecker {
			private ChangeSignatureWorker enclosingInstance;
			public ChangeSignatureWorker Enclosing_Instance
			{
				get {
					return enclosingInstance;
				}
			}

			internal OvrChecker(ChangeSignatureWorker enclosingInstance, SciElement[] elements, ReferenceSearchResults results, ProgressIndicator progress)
				: base(elements, results, progress) {
				this.enclosingInstance = enclosingInstance;
			}

			protected internal override void addOverrides(SciClass descendant, IList overrides, Bunch bunch) {
				base.addOverrides(descendant, overrides, bunch);
				enclosingInstance.descendants.Add(descendant);
			}

			public override bool needCheck() {
				return true;
			}
		}
	}
}
