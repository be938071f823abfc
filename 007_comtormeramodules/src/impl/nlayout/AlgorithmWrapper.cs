/*
 * Runs a layout for one diagram type using an algorithm from the shared AlgorithmsKeeper. It
 * prefers the algorithm named by a handler and otherwise takes the best-rated one for the type.
 * doLayout resolves the algorithm lazily and invokes it. If the algorithm throws, it logs the
 * exception and returns false. It always discards the resolved info afterwards, so every call
 * looks the algorithm up again.
 */
namespace com.tormera.modules.impl.nlayout
{
	using System;
	public class AlgorithmWrapper
	{
		private com.tormera.modules.nlayout.uml.DiagramType myDiagramType;
		
		private com.tormera.modules.nlayout.AlgorithmInfo myAlgorithmInfo;
		
		public AlgorithmWrapper(com.tormera.modules.nlayout.uml.DiagramType diagramType)
		{
			myDiagramType = diagramType;
		}
		
		public virtual bool createAlgorithmItself(System.String algorithmHandler)
		{
			com.tormera.modules.nlayout.AlgorithmInfo info = null;
			if (algorithmHandler != null)
				info = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.AlgorithmsKeeper.getAlgorithmInfo(algorithmHandler);
			
			
			// An unknown or null handler falls back to the highest-quality algorithm for this
			// wrapper's diagram type.
			if (info == null || algorithmHandler == null)
				info = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.AlgorithmsKeeper.getBestAlgorithmInfo(myDiagramType);
			
			myAlgorithmInfo = info;
			return myAlgorithmInfo != null;
		}
		
		public virtual bool doLayout(com.tormera.modules.nlayout.algorithm.ManagerRequest request, com.tormera.modules.nlayout.algorithm.ManagerResponse response, System.String algorithmHandler)
		{
			if (myAlgorithmInfo == null)
				createAlgorithmItself(algorithmHandler);
			
			com.tormera.modules.nlayout.algorithm.Algorithm alg = myAlgorithmInfo != null?myAlgorithmInfo.Instance:null;
			if (alg == null)
				return false;
			
			bool res = false;
			try
			{
				res = alg.doLayout(request, response);
			}
			catch (System.Exception t)
			{
				LoggingCenter.LayoutActionLogger.log(0, "error during algorithm [{0}] execution :\n{1}\n", algorithmHandler, t.Message);
				SupportClass.WriteStackTrace(t, System.Console.Error);
			}
			finally
			{
				// Clearing here means a handler passed to a later call is honoured instead of the
				// one resolved this time.
				myAlgorithmInfo = null;
			}
			return res;
		}
	}
}
