/*
 * Reports a pattern failure: the pattern's UPID, the stage where it failed, and message, source
 * and detail text. The stage enum has four values, 0 to 3 in declaration order, and every extra
 * name is an alias for one of them; for example, Compilation equals Preparing.
 */
namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
	///<exclude/>
	public enum PatternErrorStage
	{
		Loading,
		Preparing,
		Checking,
		Executing,
		// Spellings of the design patterns (004)
		Load = Loading, Prepare = Preparing, Check = Checking, Execute = Executing, Stage_Load = Loading, Stage_Prepare = Preparing,
		Stage_Check = Checking, Stage_Execute = Executing, Compilation = Preparing, Validation = Checking, Execution = Executing,
	}
	
	///<exclude/>
	public interface IPatternError
	{
		string UPID {get;}
	
		PatternErrorStage Stage {get;}
	
		string Message {get;}

		string Source {get;}
	
		string Detail {get;}
	}
}
