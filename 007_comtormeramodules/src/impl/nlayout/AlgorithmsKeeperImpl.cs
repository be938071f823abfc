/*
 * Keeps a registry of layout algorithms keyed by handler, built once on first use from every
 * service registered for the Algorithm type. Callers can look one up by handler, pick the
 * best-rated for a diagram type, or list all handlers that apply to a type. The iterator makes
 * every entry load its lazy properties before it hands out the values.
 */
using System;
namespace com.tormera.modules.impl.nlayout
{
	public class AlgorithmsKeeperImpl : com.tormera.modules.nlayout.AlgorithmsKeeper
	{
		/// <summary>
		/// Handler string to AlgorithmInfo; null until init runs.
		/// </summary>
		private System.Collections.Hashtable myAlgorithms;
		public virtual System.Collections.IEnumerator AlgorithmInfosIterator
		{
			get
			{
				if (myAlgorithms == null)
					init();
				
				System.Collections.IEnumerator e = myAlgorithms.Values.GetEnumerator();
				while (e.MoveNext())
				{
					// The cast requires every stored info to be an AlgorithmInfoImpl; any other
					// AlgorithmInfo type would throw InvalidCastException here.
					AlgorithmInfoImpl info = (AlgorithmInfoImpl) e.Current;
					info.initAllProperties();
				}
				return myAlgorithms.Values.GetEnumerator();
			}
			
		}
		
		private void  init()
		{
			myAlgorithms = new System.Collections.Hashtable();
			System.Collections.IEnumerator e = com.tormera.modules.nlayout.LayoutAccess.ServiceManager.services(typeof(com.tormera.modules.nlayout.algorithm.Algorithm));
			while (e.MoveNext())
			{
				com.tormera.modules.nlayout.AlgorithmInfo info = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.createAlgorithmInfo((com.tormera.modules.nlayout.LService) e.Current);
				// Services without a handler are dropped, and a later service with the same
				// handler replaces the earlier one.
				if (info.Handler != null)
					myAlgorithms[info.Handler] = info;
			}
		}
		
		public virtual com.tormera.modules.nlayout.AlgorithmInfo getBestAlgorithmInfo(com.tormera.modules.nlayout.uml.DiagramType diagramType)
		{
			if (diagramType == null)
				diagramType = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.getDiagramType("ANY");
			if (myAlgorithms == null)
				init();
			
			com.tormera.modules.nlayout.AlgorithmInfo best = null;
			com.tormera.modules.nlayout.AlgorithmInfo curr;
			// curQuality starts at 0, so only strictly positive qualities can displace best. When
			// nothing rates above 0, the first algorithm enumerated is returned even if it does
			// not apply, and Hashtable order is unspecified. Ties keep the earlier one; null comes
			// back only when none are registered.
			sbyte q, curQuality = 0;
			System.Collections.IEnumerator e = AlgorithmInfosIterator;
			while (e.MoveNext())
			{
				curr = (com.tormera.modules.nlayout.AlgorithmInfo) e.Current;
				if (best == null)
					best = curr;
				if ((q = curr.getQuality(diagramType)) == System.SByte.MinValue)
					continue;
				if (q > curQuality)
				{
					curQuality = q;
					best = curr;
				}
			}
			return best;
		}
		
		public override string ToString()
		{
			return "algorithms =  " + SupportClass.CollectionToString(myAlgorithms);
		}
		
		public virtual System.Collections.IList getAllAlgorithmHandlers(com.tormera.modules.nlayout.uml.DiagramType diagramType)
		{
            LoggingCenter.AlgorithmKeerperLogger.log(0, "getAllAlgorithmHandlers() was called for " + (diagramType == null?"null":diagramType.Name) + " diagram ");
			if (myAlgorithms == null)
				init();
			
			System.Collections.ArrayList handlers = new System.Collections.ArrayList();
			com.tormera.modules.nlayout.AlgorithmInfo info;
			System.Collections.IEnumerator e = AlgorithmInfosIterator;
			while (e.MoveNext())
			{
				info = (com.tormera.modules.nlayout.AlgorithmInfo) e.Current;
				// A null diagram type lists every registered handler.
				if (diagramType == null || info.isApplicable(diagramType))
					handlers.Add(info.Handler);
			}
			return handlers;
		}
		
		public virtual com.tormera.modules.nlayout.AlgorithmInfo getAlgorithmInfo(System.String handler)
		{
			if (handler == null)
				return null;
				
			if (myAlgorithms == null)
				init();
			return (com.tormera.modules.nlayout.AlgorithmInfo) myAlgorithms[handler];
		}
	}
}
