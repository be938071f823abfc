/*
 * Declares the layout module's general options as property descriptors: recursive layout, size
 * optimisation, edge simplification, size offset and compound-shape support. Each has a default,
 * and the size offset also has bounds. The descriptors live in one static map shared by all
 * instances. The map is built lazily on the first call to properties or getPropertyDescriptor and
 * is keyed by descriptor name.
 */
using System;
using com.tormera.modules.impl.nlayout.adjustment.property;
namespace com.tormera.modules.impl.nlayout
{
	
	public class CommonLayoutOptions : com.tormera.modules.nlayout.adjustment.ModuleProperties
	{
		/// <summary>
		/// Always MODULE_NAME, whichever instance answers.
		/// </summary>
		virtual public string ModuleName
		{
			get
			{
				return MODULE_NAME;
			}
			
		}

		/// <summary>
		/// Each option has an _ON string used as the descriptor's name and map key, an _OD string
		/// assigned as its Description, and a default constant. Lookups through
		/// getPropertyDescriptor must use the _ON string exactly.
		/// </summary>
		public const System.String RECURSIVE_ON = "option.layout.recursive";
		public const System.String RECURSIVE_OD = "optionsEditor.item.Diagram.item.Layout.item.Recursive.view.description";
		public const bool RECURSIVE_OV_DF = false;
		public const System.String OPTIMIZE_SIZE_ON = "option.layout.optimizesize";
		public const System.String OPTIMIZE_SIZE_OD = "optionsEditor.item.Diagram.item.Layout.item.OptimizeSize.view.description";
		public const bool OPTIMIZE_SIZE_OV_DF = false;
		public const System.String SIMPLIFY_INTERELEMENT_EDGES_ON = "option.layout.simplifyedges";
		public const System.String SIMPLIFY_INTERELEMENT_EDGES_OD = "optionsEditor.item.Diagram.item.Layout.item.SimplifyEdges.view.description";
		public const bool SIMPLIFY_INTERELEMENT_EDGES_OV_DF = true;
		public const System.String SIZE_OFFSET_ON = "option.layout.sizeoffset";
		public const System.String SIZE_OFFSET_OD = "optionsEditor.item.Diagram.item.Layout.item.SizeOffset.view.description";
		/// <summary>
		/// Size offset defaults to 10 and is bounded to 3..100, so
		/// IntPropertyDescriptorImpl.parseValue turns "200" into 100 and "1" into 3.
		/// </summary>
		public const int SIZE_OFFSET_OV_DF = 10;
		public const int SIZE_OFFSET_OV_MIN = 3;
		public const int SIZE_OFFSET_OV_MAX = 100;
		
		public const System.String SUPPORT_COMPOUND_SHAPES_ON = "option.layout.compoundshapes";
		public const System.String SUPPORT_COMPOUND_SHAPES_OD = "option.layout.compoundshapes.description";
		public const bool SUPPORT_COMPOUND_SHAPES_DF = true;
		
		/// <summary>
		/// Static, so every CommonLayoutOptions instance sees the same descriptor objects and any
		/// change made to one of them.
		/// </summary>
		private static System.Collections.Hashtable ourPropertiesMap;
		public const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout";
		public const System.String HANDLER = "general";
		
		public virtual System.Collections.IEnumerator properties()
		{
			if (ourPropertiesMap == null)
				init();
			// Enumerates Hashtable values, so the order of options is not fixed.
			return ourPropertiesMap.Values.GetEnumerator();
		}
		
		public virtual com.tormera.modules.nlayout.adjustment.PropertyDescriptor getPropertyDescriptor(System.String optionName)
		{
			if (optionName == null)
				return null;
			if (ourPropertiesMap == null)
				init();
			// A null or unknown name returns null.
			return (com.tormera.modules.nlayout.adjustment.PropertyDescriptor) ourPropertiesMap[optionName];
		}
		
		/// <summary>
		/// Each descriptor is fully configured before insertion, and the static field is assigned
		/// only at the end; once it is non-null, callers skip init.
		/// </summary>
		private static void  init()
		{
			com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor recursive = new BooleanPropertyDescriptorImpl(RECURSIVE_ON);
			recursive.Description = RECURSIVE_OD;
			recursive.DefaultValue = RECURSIVE_OV_DF;
			
			com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor optimizeSize = new BooleanPropertyDescriptorImpl(OPTIMIZE_SIZE_ON);
			optimizeSize.Description = OPTIMIZE_SIZE_OD;
			optimizeSize.DefaultValue = OPTIMIZE_SIZE_OV_DF;
			
			com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor simplifyInterellementEdges = new BooleanPropertyDescriptorImpl(SIMPLIFY_INTERELEMENT_EDGES_ON);
			simplifyInterellementEdges.Description = SIMPLIFY_INTERELEMENT_EDGES_OD;
			simplifyInterellementEdges.DefaultValue = SIMPLIFY_INTERELEMENT_EDGES_OV_DF;
			
			com.tormera.modules.nlayout.adjustment.IntPropertyDescriptor sizeOffset = new IntPropertyDescriptorImpl(SIZE_OFFSET_ON);
			sizeOffset.Description = SIZE_OFFSET_OD;
			sizeOffset.MinValue = SIZE_OFFSET_OV_MIN;
			sizeOffset.MaxValue = SIZE_OFFSET_OV_MAX;
			// Bounds are set before the default, and the default itself is not checked against
			// them.
			sizeOffset.DefaultValue = SIZE_OFFSET_OV_DF;

            com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor supportCompoundShapes = new BooleanPropertyDescriptorImpl(SUPPORT_COMPOUND_SHAPES_ON);
            supportCompoundShapes.Description = SUPPORT_COMPOUND_SHAPES_OD;
            supportCompoundShapes.DefaultValue = SUPPORT_COMPOUND_SHAPES_DF;
			
			// Capacity 5 matches the five options added below; Hashtable grows if more are added.
			ourPropertiesMap = new System.Collections.Hashtable(5);
			ourPropertiesMap[recursive.Name] = recursive;
			ourPropertiesMap[optimizeSize.Name] = optimizeSize;
			ourPropertiesMap[simplifyInterellementEdges.Name] = simplifyInterellementEdges;
			ourPropertiesMap[sizeOffset.Name] = sizeOffset;
            ourPropertiesMap[supportCompoundShapes.Name] = supportCompoundShapes;
		}
	}
}
