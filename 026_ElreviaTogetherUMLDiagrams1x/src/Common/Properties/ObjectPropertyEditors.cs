/*
 * Names two object editors, persistence and stereotype, with '$editor.object.' keys.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct ObjectPropertyEditors
	{
		public const string OBJECT_PERSISTANCE = "$editor.object.persistence";
		public const string OBJECT_STEREOTYPE = "$editor.object.stereotype";
	}
}
