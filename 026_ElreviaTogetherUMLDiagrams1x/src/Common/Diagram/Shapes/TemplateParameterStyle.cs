using System.Collections;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
	/// <summary>Special shape style for template parameters.</summary>
	public class TemplateParameterStyle : DynamicShapeStyle
	{
		/// <summary>
		/// Table of the style properties and their initial values.
		/// </summary>
		private static readonly Hashtable table;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static TemplateParameterStyle()
		{
			// Template parameters get an opaque background and a dotted border with a one-on,
			// two-off pattern, and a font that is not bold.
			table = new Hashtable(6, (float)1);
			table[ShapeStyleProperties.BackOpacity] = 1f;
			table[ShapeStyleProperties.DrawShadow] = false;
			table[ShapeStyleProperties.DrawBorder] = true;
			table[ShapeStyleProperties.LineStyle] = DashStyle.Dot;
			table[ShapeStyleProperties.LinePattern] = new float[]{1f, 2f};
			table[ShapeStyleProperties.FontStyleBold] = false;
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
