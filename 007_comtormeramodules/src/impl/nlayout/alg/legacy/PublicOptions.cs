/*
 * Defines two select-type layout options, vertex box alignment and hierarchy direction, and turns
 * the stored string values into integer codes for the layout code. The option descriptors are
 * built lazily by init into a static Hashtable keyed by descriptor name. Every public entry point
 * that touches the map or the descriptor fields calls init first if the map is still null. The
 * static getters read the current value from a PropertyManager and fall back to fixed default
 * codes when the manager is null or the value is not recognised. The link mode is read directly by
 * key and has no descriptor.
 */
using System;
using System.Collections;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	/// <summary>
	/// Exposes the option descriptors through the ModuleProperties members and adds static helpers
	/// that decode option values.
	/// </summary>
	public class PublicOptions:ModuleProperties
	{
		public virtual System.String ModuleName
		{
			get
			{
				return MODULE_NAME;
			}
			
		}
		/// <summary>vertex box alignment in relation with tail node. Critical choice for any further code </summary>
		
		private static SelectPropertyDescriptor ourJustification = null;
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_ON = "option.justification.together";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OPN = "option.justification.together.publicname";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OD = "option.justification.together.description";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_TOP = "Top";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER = "Center";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM = "Bottom";
		public const System.String VERTEX_BOX_ALIGN_STRATEGY_OV_SMART = "Smart";
		
		/// <summary>Vertex boxes are placed based upon inheritance information - his ancestors/descendants or both </summary>
		private static SelectPropertyDescriptor ourInheritanceState = null;
		public const System.String HIERARCHY_REPRESENTATION_ON = "option.inheritance.together";
		public const System.String HIERARCHY_REPRESENTATION_OPN = "option.inheritance.together.publicname";
		public const System.String HIERARCHY_REPRESENTATION_OD = "option.justification.together.description";
		public const System.String HIERARCHY_REPRESENTATION_OV_VERTICAL_UP = "VerticalUp";
		public const System.String HIERARCHY_REPRESENTATION_OV_VERTICAL_DOWN = "VerticalDown";
		public const System.String HIERARCHY_REPRESENTATION_OV_HORIZONTAL_LEFT = "HorizontalLeft";
		public const System.String HIERARCHY_REPRESENTATION_OV_HORIZONTAL_RIGHT = "HorizontalRight";
		
		public const System.String LINK_MODE_ON = "option.linkmode.together";
		public const System.String LINK_MODE_OV_LINEAR = "option.linkmode.together.linear";
		public const System.String LINK_MODE_OV_ORTHOGONAL = "option.linkmode.together.orthogonal";
		
		private const System.String MODULE_NAME = "com.tormera.modules.impl.nlayout.alg.legacy";
		
		/// <summary>
		/// Maps each descriptor name to its descriptor. It stays null until init runs, and after
		/// that it holds exactly the justification and inheritance descriptors.
		/// </summary>
		private static Hashtable ourPropertiesMap;
		
		/// <summary>
		/// Returns the descriptors in Hashtable value order, which is not the order they were
		/// added.
		/// </summary>
		public virtual System.Collections.IEnumerator properties()
		{
			if (ourPropertiesMap == null)
			{
				init();
			}
			
			return ourPropertiesMap.Values.GetEnumerator();
		}
		
		/// <summary>
		/// Returns null for a null name and for any name that is not a key in the map, because the
		/// Hashtable indexer yields null for a missing key.
		/// </summary>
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
			
			return (PropertyDescriptor) ourPropertiesMap[optionName];
		}
		
		
		/// <summary>
		/// With no manager, the result is the default code 3 (Center). Otherwise init guarantees
		/// that ourJustification exists, and the descriptor's own default is used when nothing is
		/// stored. For example, a stored "Bottom" gives 2.
		/// </summary>
		public static int getJustification(PropertyManager propertyManager)
		{
			
			if (propertyManager == null)
			{
				return getJustificationByName(null);
			}
			
			if (ourPropertiesMap == null)
			{
				init();
			}
			
			System.String value_ = propertyManager.getValue(ourJustification.Name, ourJustification.DefaultValue);
			
			return getJustificationByName(value_);
		}
		
		
		// this method is introduced to be independent from any services
		private static int getJustificationByName(System.String name)
		{
			
			// Equals is called on the constant, so a null name does not throw and simply falls
			// through to the default. Matching is exact and case-sensitive.
			if (VERTEX_BOX_ALIGN_STRATEGY_OV_TOP.Equals(name))
			{
				return 1;
			}
			else if (VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM.Equals(name))
			{
				return 2;
			}
			else if (VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER.Equals(name))
			{
				return 3;
			}
			else if (VERTEX_BOX_ALIGN_STRATEGY_OV_SMART.Equals(name))
			{
				return 4;
			}
			
			// default value
			return 3;
		}
		
		
		/// <summary>
		/// Follows the same pattern as getJustification. A null manager gives the default code 1
		/// (VerticalDown).
		/// </summary>
		public static int getInheritanceState(PropertyManager propertyManager)
		{
			if (propertyManager == null)
			{
				return getInheritanceStateByName(null);
			}
			
			if (ourPropertiesMap == null)
			{
				init();
			}
			
			System.String value_ = propertyManager.getValue(ourInheritanceState.Name, ourInheritanceState.DefaultValue);
			
			return getInheritanceStateByName(value_);
		}
		
		
		private static int getInheritanceStateByName(System.String name)
		{
			// The codes are HorizontalLeft 4, HorizontalRight 3, VerticalDown 1 and VerticalUp 2.
			// Any other value, including null, gives 1.
			if (HIERARCHY_REPRESENTATION_OV_HORIZONTAL_LEFT.Equals(name))
			{
				return 4;
			}
			else if (HIERARCHY_REPRESENTATION_OV_HORIZONTAL_RIGHT.Equals(name))
			{
				return 3;
			}
			else if (HIERARCHY_REPRESENTATION_OV_VERTICAL_DOWN.Equals(name))
			{
				return 1;
			}
			else if (HIERARCHY_REPRESENTATION_OV_VERTICAL_UP.Equals(name))
			{
				return 2;
			}
			
			// default value
			return 1;
		}
		
		
		/// <summary>
		/// A null manager gives 1, and the linear key is the default when no value is stored.
		/// </summary>
		public static int getLinkLayoutMode(PropertyManager propertyManager)
		{
			if (propertyManager == null)
			{
				return 1;
			}
			
			System.String value_ = propertyManager.getValue(LINK_MODE_ON, LINK_MODE_OV_LINEAR);
			// Only the linear key gives 1. The orthogonal key, and any other string, gives 2.
			if (value_ == LINK_MODE_OV_LINEAR)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}
		
		
		private static void  init()
		{
			// Replaces the whole map, so both descriptors and their static fields are rebuilt
			// together.
			ourPropertiesMap = new Hashtable(2);

			// Both descriptors come from the shared PropertyDescriptorFactory, and each is keyed
			// in the map by its own Name.
			PropertyDescriptorFactory factory = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory;
			ourJustification = factory.createSelectPropertyDescriptor(VERTEX_BOX_ALIGN_STRATEGY_ON);
			ourJustification.Description = VERTEX_BOX_ALIGN_STRATEGY_OD;
			ourJustification.PublicName = VERTEX_BOX_ALIGN_STRATEGY_OPN;
			IList values = new System.Collections.ArrayList(3);
			values.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_TOP);
			values.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_CENTER);
			values.Add(VERTEX_BOX_ALIGN_STRATEGY_OV_BOTTOM);
			ourJustification.Values = values;
			// Index 1 in the list Top, Center, Bottom selects Center, which matches the fallback
			// code 3 in getJustificationByName.
			ourJustification.DefaultValueIndex = 1;
			ourPropertiesMap[ourJustification.Name] = ourJustification;
			
			ourInheritanceState = factory.createSelectPropertyDescriptor(HIERARCHY_REPRESENTATION_ON);
			ourInheritanceState.Description = VERTEX_BOX_ALIGN_STRATEGY_OD;
			ourInheritanceState.PublicName = HIERARCHY_REPRESENTATION_OPN;
			System.Collections.ArrayList values2 = new System.Collections.ArrayList(4);
			values2.Add(HIERARCHY_REPRESENTATION_OV_HORIZONTAL_LEFT);
			values2.Add(HIERARCHY_REPRESENTATION_OV_HORIZONTAL_RIGHT);
			values2.Add(HIERARCHY_REPRESENTATION_OV_VERTICAL_DOWN);
			values2.Add(HIERARCHY_REPRESENTATION_OV_VERTICAL_UP);
			ourInheritanceState.Values = values2;
			// Index 2 in the list HorizontalLeft, HorizontalRight, VerticalDown, VerticalUp
			// selects VerticalDown, which matches the fallback code 1 in
			// getInheritanceStateByName.
			ourInheritanceState.DefaultValueIndex = 2;
			ourPropertiesMap[ourInheritanceState.Name] = ourInheritanceState;
		}
	}
}
