/*
 * Builds and holds the descriptors for the Sugiyama layout options in a Hashtable keyed by
 * property name. The constructor fills the table through the PropertyDescriptorFactory from
 * LayoutFactoryManager, and the lookup members refill it whenever it is null. The descriptors
 * cover justification, inheritance direction, layer ordering heuristics, the hybrid proportion,
 * and the minimum vertical and horizontal distances.
 */
using System;
using System.Collections;
using com.tormera.modules.nlayout.adjustment;

namespace com.tormera.modules.impl.nlayout.alg.old
{
	/*Container with properties names and descriptions.
	*@see PropertyDescriptor
	*/
	public class SugiyamaOptionsContainer
	{
		public virtual System.Collections.IEnumerator PropertyDescriptors
		{
			get
			{
				// The constructor already fills the table, so this branch runs only if the table
				// is null; enumeration follows Hashtable order, not insertion order.
				if (myPropertyes == null)
				{
					initProperties();
				}
				return myPropertyes.Values.GetEnumerator();
			}
			
		}
		/// <summary>Container constructor </summary>
		public SugiyamaOptionsContainer()  
		{
			initProperties();
		}
		/// <summary>Intializes container</summary>
		private void  initProperties()
		{
			// A repeat call clears the same table and rebuilds all six descriptors in it.
			if (myPropertyes == null)
			{
				myPropertyes = new System.Collections.Hashtable();
			}
			else
			{
				myPropertyes.Clear();
			}
			
			// The factory is read from the static manager on each call; if the manager returns
			// null, the first create call throws NullReferenceException.
			PropertyDescriptorFactory factory = com.tormera.modules.nlayout.LayoutAccess.LayoutFactoryManager.PropertyDescriptorFactory;
			
			System.Collections.ArrayList selectValues;
			
			// Description and PublicName are the property name plus a suffix, and each descriptor
			// is stored under its own Name.
			SelectPropertyDescriptor pd = factory.createSelectPropertyDescriptor("option.justification");
			pd.Description = "option.justification.description";
			pd.PublicName = "option.justification.publicname";
			selectValues = new System.Collections.ArrayList();
			selectValues.Add("Top");
			selectValues.Add("Center");
			selectValues.Add("Bottom");
			pd.Values = selectValues;
			// DefaultValueIndex points into the values list, so index 1 selects Center; reordering
			// the list changes the default.
			pd.DefaultValueIndex = 1;
			myPropertyes[pd.Name] = pd;
			
			pd = factory.createSelectPropertyDescriptor("option.inheritance");
			pd.Description = "option.inheritance.description";
			pd.PublicName = "option.inheritance.publicname";
			selectValues = new System.Collections.ArrayList();
			selectValues.Add("Vertical");
			selectValues.Add("Horizontal");
			pd.Values = selectValues;
			// Index 0 makes Vertical the default.
			pd.DefaultValueIndex = 0;
			myPropertyes[pd.Name] = pd;
			
			pd = factory.createSelectPropertyDescriptor("option.layout.sugiyama.layerOrderingHeuristics");
			pd.Description = "option.layout.sugiyama.layerOrderingHeuristics.description";
			pd.PublicName = "option.layout.sugiyama.layerOrderingHeuristics.publicname";
			selectValues = new System.Collections.ArrayList();
			selectValues.Add("Barycenter");
			selectValues.Add("Median");
			selectValues.Add("Hybrid");
			pd.Values = selectValues;
			// Index 0 makes Barycenter the default heuristic.
			pd.DefaultValueIndex = 0;
			myPropertyes[pd.Name] = pd;
			
			DoublePropertyDescriptor dpd = factory.createDoublePropertyDescriptor("option.layout.sugiyama.hybridProportionParameter");
			dpd.Description = "option.layout.sugiyama.hybridProportionParameter.description";
			dpd.PublicName = "option.layout.sugiyama.hybridProportionParameter.publicname";
			// The hybrid proportion is bounded to 0 through 1, with a default of 0.7.
			dpd.MaxValue = 1;
			dpd.MinValue = 0;
			dpd.DefaultValue = 0.7;
			myPropertyes[dpd.Name] = dpd;
			
			IntPropertyDescriptor ipd = 
				factory.createIntPropertyDescriptor("option.layout.sugiyama.minVerticalDistance");
			ipd.Description = "option.layout.sugiyama.minVerticalDistance.description";
			ipd.PublicName = "option.layout.sugiyama.minVerticalDistance.publicname";
			// Both distances allow 20 to 1000, with a default of 60.
			ipd.MaxValue = 1000;
			ipd.MinValue = 20;
			ipd.DefaultValue = 60;
			myPropertyes[ipd.Name] = ipd;
			
			ipd = factory.createIntPropertyDescriptor("option.layout.sugiyama.minHorizontalDistance");
			ipd.Description = "option.layout.sugiyama.minHorizontalDistance.description";
			ipd.PublicName = "option.layout.sugiyama.minHorizontalDistance.publicname";
			ipd.MaxValue = 1000;
			ipd.MinValue = 20;
			ipd.DefaultValue = 60;
			myPropertyes[ipd.Name] = ipd;
		}
		/// <summary> Returns property descriptor for concrete property name. </summary>
		public virtual PropertyDescriptor getPropertyDescriptor(System.String propertyName)
		{
			if (myPropertyes == null)
			{
				initProperties();
			}
			// An unknown name returns null, because Hashtable indexing yields null for a missing
			// key.
			return (PropertyDescriptor) myPropertyes[propertyName];
		}
		/// <summary> Returns string representation for this container.</summary>
		public override System.String ToString()
		{
			// Each entry becomes a line "key, descriptor" after a newline, in Hashtable order.
			System.Text.StringBuilder result = new System.Text.StringBuilder("sugiyama options:");
			if (myPropertyes == null)
			{
				result.Append("null");
			}
			else
			{
				result.Append("\n");
				System.Collections.IEnumerator enum_ = myPropertyes.Keys.GetEnumerator();
				while (enum_.MoveNext())
				{
					System.Object key = enum_.Current;
					result.Append(key);
					result.Append(", ");
					result.Append(myPropertyes[key]);
					result.Append("\n");
				}
			}
			return result.ToString();
		}

		private System.Collections.Hashtable myPropertyes;
	}
}
