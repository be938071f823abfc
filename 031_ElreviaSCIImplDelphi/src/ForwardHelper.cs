/*
 * Keeps Delphi type declarations in an order where a used type is known before the code that uses
 * it. EnsureForward is the main entry point. An element from another file gets a uses clause
 * through EnsureImport. One in the same file either gets a forward declaration inserted after the
 * type keyword, or, when a forward cannot serve, goes to EnsureDeclarationBeneath, which moves the
 * user's declaration and the declarations depending on it below the used one. That move runs
 * CalculateActualObjects, GetActive, GetDependants, ClasifySingle and Resort in turn, and
 * ClasifyReference decides for each reference whether a forward suffices. The class holds no state
 * besides four static delegates.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Instantiations;
using Tuples = Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Delphi
{
    public sealed class ForwardHelper
    {
        /// <summary>
        /// Outcome of classifying a reference: Nothing needs no change, Move means the dependent
        /// declaration must come after the referenced one, and Forvard means a forward declaration
        /// of the referenced type is enough.
        /// </summary>
        enum ActionToDo { Nothing, Move, Forvard };
        /// <summary>
        /// Fold state for Resort, where anchor is the object after which the next moved declaration
        /// is pasted; the constructor always sets isType to true.
        /// </summary>
        struct CurrentContext
        {
            public SourceObject anchor;
            bool isType;
            public CurrentContext(SourceObject scp)
            {
                anchor = scp;
                isType = true;
            }
            /// <summary>
            /// Yields the prefix pasted before a moved declaration: "type\n" only when going from a
            /// type context to a non-type one, otherwise an empty string.
            /// </summary>
            public static string operator -(CurrentContext from, CurrentContext to)
            {

                StringBuilder sb = new StringBuilder();
                if (from.isType && !to.isType)
                    sb.Append("type\n");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Steps from a reference to its owner when that owner is itself a reference; with
        /// AlgUtil.Iterate in ClasifyReference it walks the chain of enclosing references.
        /// </summary>
        static AlgUtil.To<SciReference, SciReference> roger = delegate(SciReference rel) { return rel.Owner as SciReference; };
        /// <summary>
        /// Tests whether a reference in that chain is an inheritance clause.
        /// </summary>
        static AlgUtil.ToBool<SciReference> stub = delegate(SciReference sb) { return sb is SourceInheritance; };
        /// <summary>
        /// Used by GetTemplateParametersString: pexp takes each parameter's name and strSum joins
        /// two strings with a semicolon, so names T and U fold to "T;U".
        /// </summary>
        static AlgUtil.To<SciTemplateNonSpecializedParameter, string> pexp = delegate(SciTemplateNonSpecializedParameter p) { return p.Name; };
        static AlgUtil.TwoParam<string, string, string> strSum = delegate(String s1, String s2) { return s1 + ";" + s2; };

        /// <summary>
        /// Climbs ContainingScope while it is still a class part and returns the last one as a
        /// SourceClassPart; null input gives null, and for a class nested two deep the top-level
        /// part is returned.
        /// </summary>
        private static SourceClassPart GetOutermostClass(SciClassPart sciClass)
        {
            if (sciClass == null)
                return null;
            SciClassPart res = sciClass;
            while (res.ContainingScope is SciClassPart)
                res = (SciClassPart)res.ContainingScope;
            return (SourceClassPart)res;
        }

        /// <summary>
        /// True when cl, or a class nested in it at any depth, lists from directly among its
        /// inheritances; e.g. TA holding a nested TB = class(TX) is dependent on TX.
        /// </summary>
        private static bool isDependent(SciClass cl, SciClass from)
        {
            foreach (SciInheritance inh in cl.Inheritances)
            {
                if (inh.ReferencedElement == from)
                    return true;
            }
            foreach (SciClass nestedClass in cl.Classes)
            {
                if (isDependent(nestedClass, from))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Owner step used with AlgUtil.Iterate to build owner chains; it yields null when the
        /// owner is not a T.
        /// </summary>
        private static T OwnerAs<T>(T t) where T : SourceObjectBase 
        {
            return (t.Owner as T); 
        }

        /// <summary>
        /// Moves the user side (fromObject, or its outermost class part that differs from the used
        /// side) below the used declaration, together with every declaration between the two that
        /// depends on what is moved. Nothing happens when the user side already starts after the
        /// used side.
        /// </summary>
        public static void EnsureDeclarationBeneath(SciObject usedClass, SourceClassPart userClassPart, SourceObject fromObject)
        {
            SourceObject fromObjectActual, toObjectActual;
            CalculateActualObjects(usedClass, userClassPart, fromObject, out fromObjectActual, out toObjectActual);
            if (fromObjectActual.GetPositions().StartOffset > toObjectActual.GetPositions().StartOffset)
                return;

            
            // Objects in the used side's container whose start lies from the user start up to, but
            // not including, the used start; e.g. with the user at 100 and the used at 400,
            // objects starting at 100 and 250 are active, but one at 400 is not.
            IList activeList = GetActive(toObjectActual, fromObjectActual);
            List<SourceObject> dependended;
            List<SourceObject> needForward;
            // dependended starts with the user side and gains each active object that refers to
            // one already in it; needForward collects objects that only need a forward instead.
            Tuples.T.Unpack(GetDependants(fromObjectActual, activeList), out dependended, out needForward);

            // Checks whether the used side refers back to the user side. If a forward suffices,
            // the user side is marked in needForward so Resort leaves a forward in its old place.
            // A Move result needs nothing extra here.
            switch (ClasifySingle(fromObjectActual, toObjectActual))
            {
            case ActionToDo.Forvard:
                needForward.Add(fromObjectActual);
                break;
            case ActionToDo.Move:
                break;
            }

            Resort(toObjectActual, dependended, needForward);
        }

        /// <summary>
        /// Visits the references of the second argument and looks for the first argument in the
        /// owner chain of each referenced object that lies in the second argument's file. A match
        /// through a Move reference, or through an object nested below the first argument, sets
        /// Move, and no later reference changes it. A direct match through a forward-able reference
        /// gives Forvard unless Move is already set. Each return inside the delegate ends only that
        /// reference's callback, not the visit.
        /// </summary>
        private static ActionToDo ClasifySingle(SourceObject toObjectActual, SourceObject fromObjectActual)
        {
            // Whether the project is Delphi.NET changes how records are classified in
            // ClasifyReference.
            bool isDelphiDotNet = ((DelphiProject)fromObjectActual.file.project).IsDelphiDotNet;
            ActionToDo res = ActionToDo.Nothing;
            GetVisit(fromObjectActual)
            (
                delegate(SciReference r) 
                {
                    ActionToDo what;
                    SourceObject obj;
                    Tuples.T.Unpack(ClasifyReference(isDelphiDotNet, r, toObjectActual.file), out what, out obj);
                    if (what != ActionToDo.Nothing 
                        && obj.file == fromObjectActual.file)
                    {
                        var col = AlgUtil.Iterate(obj, OwnerAs<SourceObject>);
                        SourceObject sobj = AlgUtil.FindOrNull(col, delegate(SourceObject so) { return toObjectActual == so; });
                        if (sobj != null)
                        {
                            if (what == ActionToDo.Move)
                            {
                                res = ActionToDo.Move;
                                return;
                            }
                            if (obj != sobj)
                            {
                                res = ActionToDo.Move;
                                return;
                            }
                            else if (res != ActionToDo.Move)
                                res = ActionToDo.Forvard;
                        }
                    }
                }
                , true);
            return res;
        }

        /// <summary>
        /// Finds the pair of declarations that can be reordered: the outermost class parts where
        /// the used and user owner chains part ways. The chains are reversed so that the walk
        /// starts at the outer end; e.g. reversed chains A,B (used) and A,C (user) give to = B and
        /// from = C. When the user chain runs out first, from is fromObject itself; when the used
        /// chain runs out first, to is the used source object.
        /// </summary>
        private static void CalculateActualObjects(SciObject usedClass, SourceClassPart userClassPart, SourceObject fromObject, out SourceObject fromObjectActual, out SourceObject toObjectActual)
        {
            SourceObject usedClassPart;
            SourceClassPart usedClassPartOwner;
            Tuples.T.Unpack(ElementToSourceObject(usedClass), out usedClassPart, out usedClassPartOwner);
            var usedCol = AlgUtil.Revert(AlgUtil.Iterate(usedClassPartOwner, OwnerAs<SourceClassPart>));
            var userCol = AlgUtil.Revert(AlgUtil.Iterate(userClassPart, OwnerAs<SourceClassPart>));
            SourceClassPart toObjectActualPart, fromObjectActualPart;
            FindFirstDiference(usedCol, userCol, out toObjectActualPart, out fromObjectActualPart);
            if (fromObjectActualPart == null)
                fromObjectActual = fromObject;
            else
                fromObjectActual = fromObjectActualPart;
            if (toObjectActualPart == null)
                toObjectActual = usedClassPart;
            else
                toObjectActual = toObjectActualPart;
        }

        /// <summary>
        /// For a SourceClass both results are its first part; for any other object they are the
        /// object itself and its owner when that owner is a class part, else null.
        /// </summary>
        static Tuples.T<SourceObject, SourceClassPart> ElementToSourceObject(SciObject usedClass)
        {
            SourceObject usedPart;
            SourceClassPart usedClassPartOwner;
            if (usedClass is SourceClass)
            {
                SourceClass usedClassAsSourceClass = (SourceClass)usedClass;
                usedClassPartOwner = (SourceClassPart)usedClassAsSourceClass.Parts[0];
                usedPart = usedClassPartOwner;
            }
            else
            {
                usedPart = (SourceObject)usedClass;
                usedClassPartOwner = (usedPart.Owner as SourceClassPart);
            }
            return Tuples.T.Make<SourceObject, SourceClassPart>(usedPart, usedClassPartOwner);
        }

        /// <summary>
        /// Folds over dependended, carrying the anchor after which to paste. The anchor starts as
        /// toObjectActual and becomes each processed object, so the moved declarations keep their
        /// relative order right after it. Each object's comment range travels with it. An object in
        /// needForward leaves a forward declaration in its old place. Otherwise its text is
        /// removed, and when it is the only node of its type section the whole type section range
        /// is removed instead.
        /// </summary>
        private static void Resort(SourceObject toObjectActual, List<SourceObject> dependended, List<SourceObject> needForward)
        {
            // Kind of the container, passed to GetTextToPaste to format the pasted text.
            SciElementKind ownerKind = GetKind((SourceObject)toObjectActual.Owner);
            AlgUtil.Fold(dependended, new CurrentContext(toObjectActual), 
                delegate(CurrentContext context, SourceObject obj) 
                {
                    CurrentContext nextContext = new CurrentContext(obj);
                    // An object equal to the current anchor is not moved but still becomes the
                    // next anchor.
                    if (obj != context.anchor)
				    {
                        using (IFileUpdater fu = obj.file.GetUpdater())
                        {
                            INode node = fu.Get(obj);
                            // GetComentPos gives the start and end of the object's comment as a
                            // pair; that text is cut out and pasted along with the declaration.
                            Tuples.T<int,int> positions = obj.file.Helper.Characteristics.GetComentPos(node, fu);

                            string comment = fu.FileText.Substring(positions.t1, positions.t2 - positions.t1);
                            SciTextPositions opositions = obj.GetPositions();
                            string omember = obj.GetTextToPaste(ownerKind);

                            string pref = nextContext - context;

                            if (needForward.Contains(obj))
                            {
                                fu.Replace(positions.t1, positions.t2, string.Empty);
                                fu.Replace(opositions.StartOffset, opositions.EndOffset, CreateForwardText((SourceClassPart)(obj))); 
                            }
                            else
                            {
                                Node nd = NewParserHelper.Convert(node);
                                AggregateNode ag;
                                if (nd is AggregateNode
                                    && (ag = nd as AggregateNode).typeSection.nodes.Count == 1)
                                {
                                    fu.Replace(ag.typeSection.startLoc, ag.typeSection.endLoc, string.Empty);
                                }
                                else
                                {
                                    fu.Replace(positions.t1, positions.t2, string.Empty);
                                    fu.Replace(opositions.StartOffset, opositions.EndOffset, string.Empty);
                                }
                            }
                            // The paste goes at the anchor's end offset, which is read only after
                            // the removals above.
                            int insertionOffset = context.anchor.GetPositions().EndOffset;
                            fu.Replace(insertionOffset, insertionOffset, pref + comment + omember);

                            // The owner's child list is reordered to match the new text order.
                            Childs childList = ((ChildsHolder)toObjectActual.Owner).GetChilds();
                            childList.MoveAfter(obj, context.anchor);
                        }
                    }
                    return nextContext;
                }
            );
        }

        /// <summary>
        /// Forward text by kind; e.g. a class part named TFoo gives "TFoo = class;\n". Other kinds
        /// give an empty string, so the declaration is removed with no forward left behind.
        /// </summary>
        static string CreateForwardText(SourceClassPart used)
        {
            switch (used.kind)
            {
                case SciElementKind.eskClass:
                    return used.GetName() + " = class;\n";
                case SciElementKind.eskInterface:
                    return used.GetName() + " = interface;\n";
                case SciElementKind.eskDispInterface:
                    return used.GetName() + " = dispinterface;\n";
                case SciElementKind.eskRecord:
                    return used.GetName() + " = record;\n";
            }
            return string.Empty;
        }

        /// <summary>
        /// Namespace declarations map to eskNamespace and class parts report their own kind field;
        /// anything else must be a SciElement, or the cast throws.
        /// </summary>
        private static SciElementKind GetKind(SourceObject obj)
        {
            if (obj is SourceNamespaceDeclaration)
                return SciElementKind.eskNamespace;
            if (obj is SourceClassPart)
                return ((SourceClassPart)obj).kind;
            return ((SciElement)obj).Kind;
        }

        /// <summary>
        /// Walks activeList in order, so an object can join dependended only through usedSuperOwner
        /// or objects added earlier. It joins when one of its references, classified as Move or
        /// resolving to something nested inside a dependended object, leads there. A direct
        /// forward-able reference instead adds the referenced object to needForward, possibly more
        /// than once.
        /// </summary>
        private static Tuples.T<List<SourceObject>, List<SourceObject>> GetDependants(SourceObject usedSuperOwner, IList activeList)
        {
            SciReferenceVisitor visitor;
            List<SourceObject> dependended = new List<SourceObject>(), needForward = new List<SourceObject>();
            dependended.Add(usedSuperOwner);
            bool isDelphiDotNet = ((DelphiProject)usedSuperOwner.file.project).IsDelphiDotNet;
            foreach (SourceObject obj in activeList)
            {
                // visitor is reset so each object gets a new delegate bound to it.
                visitor = null;
                if (obj != usedSuperOwner && !dependended.Contains(obj))
                    GetVisit(obj)
                       (
                       visitor ?? (visitor = delegate(SciReference r)
                           {
                               ActionToDo what;
                               SourceObject fromObject;
                               Tuples.T.Unpack(ClasifyReference(isDelphiDotNet, r, obj.file), out what, out fromObject);
                               if (what != ActionToDo.Nothing && fromObject.file == usedSuperOwner.file)
                               {
                                   var col = AlgUtil.Iterate(fromObject, OwnerAs<SourceObject>);
                                   // The first object in the target's owner chain that is itself
                                   // active decides whether the reference reaches the dependent
                                   // group.
                                   SourceObject sobj = AlgUtil.FindOrNull(col, activeList.Contains);
                                   if (sobj != null && dependended.Contains(sobj))
                                   {
                                       if (what == ActionToDo.Move)
                                       {
                                           dependended.Add(obj);
                                           return;
                                       }
                                       if (fromObject != sobj)
                                       {
                                           dependended.Add(obj);
                                           return;
                                       }
                                       else
                                           needForward.Add(sobj);
                                   }
                               }
                           })
                       , true);
            }
            return Tuples.T.Make(dependended, needForward);
        }

        /// <summary>
        /// Maps a reference to an action and the source object it points at. Classes from source
        /// give Forvard unless an inheritance is involved. Records depend on Delphi.NET. A missing
        /// target, template parameters and classes not from source give Nothing. Other elements
        /// give Move only when declared in file.
        /// </summary>
        private static Tuples.T<ActionToDo, SourceObject> ClasifyReference(bool isDelphiDotNet, SciReference r, SourceFile file)
        {
            SciElement rent = r.ReferencedElement;
            if (rent != null)
            {
                switch (rent.Kind)
                {
                case SciElementKind.eskInterface:
                case SciElementKind.eskClass:
                case SciElementKind.eskDispInterface:
                    if (rent is SourceClass)
                    {
                        // Delphi needs an ancestor type fully declared before the descendant, so a
                        // reference inside an inheritance chain gives Move rather than Forvard.
                        return Tuples.T.Make(
                            AlgUtil.Contains(AlgUtil.Iterate(r, 
                            roger), stub) ? ActionToDo.Move : ActionToDo.Forvard, 
                            (SourceObject)((SourceClass)rent).Parts[0]);
                    }
                    break;
                case SciElementKind.eskRecord:
                    if (rent is SourceClass)
                    {
                        return Tuples.T.Make(isDelphiDotNet ? ActionToDo.Forvard : ActionToDo.Move, (SourceObject)((SourceClass)rent).Parts[0]);
                    }
                    break;
                case SciElementKind.eskTemplateParameter:
                    return Tuples.T.Make(ActionToDo.Nothing, (SourceObject)null);
                default:
                    if (rent.ContainingFile == file)
                        return Tuples.T.Make(ActionToDo.Move, (SourceObject)rent);
                    else
                        return Tuples.T.Make(ActionToDo.Nothing, (SourceObject)null);
                }
            }
            return Tuples.T.Make(ActionToDo.Nothing, (SourceObject)null);
        }
        /// <summary>
        /// Returns the VisitReferences of the element that owns the references: a class part's
        /// class, a forward's target, or the element itself. Callers pass true for inDeclOnly.
        /// </summary>
        delegate void TempDlg(SciReferenceVisitor rv, bool inDeclOnly);
        private static TempDlg GetVisit(SourceObject obj)
        {
            if (obj is SciClassPart)
            {
                return new TempDlg(((SciClassPart)obj).CorrespondingClass.VisitReferences);
            }
            else if (obj is SciForwardDeclaration)
            {
                return new TempDlg(((SciForwardDeclaration)obj).ReferencedElement.VisitReferences);
            }
            return new TempDlg(((SciElement)obj).VisitReferences);
        }

        /// <summary>
        /// Entries that are not SourceObjects are dropped, and the filtered result is returned as
        /// an IList through AlgUtil.Fetch.
        /// </summary>
        private static IList GetActive(SourceObject usedSuperOwner, SourceObject userSuperOwner)
        {
            SciTextPositions usedTp = usedSuperOwner.GetPositions();
            SciTextPositions userTp = userSuperOwner.GetPositions();
            var enumerator = AlgUtil.Filter(((SciContainer)usedSuperOwner.Owner).Objects, delegate(Object o)
            {
                SourceObject so = o as SourceObject;
                if (so == null)
                    return false;
                SciTextPositions positions = so.GetPositions();
                return userTp.StartOffset <= positions.StartOffset && positions.StartOffset < usedTp.StartOffset;
            });
            return AlgUtil.Fetch(enumerator);
        }

        /// <summary>
        /// Steps both sequences together while the current elements are equal; both outputs start
        /// as null, so the loop runs at least once. It stops at the first unequal pair or when
        /// either sequence runs out, leaving null on an exhausted side; e.g. used A,B and user A
        /// give used B and user null.
        /// </summary>
        private static void FindFirstDiference(IEnumerable<SourceClassPart> usedOwners, IEnumerable<SourceClassPart> userOwners, 
            out SourceClassPart usedSuperOwner, out SourceClassPart userSuperOwner)
        {
            IEnumerator<SourceClassPart> userEnumerator = userOwners.GetEnumerator();
            IEnumerator<SourceClassPart> usedEnumerator = usedOwners.GetEnumerator();
            userSuperOwner = usedSuperOwner = null;
            while (userSuperOwner == usedSuperOwner)
            {
                bool userNext = userEnumerator.MoveNext();
                bool usedNext = usedEnumerator.MoveNext();

                bool doBreak = false;
                if (!userNext)
                {
                    userSuperOwner = null;
                    doBreak = true;
                }
                else
                    userSuperOwner = userEnumerator.Current;

                if (!usedNext)
                {
                    usedSuperOwner = null;
                    doBreak = true;
                }
                else
                    usedSuperOwner = usedEnumerator.Current;
                if (doBreak)
                    break;
            }

        }

        #region EnsureDeclarationBeneath

        /// <summary>
        /// Works on whole outer classes. When the user's outermost class sits above the used
        /// class's part in the same file, and both are in one type section, it moves the user class
        /// right after that part. It then moves, after the user class, any other class or forward
        /// in that section that inherits from it, directly, through nested classes, or
        /// transitively.
        /// </summary>
        public static void EnsureDeclarationBeneath(SciClass usedClass, SourceClassPart userClass)
        {
            if (userClass == null || usedClass == null)
                return;

            // Only Delphi classes are handled; a class from a compiled unit only needs a uses
            // import.
            if (usedClass.Language != "delphi")
                return;

            SciClassPart userClassOuter = GetOutermostClass(userClass);
            SciClassPart usedClassOuter = null;

            if (usedClass is DCU.DcuClass)
            {
                EnsureImport(userClassOuter.ContainingFile, usedClass);
                return;
            }

            // Searches every part of the used outermost class for one in the user's file; without
            // one there is nothing to reorder.
            var partList = GetOutermostClass(usedClass.Parts[0]).GetCorrespondingClass().Parts;
            foreach (SourceClassPart scp in partList)
                if (scp.file == userClassOuter.ContainingFile)
                {
                    usedClassOuter = scp;
                    break;
                }
            if (usedClassOuter == null)
                return;

            if (userClassOuter.CorrespondingClass == usedClassOuter.CorrespondingClass)
                return;

            DelphiNamespaceDeclaration uCL = userClassOuter.ContainingScope as DelphiNamespaceDeclaration;
            if (uCL == null)
                return;

            // Only a user class declared above the used one needs moving.
            if (userClassOuter.Positions.StartOffset < usedClassOuter.Positions.StartOffset)
            {
                ArrayList otherForwards = new ArrayList();
                using (IFileUpdater fu = uCL.file.GetUpdater())
                {
                    AggregateNode uClAge = (AggregateNode)NewParserHelper.Convert(fu.Get(userClassOuter));
                    AggregateNode uClChildsAge = (AggregateNode)NewParserHelper.Convert(fu.Get(usedClassOuter));
                    // Both classes must share the same type section; reordering across sections is
                    // not done.
                    if (uClAge == null || uClChildsAge == null
                        || uClChildsAge.typeSection == null
                        || uClAge.typeSection != uClChildsAge.typeSection)
                        return;

                    // Collects the other non-member objects of the namespace in that type section
                    // as candidates that may have to follow the user class.
                    foreach (SciObject obj in ((SciContainer)uCL).Objects)
                    {
                        if (!(obj is SciMemberDefinition))
                        {
                            AggregateNode oFrwrdAge = NewParserHelper.Convert(fu.Get(obj)) as AggregateNode;
                            if (oFrwrdAge != null && oFrwrdAge.typeSection == uClChildsAge.typeSection && userClassOuter != obj && usedClassOuter != obj)
                                otherForwards.Add(obj);
                        }
                    }
                }
                List<SciObject> dependedOn = new List<SciObject>();
                // Worklist of classes whose dependants still need finding, starting with the user
                // class. A candidate that inherits from the popped class is recorded and nulled so
                // it is taken only once. Class parts are pushed so that their own dependants are
                // found, but forwards are not. E.g. TB = class(TUser) and TC = class(TB) both end
                // up in dependedOn.
                Stack<SciClass> stClasses = new Stack<SciClass>();
                stClasses.Push(userClassOuter.CorrespondingClass);

                while (stClasses.Count > 0)
                {
                    SciClass top = stClasses.Pop();
                    for (int i = 0; i < otherForwards.Count; i++)
                    {
                        SciClass classCor = null;
                        if (otherForwards[i] is SciClassPart)
                            classCor = ((SciClassPart)otherForwards[i]).CorrespondingClass;
                        else if (otherForwards[i] is SciForwardDeclaration)
                            classCor = ((SciForwardDeclaration)otherForwards[i]).ReferencedElement as SciClass;
                        if (classCor != null && isDependent(classCor, top))
                        {
                            if (otherForwards[i] is SciClassPart)
                                stClasses.Push(classCor);
                            dependedOn.Add((SciObject)otherForwards[i]);
                            otherForwards[i] = null;
                        }
                    }
                }

                // Dependants follow only if moving the user class succeeded.
                bool doRes = uCL.MoveClassOrFwdDeclToPosition((SourceObject)userClassOuter, usedClassOuter.Positions.EndOffset);
                if (doRes && dependedOn.Count > 0)
                {
                    // prevEndOfs is read after the move, so only dependants still starting above
                    // the user class's new end are moved. Sorting by start offset keeps their
                    // original order, each one placed after the previously moved one, and the
                    // first failure stops the chain.
                    int prevEndOfs = userClassOuter.Positions.EndOffset;
                    SciObject prevObject = userClassOuter;
                    dependedOn.Sort(Compare);
                    foreach (SciObject og in dependedOn)
                    {
                        if (og.Positions.StartOffset < prevEndOfs)
                        {
                            doRes = uCL.MoveClassOrFwdDeclToPosition((SourceObject)og, prevObject.Positions.EndOffset);
                            if (!doRes)
                                break;
                            prevObject = og;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders objects by start offset, ascending; used to sort dependedOn.
        /// </summary>
        public static int Compare(SciObject o1, SciObject o2)
        {
            int i1 = o1.Positions.StartOffset, i2 = o2.Positions.StartOffset;
            if (i1 < i2) return -1;
            if (i1 > i2) return 1;
            return 0;
        }
        #endregion

        /// <summary>
        /// Unlinks every DelphiForward in el's scope whose signature matches el's member signature
        /// or name, ignoring case as Delphi identifiers do.
        /// </summary>
        public static void RemoveForwards(SciElement el, IFileUpdater fu)
        {
            string declaration = el is SciMember ? ((SciMember)el).Signature : el.Name;
            foreach (var s in el.ContainingScope.Objects)
            {
                if (s is DelphiForward && string.Compare(declaration, ((DelphiForward)s).Signature, true) == 0)
                {
                    ((DelphiForward)s).Unlink(fu);
                }
            }
        }

        /// <summary>
        /// Adds a uses clause for the unit of used to in_file when one is missing. MSIL types are
        /// imported by namespace and must have one. Delphi source and compiled-unit classes,
        /// typedefs and delegates are imported by unit file name, and other elements are ignored.
        /// Nothing is added when a uses clause already names the file or namespace, for the System
        /// namespace or system units, or when the language helper reports any file kind other than
        /// FkNone.
        /// </summary>
        public static void EnsureImport(SciFile in_file, SciElement used)
        {
            bool msildotnet = used.Language == "msil";
            string ns = used is SciClass ? ((SciClass)used).Namespace : null;
            if (msildotnet)
            {
                if (ns == null)
                    return;
            }
            else if (used is SourceClass || used is DelphiTypedef || used is DelphiDelegate
                || used is DCU.DcuClass || used is DCU.DcuTypedef)
            { }
            else
                return;
            foreach (SciObject obj in in_file.Objects)
            {
                if (obj is SciUsesDirective)
                {
                    SciUsesDirective test = obj as SciUsesDirective;
                    if (!msildotnet && test.ReferencedFile == used.ContainingFile ||
                        msildotnet && string.Compare(test.Text, ns, true) == 0)
                        return;
                }
            }
            if ((msildotnet && string.Compare("system", ns, true) == 0)
                || (!msildotnet && string.Compare("system.dcu", used.ContainingFile.QualifiedName, true) == 0)
                || (!msildotnet && string.Compare("elrevia.delphi.system.dcu", used.ContainingFile.QualifiedName, true) == 0))
                return;
            SciDelphiHelper delphiHelper = used.Project.GetLanguageHelper() as SciDelphiHelper;
            if (delphiHelper != null && delphiHelper.GetFileKind(used.ContainingFile) != DelphiFileKind.FkNone)
                return;
            // Source files are also checked by bare unit name, so a uses clause whose file is not
            // resolved still counts when its text matches; e.g. a used file Foo.pas matches uses
            // Foo. Unlike the earlier checks, this comparison is case-sensitive.
            if (in_file is SourceFile)
            {
                foreach (SciObject obj in ((SourceFile)in_file).objects)
                {
                    if (obj is SciUsesDirective)
                    {
                        SciUsesDirective test = obj as SciUsesDirective;
                        string useText = test.ReferencedFile != null ? System.IO.Path.GetFileNameWithoutExtension(test.ReferencedFile.QualifiedName) : test.Text;
                        if (useText == System.IO.Path.GetFileNameWithoutExtension(used.ContainingFile.QualifiedName))
                            return;
                    }
                }
            }
            // A factory that returns some other directive type leaves the file unchanged.
            SciUsesDirective use = in_file.Project.GetFactory().NewDirective(SciDirectiveKind.dkUses) as SciUsesDirective;
            if (use == null)
                return;
            // The text is the namespace for MSIL, otherwise the unit file name without its
            // extension.
            use.Text = msildotnet ? ns : System.IO.Path.GetFileNameWithoutExtension(used.ContainingFile.QualifiedName);
            if (in_file.CanPaste(use, null, false))
                in_file.Paste(use, null, false);
        }

        /// <summary>
        /// Returns the offset just after the type keyword of the section holding cl in fu's file,
        /// where a forward can go, or -1 if there is none. A delegate is found through the method
        /// node inside its wrapper node. A class uses its first part in that file that has a type
        /// section.
        /// </summary>
        public static int GetForwardPosition(SciClass cl, IFileUpdater fu)
        {
            if (cl is SciDelegate)
            {
                if (cl.ContainingFile == fu.File)
                {
                    Node nd = NewParserHelper.Convert(fu.Get(cl));
                    FakeNode fnd = (FakeNode)nd;
                    MethodNode mh = fnd.innerNode as MethodNode;
                    if (mh != null && mh.typeSection != null)
                        return SectionNode_Helper.AfterKWPlace(mh.typeSection);
                }
            }
            else
            {
                int cntBlocks = cl.Parts.Count;

                for (int i = 0; i < cntBlocks; i++)
                {
                    SciClassPart clp = cl.Parts[i];
                    if (clp.ContainingFile == fu.File)
                        {
                        AggregateNode dNode = NewParserHelper.Convert(fu.Get(clp)) as AggregateNode;
                        if (dNode != null && dNode.typeSection != null)
                            {
                                return SectionNode_Helper.AfterKWPlace(dNode.typeSection);
                            }
                        }
                }
            }
            return -1;
        }
        /// <summary>
        /// Makes used known before user. An element from another file gets an import. In the same
        /// file nothing happens when used already starts first. Otherwise EnsureDeclarationBeneath
        /// moves the user below used for nested classes, for records outside Delphi.NET and for all
        /// other element kinds. In the remaining cases a forward is inserted after the type
        /// keyword.
        /// </summary>
        public static void EnsureForward(SciObject user, SciElement used)
        {
            used = InstantiationUtil.GetRealTemplate(used);

            if (user.ContainingFile != used.ContainingFile)
            {
                EnsureImport(user.ContainingFile, used);
                return;
            }
            SourceObject oUser = ElementToSourceObject(user).t1;
            SourceObject oUsed = ElementToSourceObject(used).t1;
            

            if (oUsed.GetPositions().StartOffset < oUser.GetPositions().StartOffset)
                return;

            switch (used.Kind)
            {
            case SciElementKind.eskClass:
            case SciElementKind.eskInterface:
            case SciElementKind.eskDispInterface:
                {
                    SourceObject usedActual, userActual;
                    // The second out value is the used side's outermost part that differs from the
                    // user's chain; when it is not used's own part, used is nested in another
                    // class and the move path handles it instead.
                    CalculateActualObjects(used, user.ContainingScope as SourceClassPart, (SourceObject)user, out usedActual, out userActual);
                    
                    if (userActual != GetSourceObject(used))
                    {
                        EnsureDeclarationBeneath(used, user.ContainingScope as SourceClassPart, (SourceObject)user);
                        return;
                    }
                }
                break;
            case SciElementKind.eskRecord:
                if (((DelphiProject)used.Project).IsDelphiDotNet)
                {
                    SourceObject usedActual, userActual;
                    CalculateActualObjects(used, user.ContainingScope as SourceClassPart, (SourceObject)user, out usedActual, out userActual);
                    
                    if (userActual != GetSourceObject(used))
                    {
                        EnsureDeclarationBeneath(used, user.ContainingScope as SourceClassPart, (SourceObject)user);
                        return;
                    }
                }
                else
                {
                    EnsureDeclarationBeneath(used, user.ContainingScope as SourceClassPart, (SourceObject)user);
                    return;
                }
                break;
            default:
                EnsureDeclarationBeneath(used, user.ContainingScope as SourceClassPart, (SourceObject)user);
                return;
            }

            // Reached only when no move was made; a user that does not start before used needs no
            // forward.
            if (user.Positions.StartOffset >= used.Positions.StartOffset)
                return;

            // Pull in Declaration of forward
            string declaration = used is SciMember ? ((SciMember)used).Signature : used.Name + GetTemplateParametersString(used);

            // Don't ensure forward already in place.
            foreach (SciObject so in used.ContainingScope.Objects)
            {
                // A forward whose signature matches, ignoring case, and that already starts before
                // the user leaves nothing to do.
                if (so is DelphiForward 
                    && string.Compare(declaration, ((DelphiForward)so).Signature, true) == 0 
                    && so.Positions.StartOffset < user.Positions.StartOffset)
                    return;
            }

            string forwardTxt = null;

            switch (used.Kind)
            {
                case SciElementKind.eskClass:
                    // E.g. a generic class TPair with parameters T and U gives "TPair<T;U> =
                    // class;\n".
                    forwardTxt = used.Name + GetTemplateParametersString(used) + " = class;\n";
                    break;
                case SciElementKind.eskInterface:
                    forwardTxt = used.Name + GetTemplateParametersString(used) + " = interface;\n";
                    break;
                case SciElementKind.eskDispInterface:
                    forwardTxt = used.Name + GetTemplateParametersString(used) + " = dispinterface;\n";
                    break;
                case SciElementKind.eskRecord:
                    forwardTxt = used.Name + GetTemplateParametersString(used) + " = record;\n";
                    break;
                // Other kinds have no forward form here.
                default:
                    return;
            }

            // Remove forwards.
            using (IFileUpdater fu = (used.ContainingFile as SourceFile).GetUpdater())
            {
				// Stale forwards are removed in a first updater, which is disposed before the
				// insertion point is computed in a second one.
				RemoveForwards(used, fu);
				fu.AddToAdjustList(used.ContainingScope);
            }			

            // Insert new forward.
            using (IFileUpdater fu = (used.ContainingFile as SourceFile).GetUpdater())
            {
				int fwdPos = GetForwardPosition((SciClass)used, fu);
				if (fwdPos >= 0)
				{
					// The forward is inserted only where it precedes the user, or when the user's
					// start offset is 0.
					if (fwdPos <= user.Positions.StartOffset || user.Positions.StartOffset == 0)
					{
						fu.Replace(fwdPos, fwdPos, "\n" + forwardTxt);
						fu.AddToAdjustList(used.ContainingScope);
					}
				}
            }
        }

        /// <summary>
        /// Builds the angle-bracket parameter suffix of a template by joining the names of its
        /// parameters with semicolons, e.g. "&lt;K;V&gt;". A non-template, or a template with no
        /// parameters, gives an empty string. Parameters are typed as
        /// SciTemplateNonSpecializedParameter through AlgUtil.ToTyped.
        /// </summary>
        private static string GetTemplateParametersString(SciElement used)
        {
            String ret;
            SciTemplate templ = used as SciTemplate;
            if (templ != null && templ.TemplateParameterList.Parameters.GetEnumerator().MoveNext())
            {
                ret = "<" + AlgUtil.FoldL(AlgUtil.Map(
                    AlgUtil.ToTyped<SciTemplateNonSpecializedParameter>(templ.TemplateParameterList.Parameters), pexp), strSum) + ">";
            }
            else
            {
                ret = string.Empty;
            }
            return ret;
        }

        /// <summary>
        /// Returns the object itself when it is a SourceObject, otherwise a SourceClass's first
        /// part; any other type fails the cast.
        /// </summary>
        static SourceObject GetSourceObject(SciObject sciObject)
        {
            if (sciObject is SourceObject)
                return (SourceObject)sciObject;
            return (SourceObject)((SourceClass)(sciObject)).Parts[0];
        }
    }
}
