/*
 * Describes one layout algorithm service by reading its properties on demand and caching them in
 * fields. Name, handler and description are each fetched the first time they are read. The
 * per-diagram-type quality table is built from two space-separated property lists. A null service
 * leaves every cached value null and makes Instance return null. getQuality and isApplicable build
 * the quality table on first use and fall back to the "ANY" diagram type when the requested type
 * has no entry.
 */
using System;
namespace com.tormera.modules.impl.nlayout
{
	
	public class AlgorithmInfoImpl : com.tormera.modules.nlayout.AlgorithmInfo
	{
		/// <summary>
		/// Maps each DiagramType to the sbyte quality read from the service; stays null until
		/// scanProperties runs with a service.
		/// </summary>
		private System.Collections.Hashtable myQualities;
		private string myName;
		private string myHandler;
		private string myDescription;
		private com.tormera.modules.nlayout.LService myService;
		public virtual string Name
		{
			get
			{
				if (myName == null)
					scanName();
				return myName;
			}
			
		}
		public virtual string Handler
		{
			get
			{
				if (myHandler == null)
					scanHandler();
				return myHandler;
			}
			
		}
		public virtual string Description
		{
			get
			{
				if (myDescription == null)
					scanDescription();
				return myDescription;
			}
			
		}
		public virtual com.tormera.modules.nlayout.algorithm.Algorithm Instance
		{
			get
			{
				// Nothing is cached here; each read asks LServiceManager for the instance again.
				if (myService != null)
					return (com.tormera.modules.nlayout.algorithm.Algorithm) com.tormera.modules.nlayout.LServiceManager.getServiceInstance(myService);
				return null;
			}
			
		}

        //********** constructor *********
		
		public AlgorithmInfoImpl(com.tormera.modules.nlayout.LService service)
		{
			myService = service;
		}
		
		/// <summary>
		/// Loads each lazily read value that is still null, so ToString, which reads the fields
		/// directly, shows them filled in afterwards.
		/// </summary>
		public virtual void  initAllProperties()
		{
			if (myHandler == null)
				scanHandler();
			if (myName == null)
				scanName();
			if (myDescription == null)
				scanDescription();
			if (myQualities == null)
                scanProperties();
		}
		
		private void scanName()
		{
			if (myService == null)
				return ;
			myName = myService.getLocalisedPropertyValue("algname");
		}
		
		public virtual void  scanProperties()
		{
			if (myService == null)
				return ;
			
			LoggingCenter.AlgorithmKeerperLogger.log(0, "\n--------> scanQualities()");
			// The table is created before the property check, so a service lacking either list
			// ends with an empty table rather than a null one, and isApplicable is then false for
			// every type without a rescan.
			myQualities = new System.Collections.Hashtable();
			
			string types;string qualities;
			types = myService.getPropertyValue("layouttype");
			qualities = myService.getPropertyValue("layoutquality");
			
			if (types == null || qualities == null)
				return ;
			
			
			// Types and qualities are paired by position: the n-th type token takes the n-th
			// quality token.
			SupportClass.Tokenizer typeToknizer = new SupportClass.Tokenizer(types, " ", false);
			SupportClass.Tokenizer qualityToknizer = new SupportClass.Tokenizer(qualities, " ", false);
			
			// Starts at SByte.MinValue, which getQuality uses to mean no quality, and is not reset
			// per type. When the quality list is shorter, or a token fails to parse or overflows,
			// the type inherits the last good quality. Example: types "A B C" with qualities "5 x"
			// give A=5, B=5 and C=5.
			sbyte quality = System.SByte.MinValue;
			com.tormera.modules.nlayout.LayoutFactory factory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory;
			while (typeToknizer.HasMoreTokens())
			{
				string type = typeToknizer.NextToken();
				LoggingCenter.AlgorithmKeerperLogger.log(0, "layout Type has been read = {0}", type);
				
				if (qualityToknizer.HasMoreTokens())
				{
					try
					{
						quality = System.SByte.Parse(qualityToknizer.NextToken());
					}
					catch (System.FormatException e)
					{
						LoggingCenter.DefaultLogger.log(1, e.Message);
					}
					catch (System.OverflowException e)
					{
						LoggingCenter.DefaultLogger.log(1, e.Message);
					}
				}
				
				com.tormera.modules.nlayout.uml.DiagramType diagramType = factory.getDiagramType(type);
				LoggingCenter.AlgorithmKeerperLogger.log(0, "quality found fo this type = " + quality);
				LoggingCenter.AlgorithmKeerperLogger.log(0, " type is Valid. Pair [{0},\n " + quality + "] has been added", diagramType);
				// A repeated type token overwrites its earlier entry, so the last pairing wins.
				myQualities[diagramType] = quality;
			}
		}
		
		private void  scanHandler()
		{
			if (myService == null)
				return ;
			myHandler = myService.getPropertyValue("handler");
		}
		
		private void  scanDescription()
		{
			if (myService == null)
				return ;
			myDescription = myService.getLocalisedPropertyValue("description");
		}
		
		/// <summary>
		/// Returns the quality for the exact type, else the one stored for "ANY", else
		/// SByte.MinValue, the marker that AlgorithmsKeeperImpl skips when ranking.
		/// </summary>
		public virtual sbyte getQuality(com.tormera.modules.nlayout.uml.DiagramType diagramType)
		{
			if (myQualities == null)
                scanProperties();
				
			sbyte q;
			if (myQualities.ContainsKey(diagramType))
				q = (sbyte) myQualities[diagramType];
			else if (myQualities.ContainsKey(com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.getDiagramType("ANY")))
				q = (sbyte) myQualities[com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.getDiagramType("ANY")];
			else
				q = System.SByte.MinValue;
			
			return q;
		}
		
		/// <summary>
		/// Uses the same exact-then-"ANY" lookup as getQuality, so it is true exactly when
		/// getQuality finds an entry.
		/// </summary>
		public virtual bool isApplicable(com.tormera.modules.nlayout.uml.DiagramType diagramType)
		{
			if (myQualities == null)
				scanProperties();
			
			return myQualities.ContainsKey(diagramType) || myQualities.ContainsKey(com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.LayoutFactory.getDiagramType("ANY"));
		}
		/// <summary>
		/// Does not trigger the lazy scans, so values not yet loaded print as empty and an unbuilt
		/// quality table prints as "null".
		/// </summary>
		public override string ToString()
		{
            System.Text.StringBuilder buff = new System.Text.StringBuilder("AlgorithmInfo: \n\tservice = ");
			buff.Append(myService);
			buff.Append("\n\tname = ");
			buff.Append(myName);
			buff.Append("\n\thandler = ");
			buff.Append(myHandler);
			buff.Append("\n\tdescription = ");
			buff.Append(myDescription);
			buff.Append("\n\tqualities = ");
			
			if (myQualities == null)
				buff.Append("null");
			else
			{
				System.Collections.IEnumerator e = myQualities.Keys.GetEnumerator();
				while (e.MoveNext())
				{
					com.tormera.modules.nlayout.uml.DiagramType type = (com.tormera.modules.nlayout.uml.DiagramType) e.Current;
					if (type != null)
					{
						sbyte quality = (sbyte) myQualities[type];
						buff.Append("\n\t\t type = ");
						buff.Append(type.Name);
						buff.Append(", quality = ");
						buff.Append(quality.ToString());
					}
				}
			}
			buff.Append("\n");
			return buff.ToString();
		}
	}
}
