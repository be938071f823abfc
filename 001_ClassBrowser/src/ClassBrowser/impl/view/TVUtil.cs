using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Elrevia.SCI;
using System.Text.RegularExpressions;

namespace ClassBrowser.impl.view {
	/// <summary>
	/// Static helpers only; the private constructor blocks instances and the abstract modifier
	/// blocks subclassing from outside.
	/// </summary>
	internal abstract class TVUtil {
		private TVUtil(){}

		#region Tree node utilities
		/// <summary>
		/// Adds a single placeholder child so the tree shows an expand box before the real children
		/// are loaded; nodes that already have children are left alone.
		/// </summary>
		public static void makeExpandable(SciTreeNode tn) {
           if (tn.canExpand() && tn.Nodes.Count == 0) {
              tn.Nodes.Add(new SciTreeNode_Wait());
           }
        }

       /// <summary>
       /// Same placeholder rule for parser tree nodes, using their own wait node type.
       /// </summary>
       public static void makeExpandable(Elrevia.Together.ClassBrowser.Impl.razorsharp.ParserTreeNode tn)
       {
           if (tn.canExpand() && tn.Nodes.Count == 0)
           {
               tn.Nodes.Add(new Elrevia.Together.ClassBrowser.Impl.razorsharp.ParserTreeNode_Wait());
           }
       }

       /// <summary>
       /// True when the namespace has no objects at all; only the first element is looked at, so
       /// the check stays cheap on large namespaces.
       /// </summary>
       public static bool isVeryEmpty(SciNamespace ns) {
           IEnumerator membersEnumerator = ns.Objects.GetEnumerator();
           return ! membersEnumerator.MoveNext();
        }

        /// <summary>
        /// A node counts as unexpanded only while its sole child is a placeholder; once real
        /// children replace it, or a second child is added, this is false.
        /// </summary>
        public static bool isUnexpanded(TreeNode tn) {
            return tn.Nodes.Count == 1 && isWaitNode(tn.Nodes[0]);
        }

        /// <summary>
        /// Recognises both placeholder kinds, so the checks above work for either tree.
        /// </summary>
        public static bool isWaitNode(TreeNode tn) {
			return tn is SciTreeNode_Wait || tn is Elrevia.Together.ClassBrowser.Impl.razorsharp.ParserTreeNode_Wait;
		}

        /// <summary>
        /// Copies any enumerable of SciElement into an array; an item of another type throws
        /// InvalidCastException during the copy.
        /// </summary>
        public static SciElement[] sciDelta2array(IEnumerable fromDelta) {
            List<SciElement> ls = new List<SciElement>();
            foreach (SciElement se in fromDelta) {
                ls.Add(se);
            }
            return ls.ToArray();
        }
        #endregion

		#region Display string mangling for lists

		/**
		 * <p>Generates the template parameters portion of the display text
		 * for the supplied element</p>
		 * <p>Returns a non-null string, which is enclosed in angle brackets
		 * when the supplied element has template parameters.
		 */
		public static string getTemplateParameters(SciElement e) {
			// Stays empty for an element that is neither an instantiation nor a generic, so
			// callers can always append the result.
			string templateParameters = string.Empty;
			if (e is SciTemplateInstantiation) {
				StringBuilder sb = new StringBuilder();
				SciTemplateInstantiation inst = (SciTemplateInstantiation) e;

				int counter = 0;
				foreach (SciTemplateSpecializedParameter param in inst.SpecializedParameters) {
					// The first parameter opens the bracket and later ones are prefixed with a
					// comma, so two parameters give "<A,B>".
					sb.Append(counter == 0 ? '<' : ',');
					sb.Append(stripLongType(((SciType)param.Value).GetCanonicalText()));
					++counter;
				}
				// An instantiation with no parameters yields an empty string rather than "<>".
				if (counter > 0) {sb.Append('>');}
				templateParameters = sb.ToString();
			} else if (isGeneric(e)) {
				templateParameters = ((SciTemplate)e).TemplateParameterList.Text;
				// A whitespace-only parameter list is returned as it is, without brackets.
				if (templateParameters.Trim() != string.Empty) {
					templateParameters = string.Format("<{0}>", templateParameters);
				}
			}
			return templateParameters;
		}

		/**
		 * returns true if the supplied element is a sci generic
		 * @param element A non-null SciElement
		 */
		public static bool isGeneric(SciElement element) {
			// A template with an empty parameter list is not treated as generic.
			return element is SciTemplate &&
				((SciTemplate)element).TemplateParameterList.Parameters.GetEnumerator().MoveNext();
		}

		// convenience method - strips the 'System.xyz' from the type name.
		private static string stripLongType(string longtype) {
			// Keeps only the text after the last dot, so "System.Collections.ArrayList" becomes
			// "ArrayList"; null, blank or undotted names pass through unchanged.
			if (longtype != null && longtype.Trim() != string.Empty && longtype.IndexOf('.') != -1) {
				return longtype.Substring(1 + longtype.LastIndexOf('.'));
			} else {
				return longtype;
			}
		}

