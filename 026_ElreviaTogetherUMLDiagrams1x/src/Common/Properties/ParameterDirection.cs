/*
 * Lists five internal parameter-direction values under 'parameterDirection.': undefined, in,
 * inout, out and return. CommonEditors separately has a key for a parameter direction editor.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	internal struct ParameterDirection
	{
		public const string UNDEFINED = "parameterDirection.undefined";
		public const string IN = "parameterDirection.in";
		public const string INOUT = "parameterDirection.inout";
		public const string OUT = "parameterDirection.out";
		public const string RETURN = "parameterDirection.return";
	}
}
