namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Subsections defines the structure of unit.
	/// </summary>
	public enum Subsection
	{
		NONE=0,
		USES=1,
		VAR=2,
		CLASS_VAR=3,
		LABEL=4,
		CONST=5,
		TYPE=6,
		VISIBILITY=7,
		STRICT_VISIBILITY=8,
		EXPORTS=9,
		REQUIRES=10,
		CONTAINS=11,
		RESOURCESTRING=12,
		VISIBILITY_TYPE=13,
		VISIBILITY_CONST=14
	}
}
