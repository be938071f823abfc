/*
 * Presents an indexer of an instantiated template as a function. Its return type is the member's
 * own type. Its parameters are the original indexer's, wrapped in InstantiationChildParameter
 * objects that are cached per original. Body and throw list are null. Template parameters come
 * from the original when it is a template and from an empty list otherwise, and instantiating it
 * again produces FunctionInstantiation objects.
 */
using System.Collections;
using System.Collections.Generic;
namespace Elrevia.SCI.Impl.Common.Instantiations {
    using Elrevia.SCI.Ext;

    /// <summary>
    /// Class <c>InstantiationChildIndexer</c> implements Indexers in Instantiations.
    /// </summary>
    /// @since 10.3.2
    internal class InstantiationChildIndexer : InstantiationChildProperty, ParameterContainer, SciFunction, SciRoutine, SciTemplateEx, SciTemplate {
        // Keep instantiated children map
        private Dictionary<SciParameter, SciParameter> parameters = new Dictionary<SciParameter, SciParameter>();

        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <param name="owner">Owner instantiation of the Indexer</param>
        /// <param name="element">Original Indexer to instantiate</param>
        /// @since 10.3.2
        internal InstantiationChildIndexer(SciElement owner, SciCompoundMember element) : base(owner, element) {
        }

        /// <summary>
        /// Returns the Indexer to instantiate as SciFunction
        /// </summary>
        /// @since 10.3.2
        private SciFunction Element {
            // The constructor accepts a SciCompoundMember, so this cast only succeeds when the
            // original is also a SciFunction; otherwise it throws InvalidCastException.
            get => (SciFunction)element;
        }

        /// <summary>
        /// Gets the parameters as InstantiationChildParameter's
        /// </summary>
        /// <returns>The list of parameters</returns>
        public IEnumerable GetParameters() {
            // Maps each original parameter to a wrapper kept in the parameters dictionary, so the
            // same original parameter gives the same wrapper across calls.
            return AlgUtil.Map(Element.ParameterList.Parameters, new AlgUtil.To(o => {
                SciParameter p = (SciParameter)o;
                SciParameter wrapper = null;
                // TryGetValue leaves wrapper null when the parameter is not cached yet, which triggers
                // creation below.
                parameters.TryGetValue(p, out wrapper);
                if (wrapper == null) {
                    wrapper = new InstantiationChildParameter(this, p);
                    parameters[p] = wrapper;
                }
                return wrapper;
            }));
        }

        /// <inheritdoc/>
        protected override string GetSignature() {
            // Adds nothing to the inherited signature; unlike the method wrapper, no template
            // count or parameter types are appended.
            return base.GetSignature();
        }

        /// <summary>
        /// Return type and member type are one value: reads and writes go through the compound
        /// member's Type, and CanSetReturnType asks CanSetType.
        /// </summary>
        SciType SciFunction.ReturnType {
            get {
                return AsSciCompoundMember.Type;
            }
            set {
                AsSciCompoundMember.Type = value;
            }
        }

        SciParameterList SciFunction.ParameterList { get => new ParameterList(this); }

        /// <summary>
        /// Reported as correct without any check.
        /// </summary>
        bool SciFunction.StateCorrect { get => true; }

        bool SciFunction.CanSetReturnType(SciType value) {
            return AsSciCompoundMember.CanSetType(value);
        }

        /// <summary>
        /// An indexer wrapper has no throw list and no body, and CanSetBody reports false.
        /// </summary>
        SciThrowList SciFunction.ThrowList { get => null; }

        SciCodeBlock SciRoutine.Body {
            get => null;
            set => throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciRoutine.CanSetBody(SciCodeBlock block) {
            return false;
        }

        SciTemplateKind SciTemplate.TemplateKind {
            get => throw new System.Exception("The method or operation is not implemented.");
        }

        SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList {
            get {
                // Uses the original's template parameters when it is a template; otherwise it
                // returns a new EmptyTemplateParamList with no parameters and a count of zero.
                SciTemplate template = element as SciTemplate;
                return ((template) == null) ? new EmptyTemplateParamList() : template.TemplateParameterList;
            }
        }

        SciTemplateParameterConstraintsList SciTemplate.Constraints {
            get => throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds a FunctionInstantiation from this indexer and the given types; the owner argument
        /// is not used.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters) {
            return new FunctionInstantiation(this, parameters);
        }

        /// <summary>
        /// Element arguments are wrapped in TypeOnRE first and are given their owner only once the
        /// instantiation exists.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements) {
            ArrayList types = new ArrayList();
            foreach (SciElement element in elements) {
                TypeOnRE t = new TypeOnRE(element);
                types.Add(t);
            }

            FunctionInstantiation instantiation = new FunctionInstantiation(this, types);
            foreach (TypeOnRE type in types) {
                type.SetOwner(instantiation);
            }

            return instantiation;
        }

        private SciFunction AsSciFunction { get => this; }

        private SciMember AsSciMember { get => this; }

        /// <summary>
        /// Returned for originals that are not templates: it has no parameters or objects, Text is
        /// null, and edits are reported as not allowed.
        /// </summary>
        private class EmptyTemplateParamList : SciTemplateNonSpecializedParameterList, SciContainer {
            public IEnumerable Parameters { get => new ArrayList(); }

            public string Text {
                get => null;
                set => throw new System.Exception("The method or operation is not implemented.");
            }

            public bool CanSetText(string text) {
                return false;
            }

            public int Count { get => 0; }

            public IEnumerable Objects { get => new ArrayList(); }

            public SciObject Paste(SciObject obj, SciObject anchor, bool before) { throw new System.Exception("The method or operation is not implemented."); }

            public bool CanPaste(SciObject obj, SciObject anchor, bool before) { return false; }
        }
    }
}
