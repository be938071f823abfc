/*
 * Static helpers over the source code model. They test types and keywords per language, reduce
 * expressions to names, check inheritance through typedefs, and walk template instantiations back
 * to their templates while collecting parameter bindings. They also pick a property's getter or
 * setter from an access site. Language checks consult the model's language helper when one exists
 * and otherwise use fixed keyword tables keyed by language identifiers. No state is held, but
 * several methods read SciModelAccess.Model directly and so need a loaded model.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI;

namespace Elrevia.Together.Sdr.Utils {
    internal static class SciUtil {
        /// <summary>
        /// Asks the helper for the type's language whether the type's source text names a
        /// primitive; a language without a helper gives false.
        /// </summary>
        internal static bool IsPrimitiveType(this SciType type) {
            SciLanguageHelper sciLanguageHelper = SciModelAccess.Model.GetLanguageHelper(type.Language);
            return (sciLanguageHelper != null) ? sciLanguageHelper.IsPrimitiveType(type.GetText()) : false;
        }

        internal static bool IsPrimitiveClassType(SciClass classType) {
            SciLanguageHelper sciLanguageHelper = SciModelAccess.Model.GetLanguageHelper(classType.Language);
            return (sciLanguageHelper != null) ? sciLanguageHelper.IsPrimitiveType(classType.Name) : false;
        }

        /// <summary>
        /// Returns the class a variable is declared with, or null when the element is not a
        /// variable or its type resolves to something other than a class.
        /// </summary>
        internal static SciClass ExtractVariableClass(this SciElement sciElement) {
            if (!(sciElement is SciVariable))
                return null;
            SciVariable sciVariable = (SciVariable)sciElement;
            SciType sciType = sciVariable.Type;
            return sciType.ReferencedElement as SciClass;
        }

        /// <summary>
        /// A member counts as static when it is marked static or when its containing class has the
        /// global storage kind; null gives false.
        /// </summary>
        internal static bool IsStaticMember(SciMember member) {
            return (member != null 
                && (member.SciProperties[SciProperty.STATIC] 
                || (member.ContainingClass != null && member.ContainingClass.Kind == SciElementKind.STORAGE_GLOBAL)));
        }

        /// <summary>
        /// Casts are unwrapped and reference, capsuled and initialization expressions recurse into
        /// their first operand, while every other kind returns its own text. Example: a cast
        /// (Foo)bar recurses into bar.
        /// </summary>
        internal static String getNameFromExpression(SciExpression exp) {
            String txt = exp.GetText();
            switch (exp.Kind) {
                case SciExpressionKind.TYPE_CAST:
                    SciExpression tcexp = ((SciTypeCastExpression)exp).CastWhat;
                    return SciUtil.getNameFromExpression(tcexp);
                case SciExpressionKind.REFERENCE:
                case SciExpressionKind.CAPSULED:
                case SciExpressionKind.INITIALIZATION:
                    IEnumerator enu = exp.Operands.GetEnumerator();
                    if (enu.MoveNext()) {
                        SciExpression opand = (SciExpression)enu.Current;
                        return SciUtil.getNameFromExpression(opand);
                    }
                    return txt;
                case SciExpressionKind.METHOD_CALL:
                case SciExpressionKind.CREATION:
                case SciExpressionKind.NEW:
                    return txt;
                default:
                    return txt;
            }
        }

        /// <summary>
        /// For a method call the name comes from its first operand; any other kind, or a call with
        /// no operands, falls back to the whole expression.
        /// </summary>
        internal static String getContextNameFromExpression(SciExpression exp) {
            switch (exp.Kind) {
                case SciExpressionKind.METHOD_CALL :
                    IEnumerator enu = exp.Operands.GetEnumerator();
                    if (enu.MoveNext()) {
                        return getNameFromExpression((SciExpression)enu.Current);
                    }
                    break;
            }
            return getNameFromExpression(exp);
        }

        /// <summary>
        /// Checks the extends list first, then the implements list, collecting each resolved parent
        /// class, and recurses into the collected parents depth-first only when
        /// checkDeepInheritance is set. A class counts as its own inheritor only if it lists
        /// itself. Null on either side gives false.
        /// </summary>
        internal static bool isInheritor(SciClass aClass, SciClass baseClass, bool checkDeepInheritance) {
			if ((aClass == null) || (baseClass == null))
				return false;

			System.Collections.IEnumerable enuInherited = aClass.ExtendsList.Inheritences;
			ArrayList next = new ArrayList();

			if (processEnum(enuInherited, baseClass, next))
				return true;

			SciInheritanceList sciInhList = aClass.ImplementsList;
			if (sciInhList != null) {
				System.Collections.IEnumerable enuImplemented = aClass.ImplementsList.Inheritences;
				if (processEnum(enuImplemented, baseClass, next))
					return true;
			}

			if (checkDeepInheritance) {
				foreach (SciClass sc in next)
					if (isInheritor(sc, baseClass, checkDeepInheritance)) {
						return true;
					}
			}
			return false;
		}

		/// <summary>
		/// Returns true at the first reference that resolves to baseClass; otherwise it appends
		/// each resolved class to ar for the deeper search. References that resolve to no class are
		/// skipped.
		/// </summary>
		private static bool processEnum(System.Collections.IEnumerable en, SciClass baseClass, ArrayList ar) {
			foreach (SciReference rf in en) {
				SciClass referencedClass = getClass(rf.ReferencedElement);
				if (referencedClass != null) {
					if (baseClass.Equals(referencedClass))
						return true;
					else
						ar.Add(referencedClass);
				}				
			}
			return false;
		}

        /// <summary>
        /// Follows typedef chains down to the underlying class; a typedef without an original type,
        /// or any other element, yields null.
        /// </summary>
        private static SciClass getClass(SciElement sciElement) {
            if (sciElement is SciClass)
                return (SciClass)sciElement;
            if (sciElement is SciTypeDef) {
                SciType ty = ((SciTypeDef)sciElement).OriginalType;
                if (ty != null)
                    return getClass(ty.ReferencedElement);
            }
            return null;
        }

        /// <summary>
        /// A null or empty name counts as void. After the helper check, System.Void is void for
        /// msil and csharp, and plain void is void for every language but msil. Example: ("void",
        /// "msil") is false unless the helper says otherwise, while ("void", "cpp") is true.
        /// </summary>
        internal static bool IsVoidType(String typeName, String lang) {
            if (typeName == null || "".Equals(typeName))
                return true;

            SciModel sciModel = SciModelAccess.Model;
            // GetLanguageHelper may give null for an unknown language, as in the helpers above.
            SciLanguageHelper sciLanguageHelper = (sciModel != null) ? sciModel.GetLanguageHelper(lang) : null;
            if (sciLanguageHelper != null && sciLanguageHelper.IsVoidType(typeName))
                return true;
            if ("msil".Equals(lang) || "csharp".Equals(lang)) {
                if ("System.Void".Equals(typeName))
                    return true;
            }
            if (!"msil".Equals(lang) && "void".Equals(typeName))
                return true;
            return false;
        }

        /// <summary>
        /// Delphi matches self case-sensitively, VB.NET matches Me or MyClass in any case, and
        /// every other language matches this.
        /// </summary>
        internal static bool IsTextThis(String txt, String lang) {
            switch(lang) {
                case "delphi":
                    return "self".Equals(txt);
                case "vbnet":
                    String tu = txt.ToUpper();
                    return "ME".Equals(tu) || "MYCLASS".Equals(tu);
                default:
                    return "this".Equals(txt);
            }
        }

        internal static String GetTextThis(String lang) {
            switch(lang) {
                case "delphi" :
                    return "self";
                case "vbnet" :
                    return "Me";
                default :
                    return "this";
            }
        }

        /// <summary>
        /// Languages other than delphi, vbnet and csharp never match.
        /// </summary>
        internal static bool IsTextSuper(String txt, String lang) {
            switch(lang) {
                case "delphi" :
                    return "inherited".Equals(txt);
                case "vbnet" :
                    return "MYBASE".Equals(txt.ToUpper());
                case "csharp" :
                    return "base".Equals(txt);
                default :
                    return false;
            }
        }

        /// <summary>
        /// cpp yields an empty string; every language besides delphi, vbnet and cpp yields base.
        /// </summary>
        internal static String GetTextSuper(String lang) {
            switch(lang) {
                case "delphi" :
                    return "inherited";
                case "vbnet" :
                    return "MyBase";
                case "cpp" :
                    return "";
                default :
                    return "base";
            }
        }

        /// <summary>
        /// Delphi functions expose their result as Result; other languages get the text return.
        /// </summary>
        internal static String GetResultVariableName(String lang) {
            switch(lang) {
                case "delphi" :
                    return "Result";
                default :
                    return "return";
            }		    
        }

        /// <summary>
        /// Climbs through enclosing code blocks and statements until it reaches a method element;
        /// an owner of any other kind ends the search with null.
        /// </summary>
        internal static SciMethod findMethodForStatement(SciStatement st) {
            SciObject owner = st.Owner;
            while ( owner != null ) {
                if ((owner is SciElement) && ((SciElement)owner).Kind == SciElementKind.METHOD) {
                    return (SciMethod)owner;
                } else if (owner is SciCodeBlock) {
                    owner = ((SciCodeBlock)owner).Owner;
                }
                else if (owner is SciStatement) {
                    owner=((SciStatement)owner).Owner;
                } else {
                    owner = null;
                }
            }
            return null;
        }

        /// <summary>
        /// Repeatedly replaces a template instantiation with its template, and a child
        /// instantiation with the object it instantiates, until neither applies; a plain element
        /// comes back unchanged.
        /// </summary>
        public static SciElement getInstantiated(SciElement c) {
            SciElement res = c;
            while (true) {
                if (res is SciTemplateInstantiation) {
                    res = ((SciTemplateInstantiation)res).InstantiatedTemplate;
                }
                else if (res is SciTemplateChildInstantiation) {
                    res = (SciElement)((SciTemplateChildInstantiation) res).InstantiatedObject;
                }
                else {
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Collects template parameter to argument bindings along the chain that getInstantiated
        /// walks, first adding the containing class's bindings for an instantiated member. Returns
        /// null when nothing on the chain is an instantiation. Dictionary.Add throws if the same
        /// parameter is bound twice along the chain.
        /// </summary>
        public static Dictionary<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter> getInstantiatiedParams(SciElement c) {
            Dictionary<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter> res = null;
            SciObject obj = c;
            while (true) {
                if (obj is SciTemplateInstantiation) {
                    if (res == null)
                        res = new Dictionary<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter>();
                    foreach (SciTemplateSpecializedParameter stsp in ( (SciTemplateInstantiation) obj).SpecializedParameters) {
                        res.Add(stsp.NonSpecializedParameter, stsp);
                    }
                    obj = ((SciTemplateInstantiation)obj).InstantiatedTemplate;
                }
                else if (obj is SciTemplateChildInstantiation) {
                    if (obj is SciMember) {
                        SciClass scl = ((SciMember)obj).ContainingClass;
                        // If the containing class is not instantiated, d is null and no bindings
                        // are added from it.
                        Dictionary<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter> d = getInstantiatiedParams(scl);
                        if (res == null)
                            res = new Dictionary<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter>();
                        if (d != null)
                        foreach (KeyValuePair<SciTemplateNonSpecializedParameter, SciTemplateSpecializedParameter> p in d) {
                            res.Add(p.Key, p.Value);
                        }
                    }
                    obj = ((SciTemplateChildInstantiation) obj).InstantiatedObject;
                }
                else {
                    break;
                }
            }
            return res;
        }

        //convert qualified name for types in generics to qualified name used in language 
        public static String langQName(String qname, String lang) {
            if ("vbnet".Equals(lang)) {
                return qname.Replace("<", "(Of ").Replace(">", ")");
            }
            return qname;
        }

        /// <summary>
        /// Joins the arguments of an instantiation with commas, using canonical text for types and
        /// source text for expressions, and returns null for non-instantiations. An argument of
        /// neither kind adds no text, but the next argument is still prefixed with a comma.
        /// </summary>
        public static String getSpecializedTemplateParametersText(this SciElement element) {
            if (element is SciTemplateInstantiation) {
                String res = "";
                String sep = "";
                foreach (SciTemplateSpecializedParameter stsp in ((SciTemplateInstantiation)element).SpecializedParameters) {
                    if (stsp.Value is SciType) {
                        res += sep + ((SciType)stsp.Value).GetCanonicalText();
                    }
                    else if (stsp.Value is SciExpression) {
                        res += sep + ((SciExpression)stsp.Value).GetText();
                    }
                    sep = ",";
                }
                return res;
            }
            return null;
        }

        /// <summary>
        /// Generic arguments are appended only when non-empty; for example ("List", "Int32",
        /// "vbnet") gives List(Of Int32).
        /// </summary>
        public static String langName(String name, String genericArgs, String lang) {
            if (genericArgs != null && genericArgs.Length > 0) {
                return langQName(name + "<" + genericArgs + ">", lang);
            }
            return name;
        }

        /**
         * Returns true if the <code>element</code> is a SciCompoundMember (Property or SciIndexer)
         */
        public static bool isCompoundMember(SciElement element) {
            return element != null && element.Kind == SciElementKind.PROPERTY_OR_INDEXER;
        }

        /**
         * Returns true if the <code>exp</code> is a member access whose object or member refers to a SciCompoundMember (Property or SciIndexer)
         */
        public static bool IsCompoundMemberAccess(SciExpression exp) {
            if (exp == null || exp.Kind != SciExpressionKind.MEMBER_ACCESS) {
                return false;
            }
            return IsPropertyMember(((SciMemberAccessExpression) exp).ObjectExpression) ||
                   IsPropertyMember(((SciMemberAccessExpression) exp).MemberExpression);
        }

        /**
         * Returns true if the <code>exp</code> is a Reference and refers to a SciCompoundMember (Property or SciIndexer)
         */
        public static bool IsPropertyMember(SciExpression exp) {
            // Anything that is not a reference, or a reference resolving to nothing, gives false.
            SciReference sciReference = exp as SciReference;
            SciElement element = sciReference != null ? sciReference.ReferencedElement : null;
            return element != null && element.Kind == SciElementKind.PROPERTY_OR_INDEXER;
        }
        
        /// <summary>
        /// Descends by qualified-name prefix: an element whose name plus a dot starts qualifiedName
        /// is searched into, and that search's result is returned directly. Example: for A.B.C it
        /// enters A, then A.B, then returns A.B.C.
        /// </summary>
        public static SciElement FindElementInContainer(String qualifiedName, SciContainer container) {
            foreach(SciObject obj in container.Objects) {
                SciElement element = obj as SciElement;
                if (element != null) {
                    String elementName = element.QualifiedName;
                    if (elementName.Equals(qualifiedName)) {
                        return element;
                    } else if (qualifiedName.StartsWith(elementName + '.')) {
                        SciContainer containerElement = element as SciContainer;
                        return (containerElement != null) ? FindElementInContainer(qualifiedName, containerElement) : null;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// An accessor takes its class from the member it belongs to; other routine kinds give
        /// null.
        /// </summary>
        public static SciClass GetContainingClass(SciRoutine routine) {
            if (routine is SciMethod) {
                return ((SciMethod)routine).ContainingClass;
            } else if (routine is SciAccessor) {
                return ((SciAccessor)routine).ContainingMember.ContainingClass;
            }
            return null;
        }

        
        /// <summary>
        /// A function yields a new list of its parameters, empty when it has no parameter list. An
        /// accessor recurses on its referenced element taken as a routine, and any other routine
        /// gives null.
        /// </summary>
        public static IList<SciParameter> GetParameterList(SciRoutine routine) {
            IList<SciParameter> parameterList = null;
            if (routine is SciFunction) {
                parameterList = new List<SciParameter>();
                SciFunction function = (SciFunction)routine;
                SciParameterList sciParameterList = function.ParameterList;
                if (sciParameterList != null)
                {
                    foreach(SciParameter sciParameter in sciParameterList.Parameters)
                        parameterList.Add(sciParameter);
                }
            }
			else if(routine is SciAccessor) {			
				return GetParameterList(((SciReference)routine).ReferencedElement as SciRoutine);
			}
            return parameterList;
        }

        /// <summary>
        /// Returns the first accessor of the requested kind, such as GETTER or SETTER; a null
        /// member or no match gives null.
        /// </summary>
        public static SciAccessor GetAccessor(SciCompoundMember member, SciElementKind accessorKind) {
            if (member == null) {
                return null;
            }
            foreach (SciAccessor accessor in member.Accessors) {
                if (accessor.Kind == accessorKind) {
                    return accessor;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks up parent expressions until it meets an assignment. If the access lies within that
        /// assignment's left side by source offsets, it is a write, so the setter is returned and
        /// parameter receives the right side. Any other assignment, or reaching the root, means a
        /// read, which returns the getter and leaves parameter null. Example: in p.X = 5 the setter
        /// and 5 are returned, while in y = p.X the getter is.
        /// </summary>
        public static SciAccessor DeterminePropertyAccessorAccessed(SciCompoundMember sciElement, SciExpression sciExpression, out SciExpression parameter) {
            SciExpression parent = sciExpression.Parent;
            bool isSetter = false;
            parameter = null;
            while (!isSetter && parent != null) {
                switch (parent.Kind) {
                    case SciExpressionKind.ASSIGNMENT:
                        SciAssignmentExpression assignmentExpression = (SciAssignmentExpression) parent;
                        if (assignmentExpression.LValue.Positions.EndOffset >= sciExpression.Positions.EndOffset &&
                            assignmentExpression.LValue.Positions.StartOffset <= sciExpression.Positions.StartOffset) {
                            isSetter = true;
                            parameter = ((SciAssignmentExpression) parent).RValue;
                        } else {
                            // Lying inside an assignment but outside its left side counts as a
                            // read, so the walk stops here.
                            parent = null;
                        }
                        break;
                    default:
                         parent = parent.Parent;
                         break;
                }
            }
            return GetAccessor(sciElement, isSetter ? SciElementKind.SETTER : SciElementKind.GETTER);
        }
        
        /// <summary>
        /// Gets the object class - according to the language of the given element
        /// </summary>
        /// <param name="sciElement">the <code>SciElement</code> which gives the language</param>
        /// <returns></returns>
        public static SciClass GetObjectClass(SciElement sciElement) {
            string lang = sciElement.Language;
            // Native Delphi uses System.TObject, while Delphi .NET, C# and VB.NET fall through to
            // System.Object; other languages give null.
            if ("delphi" == lang) {
                if (!IsDelphiDotNet(sciElement)) {
                    return FindKnownClass("System.TObject", true);
                }
            }
            if ("csharp" == lang
                || "vbnet" == lang
                || "delphi" == lang) {
                return FindKnownClass("System.Object", true);
            }
            return null;
        }

        /// <summary>
        /// Searches projects in model order, looking first at each project itself unless
        /// onlyDependencies is set, then at its dependencies. A null dependency ends that project's
        /// dependency scan. Returns the first match, or null.
        /// </summary>
        public static SciClass FindKnownClass(string fqn, bool onlyDependencies) {
            SciClass definition = null;
            foreach (SciProject sp in SciModelAccess.Model.Projects()) {
                if (!onlyDependencies) {
                    definition = sp.FindKnownClass(fqn);
                    if (definition != null)
                        return definition;
                }
                foreach (SciProject p in SciModelAccess.Model.GetDependencies(sp)) {
                    if (p == null)
                        break;
                    definition = p.FindKnownClass(fqn);
                    if (definition != null)
                        return definition;
                }
            }
            return definition;
        }

        /// <summary>
        /// Tells whether the <code>sciElement</code>'s project language is Delphi .NET.
        /// </summary>
        /// <param name="sciElement">to find the project or language</param>
        /// <returns>true if the <code>sciElement</code>'s project has a Delphi language helper that reports Delphi .NET.
        /// </returns>
        public static bool IsDelphiDotNet(SciObject sciElement) {
            // The element must belong to a project; only a Delphi language helper can report true.
            SciProject project = sciElement.Project;
            SciLanguageHelper languageHelper = project.GetLanguageHelper();
            if (languageHelper != null && (languageHelper is SciDelphiHelper)) {
                return ((SciDelphiHelper)languageHelper).IsDelphiDotNet(project);
            }
            return false;
        }
    }
}
