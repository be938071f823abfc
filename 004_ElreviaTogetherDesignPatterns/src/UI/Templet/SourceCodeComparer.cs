/*
 * Compares two model entities by locating each one's source element through SciModelBridge and
 * comparing their start offsets. When either entity cannot be located, the objects' hash codes
 * decide instead. Any exception is traced at warning level, and the pair then compares as equal.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Code;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	/// <summary>
	/// Orders model elements by their start offset in the source code.
	/// </summary>
	public class SourceCodeComparer : IComparer
	{
		private Entity myParent;
		/// <summary>
		/// direction is never changed in this class, so the order is ascending.
		/// </summary>
		private int direction = 1;

		public SourceCodeComparer(Entity parent)
		{
			this.myParent = parent;
		}

		public int Compare(object x, object y)
		{
			try
			{
				int posX = getPosition(x as Entity);
				int posY = getPosition(y as Entity);

				if (posX == -1 || posY == -1)
				{
					if (x.GetHashCode() > y.GetHashCode())
					{
						return this.direction;
					}

					if (x.GetHashCode() < y.GetHashCode())
					{
						return -this.direction;
					}

					return 0;
				}

				// For offsets 120 and 45 the result is 1, which places x after y.
				if (posX > posY)
				{
					return this.direction;
				}

				if (posX < posY)
				{
					return -this.direction;
				}
			}
			catch (Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace(Tracer.WARNING, e);
				}
			}

			return 0;
		}

		/// <summary>
		/// Gives -1 for a null or non-Entity argument and for an entity with no source element;
		/// otherwise gives its start offset.
		/// </summary>
		private int getPosition(Entity entity)
		{
			if (entity == null)
			{
				return -1;
			}

			SciElement sciElement = SciModelBridge.FindSciElement(entity);

			if (sciElement == null)
			{
				return -1;
			}

			return sciElement.Positions.StartOffset;
		}
	}
}
