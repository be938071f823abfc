using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// A performer for dm element properties.
	/// </summary>
	public class PropertyPerformer : BasicPropertyPerformer
	{
		private readonly string myPropertyName;
		private ArrayList myPropNameList;

		/// <summary>
		/// Creates the PropertyPerformer.
		/// </summary>		     
		public PropertyPerformer( string propName )
		{
			myPropertyName = propName;
		}

		/// <summary>
		/// Provides value of property.
		/// </summary>
		protected override string GetValue (Element element, string propName)
		{
			string ret = null;
			// The element may have no DS counterpart; in that case the value is null.
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			if (el != null)
			{
				ret = el.getProperty (propName);
			}
			return ret;
		}

		/// <summary>
		/// Checks whether a property can be set.
		/// </summary>
		protected override bool CanSetValue (Element element, string propName, string propValue, Element template)
		{
			// This performer only accepts writes for the single property name it was built with.
			if (propName != PropertyName) return false;
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			if (el == null) return false;
			return true;
		}

		/// <summary>
		/// Sets a new property value 
		/// </summary>
		protected override Property SetValue (Element element, string propName, string propValue, Element template)
		{
			// A PropertyAdapter is returned even when no DS element was found and nothing was
			// stored.
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			if (el != null)
			{
				el.setProperty (propName, propValue);
			}
			return new PropertyAdapter (propName, propValue, element);
		}

		/// <summary>
		/// Checks whether a property can be added.
		/// </summary>
		protected override bool CanAddProperty (Element element, string propName, string propValue)
		{
			if (propName != PropertyName) return false;
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			if (el == null) return false;
			return el.canAddProperty (propName, propValue);
		}

		/// <summary>
		/// Adds a new element property.
		/// </summary>
		protected override Property AddProperty (Element element, string propName, string propValue)
		{
			Property ret = null;
			IDSElement el = DMPerformerUtil.FindDSElement (element);
			// Null is returned both when there is no DS element and when addProperty declines to
			// create the property.
			if (el == null) return null;
			IDSProperty newProp = el.addProperty (propName, propValue);
			if (newProp != null)
			{								
				ret = DSUtils.CreateProperty (newProp, element);
			}
			return ret;
		}

		/// <summary>
		/// Enumerates properties of with the specified name of an element.
		/// </summary>
		protected override PropertyEnumeration Properties (Element element, string propName)
		{
			// A null name falls back to this performer's own property. The empty enumeration is
			// reached only when both names are null.
			string name = propName ?? PropertyName;
			if (name != null)
			{
				IDSElement el = DMPerformerUtil.FindDSElement (element);
				return DSUtils.GenerateDSProperties (name, element, el);
			}
			return EmptyEnumeration.getPropertyEnumeration ();
		}

		/// <summary>
		/// Holds the name of the property.
		/// </summary>
		protected string PropertyName
		{
			get {return myPropertyName;}			
		}

		protected override ICollection PropertyNames (Element element) 			
		{
			// The one-entry list is built lazily and cached, so every caller gets the same
			// ArrayList instance.
			if (myPropNameList == null)
			{
				myPropNameList = new ArrayList ();
				myPropNameList.Add (myPropertyName);
			}
			return myPropNameList;
		}
	}

	/// <summary>
	/// Performer for gradient mode property.
	/// </summary>
	public class GradientModePropertyPerformer : PropertyPerformer
	{
		public GradientModePropertyPerformer () : base ("grd_mode")
		{			
		}

		/// <summary>
		/// Used to provide the default gradient mode (if it is not set).
		/// </summary>
		protected override string GetValue (Element element, string propName)
		{
			// A missing value reads as "Vertical", so HasProperty is always true for this
			// property.
			string ret = base.GetValue (element, propName);
			if (ret == null) 
			{
				ret = "Vertical";
			}
			return ret;
		}
	}

	/// <summary>
	/// Performer to handle gradient area property.
	/// </summary>
	public class GradientAreaPropertyPerformer : PropertyPerformer
	{
		public GradientAreaPropertyPerformer () : base ("grd_area")
		{			
		}

		/// <summary>
		/// Used to provide the default gradient area (if it is not set).
		/// </summary>
		protected override string GetValue (Element element, string propName)
		{
			// A missing value reads as "WholeShape", so HasProperty is always true for this
			// property.
			string ret = base.GetValue (element, propName);
			if (ret == null) 
			{
				ret = "WholeShape";
			}
			return ret;
		}
	}
}
