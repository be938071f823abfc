/*
 * Picks the font for the diagram overview. When the IDE's current culture has the two-letter
 * language code ja, it uses the inherited Font's name at 8 points, regular; otherwise it keeps the
 * base font.
 */
using System;

using Elrevia.Together.DrawingSurface.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Util;

using Elrevia.Together.InternalAPI.IDEInterop;

using System.Drawing;

namespace Elrevia.Together.Diagram.Core {
   
	internal class DiagramOverview : Overview
	{
		internal DiagramOverview( IDrawingView view ) : base( view )
		{
		}

		protected override Font getFont()
		{
			// A new Font object is created on every call that matches.
			if( "ja".Equals( IdeService.Instance.CurrentCulture.TwoLetterISOLanguageName ) )
					return new Font( Font.Name, (float)8, FontStyle.Regular );
			return base.getFont();
		}
	}
}
