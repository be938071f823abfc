using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Delphi.resolver;
using Elrevia.SCI.Impl.Delphi.DCU;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi {
	/// <summary>
	/// Delphi resolution finds the text within an expression and the context, and figures out a language element
	/// </summary>
	internal class Resolver {
		/// <summary>
		/// This method returns the variable types or the Namespace that the passed text name expression resolvesto
		/// </summary>
		/// <param name="name">name expression is the expression the user typed for the
		/// "this" (or "inherited") variable that we want to know the resolution of.
		/// The expression is relative to the scope</param>
		/// <param name="containingClass">the class that contains the expression</param>
		/// <param name="referencePosition">The position (in the file of the class) of the reference</param>
		/// <returns>the resolving item of the represented in the name expression</returns>
		internal static SciElement ResolveInheritance(string name, SciScope containingClass, int referencePosition) {
			// Collect namespace (name) from where the scope begins
			return ResolveType(name, containingClass.ContainingScope, referencePosition);
		}

		/// <summary>
		/// This should resolve types inside the global namespace of this module, (class definitions, classparts, and uses directives), 
		/// then if no match is found, try just MSIL assemblies for the language level of this module (tsource uses)
		/// and then go into the DCU project to find the types which are not in the global namespace (maybe SciClass and TsourceType?).
		/// </summary>
		/// <param name="name">is the expression the user typed for the "this" (or "inherited") variable that we want to know the resolution of.
		/// Expression relative to the scope.</param>
		/// <param name="original_scope">of where the expression takes place</param>
		/// <returns>the element found</returns>
		internal static SciElement ResolveType(string name, SciScope original_scope, int referencePosition) {
			// A null name or scope gives null rather than an exception, so callers can pass
			// unresolved text straight through.
			if (name == null || original_scope == null)
				return null;

			// verify if it is a predefined type
			SciElement ret = ResolvePredefinedType(name, original_scope.Project);
			if (ret != null)
				return ret;
			
			// loop over collecting namespace
			SciScope scope = original_scope;

			// Everything below compares in lower case; the search helpers also compare
			// case-insensitively, so both sides agree.
			name = name.ToLower();

			if (name.IndexOf('.') == -1) { // only if we are looking for a simple name
				while (scope != null) {
					// A match declared after the reference in the same file is skipped and the
					// search moves outward, as with forward use in Pascal.
					if ((ret = SearchTypeInScope(name, scope)) != null && isValidPosition(ret, referencePosition, scope.ContainingFile)) {
						return ret;
					}
					// Uses clauses, the System namespace and the system unit are only consulted
					// when the walk reaches a file scope.
					if (scope is SciFile) {
						SciLanguageHelper helper = original_scope.Project.GetLanguageHelper();
						ArrayList directiveList = helper.GetDirectiveList(scope) as ArrayList;
						if (directiveList != null) {
							// Reversing makes the last unit in the uses clause win, matching
							// Pascal's rule that later units hide earlier ones; the list is
							// reversed in place, so a list shared with the helper is reversed for
							// it too.
							directiveList.Reverse();
							foreach (SciUsesDirective ud in directiveList) {
								// For each unit, referenced .NET assemblies are searched before
								// the unit's own source file.
								if ((ret = SearchTypeInReferencedMSILProjects(name, ud.Text, original_scope.Project)) == null) {
									SciFile f = ud.ReferencedFile;
									if (f != null)
										ret = SearchTypeInFile(name, f, true);
								}

								if (ret != null)
									return ret;
							}
						}
						if ((ret = SearchTypeInReferencedMSILProjects(name, "System", original_scope.Project)) != null)
							return ret;
						if ((ret = SearchTypeInSystemUnit(name, original_scope.Project)) != null)
							return ret;
					}
					scope = scope.ContainingScope;
				}
			}
			else {
				// If the name is composed by more names separated by '.',
				// its semantic is ambiguous because some cases ( e.g. unit1.uent.field )
				// need to look before for the second part of the elments involved
				// in order to find the scope part of the resolution ( the unit1 part in the example )

				/*	unit Unit1;
				 *	interface
				 *	uses Unit2;
				 *
				 *	type
				 *		TTypeInUnit1 = class
				 *			foo: Unit2.TTypeInUnit2;
				 *		end;
				 *	
				 *	implementation
				 *	end.
				 *
				 *	unit unit2;
				 *	interface
				 *	uses Unit1;
				 *
				 *	type
				 *		Unit2.TTypeInUnit2 = class
				 *		end;
				 *
				 *	implementation
				 *	end.
				 *
				 *
				 * in this example we must avoid to check if the name Unit2.TEenum "is a Unit2 unit type"
				 * and must consider it as "Unit1 unit type" ( Unit2 resolved by unit section uses clause )
				 */

				int dotoffset = name.IndexOf('.');
				// For "unit1.tfoo.tbar" this gives "unit1" and "tfoo.tbar"; only the first dot
				// splits here.
				string namespace_scope = name.Substring(0, dotoffset);
				string elements_in_scope = name.Substring(dotoffset + 1);

				// we need SciDelphiHelper for managing correctly unit names;
				// because of UnitQualifiedNames
				SciDelphiHelper dsh = original_scope.Project.GetLanguageHelper() as SciDelphiHelper;
				while (scope != null) {
					/*	unit Unit1;
					 *	interface
					 *	uses Classes;
					 *
					 *	type
					 *		TR = class
					 *			Button1: TButton;
					 *		end;
					 *	
					 *	implementation
					 *	end.
					 *
					 *	unit Classes;
					 *	interface
					 *
					 *	type
					 *		TButton = class
					 *		end;
					 *
					 *	implementation
					 *	end.
					 *
					 *
					 * in this example we must avoid to resolve the unit-local declaration
					 * of Classes, when coming from TR context.
					 */

					if ((ret = SearchTypeInScope(namespace_scope, scope)) != null && isValidPosition(ret, referencePosition, scope.ContainingFile)) {
						// Once the first part names a visible type, the rest is resolved inside it
						// and its result is returned even if null, so later fallbacks are not
						// tried.
						return SearchTarget(ret as SciScope, elements_in_scope, referencePosition);
					}
					if (scope is SciNamespaceDeclaration) {
						SciNamespaceDeclaration namespace_decl = (SciNamespaceDeclaration)scope;

						string postfix = (dsh != null) ? dsh.GetNamespaceDeclPostfix(namespace_decl) : string.Empty;

						// A name qualified by the enclosing namespace declaration, with its
						// postfix, is resolved inside that declaration; if that fails the outward
						// walk stops.
						if (name.StartsWith(namespace_decl.Name.ToLower() + postfix.ToLower() + '.')) {
							int offset = namespace_decl.Name.Length + postfix.Length;
							// The extra one skips the dot after the prefix, e.g. prefix "unit1" of
							// length 5 leaves the text from index 6.
							if ((ret = SearchTarget(namespace_decl, name.Substring(offset + 1), referencePosition)) !=
							    null)
								return ret;
							break;
						}
					}
					scope = scope.ContainingScope;
				}
				if (dsh == null)
					return null;

				// This list comes from the original file, not from the scope the walk ended at.
				ArrayList directiveList = dsh.GetDirectiveList(original_scope.ContainingFile) as ArrayList;
				if (directiveList != null) {
					directiveList.Reverse();
					// look into uses clause using qualified unit name
					dotoffset = name.LastIndexOf('.');
					namespace_scope = name.Substring(0, dotoffset);

					do {
						foreach (SciUsesDirective ud in directiveList) {
							if (string.Compare(ud.UnitName, namespace_scope, true) == 0) {
								elements_in_scope = name.Substring(dotoffset + 1);
								if ((ret = SearchTypeInReferencedMSILProjects(elements_in_scope, namespace_scope, original_scope.Project)) == null) {
									scope = ud.ReferencedFile;
									if (scope != null) {
										// Passing -1 disables the position check, since the target
										// lives in another file.
										ret = SearchTarget(scope, elements_in_scope, -1);
									}
								}

								if (ret != null)
									return ret;
							}
						}
						// The search starts just before the previous dot; with dotoffset 1 the
						// count is 0 and the result is -1, which ends the loop.
						dotoffset = name.LastIndexOf('.', dotoffset - 1, dotoffset - 1);
						if (dotoffset >= 0)
							namespace_scope = name.Substring(0, dotoffset);
					}
					while (dotoffset >= 0);
				}

				// "system." is matched case-insensitively only because name was lowered above; the
				// .NET System namespace is tried before the system unit.
				if (name.StartsWith("system.")) {
					elements_in_scope = name.Substring("system.".Length);
					if ((ret = SearchTypeInReferencedMSILProjects(elements_in_scope, "System", original_scope.Project)) != null)
						return ret;
					if ((ret = SearchTypeInSystemUnit(elements_in_scope, original_scope.Project)) != null)
						return ret;
				}
				else if (name.StartsWith(DCU.DcuProject.SYSTEM_NAME + ".")) {
					elements_in_scope = name.Substring(DCU.DcuProject.SYSTEM_NAME.Length + 1);
					if ((ret = SearchTypeInSystemUnit(elements_in_scope, original_scope.Project)) != null)
						return ret;
				}

				if (directiveList != null) {
					foreach (SciUsesDirective ud in directiveList) {
						// look into msil projects
						if ((ret = SearchTypeInReferencedMSILProjects(name, ud.Text, original_scope.Project)) == null) {
							// look for the class inside the modules referenced in this module
							SciFile f = ud.ReferencedFile;
							if (f != null)
								ret = SearchTarget(f, name, -1);
						}

						if (ret != null)
							return ret;
					}
				}


				// Now let's check "system" unit + "System" MSIL namespace
				if ((ret = SearchTypeInReferencedMSILProjects(name, "System", original_scope.Project)) != null)
					return ret;
				if ((ret = SearchTypeInSystemUnit(name, original_scope.Project)) != null)
					return ret;
			}

			return null;
		}

		// Search item in a scope (type/method/var) ...
		private static SciElement SearchTarget(SciScope scope, string I, int referencePosition) {
			SciElement ret = null;

			// A null path yields null; an empty string splits into one empty part.
			if (I == null)
				return null;

			string[] items = I.Split(spl);

			// Each dotted part is looked up inside the element found for the previous part; a part
			// that is not a scope ends the walk with null at the next step.
			foreach (string s in items) {
				if (scope == null)
					return null;

				/*	unit Unit1;
				 *	interface
				 *	uses Classes;
				 *
				 *	type
				 *		TR = class( Classes.TStrings )
				 *		end;
				 *	
				 *	implementation
				 *	end.
				 *
				 *	unit Classes;
				 *	interface
				 *
				 *	type
				 *		TStrings = class
				 *		end;
				 *
				 *	implementation
				 *	end.
				 *
				 *
				 * in this example we must avoid to resolve Classes by first part of uses clause
				 * when unit qualifier is a unit name ( and no a namespace )
				 */
				if (scope is SciFile)
					ret = SearchTypeInFile(s, (SciFile)scope, true);
				else
					ret = SearchTypeInScope(s, scope);

				/*	unit Unit1;
				 *	interface
				 *	uses Classes;
				 *
				 *	type
				 *		TR = class
				 *			Strings: Classes.TStrings;
				 *		end;
				 *	
				 *	implementation
				 *	end.
				 *
				 *	unit Classes;
				 *	interface
				 *
				 *	type
				 *		TStrings = class
				 *		end;
				 *
				 *	implementation
				 *	end.
				 *
				 *
				 *
				 * in the example we want that Strings.Count resolve to Classes.Strings not Test.Strings
				 */

				if (ret != null && !isValidPosition(ret, referencePosition, scope.ContainingFile))
					return null;

				scope = ret as SciScope;
			}

			return ret;
		}

		// Search name in declared elements using brute force search
		private static SciElement SearchTypeInFile(string name, SciFile file, bool interface_only) {
			System.Collections.IEnumerable elems = file.DeclaredElements;
			foreach (SciObject obj in elems) {
				if (obj is SciNamespaceDeclaration) {
					SciNamespaceDeclaration nd = obj as SciNamespaceDeclaration;
					foreach (SciObject node in nd.Objects) {
						if (node is SciClass || node is SciTypeDef) {
							// The interface check casts the helper without testing it, so this
							// requires the project's language helper to be a SciDelphiHelper.
							if (!interface_only || ((SciDelphiHelper)file.Project.GetLanguageHelper()).IsFromInterface((SciElement)node)) {
								if (string.Compare(((SciElement)node).Name, name, true) == 0)
									return (SciElement)node;
							}
						}
						// A class part matches by the name of the class it belongs to, and that
						// class is returned instead of the part.
						if (node is SciClassPart) {
							SciClassPart part = (SciClassPart)node;
							if (string.Compare(part.CorrespondingClass.Name, name, true) == 0)
								return part.CorrespondingClass;
						}
					}
				}
			}

			return null;
		}

		// Search name in a scope (Type)
		private static SciElement SearchTypeInScope(string name, SciScope scope) {
			foreach (SciObject obj in scope.Objects) {
				if (obj is SciClass || obj is SciTypeDef) {
					if (string.Compare(((SciElement)obj).Name, name, true) == 0)
						return (SciElement)obj;
				}
				if (obj is SciClassPart) {
					SciClassPart part = (SciClassPart)obj;
					if (string.Compare(part.CorrespondingClass.Name, name, true) == 0)
						return part.CorrespondingClass;
				}
			}
			return null;
		}

		// Search Type in referenced MSIL Projects, Name is a (possibly qualified) type name.
		// If namespace is present qualifies the type name.
		private static SciClass SearchTypeInReferencedMSILProjects(string name, string ns, SciProject curr) {
			if (ns != null)
				name = ns + "." + name;

			string[] parts = name.Split(spl);
			int nsCount = ns == null ? 0 : ns.Split(spl).Length;
			// Projects are searched in dependency order and the first match wins.
			foreach (SciProject p in SciModelAccess.Model.GetDependencies(curr)) {
				// only look into msil assemblies
				if (!p.Language.Equals("msil"))
					continue;
				// The root namespace is looked up under the empty name, and each part then steps
				// one container deeper.
				SciElement root = p.FindNamespace(string.Empty);
				for (int offset = 0; offset < parts.Length; offset++) {
					if (root == null || !(root is SciContainer))
						break;
					string part = parts[offset];
					SciContainer container = (SciContainer)root;
					root = null;
					foreach (SciObject obj in container.Objects) {
						SciElement elem = obj as SciElement;
						if (elem != null && string.Compare(elem.Name, part, true) == 0) {
							root = elem;
							break;
						}
					}
					// If we are not at the namespace part it cannot be any other type than namespace or class(SciClass)
					if (offset >= nsCount && root != null && !(root is SciClass))
						break;
					// We are at the last part of the type and we found the pertaining class
					if (offset == parts.Length - 1 && root != null && root is SciClass) {
						return (SciClass)root;
					}
				}
			}

			//nothing found
			return null;
		}

		private static SciElement SearchTypeInSystemUnit(string name, SciProject proj) {
			DelphiProject dp = proj as DelphiProject;
			if (dp == null)
				return null;
			DcuProject p = dp.DCU_PROJECT;
			// Delphi for .NET projects use the long system unit name, others the short one; a
			// project that is not a DelphiProject gets null.
			return p.Find((dp.IsDelphiDotNet ? DcuProject.SYSTEM_NAME : DcuProject.SHORT_SYSTEM_NAME ) + "." + name);
		}

		/// <summary>
		/// Internal checks if type is one of the predefined run time types. Types such as Integer,Byte
		/// </summary>
		/// <param name="type">String representing the predefined type.</param>
		/// <returns>DCUSource element for that type or NULL if it is not found.</returns>
		private static SciElement ResolvePredefinedType(string type, SciProject project) {
			// Gets references TYPE name if an alias else null
			string q = DelphiLanguage.getAliasedTypeQualifiedName(type);
			if (q != null) {
				try {
					// Aliases with the Delphi prefix live in the system unit; all others are
					// looked up as known classes by their qualified name.
					if (q.StartsWith(DelphiLanguage.TYPE_DELPHI_PREFIX)) {
						return SearchTypeInSystemUnit(q.Substring(DelphiLanguage.TYPE_DELPHI_PREFIX.Length), project); // null if type doesn't exist in System.
					}
					else {
						return project.FindKnownClass(q);
					}
				}
				catch {
					return null;
				}
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Search the element from valid source or file position
		/// </summary>
		/// <param name="found">The found element</param>
		/// <param name="referencePosition">The source position</param>
		/// <param name="f">The file containing the element and the element reference</param>
		/// <returns>wheter the element is declarated before or after the reference position</returns>
		private static bool isValidPosition(SciElement found, int referencePosition, SciFile f) {
			// A zero or negative position means "don't check", which callers use for cross-file
			// lookups.
			if (referencePosition <= 0)
				return true;

			if (found is SourceClass) { 
				// A class may have several parts; only the part in the reference's file decides,
				// and a class with no part there is always visible.
				foreach (DelphiClassPart part in ((SourceClass)found).Parts) {
					if (part.file == f)
						return part.DeclarationPosition <= referencePosition;
				}
				return true;
			}
			System.Diagnostics.Debug.Assert((object)found.Positions != null);
			System.Diagnostics.Debug.Assert(referencePosition > 0);
			int pos = found.Positions.StartOffset;
			return pos <= referencePosition;
		}

		private static char[] spl = new char[] { '.' };
	}
}
