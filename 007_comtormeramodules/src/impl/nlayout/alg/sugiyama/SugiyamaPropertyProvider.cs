/*
 * Declares the module's six configurable layout options as property descriptors and reads their
 * values. A static table keyed by option name is built by init() on the first use of any member
 * and is shared by all instances. The static getters look up a descriptor and ask the
 * PropertyManager for the value, passing the descriptor's default as fallback. For numeric options
 * they also parse the value and clamp it to the descriptor's range.
 */
using System;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using System.Collections;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.uml;

namespace com.tormera.modules.impl.nlayout.alg.sugiyama {

	public class SugiyamaPropertyProvider : ModuleProperties {
		/// <summary>
		/// Filled once by init(); it stays null until the first call of any member.
		/// </summary>
		private static Hashtable ourProperties;

		#region Implementation of ModuleProperties
		public virtual string ModuleName {
			get {
				return "com.tormera.modules.impl.nlayout.alg.sugiyama";
			}
		}
		// select modul properites, custom enumeration and values
		public virtual IEnumerator properties() {
			if(ourProperties == null) init();
			// Enumerates the descriptors in Hashtable order, not in the order init adds them.
			return ourProperties.Values.GetEnumerator();
		}
		
		// description
		public virtual PropertyDescriptor getPropertyDescriptor(string optionName) {
			if(ourProperties == null) init();
			// Returns null for an unknown option name, as the Hashtable indexer does.
			return (PropertyDescriptor) ourProperties[optionName];
		}

		private static void init() {
			// The capacity of 6 matches the six options added below.
			ourProperties = new Hashtable(6);
			PropertyDescriptorFactory pdff = LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory;
			SelectPropertyDescriptor justification = pdff.createSelectPropertyDescriptor("option.justification");
			justification.Description = "option.justification.description";
			justification.PublicName = "option.justification.publicname";
			ArrayList justificationValues = new ArrayList(3);
			justificationValues.Add("Top");
			justificationValues.Add("Center");
			justificationValues.Add("Bottom");
			justification.Values = justificationValues;
			// Index 0 makes the first listed value, Top, the default.
			justification.DefaultValueIndex = 0;
			// Keyed by the descriptor's Name, which getPropertyDescriptor and the static getters
			// use to find it.
			ourProperties[justification.Name] = justification;

			SelectPropertyDescriptor inheritance = pdff.createSelectPropertyDescriptor("option.inheritance");
			inheritance.Description = "option.inheritance.description";
			inheritance.PublicName = "option.inheritance.publicname";
			ArrayList inheritanceValues = new ArrayList(2);
			inheritanceValues.Add("Vertical");
			inheritanceValues.Add("Horizontal");
			inheritance.Values = inheritanceValues;
			inheritance.DefaultValueIndex = 0;
			ourProperties[inheritance.Name] = inheritance;

			SelectPropertyDescriptor heuristic = pdff.createSelectPropertyDescriptor("option.layout.sugiyama.layerOrderingHeuristics");
			heuristic.Description = "option.layout.sugiyama.layerOrderingHeuristics.description";
			heuristic.PublicName = "option.layout.sugiyama.layerOrderingHeuristics.publicname";
			ArrayList heuristicValues = new System.Collections.ArrayList();
			heuristicValues.Add("Barycenter");
			heuristicValues.Add("Median");
			heuristicValues.Add("Hybrid");
			heuristic.Values = heuristicValues;
			heuristic.DefaultValueIndex = 0;
			ourProperties[heuristic.Name] = heuristic;

			DoublePropertyDescriptor hybridPropotion = pdff.createDoublePropertyDescriptor("option.layout.sugiyama.hybridProportionParameter");
			hybridPropotion.Description = "option.layout.sugiyama.hybridProportionParameter.description";
			hybridPropotion.PublicName = "option.layout.sugiyama.hybridProportionParameter.publicname";
			hybridPropotion.MinValue=0;
			hybridPropotion.MaxValue=1;
			// getDoulbeValue clamps stored values to the range 0 to 1; the default is 0.7.
			hybridPropotion.DefaultValue=.7;
			ourProperties[hybridPropotion.Name] = hybridPropotion;

			IntPropertyDescriptor minverticaldistance = pdff.createIntPropertyDescriptor("option.layout.sugiyama.minVerticalDistance");
			minverticaldistance.Description = "option.layout.sugiyama.minVerticalDistance.description";
			minverticaldistance.PublicName = "option.layout.sugiyama.minVerticalDistance.publicname";
			// getIntValue clamps stored values to 20 to 1000 with a default of 60; the horizontal
			// option uses the same bounds.
			minverticaldistance.MinValue = 20;
			minverticaldistance.MaxValue = 1000;
			minverticaldistance.DefaultValue = 60;
			ourProperties[minverticaldistance.Name] = minverticaldistance;

			IntPropertyDescriptor minhorzdistance = pdff.createIntPropertyDescriptor("option.layout.sugiyama.minHorizontalDistance");
			minhorzdistance.Description = "option.layout.sugiyama.minHorizontalDistance.description";
			minhorzdistance.PublicName = "option.layout.sugiyama.minHorizontalDistance.publicname";
			minhorzdistance.MinValue = 20;
			minhorzdistance.MaxValue = 1000;
			minhorzdistance.DefaultValue = 60;
			ourProperties[minhorzdistance.Name] = minhorzdistance;
		}

		internal static string getSelectValue(string propertyName, PropertyManager propertyManager) {
			if(ourProperties == null) init();
			SelectPropertyDescriptor spd = (SelectPropertyDescriptor) ourProperties[propertyName];
			// if empty manager, null opt, null value return default value
			if(propertyManager == null) return spd.DefaultValue;
			return propertyManager.getValue(propertyName, spd.DefaultValue);
		}

		/// <summary>
		/// Parses the stored string as a double and clamps it to the descriptor range. Example:
		/// "1.5" gives 1, "-2" gives 0, and a string that is not a number gives the default 0.7
		/// through the FormatException branch. Parsing uses the current culture, as does the
		/// ToString() that builds the fallback string.
		/// </summary>
		internal static double getDoulbeValue(string propertyName, PropertyManager propertyManager) {
			if(ourProperties == null) init();
			DoublePropertyDescriptor dpd = (DoublePropertyDescriptor) ourProperties[propertyName];
			// if empty manager, null opt, null val return default value
			if(propertyManager == null) return dpd.DefaultValue;

			String value = propertyManager.getValue(propertyName, dpd.DefaultValue.ToString());
			// check boundaries and type
			try {
				double dv = double.Parse(value);
				dv = Math.Max(dv, dpd.MinValue);
				dv = Math.Min(dv, dpd.MaxValue);
				return dv;
			} catch (FormatException) {
				// return default in case of mismatch
				return dpd.DefaultValue;
			}
		}

		internal static int getIntValue(string propertyName, PropertyManager propertyManager) {
			if(ourProperties == null) init();
			IntPropertyDescriptor ipd = (IntPropertyDescriptor) ourProperties[propertyName];
			// if empty manager, null opt, null val return default value
			if(propertyManager == null) return ipd.DefaultValue;

			String value = propertyManager.getValue(propertyName, ipd.DefaultValue.ToString());
			// check boundaries and type
			try {
				// Example: "5" gives 20, "2000" gives 1000, and "abc" gives the default 60.
				int iv = int.Parse(value);
				iv = Math.Max(iv, ipd.MinValue);
				iv = Math.Min(iv, ipd.MaxValue);
				return iv;
			} catch (FormatException) {
				// return default in case of mismatch
				return ipd.DefaultValue;
			}

		}

		#endregion
	}
}
