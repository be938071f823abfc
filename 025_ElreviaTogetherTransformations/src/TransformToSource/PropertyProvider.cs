using System.Linq;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
    /// <summary>
    /// Correct names in design from science.
    /// </summary>
    internal class CorrectNamePropertyProvider: CopyPropertyProvider
    {
        /// <summary>
        /// Only the copied value changes: the target entity is passed as context for the
        /// correction, while the source entity and property name are ignored, so every property
        /// this provider handles gets the same name correction.
        /// </summary>
        protected override string processValue( Entity designEntity, Entity sciEntity, string propertyName, string oldValue )
        {
            return Utils.correctName( designEntity, oldValue, true, null );
        }
    }

    /// <summary>
    /// Update simple types in design from science.
    /// </summary>
    internal class VBSimpleTypesPropertyProvider: CopyPropertyProvider
    {
        /// <summary>
        /// Simple type names are converted to Visual Basic against the design entity; the source
        /// entity is not consulted.
        /// </summary>
        protected override string processValue( Entity designEntity, Entity sciEntity, string propertyName, string oldValue )
        {
            return Utils.correctTypeToVB( designEntity, oldValue );
        }
    }

    /// <summary>
    /// Update simple types in design from science.
    /// </summary>
    internal class CppSimpleTypesPropertyProvider: CopyPropertyProvider
    {
        /// <summary>
        /// Same as the Visual Basic provider, but the simple types are converted to C++.
        /// </summary>
        protected override string processValue( Entity designEntity, Entity sciEntity, string propertyName, string oldValue )
        {
            return Utils.correctTypeToCpp( designEntity, oldValue );
        }
    }

}
