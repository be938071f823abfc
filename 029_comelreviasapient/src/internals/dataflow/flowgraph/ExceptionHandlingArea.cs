using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.internals.dataflow.tuples;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	
	public abstract class ExceptionHandlingArea
	{
		internal ExceptionHandlingArea Up
		{
			get
			{
				return up;
			}
			
		}
		/// <summary>
		/// Shared empty result for the default handler lookups; callers must not write into it.
		/// </summary>
		protected internal static readonly LabelTuple[] emptyArray;
		private Tuple first, last;
		private ExceptionHandlingArea up, next, down;
		
		/// <summary>
		/// A new area is pushed to the front of its parent's child list, so children are in reverse
		/// creation order.
		/// </summary>
		protected internal ExceptionHandlingArea(ExceptionHandlingArea up)
		{
			if (up != null)
			{
				this.up = up;
				this.next = up.down;
				up.down = this;
			}
		}
		
		internal void  setArea(Tuple first, Tuple last)
		{
			this.first = first;
			this.last = last;
		}
		
		internal abstract LabelTuple findHandler(AptClass exceptionType, bool ignoreFinally);
		
		internal virtual LabelTuple[] findAllHandlers()
		{
			return emptyArray;
		}
		
		internal virtual LabelTuple findReturnTarget(LabelTuple forReturn)
		{
			return forReturn;
		}
		
		internal virtual LabelTuple[] findErrorHandler()
		{
			return emptyArray;
		}
		
		/// <summary>
		/// Update the begin and end tags of this handling area, as well as its
		/// recursively contained areas.
		/// </summary>
		internal virtual void  refineArea()
		{
			// Both bounds are resolved through label redirection so that they point at the final
			// tuples; children are refined after their parent.
			first = findRedirection(first);
			last = findRedirection(last);
			
			for (ExceptionHandlingArea area = down; area != null; area = area.next)
			{
				area.refineArea();
			}
		}
		
		/// <summary>
		/// Perform a check if this handling area contains a local catch clause.
		/// </summary>
		/// <returns>true if this handling area or any contained handling area
		/// contains a local catch clause.
		/// </returns>
		public virtual bool errorsCatched()
		{
			return false;
		}
		
		/// <summary>
		/// If tuple t is a LabelTuple try to find its redirection. otherwise,
		/// just return it.
		/// </summary>
		protected internal static Tuple findRedirection(Tuple t)
		{
			if (t is LabelTuple)
				return ((LabelTuple) t).getRedirection();
			return (Tuple) t;
		}

        static ExceptionHandlingArea()
        {
            emptyArray = new LabelTuple[0];
        }
    }
}
