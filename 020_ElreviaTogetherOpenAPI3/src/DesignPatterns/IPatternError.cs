namespace Elrevia.Together.OpenAPI3.DesignPatterns
{
	///<exclude/>
	public enum PatternErrorStage
	{
		/// <summary>
		/// Stage names the pattern step where the error arose, from loading through executing.
		/// </summary>
		Loading,
		Preparing,
		Checking,
		Executing,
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