		/**
		 * <p>Gets the supplied member name with any anything after
		 * a '<' stripped off.</p>
		 * <p>For C++ generics, the C++ member list use this to strip away the
		 * 'generic-ness' from the member name.</p>
		 */
		public static string cppStripTemplateBraces(string name) {
			// For example, "List<T>" becomes "List"; null passes through unchanged.
			if (name != null && name.IndexOf('<') != -1) {
				return name.Substring(0, name.IndexOf('<'));
			} else {
				return name;
			}
		}

		/**
		 * <p>Returns the supplied element's inheritances in a format suitable for
		 * displaying them in the member list.</p>
		 *
		 * <p>If the supplied element is not a class, the empty string is
		 * returned.</p>
		 *
		 * <p>If anything but non-null string is returned, it is enclosed
		 * in round brackets ('(' and ')').</p>
		 *
		 */
		public static string getImmediateInheritances(SciElement e) {
			string inheritancesText = string.Empty;
			if (e is SciClass) {
				int counter = 0;
				StringBuilder sb = new StringBuilder();
				foreach (SciInheritance inh in ((SciClass)e).Inheritances) {
					// The first base opens the bracket and later ones are prefixed with a comma,
					// giving for example "(Base,IFoo)".
					sb.Append(counter++ == 0 ? '(' : ',');
					SciElement se = inh.ReferencedElement;
					// An inheritance whose referenced element is unresolved falls back to its raw
					// source text.
					if (null == se) {
						sb.Append(inh.GetText());
					} else {
						sb.AppendFormat("{0}{1}", se.Name, getTemplateParameters(se));
					}
				}
				// A class with no bases gives an empty string rather than "()".
				if (counter != 0) {
					sb.Append(')');
				}
				inheritancesText = sb.ToString();
			}
			return inheritancesText;
		}
		#endregion Display string mangling for lists

		#region Member list

		/**
		 * Converts the members of the supplied container to
		 * a list of SciMemberListItems - the BCB member list must be
		 * sorted with fields at the top of the list, and the members are
		 * not guaranteed to be in any sort order.
		 * @param container non-null SciClass (or raisonable subclass).
		 */
		public static List<SciMemberListItem> sciMembers2list(SciContainer container) {
			List<SciMemberListItem> lst = new List<SciMemberListItem>();
			//Recursing to any number of template instantiations to find a non-template class.
			while (container is SciTemplateInstantiation) {
				container = (SciContainer)((SciTemplateInstantiation)container).InstantiatedTemplate;
			}
			// Anything that does not resolve to a class gives an empty list.
			if (!(container is SciClass)) {
				return lst;
			}

			List<SciMemberListItem> fieldList = new List<SciMemberListItem>();
			List<SciMemberListItem> opList = new List<SciMemberListItem>();

			// convert the member collection to the list of SciMemberListItems
			IEnumerator enumerator = ((SciClass)container).Members.GetEnumerator();
			// Members that are accessors of a property are collected first so they can be left out
			// of the list below.
			List<SciMember> propertyAccessors = collectPropertyAccessors(container);
			while (enumerator.MoveNext()) {
				SciObject obj = (SciObject)enumerator.Current;
				if (isDisplayableInMemberList(obj as SciElement) &&
					!propertyAccessors.Contains(obj as SciMember)) {
					if (obj is SciField) {
						fieldList.Add(new SciMemberListItem((SciElement)obj));
					} else {
						opList.Add(new SciMemberListItem((SciElement)obj));
					}
				}
			}
			// Fields go before operations; the members are not sorted otherwise, and each group
			// keeps its enumeration order.
			lst.AddRange(fieldList);
			lst.AddRange(opList);
			return lst;
		}

		/** Since it doesn't really matter what form the enumerables are in,
		 * as long as they are enumerable over the same type of objects.*/
		public static IEnumerable mergeEnumerables(params IEnumerable[] enumerables) {

			return new MetaEnumerable(enumerables);
		}

		/// <summary>
		/// Enumerates each given enumerable in turn, as one sequence.
		/// </summary>
		private class MetaEnumerable : IEnumerable {
			IEnumerable[] enumerables;
			public MetaEnumerable(params IEnumerable[] es) {
				this.enumerables = es;
			}

			public IEnumerator GetEnumerator() {
				return new MetaEnumerator(enumerables);
			}

			private class MetaEnumerator : IEnumerator {
				IEnumerator[] er;
				int currentEr;
				/// <summary>
				/// Every source enumerator is created at once; a null source throws here, and an
				/// empty params array leaves no enumerator, so Current or MoveNext would then fail.
				/// </summary>
				public MetaEnumerator(params IEnumerable[] es) {
					this.er = new IEnumerator[es.Length];
					for (int i = 0; i < es.Length; ++i) {
						this.er[i] = es[i].GetEnumerator();
					}
					this.currentEr = 0;
				}
				#region IEnumerator Members

				public object Current {
					get {
						return this.er[this.currentEr].Current;
					}
				}

