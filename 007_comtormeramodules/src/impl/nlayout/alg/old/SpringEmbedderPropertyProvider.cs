/*
 * Publishes the spring embedder's adjustable options as property descriptors: repulsion and
 * movement as doubles in [0, 200] with defaults 3.0 and 10.5, and the spring kind as a choice
 * between "Simple" and "FR". The descriptors are static and created when the class loads. init
 * fills in their labels, defaults and ranges on the first properties or getPropertyDescriptor call
 * and builds the lookup table keyed by descriptor name. The option names are the same keys that
 * SpringEmbedder reads from its property manager.
 */
namespace com.tormera.modules.impl.nlayout.alg.old
{
	
        using System.Collections;
	using algorithm = com.tormera.modules.impl.nlayout.alg.old.SpringEmbedder;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	using DoublePropertyDescriptor = com.tormera.modules.nlayout.adjustment.DoublePropertyDescriptor;
	using ModuleProperties = com.tormera.modules.nlayout.adjustment.ModuleProperties;
	using PropertyDescriptor = com.tormera.modules.nlayout.adjustment.PropertyDescriptor;
	using PropertyDescriptorFactory = com.tormera.modules.nlayout.adjustment.PropertyDescriptorFactory;
	using SelectPropertyDescriptor = com.tormera.modules.nlayout.adjustment.SelectPropertyDescriptor;
	
	public class SpringEmbedderPropertyProvider:ModuleProperties
	{
		
		// base of property names for each option of module

		public static DoublePropertyDescriptor ourRepulsion = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createDoublePropertyDescriptor("option.layout.spring.repulstion");
		/// <summary>
		/// Name keys here must match the strings passed to getValue in
		/// SpringEmbedder.scanUserEditedParameter, or the user's values are never read.
		/// </summary>
		public static DoublePropertyDescriptor ourMovement = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createDoublePropertyDescriptor("option.layout.spring.movement");

		/// <summary>
		/// A select descriptor, whose value list is filled in by init.
		/// </summary>
		public static SelectPropertyDescriptor ourSpring = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createSelectPropertyDescriptor("option.layout.spring.kind");

		// the unique name of the module
		public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.sugiyama.spring_embedder";
		
		/// <summary>
		/// Returns the fixed MODULE_NAME constant.
		/// </summary>
		public virtual System.String ModuleName
		{
			get
			{
				return MODULE_NAME;
			}
			
		}

		/// <summary>Hash for find properties.</summary>
		private static System.Collections.Hashtable ourPropertiesMap;

		/// <summary>Returns iterator which contains all PropertyDescriptors.</summary>
		public virtual IEnumerator properties()
		{
			// The table is built on first use and then shared by all instances.
			if (ourPropertiesMap == null)
			{
				init();
			}
			return ourPropertiesMap.Values.GetEnumerator();
		}
		
		/// <summary>Returns PropertyDescriptor for the name or null if option with this name doesn't exist.
		/// </summary>
		public virtual PropertyDescriptor getPropertyDescriptor(System.String optionName)
		{
			// A null name returns null before any initialisation happens.
			if (optionName == null)
			{
				return null;
			}
			
			if (ourPropertiesMap == null)
			{
				init();
			}
			// A name with no entry returns null from the Hashtable indexer.
			return (PropertyDescriptor) ourPropertiesMap[optionName];
		}

		/// <summary>Inits PropertyDescriptor for each option.</summary>
		private static void  init()
		{
			// Description and PublicName are set to the option name plus a suffix rather than to
			// display text.
			ourRepulsion.Description = "option.layout.spring.repulstion.description";
			ourRepulsion.PublicName = "option.layout.spring.repulstion.publicname";
			// Defaults mirror SpringEmbedder's field defaults.
			ourRepulsion.DefaultValue = 3.0;
			ourRepulsion.MinValue = 0.0;
			ourRepulsion.MaxValue = 200.0;
			
			ourMovement.Description = "option.layout.spring.movement.description";
			ourMovement.PublicName = "option.layout.spring.movement.publicname";
			ourMovement.DefaultValue = 10.5;
			ourMovement.MinValue = 0.0;
			ourMovement.MaxValue = 200.0;

			// The order of this list matters: DefaultValueIndex 0 selects "Simple".
			System.Collections.ArrayList tmpValues = new System.Collections.ArrayList();
			tmpValues.Add("Simple");
			tmpValues.Add("FR");

			ourSpring.Values = tmpValues;
			ourSpring.DefaultValueIndex = 0;
			ourSpring.Description = "option.layout.spring.kind.description";
			ourSpring.PublicName = "option.layout.spring.kind.publicname";

			ourPropertiesMap = new System.Collections.Hashtable(3);
			
			// Entries are keyed by each descriptor's Name, so getPropertyDescriptor must be given
			// that same string.
			ourPropertiesMap [ourRepulsion.Name] = ourRepulsion;
			ourPropertiesMap [ourMovement.Name] = ourMovement;
		}
	}
}
