/*
 * Declares the orthogonal layout module's two options: a select option for the node positioning
 * strategy with the values Smart, Tree and Balanced, and an integer option for the distance
 * between elements. Both descriptors are created by the property descriptor factory when the type
 * is initialised, and are filled in the first time init runs. properties and getPropertyDescriptor
 * call init first, so callers get filled descriptors without calling init themselves. Inited is
 * derived from the shared collection being non-empty, so one successful init run marks the module
 * ready.
 */
namespace com.tormera.modules.impl.nlayout.alg.orthogonal{
	
	using ModuleProperties = com.tormera.modules.nlayout.adjustment.ModuleProperties;
	using IntPropertyDescriptor = com.tormera.modules.nlayout.adjustment.IntPropertyDescriptor;
	using static com.tormera.modules.nlayout.LayoutAccess;
	using PropertyDescriptor = com.tormera.modules.nlayout.adjustment.PropertyDescriptor;
	using SelectPropertyDescriptor = com.tormera.modules.nlayout.adjustment.SelectPropertyDescriptor;
	
	public class Keys:ModuleProperties
	{
		
		/// <summary>Identificator of this module </summary>
		public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.orthogonal";
		
		//option.layout.orthogonal.distance
		public const System.String DISTANCE_BETWEEN_ELEMENTS_ON = "option.layout.orthogonal.distance"; // OPTIN NAME;
		// option.layout.orthogonal.distance.publicname
		public const System.String DISTANCE_BETWEEN_ELEMENTS_OPN = "option.layout.orthogonal.distance.publicname"; // OPTIN PUBLI NAME;
		// option.layout.orthogonal.distance.description;
		public const System.String DISTANCE_BETWEEN_ELEMENTS_OD = "option.layout.orthogonal.distance.description"; // DESSCRIPTIN NAME
		/// <summary>
		/// Lowest distance value the option accepts.
		/// </summary>
		public const int DISTANCE_BETWEEN_ELEMENTS_MIN = 10;
		/// <summary>
		/// Distance used when nothing else is set.
		/// </summary>
		public const int DISTANCE_BETWEEN_ELEMENTS_DF = 30;
		
		/// <summary> name of the option for key NODE_POSITIONING_STRATEGY</summary>
		public const System.String MAIN_STRATEGY_ON = "option.layout.orthogonal.nodePositioningStrategy";
		/// <summary>public name of the key NODE_POSITIONING_STRATEGY</summary>
		public const System.String MAIN_STRATEGY_OPN = "option.layout.orthogonal.nodePositioningStrategy.publicname";
		/// <summary> description of the option NODE_POSITIONING_STRATEGY</summary>
		public const System.String MAIN_STRATEGY_DESCRIPTION = "option.layout.orthogonal.nodePositioningStrategy.description";
		
		//------------identifiers for the strategies
		/// <summary>basic strategy identifiers</summary>
		public const System.String SMART = "Smart";
		
		/// <summary> basic strategy identifiers</summary>
		public const System.String TREE = "Tree";
		
		
		/// <summary> basic strategy identifiers </summary>
		public const System.String BALANCED = "Balanced";
		
		/// <summary>collection of all keys</summary>
		public static System.Collections.ArrayList ourPorpertiesCollection = new System.Collections.ArrayList(2);
		
		
		/// <summary>true if all keys are inited</summary>
		public static bool Inited
		{
			get
			{
				// True once init has added at least one descriptor.
				return !(ourPorpertiesCollection.Count == 0);
			}
			
		}
		/// <summary>distance between merged elements</summary>
		public static readonly IntPropertyDescriptor DISTANCE_BETWEEN_ELEMENTS = LayoutFactoryManager.PropertyDescriptorFactory.createIntPropertyDescriptor(DISTANCE_BETWEEN_ELEMENTS_ON);

		
		/// <summary>key of the basice strategic</summary>
		public static SelectPropertyDescriptor MAIN_STRATEGY = LayoutFactoryManager.PropertyDescriptorFactory.createSelectPropertyDescriptor(MAIN_STRATEGY_ON);
		
		
		virtual public System.String ModuleName
		{
			get
			{
				return MODULE_NAME;
			}
			
		}
		
		/// <summary>inits all keys</summary>
		public static void  init()
		{
			// This guard keeps repeated calls from adding the descriptors twice.
			if (!Inited)
			{
				
				//---------------------preparing MAIN_STRATEGY
				System.Collections.ArrayList storage = new System.Collections.ArrayList(3);
				storage.Add(SMART);
				storage.Add(TREE);
				storage.Add(BALANCED);
				// The values are stored in the order Smart, Tree, Balanced, so default index 0
				// selects Smart.
				MAIN_STRATEGY.Values = storage;
				MAIN_STRATEGY.DefaultValueIndex = 0;
				MAIN_STRATEGY.PublicName = MAIN_STRATEGY_OPN;
				MAIN_STRATEGY.Description = MAIN_STRATEGY_DESCRIPTION;
				ourPorpertiesCollection.Add(MAIN_STRATEGY);
				
				
				//----------------preparing DISTANCE_BETWEEN_ELEMENTS
				DISTANCE_BETWEEN_ELEMENTS.Description = DISTANCE_BETWEEN_ELEMENTS_OD;
				DISTANCE_BETWEEN_ELEMENTS.PublicName = DISTANCE_BETWEEN_ELEMENTS_OPN;
				DISTANCE_BETWEEN_ELEMENTS.MinValue = DISTANCE_BETWEEN_ELEMENTS_MIN;
				// The maximum is Int32.MaxValue, so in practice only the minimum limits the value.
				DISTANCE_BETWEEN_ELEMENTS.MaxValue = System.Int32.MaxValue;
				DISTANCE_BETWEEN_ELEMENTS.DefaultValue = DISTANCE_BETWEEN_ELEMENTS_DF;
				ourPorpertiesCollection.Add(DISTANCE_BETWEEN_ELEMENTS);
			}
		}
		
		public virtual System.Collections.IEnumerator properties()
		{
			if (!Inited)
			{
				init();
			}
			
			// Enumerates MAIN_STRATEGY first and then DISTANCE_BETWEEN_ELEMENTS, in the order init
			// added them.
			return ourPorpertiesCollection.GetEnumerator();
		}
		
		public virtual PropertyDescriptor getPropertyDescriptor(System.String optionName)
		{
			if (!Inited)
			{
				init();
			}
			
			// Option names must match the _ON constants exactly, because string Equals is
			// case-sensitive.
			if (MAIN_STRATEGY_ON.Equals(optionName))
			{
				return MAIN_STRATEGY;
			}
			else if (DISTANCE_BETWEEN_ELEMENTS_ON.Equals(optionName))
			{
				return DISTANCE_BETWEEN_ELEMENTS;
			}
			else
			{
				// Any name other than the two known option names gives null.
				return null;
			}
		}
	}
}