				public bool MoveNext() {
					bool result = er[currentEr].MoveNext();
					// Empty sources are skipped, and the index stays on the last source once all
					// are used up.
					while (!result && currentEr + 1 < er.Length) {
						result = er[++currentEr].MoveNext();
					}
					return result;
				}

				/// <summary>
				/// Resets every source, so it depends on each source enumerator supporting Reset.
				/// </summary>
				public void Reset() {
					foreach (IEnumerator eer in er) {
						eer.Reset();
					}
					this.currentEr = 0;
				}

				#endregion
			}
		}

		// There is additional logic here then the orignal cb(this logic do not exist in original cb).
		// This logic prevents the appearance of void item at members list for non-empty C# projects under BCB.
		public static bool isDisplayableInMemberList(SciElement element) {
            // Members of unknown kind are left out so they do not show up as blank items in the
            // member list.
            bool res = element != null && element is SciMember &&
  					!(((SciMember)element).Kind == SciElementKind.SKT_UNKNOWN);
			return  res;
		}
		#endregion Member list

		#region External support

		/// <summary>
		/// Matches by reference and searches depth first, skipping the children of unexpanded
		/// nodes, so elements that are not loaded yet are never found. Every root must be a
		/// SciTreeNode or the cast throws.
		/// </summary>
		public static List<SciTreeNode> findTreeNodes(SciElement sciElement, TreeNodeCollection roots) {
			List<SciTreeNode> result = new List<SciTreeNode>();
			foreach (SciTreeNode node in roots) {
				if (node.SciElement == sciElement) {
					result.Add(node);
				}
				// A placeholder child is never searched.
				if (!isUnexpanded(node)) {
					result.AddRange(findTreeNodes(sciElement, node.Nodes));
				}
			}
			return result;
		}
		#endregion

		private static List<SciMember> collectPropertyAccessors(SciContainer container) {
			List<SciMember> propAccessors = new List<SciMember>();
			IEnumerator classMembersEnumerator = container.Objects.GetEnumerator();
			while (classMembersEnumerator.MoveNext()) {
				SciObject obj = (SciObject)classMembersEnumerator.Current;
				if (obj is SciCompoundMember) {
					SciCompoundMember prop = (SciCompoundMember)obj;
					foreach (SciAccessor accessor in prop.Accessors) {
						// Only Delphi accessor members are collected; accessors in other languages
						// are not filtered.
						switch (obj.Language) {
							case "delphi":
								SciDelphiHelper langHelper = (SciDelphiHelper)obj.Project.GetLanguageHelper();
								SciMember mem = langHelper.GetAccessorMember(accessor);
   								propAccessors.Add(mem);
								break;
						}// else ignore
					}
				}
			}
			return propAccessors;
		}

        #region Members manipulating
		/// <summary>
		/// An identifier must begin with a letter or underscore and continue with letters, digits
		/// or underscores; "_a1" passes and "1a" fails. A null name throws.
		/// </summary>
		internal static bool isValidIdentifier(string name) {
			char[] ns = name.ToCharArray();
			// Checking for the empty string first keeps ns[0] from being read out of range.
			if (name != string.Empty && (char.IsLetter(ns[0]) || '_' == ns[0])) {
				foreach (char c in name.ToCharArray()) {
					if (! char.IsLetterOrDigit(c) && '_' != c) {
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Dotted names where no segment starts with a digit, such as "System.Text"; surrounding
		/// whitespace is ignored.
		/// </summary>
		internal static bool isValidTypeIdentifier(string name) {
			return Regex.IsMatch(name.Trim(),
				@"^[\w](?<![0-9])[\w]*(\." +
				@"[\w](?<![0-9])[\w]*)*$");
		}

        internal static bool isTypedef(SciElement e) {
            // Wrappers are judged by their declared kind, not by their runtime type.
            if (e is SciElementWrapper) {
                return ((SciElementWrapper)e).WrapperKind == SciElementWrapper.Kind.TYPEDEF;
            } else {
                return e is SciTypeDef;
            }
        }

        internal static bool isNamespace(SciElement e) {
            if (e is SciElementWrapper) {
                return ((SciElementWrapper)e).WrapperKind == SciElementWrapper.Kind.NAMESPACE;
            } else {
                return e is SciNamespace;
            }
        }

        internal static bool isClass(SciElement e) {
            if (e is SciElementWrapper) {
                return ((SciElementWrapper)e).WrapperKind == SciElementWrapper.Kind.CLASS;
            } else {
                return e is SciClass;
            }
        }

        internal static bool isMember(SciElement e) {
            if (e is SciElementWrapper) {
                return ((SciElementWrapper)e).WrapperKind == SciElementWrapper.Kind.MEMBER;
            } else {
                return e is SciMember;
            }
        }

        internal static bool isFunction(SciElement e) {
            if (e is SciElementWrapper) {
                // A wrapper counts as a function when the member it wraps is a SciFunction.
                return ((SciElementWrapper)e).AsSciMember is SciFunction;
            } else {
                return e is SciFunction;
            }
        }
		#endregion
	}
}
