namespace Elrevia.Together.DrawingSurface.Util
{
	/// <summary>
	/// Windows message numbers the view checks for.
	/// </summary>
	public class WindowsMessages
	{
		public const int WM_KEYDOWN = 0x0100;
	}
}
