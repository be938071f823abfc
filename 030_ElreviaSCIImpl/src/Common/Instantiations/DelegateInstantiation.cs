using System.Collections;

namespace Elrevia.SCI.Impl.Common.Instantiations {
    /// <summary>
    /// Class <c>DelegateInstantiation</c> implements InstantiationDelegate
    /// </summary>
    /// @since 10.3.2
    public class DelegateInstantiation : ClassInstantiation, SciDelegate {
        /// <summary>
        /// Creates the instance
        /// </summary>
        /// <param name="owner">Owner instantiation of the delegate</param>
        /// <param name="template">Original delegate to instantiate</param>
        /// <param name="params_">Specified template parameters</param>
        /// @since 10.3.2
        public DelegateInstantiation(SciElement owner, SciDelegate template, IEnumerable params_) : base(owner, (SciTemplate)template, params_) {
        }

        /// <summary>
        /// Returns the delegate to instantiate as SciDelegate
        /// </summary>
        /// @since 10.3.2
        private SciDelegate Template {
            get => (SciDelegate)template;
        }

        SciParameterList SciDelegate.ParameterList { get => new ParameterList(this); }

        SciType SciDelegate.ReturnType {
            // The return type is rebuilt on each read, in the context of this instantiation, from
            // the template's declared return type.
            get => InstantiationType.Create(this, Template.ReturnType);
            // Setting the return type is ignored, which matches CanSetReturnType always returning
            // false.
            set { /* do nothing */ }
        }

        bool SciDelegate.CanSetReturnType(SciType type) {
            return false;
        }

        private SciDelegate AsSciDelegate { get => this; }
    }
}
