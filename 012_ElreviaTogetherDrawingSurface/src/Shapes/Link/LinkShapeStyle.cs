/*
 * Holds a link's end decorations and announces edits through StyleChanged, which LinkShape turns
 * into a bounds change and a repaint. Each end has two slots: a fixed ILinkDecoration, set
 * directly or from an id through createPointer, and an IAutomaticLinkDecoration built by
 * createAutomaticPointer. Property setters fire only when the stored reference changes. The
 * id-based setters compare ids first, and some of them fire again after the property has fired.
 * Unknown ids give null, which clears the slot.
 */
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
	public class LinkShapeStyle
	{
		/// <summary>
		/// boundsChanged tells listeners whether decoration size may have changed; every call in
		/// this class passes true.
		/// </summary>
		public delegate void LinkStyleChangedHandler(bool boundsChanged);

		public event LinkStyleChangedHandler	StyleChanged;
		private ILinkDecoration				startDecoration;
		private ILinkDecoration				endDecoration;
		private IAutomaticLinkDecoration	startAutomaticDecoration;
		private IAutomaticLinkDecoration	endAutomaticDecoration;
		/// <summary>
		/// Decoration ids accepted by the factory methods; POINTER_NONE also stands for an empty
		/// automatic slot in getDecorationId.
		/// </summary>
		public const string					POINTER_NONE = "pointer_none";
		public const string					POINTER_ARROW = "pointer_arrow";
		public const string					POINTER_RHOMB = "pointer_rhomb";
		public const string					POINTER_FILLEDRHOMB = "pointer_filledrhomb";
		public const string					POINTER_TRIANGLE = "pointer_triangle";
		public const string					POINTER_FILLEDTRIANGLE = "pointer_filledtriangle";
		public const string					POINTER_ARC = "pointer_arc";
		/// <summary>
		/// Passed as the angle argument to every arrow-style automatic decoration.
		/// </summary>
		public const int					POINTER_ANGLE = 22;
		
		public LinkShapeStyle()
		{
		}

		/// <summary>
		/// Maps an empty slot to POINTER_NONE, so id comparisons treat null and the none id alike.
		/// </summary>
		private static string getDecorationId(IAutomaticLinkDecoration decor)
		{
			if (decor == null)
			{
				return POINTER_NONE;
			}
			else
			{
				return decor.Id;
			}
		}

		
		public ILinkDecoration StartDecoration
		{
			set
			{
				if (startDecoration != value)
				{
					startDecoration			= value;
					fireStyleChanged(true);
				}
			}
			get
			{
				return startDecoration;
			}
		}

		/// <summary>
		/// Fires through the property when the reference changes and again here, so listeners see
		/// one or two events.
		/// </summary>
		public void setOldStyleStartDecoration(string id)
		{
			StartDecoration					= createPointer(id);
			fireStyleChanged(true);
		}

		public void setOldStyleEndDecoration(string id)
		{
			EndDecoration					= createPointer(id);
			fireStyleChanged(true);
		}
		/// <summary>
		/// Does nothing when the current automatic id already matches; otherwise it assigns a
		/// non-reversed pointer, which fires through the property, and then fires once more.
		/// </summary>
		public void setStartDecoration(string id)
		{
			if (getDecorationId(AutomaticStartDecoration) != id)
			{
				AutomaticStartDecoration	= createAutomaticPointer(false, id);
				fireStyleChanged(true);
			}
		}

		/// <summary>
		/// End pointers are built with reverse set to true.
		/// </summary>
		public void setEndDecoration(string id)
		{
			if (getDecorationId(AutomaticEndDecoration) != id)
			{
				AutomaticEndDecoration		= createAutomaticPointer(true, id);
				fireStyleChanged(true);
			}
		}

		public ILinkDecoration EndDecoration
		{
			set
			{
				if (endDecoration != value)
				{
					endDecoration			= value;
					fireStyleChanged(true);
				}
			}
			get
			{
				return endDecoration;
			}
		}


		public IAutomaticLinkDecoration AutomaticStartDecoration
		{
			set
			{
				if (startAutomaticDecoration != value)
				{
					startAutomaticDecoration= value;
					fireStyleChanged(true);
				}
			}
			get
			{
				return startAutomaticDecoration;
			}
		}

		/// <summary>
		/// Same id check as setStartDecoration, but it fires only through the property setter.
		/// </summary>
		public void setAutomaticStartDecoration(string id)
		{
			if (getDecorationId(AutomaticStartDecoration) != id)
			{
				AutomaticStartDecoration	= createAutomaticPointer(false, id);
			}
		}

		public void setAutomaticEndDecoration(string id)
		{
			if (getDecorationId(AutomaticEndDecoration) != id)
			{
				AutomaticEndDecoration	= createAutomaticPointer(true, id);
			}
		}

		public IAutomaticLinkDecoration AutomaticEndDecoration
		{
			set
			{
				if (endAutomaticDecoration != value)
				{
					endAutomaticDecoration	= value;
					fireStyleChanged(true);
				}
			}
			get
			{
				return endAutomaticDecoration;
			}
		}

		protected void fireStyleChanged(bool boundsChanged)
		{
			if (StyleChanged != null)
			{
				StyleChanged(boundsChanged);
			}
		}

		/// <summary>
		/// Returns a new instance on each read, so links never share a default style object.
		/// </summary>
		public static LinkShapeStyle DefaultLinkStyle
		{
			get
			{
				return new LinkShapeStyle();
			}
		}

		/// <summary>
		/// Builds a new decoration on each call; reverse is true for end decorations and is ignored
		/// by the arc. Filled rhomb and filled triangle use the same arguments as their outline
		/// forms and differ only by setFilled. POINTER_NONE and unknown ids return null.
		/// </summary>
		public IAutomaticLinkDecoration createAutomaticPointer(bool reverse, string id)
		{
			IAutomaticLinkDecoration	pointer			= null;
			switch(id)
			{
				case POINTER_ARROW:
					pointer							= new AutomaticArrowDecor(id, reverse, POINTER_ANGLE, 12, 2);
					break;
				case POINTER_RHOMB:
					pointer							= new AutomaticArrowDecor(id, reverse, POINTER_ANGLE, 10, 18);
					break;
				case POINTER_TRIANGLE:
					pointer							= new AutomaticArrowDecor(id, reverse, POINTER_ANGLE, 12, 9);
					break;
				case POINTER_FILLEDRHOMB:
					pointer							= new AutomaticArrowDecor(id, reverse, POINTER_ANGLE, 10, 18);
					pointer.setFilled(true);
					break;
				case POINTER_FILLEDTRIANGLE:
					pointer							= new AutomaticArrowDecor(id, reverse, POINTER_ANGLE, 12, 9);
					pointer.setFilled(true);
					break;
				case POINTER_ARC:
					pointer							= new AutomaticArcDecor(id, 16);
					break;
				case POINTER_NONE:
					break;
			}
			return pointer;
		}

		/// <summary>
		/// Only POINTER_ARROW yields a fixed decoration; every other id, including the rhomb and
		/// triangle ids, yields null.
		/// </summary>
		public ILinkDecoration createPointer(string id)
		{
			ILinkDecoration pointer					= null;
			switch (id)
			{
				case POINTER_ARROW:
					pointer							= new ArrowDecor(0.4, 12, 2);
					break;
				case POINTER_NONE:
					break;
			}
			return pointer;
		}
	}
}
