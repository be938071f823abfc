using System.Collections;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>
	/// Special shape style for shapes for element implementeds.
	/// </summary>
	public class ImplLabelStyle : DynamicShapeStyle
	{
		/// <summary>
		/// Table of the style properties and their initial values.
		/// </summary>
		private static readonly Hashtable table;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static ImplLabelStyle()
		{
			// Labels for implemented elements are italic, with no shadow and no border.
			table = new Hashtable(5, (float)1);
			table[ShapeStyleProperties.FontStyleItalic] = true;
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
