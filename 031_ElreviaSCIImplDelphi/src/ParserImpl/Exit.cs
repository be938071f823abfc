namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Exit statement with no children.
	/// </summary>
	internal class Exit : Statement
	{
		internal Exit() : base(Kind.Exit)
		{
		}
	}
}
