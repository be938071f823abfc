/*
 * Static helpers that answer structural questions about a parsed code model: class nesting, the
 * member or class that encloses an expression, namespace postfixes, text positions, visibility
 * ranges and using or uses directives. Most of them climb one of two parent chains:
 * ContainingScope for scopes, or getOwner, which picks an owner per object type. Language-specific
 * behaviour comes through LanguageHelperAccess or the project's language helper, with fixed
 * branches keyed on the language strings "delphi", "csharp" and "vbnet". The class keeps no state,
 * so its methods can be called in any order.
 */
using System;
using System.Collections;
using System.Text;
using com.elrevia.refactoring.api;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
    using Logger = com.elrevia.refactoring.api.Logger;
    using StmtDecllsSearcher = com.elrevia.refactoring.plugins.searcher.DeclarationStatementsSearcher;
    using I18n = com.elrevia.refactoring.service.I18n;

    /// <summary>
    /// Stateless helper class: every member is static, and results depend only on the model objects
    /// passed in and the language helpers they reach.
    /// </summary>
    public class SciTools
    {
        // core sci stuff ===================================================================================

        public static bool isInterface(SciClass cls)
        {
            // Compares the element kind only, so no class property is consulted.
            return cls.Kind == SciElementKind.INTERFACE;
        }

        public static bool isClassHelper(SciClass cls)
        {
            // Reads the flag straight from the property set; no walk of the class hierarchy is
            // done.
            return cls.SciProperties[SciProperty.IS_CLASS_HELPER];
        }

        public static bool isClassReference(SciClass cls)
        {
            return cls.SciProperties[SciProperty.IS_CLASS_REFERENCE];
        }

        public static String getRefName(SciClass cls)
        {
            // The reference form of the name comes from the helper for the class's own language.
            return LanguageHelperAccess.getLanguageHelper(cls).getReferenceName(cls);
        }

        /// <summary>
        /// Returns true for an empty array, because no element fails the check.
        /// </summary>
        public static bool allHasProperty(SciElement[] elements, SciProperty sciProperty)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (!(elements[i].SciProperties[sciProperty])) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false for an empty array; stops at the first element whose kind matches.
        /// </summary>
        public static bool anyHasKind(SciElement[] elements, SciElementKind kind)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i].Kind == kind) return true;
            }
            return false;
        }

        /// <summary>
        /// A class is top level when it has no containing class; an empty array counts as all top
        /// level.
        /// </summary>
        public static bool areAllTopLevel(SciClass[] classes)
        {
            for (int i = 0; i < classes.Length; i++)
            {
                if (classes[i].ContainingClass != null) return false;
            }
            return true;
        }

        /// <summary>
        /// True only when every object is a SciMember, at least one is given, all share the first
        /// member's containing class, and none is a constructor, destructor or operator.
        /// </summary>
        public static bool areMembersOfOneClass(SciObject[] objects)
        {
            // The type check runs first, so the casts below cannot fail.
            if (!SciUtil.areAllOfClass(objects, typeof(SciMember))) return false;
            // An empty selection is rejected here, before objects[0] is read.
            if (objects.Length < 1) return false;
            SciClass cls = ((SciMember)objects[0]).ContainingClass;
            for (int i = 0; i < objects.Length; i++)
            {
                SciMember member = (SciMember)objects[i];
                // The first member sets the reference class, so only later members are compared
                // with it.
                if (i > 0)
                    if (!member.ContainingClass.Equals(cls))
                        return false;
                // Constructors and destructors make the whole selection fail, even when they sit
                // in the same class.
                if (member.Kind == SciElementKind.CONSTRUCTOR ||
                    member.Kind == SciElementKind.DESTRUCTOR)
                    return false;
                if (member.SciProperties[SciProperty.IS_OPERATOR])
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Builds the name the class would have after moving to dstNspName: the namespace, then
        /// that namespace's postfix, then the nested class name. With separator ".", namespace
        /// "A.B", no postfix and class Inner nested in Outer, the result is "A.B.Outer.Inner".
        /// </summary>
        public static String buildNewFQName(String dstNspName, SciClass cls)
        {
            StringBuilder sb = new StringBuilder();
            LanguageHelper lh = LanguageHelperAccess.getLanguageHelper(cls);
            String fqnSeparator = lh.FqnSeparator;
            // A blank or whitespace-only target namespace adds no prefix and no leading separator.
            if (dstNspName.Trim().Length != 0)
            {
                sb.Append(dstNspName).Append(fqnSeparator);
            }
            SciProject proj = cls.Project;
            // FindNamespace may find nothing; the null then gives a null declaration, and the
            // postfix code handles a null declaration.
            SciNamespace newNsp = proj.FindNamespace(dstNspName);
            SciNamespaceDeclaration nspDecl = getNamespaceDeclarationToPaste(newNsp);
            // Uses the first declaration of the target namespace, the same one
            // getNamespaceDeclarationToPaste picks when pasting.
            String dotNetPostfix = getNamespaceDeclPostfix(nspDecl, proj);
            if (dotNetPostfix.Trim().Length != 0)
            {
                sb.Append(dotNetPostfix).Append(fqnSeparator);
            }
            sb.Append(getFullClassName(cls));
            return sb.ToString();
        }

        /// <summary>
        /// Produces the nested name with generic arguments. With separator ".", brackets "&lt;" and
        /// "&gt;", delimiter "," and Map nested in Util and specialized with two types, the result
        /// is "Util.Map&lt;T1,T2&gt;", where T1 and T2 are the canonical type texts.
        /// </summary>
        public static String getFullClassName(SciClass cls)
        {
            // A deleted class yields the localized deleted-element text instead of a name.
            if (cls.Deleted)
                return deletedText();
            LanguageHelper lh = LanguageHelperAccess.getLanguageHelper(cls);
            String fqnSeparator = lh.FqnSeparator;
            String paramterDelimiter = lh.ParametersDelimiter;
            String left = lh.GenericParamsLeftBracket;
            String right = lh.GenericParamsRightBracket;
            StringBuilder buf = new StringBuilder(cls.Name);

            SciClass outer = cls.ContainingClass;
            // Each outer class is inserted at the front, so the outermost name ends up first.
            while (outer != null)
            {
                buf.Insert(0, fqnSeparator);
                buf.Insert(0, outer.Name);
                outer = outer.ContainingClass;
            }
            //append instantiation to class name -- for java
            if (cls is SciTemplateInstantiation)
            {
                // Brackets are added even when the instantiation has no specialized parameters,
                // giving an empty pair.
                buf.Append(left);

                SciTemplateInstantiation inst = (SciTemplateInstantiation)cls;
                IEnumerator it = inst.SpecializedParameters.GetEnumerator();
                bool isFirst = true;
                while (it.MoveNext())
                {
                    // The delimiter goes before every argument except the first.
                    if (isFirst) isFirst = false;
                    else buf.Append(paramterDelimiter);
                    SciTemplateSpecializedParameter specPar = (SciTemplateSpecializedParameter)it.Current;
                    // Each specialized value is assumed to be a SciType; its canonical text is
                    // what gets printed.
                    buf.Append(((SciType)specPar.Value).GetCanonicalText());
                }
                buf.Append(right);
            }

            return buf.ToString();
        }

        /// <summary>
        /// Always joins with '.', whatever the language separator is, and adds a postfix only when
        /// one exists.
        /// </summary>
        public static String getNamespaceToImport(SciClass cls)
        {
            StringBuilder sb = new StringBuilder(cls.ContainingNamespace.QualifiedName);
            String npfx = getNamespacePostfix(cls);
            if (npfx.Length > 0)
            {
                sb.Append('.').Append(npfx);
            }
            return sb.ToString();
        }

        public static String getNamespacePostfix(SciObject obj)
        {
            SciNamespaceDeclaration nspDecl = getContainingNamespaceDeclaration(obj);
            return getNamespaceDeclPostfix(nspDecl, obj.Project);
        }

        /// <summary>
        /// Resolves the postfix for a namespace declaration. One leading '.' is stripped, so ".Sub"
        /// becomes "Sub".
        /// </summary>
        public static String getNamespaceDeclPostfix(SciNamespaceDeclaration decl, SciProject proj)
        {
            String npfx;
            // Delphi projects with no declaration use a fixed postfix when the project is Delphi
            // .NET, and an empty one otherwise. Other cases defer to the project's language
            // helper.
            if (decl == null && "delphi".Equals(proj.Language))
            {
                // This cast assumes that a Delphi project's helper is a SciDelphiHelper.
                SciDelphiHelper dh = (SciDelphiHelper)proj.GetLanguageHelper();
                if (dh.IsDelphiDotNet(proj))
                    npfx = "Unit1";
                else npfx = "";
            }
            else
            {
                npfx = proj.GetLanguageHelper().GetNamespaceDeclPostfix(decl);
            }
            // Only a single leading dot is removed; the rest of the text is kept.
            if (npfx.Length > 0 && npfx.StartsWith("."))
            {
                npfx = npfx.Substring(1, npfx.Length - 1);
            }
            return npfx;
        }
        /// <summary>
        /// Returns the first declaration the namespace lists. It returns null when the namespace is
        /// null, has no declaration collection, or the collection is empty.
        /// </summary>
        public static SciNamespaceDeclaration getNamespaceDeclarationToPaste(SciNamespace nsp)
        {
            SciNamespaceDeclaration nspDecl = null;
            if (nsp != null)
            {
                IEnumerable nspDeclEnumerable = nsp.NamespaceDeclarations;
                if (nspDeclEnumerable != null)
                {
                    IEnumerator nspDecls = nspDeclEnumerable.GetEnumerator();
                    if (nspDecls.MoveNext())
                    {
                        nspDecl = (SciNamespaceDeclaration)nspDecls.Current;
                    }
                }
            }
            return nspDecl;
        }

        /// <summary>
        /// Climbs containing scopes from the object up to the nearest namespace declaration. It
        /// returns null when there is none before the chain ends.
        /// </summary>
        public static SciNamespaceDeclaration getContainingNamespaceDeclaration(SciObject obj)
        {
            SciScope nspDecl = obj.ContainingScope;
            while (nspDecl != null && !(nspDecl is SciNamespaceDeclaration))
            {
                nspDecl = nspDecl.ContainingScope;
            }
            if (!(nspDecl is SciNamespaceDeclaration)) return null;
            return (SciNamespaceDeclaration)nspDecl;
        }

        public static String deletedText()
        {
            // Text comes from the I18n resource key "deletedElement".
            return I18n.getInstance().loadString("deletedElement");
        }

        /// <summary>
        /// Starts at the member's containing class; the member must have one, or the overload
        /// receives null.
        /// </summary>
        public static SciClass getUppermostContainingClass(SciMember mem)
        {
            return getUppermostContainingClass(mem.ContainingClass);
        }

        /// <summary>
        /// Follows ContainingClass until it is null. A top-level class returns itself, and cls must
        /// not be null.
        /// </summary>
        public static SciClass getUppermostContainingClass(SciClass cls)
        {
            SciClass uppermost;
            SciClass containing = cls;
            while ((uppermost = containing.ContainingClass) != null)
            {
                containing = uppermost;
            }
            return containing;
        }

        /// <summary>
        /// A class counts as contained in itself. The test compares references while walking
        /// inner's containing classes outward.
        /// </summary>
        public static bool isContainedIn(SciClass inner, SciClass outer)
        {
            if (outer == null) return false;
            while (inner != null)
            {
                if (inner == outer)
                {
                    return true;
                }
                inner = inner.ContainingClass;
            }
            return false;
        }

        public static SciClass getAnonymousClass(SciReference sciReference)
        {
            if (!(sciReference is SciExpression))
            {
                return null;
            }
            SciExpression exp = (SciExpression)sciReference;
            exp = exp.Parent;
            if (exp == null)
            {
                return null;
            }
            if (exp.Kind != SciExpressionKind.CAMPOUND_LITERAL_EXPRESSION)
            {
                return null;
            }
            exp = exp.Parent;
            if (exp == null)
            {
                return null;
            }
            if (!(exp is SciNewExpression))
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Walks containing scopes. A class part resolves to its corresponding class, so partial
        /// declarations map to the single class object.
        /// </summary>
        public static SciClass getContainingClass(SciObject obj)
        {
            SciScope contScope = obj.ContainingScope;
            while (contScope != null)
            {
                if (contScope is SciClass)
                    return (SciClass)contScope;
                if (contScope is SciClassPart)
                    return ((SciClassPart)contScope).CorrespondingClass;
                contScope = contScope.ContainingScope;
            }
            if (!(contScope is SciClass)) return null;
            return (SciClass)contScope;
        }

        /// <summary>
        /// Follows Parent links to the root expression of the tree.
        /// </summary>
        public static SciExpression getTopLevelExpression(SciExpression exp)
        {
            while (exp.Parent != null)
            {
                exp = exp.Parent;
            }
            return exp;
        }

        /// <summary>
        /// First checks the owner of the root expression. When that owner is not a member, the cast
        /// to SciObject routes to the scope-based overload rather than back into this one.
        /// </summary>
        public static SciMember getContainingMember(SciExpression exp)
        {
            exp = getTopLevelExpression(exp);
            SciObject exps = exp.Owner;
            if (exps is SciMember)
                return (SciMember)exps;
            return getContainingMember((SciObject)exp);
        }

        /// <summary>
        /// Two strategies are used. Inside a body, it climbs the block and statement scopes and
        /// uses the owner of the outermost code block. Directly inside a class, it follows getOwner
        /// until it reaches a member. Any other scope gives null.
        /// </summary>
        public static SciMember getContainingMember(SciObject exp)
        {
            SciScope exps = exp.ContainingScope;
            if (exps is SciCodeBlock || exps is SciStatement)
            {

                // block is null when the first scope is a statement; it is set once a code block
                // turns up further out.
                SciCodeBlock block = exps as SciCodeBlock;
                exps = exps.ContainingScope;
                while (exps is SciCodeBlock || exps is SciStatement)
                {
                    // Keeps overwriting block, so the outermost block in the chain decides the
                    // owner.
                    if (exps is SciCodeBlock)
                    {
                        block = (SciCodeBlock)exps;
                    }
                    exps = exps.ContainingScope;
                }
                SciObject owner = block != null ? block.Owner : null;
                if (owner is SciMember)
                {
                    return (SciMember)owner;
                }
                return null;
            }
            else if (exps is SciClass)
            {
                // At class scope the owner chain is used, since there is no body to climb.
                SciObject own = getOwner(exp);
                while (own != null && !(own is SciMember))
                    own = getOwner(own);
                if (own is SciMember)
                {
                    return (SciMember)own;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the object's positions unless both offsets are zero. In that case a reference
        /// falls back to a zero-length span at its owner's start offset, and anything else gives
        /// SciTextPositions.NULL. Exceptions from reading positions are logged and also give NULL.
        /// </summary>
        public static SciTextPositions getSafePositions(SciObject obj)
        {
            try
            {
                SciTextPositions positions = obj.Positions;
                // A span counts as real when either offset is non-zero, so a span from 0 to 5 is
                // returned unchanged.
                if (positions.StartOffset != 0 || positions.EndOffset != 0) return positions;

                if (obj is SciReference)
                {
                    SciObject owner = ((SciReference)obj).Owner;
                    if (owner != null)
                    {
                        SciTextPositions ownerPositions = owner.Positions;
                        int ownerOffset = ownerPositions.StartOffset;
                        // A negative owner offset is not used, and the code falls through to NULL.
                        if (ownerOffset >= 0)
                        {
                            return new SciTextPositions(ownerOffset, ownerOffset);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.getLogger().warning(e);
            }
            return SciTextPositions.NULL;
        }

        /// <summary>
        /// Uses the language helper's presentable form of the signature. It falls back to the raw
        /// signature when there is no helper or the conversion returns null.
        /// </summary>
        public static String getPresentableSignature(SciMember member)
        {
            SciLanguageHelper langHelper = member.Project.GetLanguageHelper();
            string origSignature = member.Signature;
            if (langHelper == null) return origSignature;
            string convertedSignature = langHelper.ConvertMemberSignatureToPresentableForm(member.Signature, member.ContainingClass);
            if (convertedSignature != null) return convertedSignature;
            return origSignature;
        }

        /// <summary>
        /// Finds the called function. For a member access such as a.f(), the reference is the
        /// member part f; for a plain f(), it is the reference expression itself. It returns null
        /// for other callee forms or when the reference does not resolve to a SciFunction.
        /// </summary>
        public static SciFunction getFunction(SciFunctionCallExpression expr)
        {
            SciExpression funcExpr = expr.Function;
            SciReference funcRef = null;
            if (funcExpr is SciMemberAccessExpression)
            {
                SciMemberAccessExpression memberExpr = (SciMemberAccessExpression)funcExpr;
                SciExpression memberExpression = memberExpr.MemberExpression;
                if (memberExpression is SciReference)
                {
                    funcRef = (SciReference)memberExpression;
                }

            }
            else if (funcExpr is SciReferenceExpression)
            {
                funcRef = (SciReferenceExpression)funcExpr;
            }
            if (funcRef != null)
            {
                SciElement souce = funcRef.ReferencedElement;
                if (souce is SciFunction)
                {
                    return ((SciFunction)souce);
                }
            }
            return null;
        }

        public static bool isLocalVariable(SciElement element)
        {
            // Null-safe: a null element is simply not a local variable.
            return element != null && element.Kind == SciElementKind.LOCAL_VARIABLE;
        }

        /// <summary>
        /// Advances the enumerator at most twice, so a statement counts as multiple once it holds a
        /// second element, without counting the rest.
        /// </summary>
        public static bool isMultipleDeclaration(SciDeclarationStatement stmt)
        {
            IEnumerator elements = stmt.Elements.GetEnumerator();
            if (elements.MoveNext())
            {
                if (elements.MoveNext())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans backwards from the object's start to the previous CR or LF and collects every
        /// space and tab on the way. Other characters are skipped without stopping the scan, so
        /// text before the object on that line adds nothing. A null object, NULL positions or a
        /// negative offset return defaultValue.
        /// </summary>
        public static String getIndent(SciObject obj, String defaultValue)
        {
            if (obj != null)
            {
                SciTextPositions pos = obj.Positions;
                if (!pos.Equals(SciTextPositions.NULL))
                {
                    int offset = pos.StartOffset;
                    if (offset >= 0)
                    {
                        String content = obj.ContainingFile.GetText();
                        StringBuilder buf = new StringBuilder();
                        // At offset 0 the loop body never runs and the result is an empty string.
                        for (int i = offset - 1; i >= 0; i--)
                        {
                            char c = content[i];
                            if (c == '\r' || c == '\n') break;
                            else if (c == ' ' || c == '\t') buf.Insert(0, c);
                        }
                        return buf.ToString();
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Chooses the owner by the first matching type in this order: code block, expression,
        /// parameter, reference, statement (its block), member (its class) or variable (its scope).
        /// The order matters for objects that match more than one type. Any other object gives
        /// null.
        /// </summary>
        public static SciObject getOwner(SciObject obj)
        {
            SciObject owner = null;
            if (obj is SciCodeBlock)
                owner = ((SciCodeBlock)obj).Owner;
            else if (obj is SciExpression)
                owner = ((SciExpression)obj).Owner;
            else if (obj is SciParameter)
                owner = ((SciParameter)obj).Owner;
            else if (obj is SciReference)
                owner = ((SciReference)obj).Owner;
            else if (obj is SciStatement)
                owner = ((SciStatement)obj).ContainingBlock;
            else if (obj is SciMember)
                owner = ((SciMember)obj).ContainingClass;
            else if (obj is SciVariable)
                owner = ((SciVariable)obj).ContainingScope;
            return owner;
        }

        /// <summary>
        /// Climbs owners until it reaches a member definition (which is replaced by its member), a
        /// routine, an initializer, a file or a class. If the result sits inside a code block, the
        /// climb restarts from that block so that nested routines resolve to their outer owner.
        /// </summary>
        public static SciObject getTopLevelOwner(SciObject obj)
        {
            SciObject owner = null;
            owner = getOwner(obj);
            while (owner != null)
            {
                if (owner is SciMemberDefinition)
                {
                    owner = ((SciMemberDefinition)owner).Member;
                    break;
                }
                else if (owner is SciRoutine || owner is SciInitializer || owner is SciFile || owner is SciClass)
                    break;
                owner = getOwner(owner);
            }
            // The recursion moves outward one enclosing block at a time until the owner is no
            // longer inside a code block.
            if (owner != null && owner.ContainingScope is SciCodeBlock)
            {
                return getTopLevelOwner(owner.ContainingScope);
            }
            return owner;
        }

        /// <summary>
        /// A null or empty input gives a one-element array holding the default, so both the min and
        /// max helpers then return defaultVisibility.
        /// </summary>
        private static Visibility[] getSortedVisibilities(SciElement[] elements, Visibility defaultVisibility)
        {
            if (elements == null || elements.Length == 0) return new Visibility[] { defaultVisibility };
            Visibility[] visibilities = new Visibility[elements.Length];
            for (int i = 0; i < elements.Length; i++)
            {
                visibilities[i] = Visibility.getVisibililtyByElement(elements[i]);
            }
            // Min and max below take the first and last entries, so what they mean depends on the
            // order SciUtil.sort produces.
            SciUtil.sort(visibilities);
            return visibilities;
        }

        public static Visibility getMaxVisibility(SciElement[] elements, Visibility defaultVisibility)
        {
            Visibility[] sortedVisibilities = getSortedVisibilities(elements, defaultVisibility);
            // Takes the last entry of the sorted visibilities.
            return sortedVisibilities[sortedVisibilities.Length - 1];
        }

        public static Visibility getMinVisibility(SciElement[] elements, Visibility defaultVisibility)
        {
            // Takes the first entry of the sorted visibilities.
            return getSortedVisibilities(elements, defaultVisibility)[0];
        }

        public static bool isOperator(SciElement element)
        {
            return element.SciProperties[SciProperty.IS_OPERATOR];
        }

        public static bool hasDefaultConstructor(SciClass cls)
        {
            // C# structs always have a parameterless constructor, so declared constructors are not
            // checked for them.
            if ("csharp".Equals(cls.Language) && cls.Kind == SciElementKind.STRUCT)
                return true;
            // For other classes, any declared constructor, whatever its parameters, means there is
            // no default one.
            foreach (SciMethod method in cls.Methods)
            {
                if (method.Kind == SciElementKind.CONSTRUCTOR) return false;
            }
            return true;
        }

        /// <summary>
        /// True when the element's qualified name equals the canonical primitive-type form of the
        /// reference text. When the reference has NULL or zero-length positions, that match must
        /// also be confirmed by finding the name in the owning element's declaration text.
        /// </summary>
        public static bool isReferencedViaFqn(SciElement refEl, SciReference refer)
        {
            String fqName = refEl.QualifiedName;
            bool rightSubstring = fqName.Equals(LanguageHelperAccess.getLanguageHelper(refer).getCanonicalPrimitiveType(refer.ReferenceText));
            if (rightSubstring)
            {
                SciTextPositions pos = refer.Positions;
                // Without a usable span the reference text cannot be placed in the source, so the
                // owner's declaration text is searched instead.
                if (pos.Equals(SciTextPositions.NULL) || pos.StartOffset == pos.EndOffset)
                {
                    rightSubstring = false;
                    SciObject owner = refer.Owner;
                    if (owner is SciElement)
                    {
                        String declText = ((SciElement)owner).DeclarationText;
                        if (declText != null && TextUtils.containsName(declText, fqName, true, refer.Language))
                            rightSubstring = true;
                    }
                }
            }
            return rightSubstring;
        }

        /// <summary>
        /// A parameter whose scope is a code block rather than a routine is taken to be a catch
        /// parameter.
        /// </summary>
        public static bool isCatchParameter(SciElement element)
        {
            if (element.Kind == SciElementKind.PARAMETER)
            {
                SciScope scope = element.ContainingScope;
                if (scope is SciCodeBlock)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Valid means not NULL, both offsets non-negative, and a non-empty span (end strictly
        /// after start).
        /// </summary>
        public static bool isValid(SciTextPositions pos)
        {
            if (pos.Equals(SciTextPositions.NULL))
            {
                return false;
            }
            int start = pos.StartOffset;
            int end = pos.EndOffset;
            return start >= 0 && end >= 0 && end > start;
        }

        /// <summary>
        /// Null objects or NULL positions never match; otherwise both offsets must be equal.
        /// </summary>
        public static bool areSamePositions(SciObject obj1, SciObject obj2)
        {
            if (obj1 == null || obj2 == null) return false;
            SciTextPositions pos1 = obj1.Positions;
            SciTextPositions pos2 = obj2.Positions;
            if (SciTextPositions.NULL.Equals(pos1) || SciTextPositions.NULL.Equals(pos2))
            {
                return false;
            }
            return pos1.StartOffset == pos2.StartOffset && pos1.EndOffset == pos2.EndOffset;
        }

        /// <summary>
        /// Both objects must sit in files with the same qualified name. The inner span must then
        /// lie within the outer span, with the bounds inclusive.
        /// </summary>
        public static bool containedByPositions(SciObject inner, SciObject outer)
        {
            if (inner == null || outer == null) return false;
            SciFile innerFile = inner.ContainingFile;
            SciFile outerFile = outer.ContainingFile;
            if (innerFile == null || outerFile == null || !innerFile.QualifiedName.Equals(outerFile.QualifiedName))
                return false;
            SciTextPositions innerPos = inner.Positions;
            SciTextPositions outerPos = outer.Positions;
            if (SciTextPositions.NULL.Equals(innerPos) || SciTextPositions.NULL.Equals(outerPos))
            {
                return false;
            }
            return innerPos.StartOffset >= outerPos.StartOffset && innerPos.EndOffset <= outerPos.EndOffset;
        }

        /// <summary>
        /// Checks the object's scope and one scope above it, so something declared directly in a
        /// block or statement, or one level deeper, counts as in a body.
        /// </summary>
        public static bool isInBody(SciObject obj)
        {
            SciScope scope = obj.ContainingScope;
            if (scope is SciCodeBlock || scope is SciStatement)
            {
                return true;
            }
            scope = scope.ContainingScope;
            if (scope is SciCodeBlock || scope is SciStatement)
            {
                return true;
            }
            return false;
        }

        public static bool isInFieldInitializer(SciObject obj)
        {
            return null != getAttributeWithInitializer(obj);
        }

        /// <summary>
        /// Climbs owners through expressions and references. It stops at the first SciField or at
        /// any other element, and returns the field only when the object reached last lies inside
        /// the field's initial value by position.
        /// </summary>
        public static SciField getAttributeWithInitializer(SciObject obj)
        {
            SciObject owner = null;
            while ((obj is SciExpression) || (obj is SciReference))
            {
                if (obj is SciExpression)
                {
                    owner = ((SciExpression)obj).Owner;
                }
                else if (obj is SciReference)
                {
                    owner = ((SciReference)obj).Owner;
                }
                // The containment check uses the last expression or reference on the path, not
                // necessarily the object first passed in.
                if (owner is SciField)
                {
                    SciField field = (SciField)owner;
                    SciExpression init = field.InitialValue;
                    if (init != null && containedByPositions(obj, init))
                    {
                        return field;
                    }
                    else
                    {
                        break;
                    }
                }
                else if (owner is SciElement)
                {
                    break;
                }
                obj = owner;
            }
            return null;
        }

        public static bool isInConstraint(SciObject obj)
        {
            return null != getConstraintOwner(obj);
        }

        /// <summary>
        /// Follows getOwner up to a template parameter constraint and returns the template that
        /// owns the constrained parameter, or null when there is none.
        /// </summary>
        public static SciTemplate getConstraintOwner(SciObject obj)
        {
            SciObject owner = getOwner(obj);
            while (owner != null && !(owner is SciTemplateParameterConstraint))
            {
                owner = getOwner(owner);
            }
            if (owner is SciTemplateParameterConstraint)
            {
                return ((SciTemplateParameterConstraint)owner).TemplateParameter.Owner;
            }
            return null;
        }

        public static bool isInImplementsList(SciReference refer)
        {
            // True when the reference is owned directly by an interface member specifier; further
            // owners are not checked.
            return refer.Owner is SciInterfaceMemberSpecifier;
        }

        public static bool isVBTypeFake(SciType type)
        {
            return type != null && type.Language.Equals("vbnet") && type.ReferenceText.Equals("");
        }

        public static bool isInlineType(SciReference refer)
        {
            // The check is delegated to the helper for the reference's language.
            return LanguageHelperAccess.getLanguageHelper(refer).isInlineType(refer);
        }

        /// <summary>
        /// The search starts from the reference's owner, so the reference itself is never tested as
        /// an inline type.
        /// </summary>
        public static bool isContainedInInlineType(SciReference refer)
        {
            SciObject owner = getOwner(refer);
            while (owner != null)
            {
                if (owner is SciReference && isInlineType((SciReference)owner))
                    return true;
                owner = SciTools.getOwner(owner);
            }
            return false;
        }

        public static bool canBeReplacedByVar(SciExpression expr)
        {
            // An expression that is the body of an expression statement gives false; every other
            // expression gives true.
            if (expr.Owner is SciExpressionStatement) return false;
            return true;
        }


        /// <summary>
        /// Clears each property in turn through resetProperty, in array order.
        /// </summary>
        public static void resetProperties(SciElement element, SciProperty[] properties)
        {
            for (int i = 0; i < properties.Length; i++)
            {
                resetProperty(element, properties[i]);
            }
        }

        /// <summary>
        /// A property is cleared only when it is currently set and the property set reports that
        /// setting it to false is allowed; otherwise it is left as it is.
        /// </summary>
        public static void resetProperty(SciElement element, SciProperty property)
        {
            if (element.SciProperties[property])
            {
                if (element.SciProperties.CanSet(property, false))
                {
                    element.SciProperties[property] = false;
                }
            }
        }

        public static int getLineNumber(SciObject obj)
        {
            // Reads the whole file text and counts lines up to the object's start offset.
            return getLineNumber(obj.ContainingFile.GetText(), obj.Positions.StartOffset);
        }

        /// <summary>
        /// Returns a 1-based line number by counting '\n' before start. For "a\nb\nc" and start 4,
        /// two newlines are passed, giving 3. A start of zero or less gives 1, and start must not
        /// exceed the text length.
        /// </summary>
        public static int getLineNumber(String text, int start)
        {
            int lineNumber = 1;
            for (int i = 0; i < start; i++)
            {
                if (text[i] == '\n')
                {
                    lineNumber++;
                }
            }
            return lineNumber;
        }

        /// <summary>
        /// Finds the nearest enclosing code block and reports whether the
        /// DeclarationStatementsSearcher result for that block contains name. With no enclosing
        /// block it returns false.
        /// </summary>
        public static bool doesNeedThisKeyword(String name, SciExpression expr)
        {
            SciScope scope = expr.ContainingScope;
            while (scope != null && !(scope is SciCodeBlock))
            {
                scope = scope.ContainingScope;
            }
            if (scope == null) return false;
            SciCodeBlock block = (SciCodeBlock)scope;
            StmtDecllsSearcher searcher = new StmtDecllsSearcher();
            return searcher.search(block).Contains(name);
        }

        /// <summary>
        /// Climbs from the object (or its scope) to the nearest file or namespace declaration. It
        /// then checks each namespace declaration from the innermost outward, and finally the file.
        /// The first matching directive wins.
        /// </summary>
        public static SciDirective getDirectiveIfPresent(SciObject obj, String name)
        {
            SciScope contScope = obj is SciScope ? (SciScope)obj : obj.ContainingScope;
            while (!(contScope is SciFile || contScope is SciNamespaceDeclaration) && contScope != null)
            {
                contScope = contScope.ContainingScope;
            }

            while (contScope is SciNamespaceDeclaration)
            {
                SciDirective dir = findDirective(((SciNamespaceDeclaration)contScope).Objects, name);
                if (dir != null)
                    return dir;
                contScope = contScope.ContainingScope;
            }
            if (contScope is SciFile)
            {
                return findDirective(((SciFile)contScope).Objects, name);
            }
            return null;
        }

        /// <summary>
        /// Delphi objects match uses directives by their text, ignoring case. Objects in other
        /// languages match using directives by exact namespace name.
        /// </summary>
        private static SciDirective findDirective(IEnumerable objs, String name)
        {
            foreach (SciObject contObj in objs)
            {
                if (contObj.Language.Equals("delphi"))
                {
                    if ((contObj is SciUsesDirective) && ((SciUsesDirective)contObj).GetText().Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return ((SciDirective)contObj);
                    }
                }
                else if ((contObj is SciUsingDirective) && ((SciUsingDirective)contObj).NamespaceName.Equals(name))
                {
                    return (SciDirective)contObj;
                }
            }
            return null;
        }

        public static SciClass getExpressionClass(SciExpression expr)
        {
            // Expects the expression to lie inside a code block, since the class is found from the
            // owner of the outermost block.
            return getCodeBlockContainingClass(getTopMostCodeBlock(expr));
        }

        public static SciClass getLocalVarClass(SciVariable var)
        {
            return getCodeBlockContainingClass(getTopMostCodeBlock(var));
        }

        /// <summary>
        /// Finds the nearest enclosing code block, then climbs while the parent is also a code
        /// block. It stops as soon as the parent scope is anything else, such as a statement. It
        /// returns null when there is no enclosing block.
        /// </summary>
        public static SciCodeBlock getTopMostCodeBlock(SciObject obj)
        {
            SciScope scope = obj.ContainingScope;
            while (scope != null && !(scope is SciCodeBlock))
            {
                scope = scope.ContainingScope;
            }
            if (scope == null) return null;
            while (scope != null && scope.ContainingScope is SciCodeBlock)
            {
                scope = scope.ContainingScope;
            }
            if (scope == null) return null;
            return (SciCodeBlock)scope;
        }

        /// <summary>
        /// A member definition's block resolves through its member to the containing class. A
        /// member's block resolves to that member's class directly. Any other owner gives null.
        /// </summary>
        public static SciClass getCodeBlockContainingClass(SciCodeBlock codeBlock)
        {
            SciObject owner = codeBlock.Owner;
            if (owner is SciMemberDefinition)
            {
                return ((SciMemberDefinition)owner).Member.ContainingClass;
            }
            else if (owner is SciMember)
            {
                return ((SciMember)owner).ContainingClass;
            }
            return null;
        }
    }
}
