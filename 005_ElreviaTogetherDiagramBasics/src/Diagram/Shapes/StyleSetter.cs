/*
 * A single shared operator that makes a shape's style inherit from its parent's style by setting
 * the parent's style as the owner style.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
	public class StyleSetter : IShapeOperator
	{
		/// <summary>
		/// Created lazily on the first access to Instance; the private constructor prevents any
		/// other instances.
		/// </summary>
		private static StyleSetter myInstance;
		public static StyleSetter Instance
		{
			get
			{
				if (Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleSetter.myInstance == null)
				{
					Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleSetter.myInstance = new Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleSetter();
				}
				return Elrevia.Together.Diagram.Basics.Diagram.Shapes.StyleSetter.myInstance;
			}
		}
		private StyleSetter()
		{
		}
		public void execute(IShape shape, IShape parent)
		{
			shape.Style.setOwnerStyle(parent.Style, true);
		}
	}
}
