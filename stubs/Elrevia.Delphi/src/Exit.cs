namespace Elrevia.Delphi
{
	/// <summary>
	/// Exit statement with no children.
	/// </summary>
	[System.Serializable]
	public class Exit : Statement
	{
		public Exit() : base(Kind.Exit)
		{
		}
	}
}
