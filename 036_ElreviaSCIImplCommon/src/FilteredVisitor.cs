/*
 * Wraps a reference visitor so it only sees references whose target equals, by ==, the element
 * given at construction. The implicit conversion lets a FilteredVisitor be passed wherever a
 * SciReferenceVisitor delegate is expected.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public class FilteredVisitor 
	{ 
		private readonly SciElement el; 
		private readonly SciReferenceVisitor visitor; 
    
		public FilteredVisitor(SciReferenceVisitor v, SciElement e) 
		{ 
			el = e;
			visitor = v; 
		} 

		private void sciReferenceVisitor(SciReference sciReference)
		{
			SciElement el = sciReference.ReferencedElement;
			if (el == this.el)
				visitor(sciReference);
		}

		public static implicit operator SciReferenceVisitor(FilteredVisitor v) 
		{ 
			return new SciReferenceVisitor(v.sciReferenceVisitor); 
		} 
	} 
}
