using System.Collections;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>
	/// Special shape style for object name labels.
	/// </summary>
	public class ObjectNameStyle : DynamicShapeStyle
	{
		/// <summary>
		/// Table of the style properties and their initial values.
		/// </summary>
		private static readonly Hashtable table;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static ObjectNameStyle()
		{
			// Name labels are bold and underlined on a transparent background, with no shadow and
			// no border.
			table = new Hashtable(6, (float)1);
			table[ShapeStyleProperties.FontStyleBold] = true;
			table[ShapeStyleProperties.FontStyleUnderline] = true;
			table[ShapeStyleProperties.BackColor] = System.Drawing.Color.Transparent;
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
			// Every instance returns the same shared static table, so a change to it affects all
			// name labels.
			return table;
		}
	}
}
