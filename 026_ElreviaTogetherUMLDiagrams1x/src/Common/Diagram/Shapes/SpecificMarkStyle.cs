using System.Collections;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>Style for class/method abstract</summary>
	public class SpecificMarkStyle : DynamicShapeStyle
	{
		/// <summary>
		/// Table of the style properties and their initial values.
		/// </summary>
		private static readonly Hashtable table;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static SpecificMarkStyle()
		{
			// The mark is two points smaller than the base font, with no shadow and no border.
			table = new Hashtable(5, (float)1);
			table[ShapeStyleProperties.FontSizeDiff] = -2.0F;
			table[ShapeStyleProperties.DrawShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = false;
		}

		/// <summary>
		/// Gets the initial state of the parameters of the dynamic style. For example,
		/// if multiple dynamic styles with different combinations of style parameters
		/// occur, you can use this method to store in each of theses dynamic styles the
		/// initial values to the style parameters by which this dynamic style differs
		/// from the others.
		/// </summary>
		/// <returns>
		/// Initial state the dynamic style should be initialized with.
		/// The implementation is free to decide what it returns. However, the
		/// consistence of the returned container is the task of the
		/// implementation. For example, the container can be filled with key/value
		/// entries for the specified style parameters.
		/// </returns>
		protected override Hashtable getInitialState()
		{
			// The same static table is shared by every instance.
			return table;
		}
	}
}
