namespace Elrevia.Together.OpenAPI3.SDA
{
	/// <summary>
	/// Iteration kinds from For through Loop_While go to createIteration as its type argument.
	/// </summary>
	public enum SdaEventType {
		Undefined,
		Message,
		If,
		Else,
		For,
		ForEach,
		While_Pred,
		While_Post,
		Do_While,
		Loop_While,
		Try_Block,
		Catch_Block,
		Finally_Block,
		Switch_Block,
		Case_Block,
		Default_Block
	}
}
