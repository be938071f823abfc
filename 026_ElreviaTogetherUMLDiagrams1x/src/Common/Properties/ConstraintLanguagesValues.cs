/*
 * Holds the single plain-text constraint language value, for use only inside this assembly.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	internal struct ConstraintLanguagesValues
	{
		public const string TEXT = "Ocl.Constraint.Language.Text";
	}
}
