/*
 * Wraps a reference visitor so it only receives references to one element, compared by reference
 * identity. When either the element or the reference is null, the reference is forwarded
 * unchanged, so a null element means no filtering.
 */
namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Visitors
{
    class ElementFilter
    {
        private SciReferenceVisitor visitor;
        private SciElement sciElement;
        public ElementFilter(SciReferenceVisitor visitor, SciElement sciElement)
        {
            this.visitor = visitor;
            this.sciElement = sciElement;
        }
        public void OnReference(SciReference r)
        {
            if (sciElement != null && r != null)
            {
                if (r.ReferencedElement == sciElement) visitor(r);
            }
            else visitor(r);
        }
        public static SciReferenceVisitor CreateFilter(SciReferenceVisitor visitor, SciElement sciElement)
        {
            return new SciReferenceVisitor(new ElementFilter(visitor, sciElement).OnReference);
        }
    }
}
