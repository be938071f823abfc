/*
 * Delete categories as bit flags, each a distinct power of two, so they combine; for example,
 * NO_FOLLOWERS | NO_MESSAGES is 9.
 */
namespace Elrevia.Together.DiagramInteraction.Util
{
	public struct InteractionDeleteCategory
	{
		public const int NO_FOLLOWERS = 1;
		public const int NO_PREDECESSOR = 2;
		public const int NO_COLLABORATION = 4;
		public const int NO_MESSAGES = 8;
		public const int NO_BREAK_BRANCH = 16;
	}
}
