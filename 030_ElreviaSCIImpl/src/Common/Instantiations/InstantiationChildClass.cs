/*
 * Wraps a class nested inside a template instantiation so that its children, inheritances,
 * template parameters and constraints are seen through the owning instantiation instead of
 * straight from the original declaration. Reads of children and inheritances go to the original
 * class and replace each original object with a wrapper (child class, field, method or
 * inheritance). Each wrapper is created on first sight and kept in a per-instance dictionary, so
 * repeated reads give the same wrapper objects. Template parameter and constraint lists come from
 * the shared abstract bases declared here, whose nested Constraint and ConstraintItem types
 * resolve parameters by name and rebuild referenced instantiations against the instantiated owner.
 * Instantiating this class again as a template goes through the two getInstantiation methods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Elrevia.SCI.Impl.Common.Instantiations {
    using Elrevia.SCI.Ext;

    internal class InstantiationChildClass : InstantiationChildElement, InheritanceContainer, SciClass, SciScope, SciContainer, SciTemplateEx, SciTemplate {
        // Keep instantiated children map
        private Dictionary<SciElement, SciElement> childs = new Dictionary<SciElement, SciElement>();
        /// <summary>
        /// Maps each original inheritance to its InstantiationChildInheritance wrapper.
        /// GetInheritances fills it and never removes entries, so one original keeps the same
        /// wrapper for the life of this instance.
        /// </summary>
        private Dictionary<SciInheritance, SciInheritance> inheritances = new Dictionary<SciInheritance, SciInheritance>();

        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <param name="owner">Owner instantiation of the class</param>
        /// <param name="element">Original class to instantiate</param>
        /// @since 10.3.2
        internal InstantiationChildClass(SciElement owner, SciClass element) : base(owner, element) {
        }

        /// <summary>
        /// Returns the class to instantiate as SciClass
        /// </summary>
        /// @since 10.3.2
        private SciClass Element {
            get => (SciClass)element;
        }

        /// <inheritdoc/>
        protected override string GetSignature() {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.GetSignature());
            // Add the template parameters
            if (Element is SciTemplate) {
                // Appends the number of template parameters, not their names, to the base
                // signature. An original with two template parameters gives the base text followed
                // by <2>. A non-template, or a template with zero parameters, leaves the base text
                // unchanged.
                int params_ = AlgUtil.Count(((SciTemplate)Element).TemplateParameterList.Parameters);
                if (params_ != 0) {
                    builder.Append("<").Append(params_).Append(">");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Builds a class instantiation of this nested class for argument types already resolved,
        /// with the given owner as its owner.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters) {
            return new ClassInstantiation(owner, this, parameters);
        }

        /// <summary>
        /// Variant for arguments given as elements. Each element is wrapped in a TypeOnRE, the
        /// instantiation is built from those wrappers, and only then is each wrapper pointed at it.
        /// The instantiation cannot exist before its argument list does, so the owners are set
        /// afterwards.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements) {
            ArrayList types = new ArrayList();
            foreach (SciElement element in elements) {
                TypeOnRE t = new TypeOnRE(element);
                types.Add(t);
            }
            ClassInstantiation instantiation = new ClassInstantiation(owner, this, types);
            foreach (TypeOnRE type in types) {
                type.SetOwner(instantiation);
            }

            return instantiation;
        }

        /// <summary>
        /// Builds a fresh list on each read from the original class's objects, keeping only
        /// SciElements and putting the wrapper from the childs map in place of each. Classes,
        /// structs, interfaces, enums and refined processes become child classes; fields become
        /// child fields; methods, abstract methods and abstract operations become child methods. A
        /// wrapper is created the first time an element is seen and reused after that.
        /// </summary>
        private IEnumerable Childs {
            get {
                ArrayList list = new ArrayList();

                foreach (SciObject child in Element.Objects) {
                    if (child is SciElement element) {
                        SciElement realChild = element;
                        SciElement inst = null;
                        childs.TryGetValue(realChild, out inst);
                        // Elements of any other kind get no wrapper and are left out of the list.
                        // The null is stored in the map, so TryGetValue keeps returning null and
                        // the switch runs again for that element on every later read.
                        if (inst == null) {
                            switch (((SciElement)child).Kind) {
                                case SciElementKind.CLASS:
                                case SciElementKind.STRUCT:
                                case SciElementKind.INTERFACE:
                                case SciElementKind.ENUM:
                                case SciElementKind.REFINED_PROCESS:
                                    inst = new InstantiationChildClass(this, (SciClass)realChild);
                                    break;
                                case SciElementKind.FIELD:
                                    inst = new InstantiationChildField(this, (SciField)realChild);
                                    break;
                                case SciElementKind.METHOD:
                                case SciElementKind.ABSTRACT_METHOD:
                                case SciElementKind.ABSTRACT_OPERATION:
                                    inst = new InstantiationChildMethod(this, (SciMethod)realChild);
                                    break;
                            }
                            childs[realChild] = inst;
                        }
                        if (inst != null) {
                            list.Add(inst);
                        }
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Update the inheritance list by creating objects that depends from this instantiation
        /// if need and keeping them in buffer
        /// </summary>
        /// <returns>IEnumerable of Inheritances</returns>
        /// @since 10.3.2
        public IEnumerable GetInheritances(IEnumerable list) {
            // Maps each original inheritance in the given list to its cached wrapper, creating and
            // storing the wrapper on first sight, so comparisons across reads see the same
            // objects. Items that are not SciInheritance make the cast throw InvalidCastException.
            return AlgUtil.Map(list, new AlgUtil.To(o => {
                SciInheritance original = (SciInheritance)o;
                SciInheritance wrapper = null;
                inheritances.TryGetValue(original, out wrapper);
                if (wrapper == null) {
                    wrapper = new InstantiationChildInheritance(this, original);
                    inheritances[original] = wrapper;
                }
                return wrapper;
            }));
        }

        /// <summary>
        /// Implements and Extends read the original class's inheritance lists directly, without
        /// wrapping; the wrapped form comes from Inheritances.
        /// </summary>
        IEnumerable InheritanceContainer.Implements { get => Element.ImplementsList.Inheritences; }

        IEnumerable InheritanceContainer.Extends { get => Element.ExtendsList.Inheritences; }

        /// <summary>
        /// Taken unchanged from the original class, as is Namespace.
        /// </summary>
        SciNamespace SciClass.ContainingNamespace { get => Element.ContainingNamespace; }

        /// <summary>
        /// The enclosing owner is reported as the containing class; the cast throws
        /// InvalidCastException if the owner is not a SciClass.
        /// </summary>
        SciClass SciClass.ContainingClass { get => (SciClass)this.owner; }

        /// <summary>
        /// Members, Fields, Methods and Classes each filter the wrapped children from Childs, so
        /// they return wrappers rather than original declarations.
        /// </summary>
        IEnumerable SciClass.Members { get => AlgUtil.Filter(Childs, Filters.MEMBER); }

        IEnumerable SciClass.Fields { get => AlgUtil.Filter(Childs, Filters.FIELD); }

        IEnumerable SciClass.Methods { get => AlgUtil.Filter(Childs, Filters.METHOD); }

        IEnumerable SciClass.Classes { get => AlgUtil.Filter(Childs, Filters.CLASS); }

        IEnumerable SciClass.Inheritances { get => GetInheritances(Element.Inheritances); }

        /// <summary>
        /// Each read returns a new InheritanceList over this wrapper, with the flag true for the
        /// implements list and false for the extends list.
        /// </summary>
        SciInheritanceList SciClass.ImplementsList { get => new InheritanceList(this, true); }

        SciInheritanceList SciClass.ExtendsList { get => new InheritanceList(this, false); }

        string SciClass.Namespace { get => Element.Namespace; }

        /// <summary>
        /// The wrapper is reported as a single-part class with no part list.
        /// </summary>
        bool SciClass.IsSingleParted { get => true; }

        List<SciClassPart> SciClass.Parts { get => null; }

        IEnumerable SciScope.DeclaredElements { get => throw new System.Exception("The method or operation is not implemented."); }

        bool SciScope.IsDeleted { get => throw new System.Exception("The method or operation is not implemented."); }

        void SciScope.VisitReferences(SciReferenceVisitor visitor) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The same wrapped children as Childs, so elements of unsupported kinds are left out here
        /// too.
        /// </summary>
        IEnumerable SciContainer.Objects { get => Childs; }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        SciTemplateKind SciTemplate.TemplateKind {
            get => throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// A new list object is built on each read, and both lists read through to the original
        /// class.
        /// </summary>
        SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList { get => new TemplateParameterList(this); }

        SciTemplateParameterConstraintsList SciTemplate.Constraints { get => new ConstraintList(this); }

        private SciClass AsSciClass { get => this; }

        private SciTemplate AsSciTemplate { get => this; }

        private SciScope AsSciScope { get => this; }

        private SciContainer AsSciContainer { get => this; }

        private SciTemplateEx AsSciTemplateEx { get => this; }

        /// <summary>
        /// Public accessor for the explicit IsSingleParted property, so it returns true.
        /// </summary>
        public bool isSingleParted() {
            return AsSciClass.IsSingleParted;
        }

        /// <summary>
        /// Passes the original class's template parameters through unchanged. The cast to
        /// SciTemplate throws InvalidCastException if the original class is not a template.
        /// </summary>
        private class TemplateParameterList : AbstractTemplateParameterList {
            private readonly InstantiationChildClass owner;

            internal TemplateParameterList(InstantiationChildClass owner_) {
                owner = owner_;
            }

            protected override IEnumerable RealChildren {
                get => ((SciTemplate)owner.Element).TemplateParameterList.Parameters;
            }

            public override int Count {
                get => ((SciTemplate)owner.Element).TemplateParameterList.Count;
            }
        }

        private class ConstraintList : AbstractConstraintList {
            private InstantiationChildClass owner;

            internal ConstraintList(InstantiationChildClass c) {
                owner = c;
            }

            protected override SciTemplate Owner { get => owner; }

            /// <summary>
            /// Supplies the original class's constraints for wrapping by AbstractConstraintList. If
            /// the original has no constraint list, an empty list is returned instead of null.
            /// </summary>
            protected override IEnumerable RealConstraints() {
                SciTemplateParameterConstraintsList constraints = ((SciTemplate)owner.element).Constraints;
                return (constraints == null) ? new ArrayList() : constraints.Constraints;
            }
        }
    }

    /// <summary>
    /// Base for parameter lists that pass the original parameters through: subclasses supply
    /// RealChildren and Count, and Parameters and the container's Objects both return RealChildren
    /// as it is.
    /// </summary>
    internal abstract class AbstractTemplateParameterList : SciTemplateNonSpecializedParameterList, SciContainer {
        protected abstract IEnumerable RealChildren { get; }

        public abstract int Count { get; }

        private IEnumerable Children { get => RealChildren; }

        public IEnumerable Parameters { get => RealChildren; }

        /// <summary>
        /// Joins the parameter names with commas and no spaces: parameters T and U give T,U, and an
        /// empty list gives an empty string.
        /// </summary>
        public string Text {
            get {
                StringBuilder builder = new StringBuilder();
                bool isFirst = true;
                foreach (SciTemplateNonSpecializedParameter param in Parameters) {
                    if (!isFirst) {
                        builder.Append(",");
                    }
                    else { isFirst = false; }
                    builder.Append(param.Name);
                }
                return builder.ToString();
            }
            set => throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Text edits and pastes are reported as not allowed.
        /// </summary>
        public bool CanSetText(string text) {
            return false;
        }

        IEnumerable SciContainer.Objects { get => RealChildren; }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        private SciTemplateNonSpecializedParameterList AsSciTemplateNonSpecializedParameterList { get => this; }

        private SciContainer AsSciContainer { get => this; }
    }

    /// <summary>
    /// Base for constraint lists seen through an instantiated template. Subclasses give the owning
    /// template and the original constraints, and each read wraps every original constraint in a
    /// new Constraint tied to this list.
    /// </summary>
    internal abstract class AbstractConstraintList : SciTemplateParameterConstraintsList, SciContainer {
        protected abstract SciTemplate Owner { get; }

        protected abstract IEnumerable RealConstraints();

        internal AbstractConstraintList() {
        }

        /// <summary>
        /// The wrappers are not cached, so two reads give different Constraint objects for the same
        /// original constraint.
        /// </summary>
        private IEnumerable<SciTemplateParameterConstraint> Children {
            get {
                List<SciTemplateParameterConstraint> list = new List<SciTemplateParameterConstraint>();
                foreach (SciTemplateParameterConstraint internalConst in RealConstraints()) {
                    list.Add(new Constraint(this, internalConst));
                }
                return list;
            }
        }

        IEnumerable SciTemplateParameterConstraintsList.Constraints { get => Children; }

        string SciTemplateParameterConstraintsList.Text {
            // The getter returns an empty string whatever the constraints are.
            get => "";
            set => throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciTemplateParameterConstraintsList.CanSetText(string value) {
            return false;
        }

        IEnumerable SciContainer.Objects { get => Children; }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
            throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        private SciTemplateParameterConstraintsList AsSciTemplateParameterConstraintsList { get => this; }

        /// <summary>
        /// Forwards to one original constraint, but resolves its parameter and owner through the
        /// owner template of the list that wraps it.
        /// </summary>
        private class Constraint : ObjectImpl, SciTemplateParameterConstraint {
            private AbstractConstraintList owner;
            private SciTemplateParameterConstraint realConstraint;

            internal Constraint(AbstractConstraintList c, SciTemplateParameterConstraint rc) {
                owner = c;
                realConstraint = rc;
            }

            protected override SciObject CorrespondingObject { get => realConstraint; }

            string SciTemplateParameterConstraint.TemplateParameterName { get => realConstraint.TemplateParameterName; }

            /// <summary>
            /// Searches the owner template's parameters for one whose name equals the constraint's
            /// parameter name, using case-sensitive ordinal comparison. Returns the first match, or
            /// null when no parameter has that name.
            /// </summary>
            SciTemplateNonSpecializedParameter SciTemplateParameterConstraint.TemplateParameter {
                get {
                    foreach (SciTemplateNonSpecializedParameter param in owner.Owner.TemplateParameterList.Parameters) {
                        if (param.Name.Equals(realConstraint.TemplateParameterName)) {
                            return param;
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Lazy: each enumeration wraps the original items in new ConstraintItem objects as
            /// they are reached.
            /// </summary>
            IEnumerable SciTemplateParameterConstraint.ConstraintItems {
                get {
                    foreach (SciTemplateConstraintItem item in realConstraint.ConstraintItems) {
                        yield return new ConstraintItem(this, item);
                    }
                }
            }

            SciTemplate SciTemplateParameterConstraint.Owner { get => owner.Owner; }

            private SciTemplateParameterConstraint AsSciTemplateParameterConstraint { get => this; }

            /// <summary>
            /// Wraps one constraint item so that a reference to a template instantiation is rebuilt
            /// against the owning template.
            /// </summary>
            private class ConstraintItem : ObjectImpl, SciTemplateConstraintItem, SciReference {
                private SciTemplateConstraintItem rci;
                private Constraint owner;

                internal ConstraintItem(Constraint owner_, SciTemplateConstraintItem rci_) {
                    rci = rci_;
                    owner = owner_;
                }

                protected override SciObject CorrespondingObject { get => rci; }

                SciTemplateConstraintItemKind SciTemplateConstraintItem.Kind {
                    get => throw new System.Exception("The method or operation is not implemented.");
                }

                bool SciTemplateConstraintItem.IsImplements {
                    get => throw new System.Exception("The method or operation is not implemented.");
                }

                SciElement SciReference.ReferencedElement {
                    get {
                        // When the original item refers to a template instantiation, a new
                        // ClassInstantiation of the same template is built. Its parent is the
                        // template's containing class if that is a template instantiation or a
                        // template child instantiation, and null otherwise. Each specialized
                        // parameter value is mapped through InstantiationType.Create with this
                        // item and the owner template. Any other referenced element is returned
                        // unchanged, and the rebuild runs on every read.
                        if (rci.ReferencedElement is SciTemplateInstantiation instantiation) {
                            SciClass template = (SciClass)instantiation.InstantiatedTemplate;
                            SciElement parent = template.ContainingClass as SciTemplateInstantiation;
                            if (parent == null) {
                                parent = (SciElement)(template.ContainingClass as SciTemplateChildInstantiation);
                            }
                            ArrayList parameters = new ArrayList();
                            foreach (SciTemplateSpecializedParameter param in instantiation.SpecializedParameters) {
                                parameters.Add(InstantiationType.Create(this, owner.owner.Owner, (SciType)param.Value));
                            }
                            return new ClassInstantiation(parent, (SciTemplate)template, parameters);
                        }
                        return rci.ReferencedElement;
                    }
                    set => throw new System.Exception("The method or operation is not implemented.");
                }

                bool SciReference.CanSetReferencedElement(SciElement element) {
                    throw new System.Exception("The method or operation is not implemented.");
                }

                string SciReference.ReferenceText {
                    get => throw new System.Exception("The method or operation is not implemented.");
                    set => throw new System.Exception("The method or operation is not implemented.");
                }

                bool SciReference.CanSetReferenceText(string text) {
                    throw new System.Exception("The method or operation is not implemented.");
                }

                SciObject SciReference.Owner { get => throw new System.Exception("The method or operation is not implemented."); }

                private SciTemplateConstraintItem AsSciTemplateConstraintItem { get => this; }

                private SciReference AsSciReference { get => this; }
            }
        }
    }
}
