/*
 * Maps parsed Delphi symbols onto elements of the project model: parse nodes, compiler symbols and
 * symbol types go in, and the matching model element comes out. The public entry points turn a
 * source object or parse node into a symbol plus type and hand them to ResolveRec. ResolveRec
 * dispatches on the symbol kind and usually resolves the symbol's container first, recursing
 * outward until it reaches a namespace-level symbol. That symbol is looked up in the project and
 * its dependencies by name or by name plus parameter signature. Signatures are built by
 * convertType and getParametersSignature, which call back into ResolveRec. A static dictionary
 * shared by all callers stops that mutual recursion from looping on a type whose resolution is
 * still in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.resolver;
using Elrevia.SCI.Impl.Delphi.DCU;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Statements;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions;
using Elrevia.Delphi;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Delphi
{
    static class NewResolver
    {

        #region PublicMethods
        /// <summary>
        /// Opens an updater on the type's file and fetches the parse tree for the type. It converts
        /// the tree into a resolver node and resolves it while the updater is still open. The
        /// updater is disposed when the using block exits, whether or not resolution succeeds.
        /// </summary>
        internal static SciElement Resolve(SourceAbstractType type)
        {
            using (IFileUpdater updater = type.file.GetUpdater())
            {
                Node n = NewParserHelper.Convert(updater.Get(type));
                return Resolve(type.Project, n, type);
            }
        }


        /// <summary>
        /// Same flow as Resolve(SourceAbstractType), applied to an inheritance clause: the ancestor
        /// named in the clause is resolved from its converted parse node.
        /// </summary>
        internal static SciElement ResolveInheritance(SourceInheritance inheritance)
        {
            using (IFileUpdater updater = inheritance.file.GetUpdater())
            {
                Node n = NewParserHelper.Convert(updater.Get(inheritance));
                return NewResolver.Resolve(inheritance.Project, n, inheritance);
            }
        }


        /// <summary>
        /// Separator used by FindN to split a parameter-signature string such as "Integer,String"
        /// into its arguments.
        /// </summary>
        private static char[] PARAM_DEVIDERS = new char[] { ',' };
        /// <summary>
        /// Keyed by type FullName, it holds the types whose resolution convertType has started but
        /// not finished. A key that is already present makes convertType fall back to the raw name
        /// instead of recursing again.
        /// </summary>
        private static Dictionary<String, SymType> sts = new Dictionary<string, SymType>();

        /// <summary>
        /// Normalises the node before resolving. A type parameter item is replaced by its name
        /// node. A binary operation keeps the type of the whole expression and continues with its
        /// right operand, so in a qualified access the member on the right is resolved with the
        /// expression's type.
        /// </summary>
        internal static SciElement Resolve(SciProject proj, Node n, SourceObjectBase t)
        {
            if (n is TypeParameterItemNode)
                n = ((TypeParameterItemNode)n).name;
            SymType st = null;
            if (n.kind == Node.Kind.BinaryOp)
            {
                st = n.type;
                n = ((BinaryOp)n).right;
            }

            // Namespace symbols have no model element of their own, so nothing is returned for
            // them.
            if (n.symbol != null && n.symbol.Kind == SymKind.Namespace)
            {
                return null;
            }
            if (st == null)
                st = n.type; //поправка для сложных записей типа Process.defaultInstance
            SciElement result;
            // A node that carries a type but no symbol is resolved through the type's own symbol.
            if (n.symbol == null && st != null)
            {
                result = ResolveRec(proj, st.Symbol, st, t);
                return result;
            }

            if (n.symbol == null)
                return null;
            // The symbol's declared type is used only when neither the expression nor the node
            // supplied one.
            if (st == null)
                st = n.symbol.SymType;
            return ResolveRec(proj, n.symbol, st, t);
        }

        /// <summary>
        /// Resolves the type of a node rather than the symbol it names. When the node has a type,
        /// that type's symbol is used. Otherwise the node's symbol with its declared type is used,
        /// and null is returned when the node has neither.
        /// </summary>
        internal static SciElement ResolveType(SciProject proj, Node node, SourceObjectBase t)
        {
            SciElement result = null;
            if (node.type == null)
            {
                if (node.symbol == null)
                    return null;

                result = ResolveRec(proj, node.symbol, node.symbol.SymType, t);
                return result;
            }

            result = ResolveRec(proj, node.type.Symbol, node.type, t);
            return result;
        }

        #endregion

        #region Find Namespaces

        /// <summary>
        /// Returns the first non-null result of the search routine over the containers, in
        /// enumeration order. With GetNamespaces this means the current project wins over its
        /// dependencies.
        /// </summary>
        private static SciElement FindInNamespaces<CONTAINER>(IEnumerable<CONTAINER> n, AlgUtil.To<CONTAINER, SciElement> serchRoutine)
        {
            foreach (var item in n)
            {
                SciElement el = serchRoutine(item);
                if (el != null)
                    return el;
            }
            return null;
        }

        /// <summary>
        /// Maps an element to the known class registered under its canonical qualified name. The
        /// original element is kept when the canonical name is the same or no known class is found,
        /// so null comes back only for null input.
        /// </summary>
        public static SciElement FindLibraryElement(SciElement element)
        {
            if (element == null)
                return null;

            SciElement el = element;
            string newName = DelphiLanguage.TransformQN2Canonical(element.QualifiedName, el);
            if (element.QualifiedName != newName)
            {
                SciElement findAnswer = null;

                findAnswer = element.Project.FindKnownClass(newName);

                if (findAnswer != null)
                    el = findAnswer;
            }

            return el;
        }

        /// <summary>
        /// Searches only the first class of kind Program in the namespace; later Program classes
        /// are never consulted. Null is returned when the namespace has no such class.
        /// </summary>
        private static SciElement FindInProgram(SciNamespace n, string sig)
        {
            foreach (SciClass item in n.Classes)
            {
                if (item.Kind == SciElementKind.Program)
                    return FindN(item, sig);
            }
            return null;
        }

        #endregion


        #region Private methods
        /// <summary>
        /// Wraps ResolveRecOriginal. Any exception thrown during resolution, including failed casts
        /// deep in the recursion, yields null. Every non-library result is then passed through
        /// FindLibraryElement so that callers get the canonical known class where one exists.
        /// </summary>
        static SciElement ResolveRec(SciProject proj, Symbol sym, SymType symType, SourceObjectBase t)
        {
            SciElement seResult = null;

            try
            {
                seResult = ResolveRecOriginal(proj, sym, symType, t);
                if ((seResult != null) && (seResult.Kind != SciElementKind.LibraryObject))
                    seResult = FindLibraryElement(seResult);
            }
            catch (Exception)
            {
            }

            return seResult;

        }

        /// <summary>
        /// Core dispatch on symbol kind. Generic types are handled first. Symbols whose container
        /// is a namespace are then looked up directly in namespaces. All others are found by
        /// resolving their container recursively and searching inside it.
        /// </summary>
        private static SciElement ResolveRecOriginal(SciProject proj, Symbol sym, SymType symType, SourceObjectBase t)
        {
            // A null symbol and symbols flagged as dispinterface both resolve to nothing.
            if (sym == null || (sym.Flags & SymFlags.Dispinterface) != 0)
                return null;
            switch (sym.Kind)
            {
                case SymKind.GenericTypeParameter:
                    {
                        // Resolves the generic type that declares this parameter. The cast throws
                        // when that container is not a template, and ResolveRec turns the
                        // exception into null.
                        var cont = ResolveRec(proj, symType.Container.Symbol, symType.Container, t);
                        return ResolveTemplateParameter(proj, sym, (SciTemplate)cont, t);
                    }
                case SymKind.GenericType:
                    {
                        // Only instantiated generic types are handled here. Any other generic type
                        // breaks out of the switch to the general namespace or container lookup
                        // below.
                        if (symType is ParameterizedObjectType)
                        {
                            var pot = symType as ParameterizedObjectType;
                            var symArg0 = sym;
                            // An instantiation may carry a separate symbol for its generic
                            // definition; that definition is the one whose template declaration is
                            // looked up.
                            if (symArg0.GenericTypeSymbol != null)
                                symArg0 = symArg0.GenericTypeSymbol;

                            SciTemplateEx template = null;
                            if (symArg0.Container != null && symArg0.Container.Kind == SymKind.Namespace)
                            {
                                string namespaseQN = GetNamespaceQN(symArg0.Container, proj);

                                var namespaces = GetNamespaces(namespaseQN, proj);
                                // Model templates are named with their arity, so "TList`1" is
                                // looked up as "TList<1>".
                                var originalName = adjustNameIfTemplate(symArg0.Name);

                                template = (SciTemplateEx)FindInNamespaces(namespaces, n => FindN(n, originalName));
                            }
                            else
                            {
                                // A generic nested in a class is found by resolving the enclosing
                                // class first, then searching its members.
                                var res_ext = ResolveRec(proj, symArg0.Container, pot.Container, t);
                                if (res_ext == null || !(res_ext is SciClass))
                                    return null;
                                var originalName = adjustNameIfTemplate(symArg0.Name);
                                var found = FindN((SciClass)res_ext, originalName);
                                if (found is SciTemplateEx)
                                    template = (SciTemplateEx)found;
                            }


                            if (template == null)
                            {
                                return null;
                            }

                            // When the first type argument is the generic's own parameter, the
                            // symbol names the open generic from inside itself, so the template is
                            // returned without instantiating it.
                            if ((pot.TypeParams[0] as Symbol).Container == sym && (pot.TypeParams[0] as Symbol).Kind == SymKind.GenericTypeParameter)
                            {
                                return template;
                            }

                            {
                                // Builds one model element per type argument, in order. Arguments
                                // that are generic parameters are resolved against the enclosing
                                // template, and the others are resolved recursively.
                                List<SciElement> ol = new List<SciElement>();
                                foreach (Symbol item in pot.TypeParams)
                                {
                                    SciElement el = null;
                                    if (item.Kind == SymKind.GenericTypeParameter)
                                    {
                                        el = ResolveTemplateParameter(proj, item, template, t);
                                    }
                                    else
                                    {
                                        el = ResolveRec(proj, item, item.SymType, t);
                                    }

                                    if (el == null)
                                    {
                                        // An unresolved argument becomes a DcuElement built from
                                        // the symbol, so the argument list keeps the generic's
                                        // arity.
                                        el = new DcuElement(null, null, item, item.Name);
                                    }
                                    ol.Add(el);
                                }
                                return template.getInstantiation(null, ol);
                            }
                        }
                        break;
                    }
            }


            // Symbols declared directly in a namespace are searched in the matching namespace of
            // this project and then of each dependency.
            if (sym.Container != null && sym.Container.Kind == SymKind.Namespace)
            {
                string namespaseQN = GetNamespaceQN(sym.Container, proj);

                IEnumerable<SciNamespace> namespaces = GetNamespaces(namespaseQN, proj);

                switch (sym.Kind)
                {
                    case SymKind.Type:
                        {
                            var name = sym.Name;

                            return FindInNamespaces(namespaces, n => FindN(n, name));
                        }
                    case SymKind.GenericType:
                        {
                            var originalName = adjustNameIfTemplate(sym.Name);
                            return (SciTemplateEx)FindInNamespaces(namespaces, n => FindN(n, originalName));
                        }
                    case SymKind.Procedure:
                    case SymKind.Function:
                    case SymKind.Method:
                    case SymKind.OverloadedProc:
                    case SymKind.Operator:
                    case SymKind.Constructor:
                    case SymKind.Destructor:
                        {
                            // Routines are matched on name plus parameter list. For example, a
                            // procedure Foo taking one Integer is searched as "Foo(" followed by
                            // the converted Integer type name and ")".
                            var sig = adjustNameIfTemplate(sym.Name) + getParametersSignature(sym, false, proj);

                            return FindInNamespaces(namespaces, n => FindInProgram(n, sig));
                        }

                    case SymKind.Variable:
                    case SymKind.ExceptionVariable:
                    case SymKind.ThreadVariable:
                    case SymKind.TypedConstant:
                    case SymKind.Constant:
                        {
                            // Variables and constants carry no parameters, so they are matched on
                            // the bare name.
                            var sig = sym.Name;
                            return FindInNamespaces(namespaces, n => FindInProgram(n, sig));
                        }
                    case SymKind.Property:
                        {
                            var sig = sym.Name;
                            return FindInNamespaces(namespaces, n => FindInProgram(n, sig));
                        }

                    default:
                        return null;
                }
            }
            else
            {

                // Symbols outside a namespace are resolved through their container, so every
                // branch below recurses on sym.Container first.
                switch (sym.Kind)
                {
                    case SymKind.Type:
                    case SymKind.NestedType:
                        {
                            if (sym.SymType != null)
                            {
                                var frm = sym.SymType.Form;
                                // Record, enum and array types whose names start with "$" are
                                // matched to the variable, field, constant or result that is
                                // declared with that same type in the same container.
                                if (frm == TypeForm.RecordType || frm == TypeForm.EnumType || frm == TypeForm.ArrayType)
                                {
                                    //нашли тип записи

                                    if (sym.Name.StartsWith("$") && sym.Container != null && sym.Container.SymType != null && sym.Container.SymType is AggregateType)
                                    {
                                        var at = sym.Container.SymType as AggregateType;

                                        foreach (Symbol item in at.childSymbols.Values)
                                        {
                                            if (item.Kind == SymKind.TypedConstant
                                            || item.Kind == SymKind.Variable
                                            || item.Kind == SymKind.FunctionResult
                                            || item.Kind == SymKind.ThreadVariable
                                            || item.Kind == SymKind.Field
                                            )
                                            if (item.SymType == sym.SymType && item.Container == sym.Container)
                                            {
                                                //тут та если это тот!
                                                var xx = item;
                                                // The matching item is resolved and its declared
                                                // type's referenced element is returned. If the
                                                // resolved element is not a variable, the cast
                                                // throws and ResolveRec returns null.
                                                var el = ResolveRec(proj, xx, xx.SymType, t);
                                                var v = (SciVariable)el;
                                                return v != null ? v.Type.ReferencedElement : null;
                                            }
                                        }
                                    }
                                }
                            }
                            // Types of unknown form cannot be matched in the model.
                            if (sym.SymType != null && sym.SymType.Form == TypeForm.Unknown)
                            {
                                return null;
                            }
                            if (sym.Container == null)
                            {
                                return null;
                            }
                            // Types declared inside a routine are found among the declarations of
                            // that routine's body, matched by name without regard to case.
                            switch (sym.Container.Kind)
                            {
                                case SymKind.Procedure:
                                case SymKind.Function:
                                case SymKind.Operator:
                                case SymKind.Constructor:
                                case SymKind.Destructor:
                                    {
                                        var el = ResolveRec(proj, sym.Container, symType == null ? null : symType.Container, t);
                                        var body = NewResolver.GetCorrespondingBody(t, el);
                                        if (body != null)
                                        {

                                            var de = body.DeclaredElements;

                                            return (SciElement)AlgUtil.Find(de, o => (o as SciElement).Name.Equals(sym.Name, StringComparison.InvariantCultureIgnoreCase));
                                        }
                                        return null;
                                    }


                                case SymKind.Method:
                                case SymKind.Field:
                                default:
                                    {
                                        SymType containerType = null;
                                        if (symType == null)
                                            containerType = sym.Container.SymType;
                                        else
                                            // добавлен symType.Container, потому что ResolveRec должен опираться на тот тип, которому принадлежит текущий символ.
                                            // В случае, когда класс-потомок наследует метод класса-предка, ResolveRec будет переходить к предку, что не правильно
                                            containerType = symType.Container;

                                        SciElement el = ResolveRec(proj, sym.Container, containerType, t);
                                        if (el == null)
                                        {
                                            return null;
                                        }

                                        // Types nested in a class or similar container are matched
                                        // by name inside the resolved container. A container that
                                        // is not a class gives null through the cast with as.
                                        return FindN(el as SciClass, sym.Name);
                                    }
                            }
                        }
                    // The container is resolved before the switch. Inner procedures are matched by
                    // signature against the body's inner functions. Procedures in a class or
                    // generic class are matched by name plus parameter signature.
                    case SymKind.Procedure:
                        {
                            SciElement el = ResolveRec(proj, sym.Container, sym.Container.SymType, t);
                            switch (sym.Container.Kind)
                            {
                                case SymKind.Procedure:
                                case SymKind.Function:
                                case SymKind.Operator:
                                case SymKind.Constructor:
                                case SymKind.Destructor:
                                    {
                                        var body = NewResolver.GetCorrespondingBody(t, el);
                                        if (body == null)
                                        {
                                            return null;
                                        }

                                        var syg = adjustNameIfTemplate(sym.Name) + getParametersSignature(sym, false, proj);
                                        // Only DelphiInnerFunction declarations are considered,
                                        // and the comparison ignores case. For example, a nested
                                        // "Helper(Integer)" matches a declared "helper(integer)".
                                        return (SciElement)AlgUtil.Find(body.DeclaredElements, o => o is DelphiInnerFunction && (o as DelphiInnerFunction).Signature.Equals(syg, StringComparison.InvariantCultureIgnoreCase));
                                    }
                                case SymKind.Type:
                                    {

                                        return FindN(el as SciClass, adjustNameIfTemplate(sym.Name) + getParametersSignature(sym, false, proj));
                                    }
                                case SymKind.GenericType:
                                    {
                                        return FindN(el as SciClass, adjustNameIfTemplate(sym.Name) + getParametersSignature(sym, false, proj));
                                    }
                                default:
                                    return null;
                            }
                        }
                    case SymKind.Function:
                    case SymKind.Method:
                    case SymKind.OverloadedProc:
                    case SymKind.Operator:
                    case SymKind.Destructor:
                        {
                            // The container's type comes from the symbol type's container when one
                            // exists. Otherwise it comes from the container symbol's own type, the
                            // same rule used for nested types above.
                            SymType containerType = symType != null ? symType.Container : null;
                            if (containerType == null)
                                containerType = (sym.Container != null) ? sym.Container.SymType : null;
                            SciElement el = ResolveRec(proj, sym.Container, containerType, t);
                            if (el is SciClass)
                            {
                                // The name gets the generic arity, so a method Map with one
                                // generic parameter and a single Integer argument is searched as
                                // "Map<1>(" followed by the converted Integer name and ")".
                                var sig = adjustNameIfGeneric(sym) + getParametersSignature(sym, false, proj);
                                return FindN(el as SciClass, sig);
                            }
                            else if (el is SciMethod && GetGenericParamNum(sym) > 0)
                            {
                                // When the container itself resolves to a method and the symbol is
                                // generic, the lookup moves to the class that holds that method.
                                var cl = ((SciClassPart)el.ContainingScope).CorrespondingClass;
                                var sig = adjustNameIfGeneric(sym) + getParametersSignature(sym, false, proj);
                                return FindN(cl, sig);
                            }
                            return null;
                        }
                    case SymKind.Constructor:
                        {
                            // The container is resolved with its own declared type, and typedef
                            // aliases are then followed to the real class before its constructors
                            // are searched.
                            SciElement el = ResolveRec(proj, sym.Container, sym.Container.SymType, t);
                            if (el == null)
                            {
                                return null;
                            }

                            var myS = getParametersSignature(sym, false, proj);
                            el = ResolveTypeDef(el);
                            if (el is SciScope)
                            {
                                SciScope scope = el as SciScope;
                                var res = (SciElement)AlgUtil.Find(scope.DeclaredElements, o =>
                                {
                                    if (((SciElement)o).Kind == SciElementKind.Constructor)
                                    {
                                        string sigx = (o as SciMember).Signature;
                                        string withoutsigx = (o as SciElement).Name;
                                        // Strips the constructor name from its signature so only
                                        // the parameter part is compared. For example,
                                        // "Create(Integer)" with name "Create" leaves "(Integer)",
                                        // which is compared with myS.
                                        string z = sigx.Substring(withoutsigx.Length);
                                        if (z.Equals(myS, StringComparison.InvariantCultureIgnoreCase))
                                            return true;
                                    }
                                    return false;
                                });
                                return res;
                            }
                            return null;
                        }
                    case SymKind.Field:
                        {
                            // Fields are looked up by name in the class that owns the field's type
                            // context (symType.Container). A null symType throws, and ResolveRec
                            // turns that into null.
                            SciElement el = ResolveRec(proj, sym.Container, symType.Container, t);
                            return FindN(el as SciClass, sym.Name);
                        }

                    case SymKind.ExceptionVariable:
                        {
                            var xx = t;
                            // Walks the owner chain of the source object outward and returns the
                            // parameter of the nearest catch block whose name matches the symbol.
                            foreach (var item in AlgUtil.Iterate(xx, o => o.Owner))
                            {
                                if (item is SciCatchBlockStatement)
                                {
                                    SciCatchBlockStatement cbs = (SciCatchBlockStatement)item;
                                    if (cbs.Parameter.Name.Equals(sym.Name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        return cbs.Parameter;
                                    }
                                }
                            }
                            return null;
                        }

                    case SymKind.Property:
                        {
                            var el = ResolveRec(proj, sym.Container, sym.Container.SymType, t);
                            // getParametersSignature returns an empty string whenever its property
                            // flag is set, so properties are matched on the bare name here.
                            return FindN(el as SciClass, sym.Name + getParametersSignature(sym, true, proj));
                        }

                    case SymKind.FunctionResult:
                        {
                            var el = ResolveRec(proj, sym.Container, symType.Container, t);
                            // The function's "result" local is searched first in the body
                            // enclosing the source object, then in the method's own body.
                            var body = NewResolver.GetCorrespondingBody(t, el);
                            if (body == null && el != null)
                                body = ((SciMethod)el).Body;
                            if (body != null)
                            {
                                return (SciElement)AlgUtil.Find(body.DeclaredElements, o => ((SciElement)o).Name.Equals("result", StringComparison.InvariantCultureIgnoreCase));
                            }
                            return null;
                        }

                    case SymKind.ValueParameter:
                    case SymKind.VariableParameter:
                    case SymKind.ConstParameter:
                    case SymKind.OutVariableParameter:
                        {
                            // The routine is resolved with no type context, and its parameter list
                            // is searched by name without regard to case. If the routine does not
                            // resolve to a function, the cast throws and ResolveRec turns that
                            // into null.
                            var el = ResolveRec(proj, sym.Container, null, t);
                            if (el == null)
                            {
                                return null;
                            }

                            return (SciElement)AlgUtil.Find(((SciFunction)el).ParameterList.Parameters, o => ((SciElement)o).Name.Equals(sym.Name, StringComparison.InvariantCultureIgnoreCase));
                        }

                    case SymKind.Variable:
                    case SymKind.TypedConstant:
                    case SymKind.Constant:
                        {
                            if (sym.Container == null)
                                return null;
                            // Variables and constants are searched in a routine's body when the
                            // container is a routine, and among the members when it is a type. Any
                            // other kind of container gives null.
                            var el = ResolveRec(proj, sym.Container, sym.Container.SymType, t);
                            if (el == null)
                                return null;

                            switch (sym.Container.Kind)
                            {
                                case SymKind.Procedure:
                                case SymKind.Function:
                                case SymKind.Operator:
                                case SymKind.Constructor:
                                case SymKind.Destructor:
                                    {
                                        var body = NewResolver.GetCorrespondingBody(t, el);
                                        if (body == null)
                                            return null;

                                        return (SciElement)AlgUtil.Find(body.DeclaredElements, o => (o as SciElement).Name.Equals(sym.Name, StringComparison.InvariantCultureIgnoreCase));
                                    }
                                case SymKind.Type:
                                    return FindN(el as SciClass, sym.Name);
                                default:
                                    return null;
                            }
                        }

                    default:
                        {
                            return null;
                        }
                }
            }
        }

        /// <summary>
        /// Counts generic parameters from three sources in turn: the compiled type's parameter
        /// list, the parse node's generic parameters, and finally the number after a backtick in
        /// the name. For example, "TPair`2" with neither of the first two sources gives 2.
        /// </summary>
        internal static int GetGenericParamNum(Symbol sym)
        {
            var compiledType = sym.SymType as CompilerObjectType;
            if (compiledType != null)
            {
                var typeParams = compiledType.TypeParams;
                return typeParams == null ? 0 : typeParams.Count;
            }
            var dnode = (Node)sym.Data;
            if (dnode == null)
            {
                // разбираем имя вида typename`2
                int pos = sym.Name.IndexOf("`");
                // A backtick at position 0 or no backtick at all counts as non-generic.
                return pos<=0 ? 0 : int.Parse(sym.Name.Substring(pos+1));
            }
            return dnode.GenericParms != null ? dnode.GenericParms.Count : 0;
        }

        /// <summary>
        /// Appends the arity in angle brackets for generic symbols. For example, "Map" with one
        /// parameter becomes "Map&lt;1&gt;", and names of non-generic symbols are returned
        /// unchanged.
        /// </summary>
        private static String adjustNameIfGeneric(Symbol sym)
        {
            int paramnum = GetGenericParamNum(sym);

            return paramnum <= 0 ? sym.Name : sym.Name + "<" + paramnum.ToString() + ">";
        }


        /// <summary>
        /// Returns original name for the template type f.e. returns "TList&lt;1&gt;" for "TList`1"
        /// </summary>
        internal static String adjustNameIfTemplate(String p)
        {
            // A name with no backtick, or with a backtick only at position 0, is returned
            // unchanged.
            int index = p.IndexOf("`");
            return index <= 0 ? p : p.Substring(0, index) + "<" + p.Substring(index + 1) + ">";
        }

        /// <summary>
        /// Returns raw type name. f.e. returns "TFred" for "TFred`2"
        /// </summary>
        internal static string getPureNameIfTemplate(string p)
        {
            // Cuts the name at the first backtick, so "TFred`2" becomes "TFred". The name is kept
            // whole when the backtick is missing or leads the string.
            int index = p.IndexOf('`');
            return index <= 0 ? p : p.Substring(0, index);
        }



        /// <summary>
        /// Returns the first template parameter whose name equals the given name without regard to
        /// case, or null when there is none.
        /// </summary>
        private static SciElement FindTemplateParameterByName(SciTemplate template, string name)
        {
            foreach (SciElement item in template.TemplateParameterList.Parameters)
            {
                if (item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    return item;
            }

            return null;

        }

        /// <summary>
        /// Searches for a template parameter by name from the source object outward. It checks each
        /// owning template, and for class parts the class they belong to. Only when nothing matches
        /// is the explicitly passed template tried, which may be null.
        /// </summary>
        private static SciElement ResolveTemplateParameter(SciProject proj, Symbol sym, SciTemplate template, SourceObjectBase t)
        {
            for (SourceObjectBase item = t; item != null; item = item.Owner)
            {
                var itemTemplate = item as SciTemplate;
                if (itemTemplate != null)
                {
                    var parameter = FindTemplateParameterByName(itemTemplate, sym.Name);
                    if (parameter != null)
                        return parameter;
                }

                if (item is SciClassPart)
                {
                    var cl = ((SciClassPart)item).CorrespondingClass;
                    var classTemplate = cl as SciTemplate;

                    if (classTemplate != null)
                    {
                        var parameter = FindTemplateParameterByName(classTemplate, sym.Name);
                        if (parameter != null)
                            return parameter;
                    }
                }
            }

            if (template != null)
            {
                var parameter = FindTemplateParameterByName(template, sym.Name);
                if (parameter != null)
                    return parameter;
            }

            return null;
        }

        /// <summary>
        /// Lazily yields the namespace with the given qualified name, first from the project itself
        /// and then from each dependency that has it. Projects lacking the namespace are skipped.
        /// </summary>
        private static IEnumerable<SciNamespace> GetNamespaces(string namespaseQN, SciProject proj)
        {
            var proj_namespaces = proj.FindNamespace(namespaseQN);

            if (proj_namespaces != null)
                yield return proj_namespaces;

            foreach (SciProject item in SciModelAccess.Model.GetDependencies(proj))
            {
                var res = item.FindNamespace(namespaseQN);
                if (res != null)
                    yield return res;
            }
        }

        /// <summary>
        /// Joins the names of all containers from the root down to the symbol with dots. For
        /// example, a symbol B whose container is A, which has no container, gives "A.B".
        /// </summary>
        private static string GetNamespaceQN(Symbol symbol)
        {
            if (symbol.Container == null)
                return symbol.Name;
            return GetNamespaceQN(symbol.Container) + "." + symbol.Name;
        }

        private static string GetNamespaceQN(Symbol symbol, SciProject proj)
        {
            string qn = GetNamespaceQN(symbol);

            // In a Delphi .NET project, non-fake symbols lose their last name segment, so "A.B.C"
            // becomes "A.B". A name without a dot is kept as is.
            if ((proj is DelphiProject) && ((DelphiProject)proj).IsDelphiDotNet && (((symbol.Flags & SymFlags.Fake)==0)))
            {
                int p = qn.LastIndexOf('.');
                if (p > 0)
                    qn = qn.Substring(0, p);
            }

            return qn;

        }


        /// <summary>
        /// Finds the body of method e that encloses the source object, by walking outward through
        /// nested code blocks. A block matches when it is owned by e or by a member definition of
        /// e. When there is no source object or no enclosing block matches, e's own body is used,
        /// and e must then be a method.
        /// </summary>
        private static SciCodeBlock GetCorrespondingBody(SourceObjectBase t, SciElement e)
        {
            if (e == null)
                return null;
            if (t == null)
            {
                return ((SciMethod)e).Body;
            }

            SciCodeBlock ret = t.ContainingScope as SciCodeBlock;
            while (ret != null)
            {
                var xx = ret.Owner as SciMemberDefinition;
                if (ret.Owner == e || ((xx != null) && (xx.Member == e)))
                    break;
                ret = ret.ContainingScope as SciCodeBlock;
            }
            return ret ?? ((SciMethod)e).Body;
        }


        /// <summary>
        /// функция возвращает siобъект с данным именем или сигнатурой, если точно такого вхождения нет,ищет неточные вхождения
        /// </summary>
        private static SciElement FindN(SciContainer container, string p)
        {   
            if (container == null)
                return null;

            // Light containers do their own lookup and bypass the matching below.
            if (container is SciLightContainer)
            {
                return (container as SciLightContainer).Find(p);
            }

            object obj=AlgUtil.Find(container.Objects, o =>
            {
                //проверим это сигнатура
                SciMember sm;
                SciElement el;
                if ((sm = o as SciMember) != null)
                {
                    string signature = sm.Signature;
                    //если сигнатура совпала, то вернем ее
                    if (signature.Equals(p, StringComparison.InvariantCultureIgnoreCase))
                        return true;
                    // Template members get a second, looser match. The part of the signature
                    // before "(" must contain "<" and start p. The argument types in p are then
                    // compared one by one with the member's parameter types.
                    if (sm is SciTemplate)
                    {
                        //уберем его параметры из сигнатуры
                        var pc = (sm as SciTemplate).TemplateParameterList.Count;
                        if (pc > 0)
                        {
                            var lb_index = signature.IndexOf('(');
                            var signatureName = lb_index > 0 ?
                                signature.Substring(0, lb_index) : signature;
                            if (signatureName.IndexOf('<') > 0)
                            {
                                if (p.StartsWith(signatureName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    lb_index = p.IndexOf('(');
                                    if (lb_index > 0)
                                    {
                                        // Takes the text between the first "(" and the final
                                        // character of p, which is assumed to be ")". For example,
                                        // "Add<1>(Integer,String)" gives "Integer,String", split
                                        // into two arguments.
                                        var chkSig = p.Substring(lb_index + 1, p.Length - lb_index - 2);
                                        var args = chkSig.Split(PARAM_DEVIDERS, StringSplitOptions.RemoveEmptyEntries);
                                        int i = 0;
                                        var parameterList = (sm as SciMethod).ParameterList;
                                        foreach (SciParameter param in parameterList.Parameters)
                                        {
                                            if (args.Length <= i)
                                                break;
                                            var typeX = param.Type;
                                            if (null != typeX)
                                            {
                                                var refX = typeX.ReferencedElement;
                                                // A parameter typed with a template parameter
                                                // accepts any argument. Otherwise the type's
                                                // qualified name must equal the argument, and a
                                                // parameter whose referenced type is null stops the
                                                // match.
                                                if (null == refX || ((refX.Kind != SciElementKind.TemplateParameter)
                                                    && !refX.QualifiedName.Equals(args[i], StringComparison.InvariantCultureIgnoreCase)))
                                                break;                                            
                                            }
                                            ++i;
                                        }
                                        
                                        // Matches only when every argument was checked. For
                                        // example, parameters (T, String) against
                                        // "Add<1>(Integer,String)" succeed when the second type's
                                        // qualified name equals "String".
                                        if (i == args.Length)
                                            return true;
                                    }
                                }
                            }
                        }
                   }
                    return false;
                }

                //проверим это не шаблон, у которого не совпали сигнатуры
                if ((el = o as SciElement) != null)
                {
                    var name = el.Name;
                    // Non-member elements must start p. Templates with parameters have their arity
                    // appended before the full comparison, so class "TList" with one parameter
                    // matches "TList<1>".
                    if (p.StartsWith(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (el is SciTemplate)
                        {
                            var pc = (el as SciTemplate).TemplateParameterList.Count;
                            if (pc > 0)
                            {
                                name += ("<" + pc.ToString() + ">");
                            }
                        }
                        return name.Equals(p, StringComparison.InvariantCultureIgnoreCase);
                    }
                    return false;
                }

                return false;
            });

            return (SciElement)obj;
        }


        /// <summary>
        /// Resolves a name or dotted path among a container's members. Members are compared by
        /// signature, array properties end in "[]", and constructors are keyed as "#ctor" plus
        /// their parameter list. For "a.b", member "a" is found and "b" is searched inside it.
        /// </summary>
        private static SciElement FindInsideClass(string name, SciContainer container)
        {
            foreach (SciObject o in container.Objects)
            {
                SciElement e = o as SciElement;
                if (e != null)
                {
                    SciMember m = o as SciMember;
                    string member_name = e.Name;
                    if (m != null)
                    {
                        member_name = m.Signature;
                        switch (m.Kind)
                        {
                            case SciElementKind.ArrayProperty:
                                {
                                    if (!member_name.EndsWith("]"))
                                    {
                                        member_name += "[]";
                                    }
                                    break;
                                }
                            case SciElementKind.Constructor:
                                {
                                    member_name = "#ctor" + member_name.Substring(member_name.IndexOf('('));
                                    break;
                                }
                        }
                    }
                    if (String.Compare(member_name, name, true) == 0)
                        return e;
                    // The prefix check uses the lower-cased member name with a case-sensitive
                    // StartsWith, so a dotted path matches here only when its prefix is lower
                    // case.
                    if (name.StartsWith(member_name.ToLower() + "."))
                    {
                        string sub_name = name.Substring(member_name.Length + 1);
                        SciContainer sub_container = e as SciContainer;
                        if (sub_container != null)
                            return FindInsideClass(sub_name, sub_container);
                        SciFunction func = e as SciFunction;
                        if (func != null)
                        {
                            SciElement res = FindInsideClass(sub_name, func.ParameterList);
                            if (res != null)
                                return res;
                            // GetMethodBody returns null for a null context, so here a name not
                            // found among the parameters gives null.
                            SciCodeBlock block = GetMethodBody(func,null);
                            return block != null ? FindInsideClass(sub_name, block) : null;
                        }
                        SciVariable variable = e as SciVariable;
                        if (variable != null)
                        {
                            SciType st = variable.Type;
                            if (st != null)
                                sub_container = st.ReferencedElement as DelphiInlineClass;
                            return sub_container != null ? FindInsideClass(sub_name, sub_container) : null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the body of meth that encloses the given deep object. It starts from the object's
        /// own body block, or the block of its foreach statement, or else the nearest
        /// MethodBodyBlock among its owners. It then climbs through the bodies of enclosing
        /// functions until one is owned by meth.
        /// </summary>
        private static SciCodeBlock GetMethodBody(SciFunction meth,SciObject deep_context)
        {
            if (deep_context != null)
            {
                MethodBodyBlock body = null;
                if (deep_context is DelphiExpressionBase)
                {
                    body = (MethodBodyBlock)((DelphiExpressionBase)deep_context).BodyBlock;
                }
                else if (deep_context is DelphiStatementForeach.DelphiForeachParameter)
                {
                    body = (MethodBodyBlock)((DelphiStatementForeach.DelphiForeachParameter)deep_context).foreach_block.BodyBlock;
                }
                if (body == null)
                {
                    // find body block in outline parents
                    SciObject up = deep_context;
                    while (up != null)
                    {
                        if (up is DelphiDeepObject)
                            up = ((DelphiDeepObject)up).Owner;
                        else if (up is DelphiType)
                            up = ((DelphiType)up).Owner;
                        else if (up is DelphiLocalElement)
                            up = ((DelphiLocalElement)up).Owner;
                        else
                            break;
                        body = up as MethodBodyBlock;
                        if (body != null)
                            break;
                    }
                }
                if (body==null)
                    return null;
                while (true)
                {
                    if (body.Owner == meth)
                    {
                        return body;
                    }
                    // The body's owner is cast to a function to reach the body that encloses it.
                    // This moves outward one nesting level per iteration, and the loop stops with
                    // null at the outermost body.
                    SciFunction body_meth = (SciFunction)body.Owner;
                    body = body_meth.ContainingScope as MethodBodyBlock;
                    if (body == null)
                        break;
                }
            }
            return null;
        }
        #region Type conversion funcs
        /// <summary>
        /// Turns a compiler type into the string used in parameter signatures. Pointers, arrays and
        /// sets wrap their base or element type; for example, a pointer to an array of T gives T's
        /// name plus "[]*". Other types are resolved to a model element and written as its
        /// canonical qualified name.
        /// </summary>
        internal static string convertType(SymType type, SciProject proj, SourceObjectBase t)
        {
            switch (type.Form)
            {
                case TypeForm.Unknown:
                    // Unknown types contribute an empty string to the signature.
                    return "";
                case TypeForm.PointerType:
                    {
                        PointerType ptr = (PointerType)type;
                        if (ptr.BaseType == null)
                            return type.FullName;
                        return convertType(ptr.BaseType, proj, t) + "*";
                    }
                case TypeForm.ArrayType:
                    {
                        ArrayType at = (ArrayType)type;
                        if (at.ElementType == null)
                            return at.FullName;
                        return convertType(at.ElementType, proj, t) + "[]";
                    }
                case TypeForm.SetType:
                    {
                        SetType set = (SetType)type;
                        if (set.ElementType == null)
                            return set.FullName;
                        return "set@" + convertType(set.ElementType, proj, t);
                    }
                case TypeForm.GenericTypeParameter:
                    return type.Name;
                default:
                    {
                        SciElement result = null;

                        {
                            string key = type.FullName;
                            // The type's key is held in sts only while ResolveRec runs. A type met
                            // again during its own resolution skips this block and, with result
                            // still null, is written as its FullName.
                            if (!sts.ContainsKey(key))
                            {
                                sts.Add(key, type);

                                result = ResolveRec(proj, type.Symbol, type, t);

                                sts.Remove(key);
                            }

                            if (result == null)
                                return key;
                        }
                        // Aliases are followed to the type they name, so an alias and its target
                        // give the same signature text.
                        result = ResolveTypeDef(result);
                        return DelphiLanguage.TransformQN2Canonical(result.QualifiedName, result);

                    }
            }
        }

        /// <summary>
        /// Follows a chain of typedefs to the first element that is not a typedef, or stops at a
        /// null reference. The list of visited elements stops the loop when typedefs form a cycle,
        /// returning the element at which the cycle was detected.
        /// </summary>
        internal static SciElement ResolveTypeDef(SciElement element)
        {

            SciElement result = element;
            if (result is SciTypeDef)
            {
                List<SciElement> chain = new List<SciElement>();
                chain.Add(result);
                SciTypeDef typeDef = (SciTypeDef)result;
                while (typeDef != null)
                {
                    SciElement referenced = typeDef.OriginalType.ReferencedElement;
                    if (referenced == null)
                        break;
                    result = referenced;
                    typeDef = result as SciTypeDef;
                    if (chain.Contains(result))
                        break;
                    chain.Add(result);
                }
            }
            return result;
        }


        /// <summary>
        /// Builds a comma-separated list of converted parameter types for a procedural symbol, with
        /// "ref@" for var parameters and "out@" for out parameters. For example, (var A: X; out B:
        /// Y; C: Z) gives "ref@X,out@Y,Z" with each type converted. Non-procedural symbols give an
        /// empty string.
        /// </summary>
        internal static string getParametersSignature(Symbol s, SciProject proj, SourceObjectBase t)
        {
            ProcedureType pt = s.SymType as ProcedureType;
            if (pt == null)
                return String.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pt.ParamCount; i++)
            {
                Symbol p = pt.GetParam(i);
                if (i > 0)
                    sb.Append(",");
                if (p.Kind == SymKind.VariableParameter)
                    sb.Append("ref@");
                else if (p.Kind == SymKind.OutVariableParameter)
                    sb.Append("out@");
                sb.Append(convertType(p.SymType, proj, t));
            }
            return sb.ToString();
        }

        /// <summary>
        /// For routines, wraps the parameter list in parentheses, so a parameterless procedure
        /// gives "()". When the property flag is set, every path returns an empty string.
        /// </summary>
        internal static String getParametersSignature(Symbol s, Boolean property, SciProject proj)
        {
            if (property)
            {
                ProcedureType pt1 = s.SymType as ProcedureType;
                if (pt1 == null || !s.ContainsFlag(SymFlags.Array))
                {
                    return "";
                }
                return "";
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(property ? "[" : "(");
            // The source object is not passed on, so template parameters met while converting
            // these types are resolved without the enclosing source context.
            sb.Append(getParametersSignature(s, proj, null));
            sb.Append(property ? "]" : ")");
            return sb.ToString();
        }

        #endregion
        #endregion
    }
}
