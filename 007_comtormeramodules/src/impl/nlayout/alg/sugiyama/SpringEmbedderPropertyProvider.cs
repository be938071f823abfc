/*
 * Describes the user-adjustable options of the spring embedder module: repulsion, movement and the
 * kind of spring. The descriptors are created statically, but their texts, defaults and ranges are
 * filled in by init. init runs on the first call to properties or getPropertyDescriptor, and the
 * shared map is then reused by every instance. Callers look options up by the descriptor name,
 * which is the same key the embedder reads its settings by.
 */
namespace com.tormera.modules.impl.nlayout.alg.sugiyama
{
	
	using System;
	using ModuleProperties = com.tormera.modules.nlayout.adjustment.ModuleProperties;
	using PropertyDescriptor = com.tormera.modules.nlayout.adjustment.PropertyDescriptor;
	using DoublePropertyDescriptor = com.tormera.modules.nlayout.adjustment.DoublePropertyDescriptor;
	using SelectPropertyDescriptor = com.tormera.modules.nlayout.adjustment.SelectPropertyDescriptor;
	using LayoutAccess = com.tormera.modules.nlayout.LayoutAccess;
	
	
	public class SpringEmbedderPropertyProvider:ModuleProperties
	{
		virtual public System.String ModuleName
		{
			get
			{
				return MODULE_NAME;
			}
		
		}
		public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.sugiyama.spring_embedder";
        /// <summary>
        /// These option names equal the keys SpringEmbedder.scanUserEditedParameter passes to
        /// PropertyManager.getValue, so renaming one here means renaming it there as well.
        /// </summary>
        public static DoublePropertyDescriptor ourRepulsion = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createDoublePropertyDescriptor("option.layout.spring.repulstion");
        public static DoublePropertyDescriptor ourMovement = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createDoublePropertyDescriptor("option.layout.spring.movement");
        public static SelectPropertyDescriptor ourSpring = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory.createSelectPropertyDescriptor("option.layout.spring.kind");
		
		/// <summary> Spring Embedder properties</summary>
		private static System.Collections.Hashtable ourPropertiesMap = null;
		
		/// <summary> Returns all options that this module provides.
		/// 
		/// </summary>
		/// <returns> all options that this module provides.
		/// </returns>
		public virtual System.Collections.IEnumerator properties()
		{
			// The map stays null until the first call, so each entry point checks it and builds it
			// on demand.
			if (ourPropertiesMap == null)
			{
				init();
			}
			return ourPropertiesMap.Values.GetEnumerator();
		}
		
		/// <summary> Returns the option by the option name.
		/// 
		/// </summary>
		/// <param name="optionName">the option name of option (PropertyDescriptor.getName()).
		/// </param>
		/// <returns> options that this module provides.
		/// </returns>
		public virtual PropertyDescriptor getPropertyDescriptor(System.String optionName)
		{
			if (optionName == null)
			{
				return null;
			}
			if (ourPropertiesMap == null)
			{
				init();
			}
			// The Hashtable indexer yields null for an unknown key, so an unrecognised name
			// returns null rather than throwing.
			return (PropertyDescriptor) ourPropertiesMap[optionName];
		}
        
		/// <summary>
		/// Initialozes proprety map
		/// </summary>
		private static void init()
		{
			ourRepulsion.Description = "option.layout.spring.repulstion.description";
			ourRepulsion.PublicName = "option.layout.spring.repulstion.publicname";
			// These defaults of 3 and 10.5 match the values set in the SpringEmbedder constructor
			// and the fallbacks it uses when parsing.
			ourRepulsion.DefaultValue = 3D;
			ourRepulsion.MinValue = 0D;
			ourRepulsion.MaxValue = 200D;
			
			ourMovement.Description = "option.layout.spring.movement.description";
			ourMovement.PublicName = "option.layout.spring.movement.publicname";
			ourMovement.DefaultValue = 10.5;
			ourMovement.MinValue = 0D;
			ourMovement.MaxValue = 200D;
			
			System.Collections.IList valuesList = new System.Collections.ArrayList();
			// This array stores human-readable values of the kind of spring param
			((System.Collections.ArrayList) valuesList).AddRange(new System.String[]{"Simple", "FR"});
			ourSpring.Values = valuesList;
			// Index 0 makes "Simple" the default choice.
			ourSpring.DefaultValueIndex = (0);
			ourSpring.Description = "option.layout.spring.kind.description";
			ourSpring.PublicName = "option.layout.spring.kind.publicname";
			
			// Each entry is keyed by the descriptor's Name, which is what getPropertyDescriptor
			// looks up.
			ourPropertiesMap = new System.Collections.Hashtable(3);
			ourPropertiesMap[ourRepulsion.Name] = ourRepulsion;
			ourPropertiesMap[ourMovement.Name] = ourMovement;
		}
	}
}
