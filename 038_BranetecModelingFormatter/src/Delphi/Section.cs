/*
 * Names the sections of a Delphi unit, with NONE for none.
 */
namespace Branetec.Modeling.Formatter.Delphi
{
	public enum Section
	{
		NONE=0,
		INTERFACE=1,
		IMPLEMENTATION=2,
		INITIALIZATION=3,
		FINALIZATION=4
	}
}
