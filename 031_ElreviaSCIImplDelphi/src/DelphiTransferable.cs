/*
 * Copies or moves the elements in the inherited list into a container, then repoints references
 * among the transferred elements. Both methods paste each element (a copy, or the cut original)
 * and record original to result in a table. Only after every element is pasted does a second pass
 * synchronize references. That way a reference between two transferred elements can find its new
 * counterpart.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi;
using System.Collections;


namespace Elrevia.SCI.Impl.Delphi
{
    class DelphiTransferable : Transferable
    {
        protected override void CopyTo(SciContainer container)
        {
            Hashtable ownMapper = new Hashtable();
            foreach (SciElement sciElement in this.list)
            {
                SciObject copy = sciElement.Copy();
                container.Paste(copy, null, false);
                // Keyed by the original element, so the second pass can look up each element's new
                // counterpart.
                ownMapper[sciElement] = copy;
            }

            foreach (SciElement toElement in ownMapper.Keys)
            {
                // A new updater per element, but all share the same complete map.
                new MapReferenceUpdater(ownMapper).SynchronizeReferences(toElement, (SciElement)ownMapper[toElement]);
            }
        }

        protected override void MoveTo(SciContainer container)
        {
            Hashtable ownMapper = new Hashtable();

            foreach (SciElement sciElement in this.list)
            {
                SciObject cut = sciElement.Cut();
                // Each cut element is pasted before the next one is cut.
                container.Paste(cut, null, false);

                ownMapper[sciElement] = cut;
            }

            foreach (SciElement toElement in ownMapper.Keys)
            {
                new MapReferenceUpdater(ownMapper).SynchronizeReferences(toElement, (SciElement)ownMapper[toElement]);
            }
        }
    }
}
