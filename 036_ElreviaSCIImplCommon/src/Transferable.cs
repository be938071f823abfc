/*
 * Base for transfer sets. AddElement collects elements into list after checking each one with
 * IsValid, and subclasses implement copying or moving the collected elements into a container.
 */
using System.Collections;

namespace Elrevia.SCI.Impl.Common
{
	public abstract class Transferable : SciTransferable
	{
		protected Transferable()
		{
		}

		protected abstract void CopyTo(SciContainer container);
		protected abstract void MoveTo(SciContainer container);

		void SciTransferable.CopyTo(SciContainer container)
		{
		    CopyTo(container);
		}
		
		void SciTransferable.MoveTo(SciContainer container)
		{
		    MoveTo(container);
		}

		void SciTransferable.AddElement(SciElement element)
		{
		  // A rejected element throws SciActionFailedException and is not added.
		  if (!IsValid(element))
		  {
			 throw new SciActionFailedException();
		  }
		  list.Add(element);
		}

		/// <summary>
		/// The default accepts every element.
		/// </summary>
		protected virtual bool IsValid(SciElement e)
		{
		  return true;
		}

		SciTransferable AsSciTransferable
		{
			get
			{
				return this;
			}
		}
		
		protected ArrayList list = new ArrayList();
	}
}
