namespace Elrevia.SCI
{

    /// <summary>
    /// A SciTypeDef Object.
    /// </summary>
    public interface SciTypeDef : SciElement, SciObject
    {
# region ClassAccessors

        /// <summary>
        /// The underlying type of the type definition.
        /// </summary>
        SciType OriginalType { get; }


# endregion

    }

}
