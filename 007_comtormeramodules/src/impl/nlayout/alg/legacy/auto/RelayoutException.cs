/*
 * Exception holding two clashing layout elements: each one's Object and a Conflict built from the
 * pair, in constructor order.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto 
{
	[Serializable]
	internal sealed class RelayoutException:System.Exception 
	{
		public object obj;
		public object reason;
		public Conflict myConflict;
		
		public RelayoutException(Element e, Element reason):base()
		{
			obj = e.Object;
			this.reason = reason.Object;
			myConflict = new Conflict(e, reason);
		}
	} // end class RelayoutException
} // end namespace
