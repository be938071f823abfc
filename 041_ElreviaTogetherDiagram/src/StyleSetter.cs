/*
 * Shape operator, shared as one instance created on first access, that makes a shape's style take
 * its parent's style as owner style.
 */
namespace Elrevia.Together.Diagram
{
	using Elrevia.Together.DrawingSurface;

	public class StyleSetter : IShapeOperator
	{
		private static StyleSetter sInstance;
		//-----------------------------------------
		public static StyleSetter Instance
		{
			get
			{
				if (sInstance == null)
				{
					sInstance = new StyleSetter();
				}
				return sInstance;
			}
		}
		//-----------------------------------------
		private StyleSetter()
		{
		}
		//-----------------------------------------
		public void execute(IShape shape, IShape parent)
		{
			shape.Style.setOwnerStyle(parent.Style, true);
		}

	}
}
