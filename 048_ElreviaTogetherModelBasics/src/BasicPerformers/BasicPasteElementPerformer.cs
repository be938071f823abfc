/*
 * Sends the copy and move actions of a paste to four abstract hooks that subclasses implement.
 * Perform reads a fixed positional array: the element at slot 0, the target container at 1, the
 * clipboard buffer at 2 and the template at 3. On the move path the container goes through a ref
 * parameter and is written back into slot 1, so the caller sees any replacement container.
 * GetEntity turns a reference into the entity it points to.
 */
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers
{
	/// <summary>
	/// Performer abstract implementation for PerformerActions.Copy and
	/// PerformerActions.Move.)
	/// </summary>
	public abstract class BasicPasteElementPerformer : IPerformer
	{
		#region IPerformer Members

		/// <summary>
		/// PerformerActions.CanCopy, PerformerActions.Copy, PerformerActions.CanMove and PerformerActions.Move.
		/// </summary>
		public virtual object Perform (PerformerAction nAction, params object [] data)
		{
			// Any action not listed below returns a boxed false, not null.
			object rc = false;
			switch (nAction)
			{
				// Each slot is read with an `as` cast, so a value of the wrong type becomes null
				// instead of throwing. The array needs at least four items or indexing throws.
				case PerformerAction.CanCopy: rc = CanCopy (data [0] as Element, data [1] as Entity, data [2] as IClipboardBuffer, data [3] as Entity); break;
				case PerformerAction.Copy: rc = Copy (data [0] as Element, data [1] as Entity, data [2] as IClipboardBuffer, data [3] as Entity); break;
				// The buffer slot is skipped here, but slot 3 is still read, so a four-item array
				// is still required.
				case PerformerAction.CanMove: rc = CanMove (data [0] as Element, data [1] as Entity, data [3] as Entity); break;
				case PerformerAction.Move:
				{
					Entity newContainer = data [1] as Entity;
					rc = Move (data [0] as Element, ref newContainer, data [3] as Entity);
					// Writes back the container the Move override may have replaced.
					data [1] = newContainer;
					break;
				}
			}
			return rc;
		}

		protected abstract bool CanCopy (Element element, Entity container, IClipboardBuffer buffer, Entity template);

		protected abstract Element Copy (Element element, Entity container, IClipboardBuffer buffer, Entity template);

		protected abstract bool CanMove (Element element, Entity container, Entity template);

		protected abstract UniqueNameDescriptor Move (Element element, ref Entity container, Entity template);
		#endregion

		protected Entity GetEntity (Element element)
		{
			if (element == null)
			{
				return null;
			}
			if (element is Reference)
			{
				return ((Reference)element).getEntity ();
			}
			// An element that is neither a Reference nor an Entity gives null.
			return element as Entity;
		}
	}
}
