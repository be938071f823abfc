/*
 * Forms the outermost link in a chain of exception-handling areas for one method and gives access
 * to that method's declared exceptions.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	public class MethodExceptionHandlingArea : ExceptionHandlingArea {
		private AptMethod theMethod;

		public AptMethod Method
		{
			get {return theMethod;}
		}

		public MethodExceptionHandlingArea(AptMethod theMethod) : base(null)
		{
			this.theMethod = theMethod;
		}

		public AptClass[] computeRaisedExceptions()
		{
			return theMethod.DeclaredExceptions;
		}

		/// <summary>
		/// Returns null, so a findHandler search passed outward from nested areas ends here without
		/// a handler.
		/// </summary>
		internal override com.elrevia.sapient.internals.dataflow.tuples.LabelTuple findHandler(AptClass exceptionType, bool ignoreFinally)
		{
			return null;
		}
	}//class MethodExceptionHandlingArea
}
