/*
 * Applies one named diagram option to a diagram drawing by matching the option name to a drawing
 * property and converting the boxed value on the way. Most values are assigned directly, while int
 * codes and the gradient mode are turned into drawing-surface values. Grid size is rebuilt from a
 * single dimension, and a font is split into name, size and style flags on the diagram style.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram.Util
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using Elrevia.Together.OpenAPI3.Config;
	using Elrevia.Together.DrawingSurface;

	/// <summary>
	/// The option setter implementation setting the properties specified on the diagram.
	/// @version $Revision: 1.14 $
	/// </summary>
	public class DiagramPropertySetter : IDiagramOptionSetter
	{
		/// <summary>
		/// Internal constructor: instances can only be created from within this assembly.
		/// </summary>
		internal DiagramPropertySetter()
		{
		}

		/// <summary>
		/// Set an option with a specific value in a specific diagram.
		/// </summary>
		/// <param name="diagram">specified diagram.</param>
		/// <param name="optionName">the option name.</param>
		/// <param name="optionValue">the option value.</param>
		public void setOption(IDiagramDrawing diagram, System.String optionName, System.Object optionValue)
		{
			// Names that match no case are ignored and leave the diagram unchanged.
			switch (optionName)
			{
				case @"Diagram.BackgroundImageFile":
					diagram.BackgroundImagePath = (optionValue as System.String);
					break;

				case @"Diagram.BackgroundImageMode":
					// Unboxing to int needs a boxed int, otherwise an InvalidCastException is
					// thrown; an int matching neither mode leaves the current mode as it is.
					switch (((int) optionValue))
					{
						case (int) Elrevia.Together.DrawingSurface.BackImageMode.ENUM_TILE_MODE:
							diagram.BackgroundImageMode = Elrevia.Together.DrawingSurface.BackImageMode.ENUM_TILE_MODE;
							break;

						case (int) Elrevia.Together.DrawingSurface.BackImageMode.ENUM_STRETCH_MODE:
							diagram.BackgroundImageMode = Elrevia.Together.DrawingSurface.BackImageMode.ENUM_STRETCH_MODE;
							break;
					}
					break;

				case @"Diagram.BackgroundImageTransparency":
					// The value must be a boxed float; a boxed double would fail this cast.
					diagram.BackgroundImageTransparency = ((float) optionValue);
					break;

				case @"Diagram.DiagramBackgroundColor":
					diagram.BackgroundColor = ((Color) optionValue);
					break;

				case @"Diagram.DiagramBackgroundColor_2":
					diagram.BackgroundColor2 = ((Color) optionValue);
					break;

				case @"Diagram.UseDefaultBackground":
					diagram.UseDefaultBackgroundColor = ((bool) optionValue);
					break;

				case @"Diagram.DiagramGradientOn":
					diagram.GradientOn = ((bool) optionValue);
					break;

				case @"Diagram.DiagramGradientMode":
					Elrevia.Together.OpenAPI3.Config.GradientMode mode = (Elrevia.Together.OpenAPI3.Config.GradientMode) optionValue;
					// Only HORIZONTAL and VERTICAL are translated; any other gradient mode leaves
					// the diagram's gradient mode unchanged.
					switch(mode) 
					{
						case Elrevia.Together.OpenAPI3.Config.GradientMode.HORIZONTAL:
							diagram.GradientMode = LinearGradientMode.Horizontal;
							break;

						case Elrevia.Together.OpenAPI3.Config.GradientMode.VERTICAL:
							diagram.GradientMode = LinearGradientMode.Vertical;
							break;
					}
					break;

				case @"Diagram.ShowGrid":
					diagram.ShowGrid = ((bool) optionValue);
					break;

				case @"Diagram.GridHeight":
					// Size is a value type, so a new Size is built that keeps the current width:
					// width 10 and option value 20 give a 10 by 20 grid.
					diagram.GridSize = new Size (diagram.GridSize.Width, (int) optionValue);
					break;

				case @"Diagram.GridWidth":
					diagram.GridSize = new Size ((int) optionValue, diagram.GridSize.Height);
					break;

				case @"Diagram.GridColor":
					diagram.GridColor = ((Color) optionValue);
					break;

				case @"Diagram.GridStyle":
					// As with the image mode, an int matching neither style keeps the current grid
					// style.
					switch (((int) optionValue))
					{
						case (int) Elrevia.Together.DrawingSurface.GridStyle.ENUM_DOTTED:
							diagram.GridStyle = Elrevia.Together.DrawingSurface.GridStyle.ENUM_DOTTED;
							break;

						case (int) Elrevia.Together.DrawingSurface.GridStyle.ENUM_CROSSED:
							diagram.GridStyle = Elrevia.Together.DrawingSurface.GridStyle.ENUM_CROSSED;
							break;
					}
					break;

				case @"Diagram.SnapToGrid":
					diagram.SnapToGrid = (bool) optionValue;
					break;

				case @"Diagram.ShowPageBorders":
					diagram.ShowPageBorders = ((bool) optionValue);
					break;

				case @"Diagram.CompartmentAsLine":
					diagram.CompartmentAsLine = (bool) optionValue;
					break;

				case @"Diagram.3DLook":
					diagram.Style.NeedDropShadow = ((bool) optionValue);
					break;

				case @"Diagram.DefaultFont":
					Font font = (Font) optionValue;
					diagram.Style.FontName = font.Name;
					diagram.Style.FontSizePX = font.Size;
					// Each flag is tested with a bitwise mask; for Bold | Italic, bold and italic
					// become true and strikeout and underline false.
					bool bold = ((FontStyle.Bold & font.Style) == FontStyle.Bold);
					bool italic = ((FontStyle.Italic & font.Style) == FontStyle.Italic);
					bool strikeout = ((FontStyle.Strikeout & font.Style) == FontStyle.Strikeout);
					bool underline = ((FontStyle.Underline & font.Style) == FontStyle.Underline);
					diagram.Style.FontStyleBold = bold;
					diagram.Style.FontStyleItalic = italic;
					diagram.Style.FontStyleStrikeout = strikeout;
					diagram.Style.FontStyleUnderline = underline;
					break;
			}
		}
	}
}
