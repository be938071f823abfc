/*
 * Holds property editor identifiers for class diagram elements: stereotype editors per element
 * kind, plus shared editors for access, visibility and parameters, each under "$editor.".
 */
namespace Elrevia.Together.DiagramClass.Properties
{
    public struct ClassDiagramPropertyEditors
    {
        public const string ATTRIBUTE_STEREOTYPE = "$editor.attribute.stereotype";
        public const string INTERFACE_STEREOTYPE = "$editor.interface.stereotype";
        public const string OPERATION_STEREOTYPE = "$editor.operation.stereotype";
        public const string PACKAGE_STEREOTYPE = "$editor.package.stereotype";

        public const string READWRITE_ACCESS = "$editor.rw_access";
        public const string VISIBILITY = "$editor.visibility";
        /// <summary>
        /// VISIBILITY2 and PARAMS2 have values of their own, so they can't stand in for VISIBILITY
        /// or each other.
        /// </summary>
        public const string VISIBILITY2 = "$editor.visibility2";
        public const string PARAMS2 = "$editor.params2";
    }
}
