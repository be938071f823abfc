namespace Elrevia.SCI
{
    /// <summary>
    /// status of individual constraint
    /// </summary>
    public enum SciTemplateConstraintItemKind
    {
        /// <summary>
        /// Constructor, IsStructType and IsClass are plain constraints with no target, whereas
        /// Reference points at a type through the inherited SciReference members.
        /// </summary>
        Constructor = 0, IsStructType = 1, IsClass = 2,
        /// <summary>
        /// Only a Reference item has a referenced element that means anything.
        /// </summary>
        Reference = 3,
        TYPE = Reference, SCI_TEMPLATE_CONSTRAINT_ITEM_KIND_TYPE = Reference,
        Type = Reference,
        EXTENDS = Constructor, IMPLEMENTS = IsStructType, SUPER = IsClass, EXPRESSION = Reference,
        DefaultCtor = Constructor, Other = Reference, ReferenceType = IsClass, ValueType = IsStructType
    }


    public interface SciTemplateConstraintItem : SciReference, SciObject
    {
        // status of that patricular object.
        SciTemplateConstraintItemKind Kind
        {
            get;
        }

        //  true if used in implements
        bool IsImplements { get; }
    }
}
