/*
 * Keeps references that point into a subtree of the model correct when that subtree is moved.
 * BeforeMove runs first. It flattens the subtree into oldList and records in innerRef each element
 * whose type reference targets something inside the subtree, searching the owning project, the
 * subtree itself and each dependant project. After the move, AfterMove flattens the new subtree
 * the same way and pairs old and new elements by position. It then points each recorded type
 * reference at a rebuilt target, regenerating template instantiations whose template or arguments
 * moved. Both flattenings use collect_elements, so their orders line up.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl.Common.Instantiations;
using Elrevia.SCI.Impl.Common.Tuples;

namespace Elrevia.SCI.Impl.Common
{
    // Helper class for updating reference to inner symbols and to inheritance.
    internal class OnMoveReferenceUpdater
    {
        /// <summary>
        /// Root of the subtree being moved; the containment checks and the template comparisons in
        /// GenerateNewElement compare against it.
        /// </summary>
        private readonly SciElement movedElement;

        /// <summary>
        /// Pre-order flattening of the subtree taken before the move; AfterMove pairs its entries
        /// by index with the flattening of the moved result.
        /// </summary>
        private readonly ArrayList oldList = new ArrayList();

        /// <summary>
        /// Pairs of (element whose type reference needs retargeting, element it referred to before
        /// the move); t1 is later mapped to its new location and t2 is rebuilt for it.
        /// </summary>
        private readonly List<T<SciElement, SciElement>> innerRef = new List<T<SciElement, SciElement>>();

        /// <summary>
        /// Shared fold step for both flattenings; collect_elements recurses through this same
        /// delegate, so each flattening visits parts in the same order.
        /// </summary>
        internal readonly static AlgUtil.TwoParam<ArrayList> COLLECT_ELEMENTS = new AlgUtil.TwoParam<ArrayList>(collect_elements);

        internal OnMoveReferenceUpdater(SciElement movedElement)
        {
            this.movedElement = movedElement;
        }
        internal void BeforeMove()
        {
            // collect_elements appends to the accumulator it is handed and returns it, so oldList
            // itself fills up and the result of Fold can be ignored.
            AlgUtil.Fold(new ArrayList() { movedElement }, oldList, COLLECT_ELEMENTS);

            // Collect references to inner object from this or other project (anyway internal)
            this.movedElement.Project.RootNamespace.VisitReferences(this.MoveVisitor);

            // Collect references inside this tree
            this.movedElement.VisitReferences(this.SelfMoveVisitor);

            // Collect references from other project (inheritance )
            foreach (SciProject dependant in SciModelAccess.Model.GetDependants(this.movedElement.Project))
            {
                dependant.RootNamespace.VisitReferences(this.MoveVisitor);
            }
        }

        /// <summary>
        /// Walks from the reference up through GetOwner links and reports whether the moved element
        /// is met on the way; reaching an object GetOwner cannot climb from ends the walk with
        /// false.
        /// </summary>
        private bool IsChildOfMovedElement(SciReference r)
        {
            for (SciObject current = r; current != null; current = GetOwner(current))
            {
                if (current.Equals(this.movedElement))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Climbs one level: references go to their owner, members and classes to their containing
        /// class, and non-specialized template parameters to their owner. Anything else yields
        /// null, which ends the owner walks in IsChildOfMovedElement and IsContainRef. The checks
        /// run in this order, so an object matching several types takes the first branch that
        /// matches.
        /// </summary>
        private static SciObject GetOwner(SciObject obj)
        {
            if (obj is SciReference)
            {
                obj = ((SciReference)obj).Owner;
            }
            else if (obj is SciMember)
            {
                obj = ((SciMember)obj).ContainingClass;
            }
            else if (obj is SciClass)
            {
                obj = ((SciClass)obj).ContainingClass;
            }
            else if (obj is SciTemplateNonSpecializedParameter)
            {
                obj = ((SciTemplateNonSpecializedParameter)obj).Owner;
            }
            else
            {
                if (obj is SciTypeDef)
                    return null;

                return null;
            }
            return obj;
        }

        // Collecting references inside moved tree.
        private void SelfMoveVisitor(SciReference sciReference)
        {
            // An unresolved reference has no target to retarget after the move.
            SciElement refObject = sciReference.ReferencedElement;
            if (refObject == null)
                return;

            SciElement element = GetElementByRef(sciReference);
            // Only one entry per owning element is kept; because BeforeMove runs the project-wide
            // pass first, an element already recorded there is skipped here too.
            if (this.innerRef.Exists((T<SciElement, SciElement> param) => param.t1 == element))
            {
                return;
            }
            this.innerRef.Add(new T<SciElement, SciElement>(element, refObject));
        }
        private void MoveVisitor(SciReference sciReference)
        {
            SciElement sciObject = sciReference.ReferencedElement;
            // Records only references whose target lies inside the moved subtree or is an
            // instantiation involving it; unlike the self pass, duplicate owners are not filtered.
            if (sciObject != null && this.IsContainRef(sciObject))
            {
                SciElement element = GetElementByRef(sciReference);
                this.innerRef.Add(new T<SciElement, SciElement>(element, sciObject));
            }
        }

        /// <summary>
        /// Finds the element that holds a reference. An inheritance is its own holder and is
        /// returned at once. Otherwise the walk climbs through nested references until the owner is
        /// no longer a reference, and returns that owner.
        /// </summary>
        private static SciElement GetElementByRef(SciReference sciReference)
        {
            SciElement element = null;
            for (SciReference reference = sciReference; reference != null; reference = (SciReference)reference.Owner)
            {
                if (sciReference is SciInheritance)
                {
                    element = (SciElement)reference;
                    break;
                }
                if (!(reference.Owner is SciReference))
                {
                    element = (SciElement)reference.Owner;
                    break;
                }
            }
            return element;
        }
        /// <summary>
        /// Climbs from o through its owners. It matches when any level, once resolved to its real
        /// template, is the moved element. It also matches when a template instantiation at some
        /// level has an argument referring into the moved subtree, which is checked recursively.
        /// </summary>
        private bool IsContainRef(SciElement o)
        {
            for (; o != null; o = GetOwner(o) as SciElement)
            {
                SciElement realTemplate = InstantiationUtil.GetRealTemplate(o);
                if (realTemplate.Equals(movedElement))
                    return true;

                if (o is SciTemplateInstantiation)
                {
                    // Entering to the argument name template
                    // cout << map[new A<NamespaceInTemplate::IntDef>()]
                    // Need to be enetered here to foun reference to map move.
                    foreach (SciTemplateSpecializedParameter parameter in ((SciTemplateInstantiation)o).SpecializedParameters)
                    {
                        SciElement templateReference = parameter.Value is SciReference ? ((SciReference)parameter.Value).ReferencedElement : null;
                        if (templateReference != null && IsContainRef(templateReference))
                            return true;
                    }
                }
            }
            return false;
        }

        // Updating references.
        internal void AfterMove(SciElement e)
        {
            // The same fold yields the moved parts in the same order as oldList, so index i pairs
            // each old part with its new counterpart; the lists must match in length and order,
            // and Dictionary.Add throws if an old part appears twice.
            ArrayList movedList = AlgUtil.Fold(new ArrayList() { e }, new ArrayList(), COLLECT_ELEMENTS);
            var newByOld = new Dictionary<SciElement, SciElement>();
            for (int i = 0; i < this.oldList.Count; i++)
            {
                newByOld.Add((SciElement)this.oldList[i], (SciElement)movedList[i]);
            }

            // For each recorded pair, the owning element is mapped to its new self and the
            // reference carrying its type is pointed at the rebuilt target; kinds GetSciType does
            // not handle give null and are left untouched.
            foreach (T<SciElement, SciElement> refElem in innerRef)
            {
                SciElement target = GenerateNewElement(newByOld, refElem.t2);
                SciReference type = GetSciType(GetElement(newByOld, refElem.t1));
                if (type != null)
                    type.ReferencedElement = target;
            }
        }
        /// <summary>
        /// Picks the reference that carries an element's type: the return type for delegates and
        /// functions, and the declared type for members, variables and parameters; an inheritance
        /// is itself that reference.
        /// </summary>
        private SciReference GetSciType(SciElement element)
        {
            if (element == null) return null;
            switch (element.Kind)
            {
                case SciElementKind.eFUNC_TYPE:
                    return (element as SciDelegate).ReturnType;
                case SciElementKind.eINSTVARIABLE:
                case SciElementKind.eMETHOD:
                case SciElementKind.eMETHOD_INSTANTIATION:
                    return (element as SciCompoundMember).Type;

                case SciElementKind.eVARIABLE:
                    return (element as SciVariable).Type;

                case SciElementKind.eFUNCTION:
                case SciElementKind.eINLINE_METHOD:
                case SciElementKind.eINLINE_FUNCTION:
                    return (element as SciFunction).ReturnType;

                case SciElementKind.eINHERITANCE:
                    return (element as SciInheritance);

                case SciElementKind.ePARAMETER:
                    return (element as SciParameter).Type;
            }
            return null;
        }
        /// <summary>
        /// Rebuilds a referenced element for its new location. A template instantiation is
        /// re-instantiated on the mapped template, with each argument type rebuilt by
        /// GenerateNewType. If that template is the moved element, the enclosing context is a
        /// default instantiation of its owner class; otherwise the owner is rebuilt recursively.
        /// Child instantiations get the same container choice and are recreated with
        /// CreateInstantiationChild, and anything else is looked up in the map.
        /// </summary>
        private SciElement GenerateNewElement(Dictionary<SciElement, SciElement> map, SciElement sciElement)
        {
            if (sciElement is SciTemplateInstantiation)
            {
                SciTemplate template = (SciTemplateEx)InstantiationUtil.GetRealTemplate(sciElement);
                SciTemplateEx target = (SciTemplateEx)GetElement(map, template);
                SciClass owner = (SciClass)GetOwner(target);
                SciElement container;
                if (template.Equals(this.movedElement))
                {
                    if (owner != null)
                        container = InstantiationUtil.CreateDefaultInstantiation(owner, target.Project);
                    else
                        container = null;
                }
                else
                {
                    if (owner == null)
                        container = null;
                    else
                        container = GenerateNewElement(map, owner);
                }

                List<SciType> list = new List<SciType>();
                foreach (SciTemplateSpecializedParameter parameter in ((SciTemplateInstantiation)sciElement).SpecializedParameters)
                {
                    SciType oldType = (SciType)parameter.Value;
                    SciType value = this.GenerateNewType(map, oldType);
                    list.Add(value);
                }
                return target.getInstantiation(container, list);
            }
            if (sciElement is SciTemplateChildInstantiation)
            {
                SciTemplate realTemplate = (SciTemplateEx)InstantiationUtil.GetRealTemplate(sciElement);
                SciTemplateEx template = (SciTemplateEx)GetElement(map, realTemplate);
                SciClass owner = (SciClass)GetOwner(template);
                SciElement element;
                if (realTemplate.Equals(movedElement))
                {
                    if (owner != null)
                        element = InstantiationUtil.CreateDefaultInstantiation(owner, template.Project);
                    else
                        element = null;
                }
                else
                {
                    if (owner == null)
                        element = null;
                    else
                        element = GenerateNewElement(map, owner);
                }
                return InstantiationUtil.CreateInstantiationChild(template, element);
            }
            return GetElement(map, sciElement);
        }
        /// <summary>
        /// Elements outside the moved subtree have no map entry and are returned unchanged.
        /// </summary>
        private static SciElement GetElement(Dictionary<SciElement, SciElement> map, SciElement sciElement)
        {
            SciElement target;
            if (!map.TryGetValue(sciElement, out target))
            {
                target = sciElement;
            }
            return target;
        }
        private SciType GenerateNewType(Dictionary<SciElement, SciElement> map, SciType oldType)
        {
            // Only type references and arrays are rebuilt; every other type kind is kept as it is.
            switch (oldType.Kind)
            {
                case SciTypeKind.eSPECIAL_REF_TYPE:
                case SciTypeKind.eTYPE_REF:
                    {
                        SciElement oldElement = oldType.ReferencedElement;
                        if (oldElement != null)
                        {
                            SciElement target = GenerateNewElement(map, oldElement);
                            return new TypeOnRE(target);
                        }
                        // An unresolved type reference is recreated from its canonical text and
                        // kind, with no target.
                        return new TypeOnRE(null, oldType.GetCanonicalText(), oldType.Kind, null, 0);
                    }
                case SciTypeKind.eARRAY:
                    {
                        // The element type is rebuilt recursively while the rank is kept, so an
                        // array of a moved type ends up pointing at the new type.
                        SciType baseType = GenerateNewType(map, oldType.BaseType);
                        return new TypeOnRE(null, null, oldType.Kind, baseType, oldType.ArrayRank);
                    }
            }
            return oldType;
        }

        /// <summary>
        /// Pre-order step: it adds the element itself, then a class's inheritances and a function's
        /// parameters, then folds over a container's objects. Inheritances and parameters are added
        /// but not descended into, and items that are not SciElement are not added themselves.
        /// </summary>
        private static ArrayList collect_elements(ArrayList collected, object item)
        {
            ArrayList list = collected;
            if (item is SciElement)
            {
                list.Add(item);
            }
            if (item is SciClass)
            {
                foreach (SciElement inh in ((SciClass)item).Inheritances)
                    list.Add(inh);
            }
            if (item is SciFunction)
            {
                foreach (SciParameter par in ((SciFunction)item).ParameterList.Parameters)
                    list.Add(par);
            }
            if (item is SciContainer)
            {
                list = AlgUtil.Fold(((SciContainer)item).Objects, list, COLLECT_ELEMENTS);
            }
            return list;
        }
    }
}
