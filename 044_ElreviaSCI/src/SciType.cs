/*
 * Classifies the types an SCI model refers to and declares SciType, a reference whose text
 * GetCanonicalText reads and SetText replaces, with CanSetText to test new text first. Kind
 * reports the classification, and the is-methods answer single questions such as void or array.
 * Most SciTypeKind names alias another member, so only the values 0 to 14 exist.
 */
namespace Elrevia.SCI
{
    /// <summary>
    /// Kind of SciType element.
    /// </summary>
    public enum SciTypeKind
    {
        Ordinary = 0, Array = 1, Pointer = 2, Void = 3, TypeOfNull = 4, Compound = 5,
        Range = 6, ParametrizedType = 7, Set = 8, File = 9,
        /// <summary>
        /// SCI_INSTANTIATION, like SPECIALIZED, GenericType and TypeArgument, is 7, so a switch can
        /// label only one of them.
        /// </summary>
        SCI_NAMEUSE = Ordinary, SCI_INSTANTIATION = ParametrizedType, SCI_ARRAY = Array, SCI_POINTER = Pointer, SCI_VOID = Void, SCI_NULL = TypeOfNull,
        SciClassTypeKind = Ordinary, SciVoidTypeKind = Void, SciClassTemplateInstTypeKind = ParametrizedType,
        Builtin = Ordinary, Instantiation = ParametrizedType, RangeReference = Range, SPECIALIZED = ParametrizedType,
        eTYPE_REF = Ordinary, eSPECIAL_REF_TYPE = ParametrizedType, eARRAY = Array,
        Class = Ordinary, NamedReference = Ordinary, GenericType = ParametrizedType,
        Const = 10, Volatile = 11, Unknown = 12,
        SciArrayTypeKind = Array, SciCompoundTypeKind = Compound, SciGenericTypeKind = ParametrizedType, SciNullTypeKind = TypeOfNull,
        SciOrdinaryTypeKind = Ordinary, SciPointerTypeKind = Pointer, SciPrimitiveTypeKind = Unknown + 1, SciSetTypeKind = Set,
        Enumeration = Ordinary, Generic = ParametrizedType, RegularType = Ordinary, Simple = Ordinary, TypeArgument = ParametrizedType,
        TypedPointer = Pointer, UnsupportedType = Unknown, kArray = Array, kNull = TypeOfNull, kPointer = Pointer, kSet = Set,
        kSimple = Ordinary, stArray = Array, stClass = Ordinary, stPointer = Pointer,
        /// <summary>
        /// SciPrimitiveTypeKind is Unknown + 1 = 13 and BUILT_IN reuses it, while Builtin,
        /// differing only in case, is Ordinary, 0; Delegate follows at 14.
        /// </summary>
        BUILT_IN = SciPrimitiveTypeKind, Delegate = SciPrimitiveTypeKind + 1
    }


    /// <summary>
    /// A SciType Object. Represents types in C style type system.
    /// </summary>
    public interface SciType : SciReference, SciObject
    {
        string GetCanonicalText();

        bool CanSetText(string text);
        void SetText(string text);

        bool isVoid();

        bool isArray();

        bool isNull();

        bool isConst();
        bool isVolatile();

        SciType BaseType
        {
            get;
        }

        SciTypeKind Kind { get; }

        int ArrayRank { get; }
    }

}
