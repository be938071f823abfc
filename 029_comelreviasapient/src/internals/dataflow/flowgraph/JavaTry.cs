/*
 * Models one try statement as a link in a chain of exception-handling areas, where each area
 * points to its enclosing one through Up. Catch handler labels and their exception types are set
 * through setupHandlers, the finally label through setupFinallyHandler. Lookups try this area's
 * own handlers first, then its finally label, then pass the request outward. A return that reaches
 * an area with a finally label is sent to that label, and the area records that this happened.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;

namespace com.elrevia.sapient.internals.dataflow.flowgraph
{
	///<summary>Try/catch/finally exception handling context
	///</summary>
	public class JavaTry : ExceptionHandlingArea
	{
		/// <summary>
		/// Kept parallel to exceptionTypes: handlers[i] is the label for exceptionTypes[i], as
		/// passed together to setupHandlers.
		/// </summary>
		private com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] handlers;
		private com.elrevia.sapient.internals.dataflow.tuples.LabelTuple finallyHandler;
		private AptClass[] exceptionTypes;

		/// <summary>
		/// Set only by findReturnTarget when it routes a return to the finally label.
		/// </summary>
		private bool finallyUsedByReturn;


		internal bool FinallyUsedByReturn
		{
			get {return finallyUsedByReturn;}
		}

		internal JavaTry(ExceptionHandlingArea up) : base(up)
		{
			finallyUsedByReturn = false;
		}

		internal void setupHandlers(com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] labels, AptClass[] exceptionType)
		{
			exceptionTypes = exceptionType;
			handlers = labels;
		}//setupHandlers

		internal override com.elrevia.sapient.internals.dataflow.tuples.LabelTuple findHandler(AptClass exceptionType, bool ignoreFinally)
		{
			if (exceptionTypes != null)
			{
				//check whether we have such exeption handler
				for (int i = 0; i < exceptionTypes.Length; i++)
				{
					// Types are checked in the order given, and the first match wins. A null type
					// matches any exception. For types {IOException, null}, a
					// FileNotFoundException that derives from IOException gets handlers[0]; any
					// other exception gets handlers[1].
					if (exceptionTypes[i] == null || exceptionType.isDerivedFrom(exceptionTypes[i]))
					{
						return handlers[i];
					}//if
				}//for
			}//if

			// With no matching catch, a finally label takes the exception unless the caller asked
			// to skip finally blocks.
			if (!ignoreFinally && finallyHandler != null)
			{
				return finallyHandler;
			}//if

			ExceptionHandlingArea up = Up;
			if (up != null)
			{
				return up.findHandler(exceptionType, ignoreFinally);
			}//if

			return null;
		}//findHandler

		internal override com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] findAllHandlers()
		{
			// Result layout: the enclosing areas' labels first, then this area's catch labels,
			// then the finally label last. For example, 2 inherited labels, 3 catch labels and a
			// finally label give 6 entries, with the finally label at index 5.
			com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] inherited = Up.findAllHandlers();
			int total = inherited.Length + (handlers == null ? 0 : handlers.Length) + (finallyHandler == null ? 0 : 1);

			com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] labels = new com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[total];

			System.Array.Copy(inherited, 0, labels, 0, inherited.Length);

			if (handlers != null) {
				System.Array.Copy(handlers, 0, labels, inherited.Length, handlers.Length);
			}
			if (finallyHandler != null) {
				labels[labels.Length - 1] = finallyHandler;
			}
			return labels;
		}

		internal override com.elrevia.sapient.internals.dataflow.tuples.LabelTuple findReturnTarget(com.elrevia.sapient.internals.dataflow.tuples.LabelTuple forReturn)
		{
			if (finallyHandler != null)
			{
				// Records that a return passed through this finally block, which
				// FinallyUsedByReturn then reports.
				finallyUsedByReturn = true;
				return finallyHandler;
			}
			return Up.findReturnTarget(forReturn);
		}

		internal override com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] findErrorHandler()
		{
			ExceptionHandlingArea m;

			for (m = Up; !(m is MethodExceptionHandlingArea); m = m.Up)
			{}

			// Returns the stored handler array itself. With no catches, the finally label alone is
			// returned, and otherwise the request goes to the enclosing area.
			if (handlers != null)
			{
				return handlers;
			}

			if (finallyHandler != null)
			{
				return new com.elrevia.sapient.internals.dataflow.tuples.LabelTuple[] {finallyHandler};
			}

			return Up.findErrorHandler();
		}

		internal override void refineArea()
		{
			for (int i = 0; i < handlers.Length; i++)
			{
				// Each catch label is replaced by the tuple it redirects to, before the base class
				// refines the rest.
				handlers[i] = handlers[i].getRedirection();
			}//for
			base.refineArea();
		}

		internal void setupFinallyHandler(com.elrevia.sapient.internals.dataflow.tuples.LabelTuple handler)
		{
			finallyHandler = handler;
		}//setupFinally
	}//class JavaTry
}
