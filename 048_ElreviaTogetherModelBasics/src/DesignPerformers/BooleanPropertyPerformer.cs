namespace Elrevia.Together.ModelBasics.DesignPerformers
{

	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Property = Elrevia.Together.OpenAPI3.Model.Elements.Property;


	using IDSElement = Elrevia.Together.DesignModel.DSModel.IDSElement;

	using PropertyAdapter = Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter;

	/// <summary>
	/// BooleanPropertyPerformer is a class that extends the standard 
	/// AdvancedPropertyPerformer and that links a generic boolean property 
	/// to a Design property.
	/// This class manages one boolean property at a time. For performing 
	/// the mapping operations at the moment of loading and setting the property
	/// it uses the utility class <code>DMPerformerUtil</code>, representing interpretation
	/// of a Design property of the model element with registration class as boolean 
	/// property.
	/// </summary>
	public class BooleanPropertyPerformer : AdvancedPropertyPerformer
	{

		/// <summary>
		/// Simple constructor method that sets the same property name for the public 
		/// OpenAPI property and the Design property name. </summary>
		/// <param name="propName"> the public property name. </param>
		public BooleanPropertyPerformer(string propName) : this(propName, propName)
		{
		}

		/// <summary>
		/// Constructor method that sets both the public OpenAPI property name and the 
		/// Design property name. </summary>
		/// <param name="propName"> the public OpenAPI property name. </param>
		/// <param name="innerPropName"> the Design property name. </param>
		public BooleanPropertyPerformer(string propName, string innerPropName) : base(propName, innerPropName)
		{
		}

		/// <summary>
		/// Retrieves the boolean value representing value "true" or "false" in the string format,
		/// based on value retrieved from Design model element in the OpenAPI element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the public OpenAPI property name that should be ignored. </param>
		/// <returns> the string representing the boolean value. </returns>
		protected override string GetValue(Element element, string propName)
		{
			// A missing design element reads as false, never as null.
			bool value = false;
			if (propName != PropertyName)
			{
				throw new System.ArgumentException("Wrong property name " + propName);
			}
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement != null)
			{
				string storedValue = dsElement.getProperty(InnerPropertyName);
				value = DMPerformerUtil.IsTrueValue(storedValue);
			}
			// The result is bool.ToString(), so "True" or "False"; HasProperty relies on this
			// form.
			return value.ToString();
		}

		/// <summary>
		/// Sets the value of the Design property on the Design model element of the OpenAPI element,
		/// based on the boolean value representing value "true" or "false" in string format. Other values are concidered as null.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the public OpenAPI property name. </param>
		/// <param name="propValue"> the boolean value representing "true" or "false" value. </param>
		/// <param name="template"> the OpenAPI element that provides the new value for the property, it is ignored.
		/// </param>
		/// <returns> a newly created OpenAPI property (through an adapter). </returns>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			if (propName != PropertyName)
			{
				throw new System.ArgumentException("Wrong property name is used: " + propName);
			}
			// Anything not accepted as true is stored as null, which clears the design property
			// instead of writing "False".
			string value = DMPerformerUtil.IsTrueValue(propValue) ? bool.TrueString : null;
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement != null)
			{
				dsElement.setProperty(InnerPropertyName, value);
			}
			// The adapter carries the value as given, not the normalized one stored.
			return new PropertyAdapter(propName, propValue, element);
		}

		/// <summary>
		/// Checks if the property exists in an element. Internally retrieves the boolean value 
		/// representing "true" or "false" in string format, based on the value retrieved from 
		/// Desing model element in the OpenAPI element and compares it with "true" string. Returns true if this 
		/// value is the same as the comparing value. In the end, it can return false in case of a null
		/// value retrieved from the Desing model element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the public OpenAPI property name. </param>
		/// <returns> true if the value is equal to "true" string, otherwise false. </returns>
		protected override bool HasProperty(Element element, string propName)
		{
			// Compares with bool.TrueString, which matches GetValue's output; a wrong name throws
			// through GetValue.
			return GetValue(element, propName) == bool.TrueString;
		}
	}

}
