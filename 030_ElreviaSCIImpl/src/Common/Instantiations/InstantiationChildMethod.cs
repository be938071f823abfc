/*
 * Presents a method of an instantiated template with its types seen through the instantiation. The
 * return type is mapped by InstantiationType.Create. The parameters are the original ones wrapped
 * in InstantiationChildParameter objects cached per original, and the signature is rebuilt from
 * those wrapped parameters. Body and throw list are null and template parameters are the
 * original's. Instantiating it again produces MethodInstantiation objects whose TypeOnRE arguments
 * get their owner after creation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Elrevia.SCI.Impl.Common.Instantiations {
    using Elrevia.SCI.Ext;

    internal class InstantiationChildMethod : InstantiationChildMember, SciMethod, SciMember, SciFunction, SciRoutine, ParameterContainer, SciTemplateEx, SciTemplate {
        // Keep instantiated children map
        private Dictionary<SciParameter, SciParameter> parameters = new Dictionary<SciParameter, SciParameter>();

        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <param name="owner">Owner instantiation of the method</param>
        /// <param name="element">Method's element to instantiate</param>
        /// @since 10.3.2
        internal InstantiationChildMethod(SciElement owner, SciMethod element) : base(owner, element) {
        }

        /// <summary>
        /// Returns the method to instantiate as SciMethod
        /// </summary>
        /// @since 10.3.2
        private SciMethod Element {
            get => (SciMethod)element;
        }

        /// <summary>
        /// Gets the parameters as InstantiationChildParameter's
        /// </summary>
        /// @since 10.3.2
        /// <returns>The list of parameters</returns>
        public IEnumerable GetParameters() {
            // Maps each original parameter to a wrapper kept in the parameters dictionary,
            // creating it on first use, so repeated calls return the same wrapper objects.
            return AlgUtil.Map(Element.ParameterList.Parameters, new AlgUtil.To(o => {
                SciParameter p = (SciParameter)o;
                SciParameter wrapper = null;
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
            // Builds the base signature, then <n> when the original is a template with n greater
            // than zero parameters, then the wrapped parameters' canonical type texts in
            // parentheses, separated by commas. For a method with one template parameter, a ref
            // parameter of canonical text A and a plain parameter of text B, the result is the
            // base text followed by <1>(ref@A,B).
            StringBuilder builder = new StringBuilder();
            builder.Append(base.GetSignature());
            if (Element is SciTemplate) {
                int params_ = AlgUtil.Count(((SciTemplate)Element).TemplateParameterList.Parameters);
                if (params_ > 0) {
                    builder.Append("<").Append(params_).Append(">");
                }
            }
            builder.Append("(");
            bool isFirst = true;
            foreach (SciParameter param in GetParameters()) {
                if (!isFirst) {
                    builder.Append(",");
                }
                isFirst = false;
                // IS_REF is checked first, so a parameter carrying both flags gets only ref@.
                if (param.SciProperties[SciProperty.IS_REF]) {
                    builder.Append("ref@");
                }
                else if (param.SciProperties[SciProperty.IS_OUT]) {
                    builder.Append("out@");
                }
                builder.Append(param.Type.GetCanonicalText());
            }
            builder.Append(")");
            return builder.ToString();
        }

        SciType SciFunction.ReturnType {
            // The original return type is mapped through InstantiationType.Create with this method
            // as context, and CanSetReturnType reports false.
            get => InstantiationType.Create(this, Element.ReturnType);
            set => throw new System.Exception("The method or operation is not implemented.");
        }

        SciParameterList SciFunction.ParameterList { get => new ParameterList(this); }

        bool SciFunction.StateCorrect {
            get => throw new System.Exception("The method or operation is not implemented.");
        }

        bool SciFunction.CanSetReturnType(SciType value) {
            return false;
        }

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
            // Returns null, not an empty list, when the original method is not a template.
            get => (Element is SciTemplate) ? ((SciTemplate)Element).TemplateParameterList : null;
        }

        SciTemplateParameterConstraintsList SciTemplate.Constraints {
            get => throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds a MethodInstantiation from this method and the given types; the owner argument is
        /// not used.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters) {
            return new MethodInstantiation(this, parameters);
        }

        /// <summary>
        /// Element arguments are wrapped in TypeOnRE, the instantiation is built from that list,
        /// and only then is each wrapper given the instantiation as owner.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements) {
            ArrayList types = new ArrayList();
            foreach (SciElement element in elements) {
                TypeOnRE t = new TypeOnRE(element);
                types.Add(t);
            }

            MethodInstantiation instantiation = new MethodInstantiation(this, types);
            foreach (TypeOnRE type in types) {
                type.SetOwner(instantiation);
            }

            return instantiation;
        }

        private SciFunction AsSciFunction { get => this; }

        private SciTemplate AsSciTemplate { get => this; }

        private SciTemplateEx AsSciTemplateEx { get => this; }

        private class TemplateParameterList : AbstractTemplateParameterList {
            private readonly InstantiationChildMethod owner;

            private TemplateParameterList(InstantiationChildMethod owner_) {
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
            private InstantiationChildMethod owner;

            internal ConstraintList(InstantiationChildMethod m) {
                owner = m;
            }

            protected override SciTemplate Owner { get => owner; }

            /// <summary>
            /// Supplies the original method's constraints for wrapping by AbstractConstraintList.
            /// </summary>
            protected override IEnumerable RealConstraints() {
                return ((SciTemplate)owner.element).Constraints.Constraints;
            }
        }
    }
}
