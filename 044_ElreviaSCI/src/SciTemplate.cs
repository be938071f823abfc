namespace Elrevia.SCI
{
    /// <summary>
    /// Kind of template.
    ///  Changing kind of an template is currently forbidden. If there is a real need,
    ///   it would be allowed in the future. Templates kind is fixed as class template.
    /// </summary>
    public enum SciTemplateKind
    {
        /// <summary>
        /// Kind cannot be changed once set, so code that needs a method template must create one as
        /// such.
        /// </summary>
        ClassKind = 0,
        MethodKind = 1,
        Delegate = ClassKind, Generic = MethodKind, SCI_TEMPLATE_SIMPLE = ClassKind,
        SC_TPLKIND_NOT_TEMPLATE = ClassKind, seGenericTemplateType = MethodKind,
        tkSimpleTemplateType = ClassKind
    }

    public interface SciTemplate : SciElement, SciObject
    {
        /// <summary>
        /// Fixed when the template is created, because changing the template kind is forbidden.
        /// </summary>
        SciTemplateKind TemplateKind { get; }

        /// <summary>
        /// Raw list of template parameters to substitue. Substitution happens on qualified level only.
        /// </summary>
        SciTemplateNonSpecializedParameterList TemplateParameterList { get; }

        /// <summary>
        /// set of constraints
        /// </summary>
        SciTemplateParameterConstraintsList Constraints { get; }
    }

}
