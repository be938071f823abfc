namespace Elrevia.Together.ModelBasics.DesignPerformers
{

	using ArrayList = System.Collections.ArrayList;

	using IDSElement = Elrevia.Together.DesignModel.DSModel.IDSElement;

	using DSUtils = Elrevia.Together.DesignModel.DSModel.DSUtils;
	using IDSProperty = Elrevia.Together.DesignModel.DSModel.IDSProperty;

	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Property = Elrevia.Together.OpenAPI3.Model.Elements.Property;

	using BasicPropertyPerformer = Elrevia.Together.ModelBasics.BasicPerformers.BasicPropertyPerformer;

	using PropertyAdapter = Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter;
	using EnumerationConverter = Elrevia.Together.OpenAPI3.Model.Utils.Enums.EnumerationConverter;



	using PropertyEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

	/// <summary>
	/// AdvancedPropertyPerformer is a class that extends the standard 
	/// BasicPropertyPerformer and that links a generic property to a specific 
	/// one of the design model.
	/// For example, <code>AbstractPO.PROP_BODY</code> is a generic property 
	/// used by the model filter API, and it is linked to Java method implementation body
	/// through an Advance property performer.
	/// This class manages one property at a time. For performing the mapping at 
	/// the moment of loading and setting the property, it relies on the static 
	/// utility class <code>DSUtils</code>.
	/// </summary>
	public class AdvancedPropertyPerformer : BasicPropertyPerformer
	{

		/// <summary>
		/// The constructor method that sets the attributes of an AdvancedPropertyPerformer:
		/// - The Generic Property Name (e.g.: <code>"Body"</code> 
		///   (represented by field modelelement.AbstractPO.PROP_BODY)).
		/// - The Design property name (e.g.: <code>"Body"</code>) 
		///   (represented by field designmodel.DSElement.Property.SV_BODY).
		/// </summary>
		/// <param name="propName"> the name of the generic property. </param>
		/// <param name="innerPropName"> the name of the Design property. </param>
		public AdvancedPropertyPerformer(string propName, string innerPropName)
		{
			// Both names are fixed for the life of the performer; the cached name lists below rely
			// on that.
			myPropertyName = propName;
			myInnerPropertyName = innerPropName;
		}

		/// <summary>
		/// Returns the value of the Design property, mapped by the current advanced 
		/// property performer, from the Design model element in the OpenAPI element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the name of the generic property (ignored). </param>
		/// <returns> the retrieved value of the Design property </returns>
		protected override string GetValue(Element element, string propName)
		{
			string value = null;
			// Unlike the set and add methods, a wrong name here throws instead of returning false.
			if (propName != PropertyName)
			{
				throw new System.ArgumentException("Wrong property name " + propName);
			}
			// With no design element behind the OpenAPI element, the value is null, not an error.
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement != null)
			{
				value = dsElement.getProperty(InnerPropertyName);
			}
			return value;
		}

		/// <summary>
		/// Returns true if the Design property mapped by the 
		/// Advance property performer can be set on the given Design model element.
		/// This implementation simply checks whether or not the element is a Design model element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the name of the generic property (ignored). </param>
		/// <param name="propValue"> the given vaue that will be ignored.
		/// </param>
		/// <returns> true if the Design model element exists </returns>
		protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
		{
			// A wrong name gives false here rather than an exception.
			if (propName != PropertyName)
			{
				return false;
			}
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets the value of the Design property, mapped by the current advanced 
		/// property performer, on the Design model element of the OpenAPI element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the name of the generic property to be set. </param>
		/// <param name="propValue"> that will be set as the value of the Design property, mapped by the current 
		/// Advance property performer. </param>
		/// <param name="template"> the OpenAPI element that provides the new value for the property (ignored).
		/// 
		/// </param>
		/// <returns> a newly created OpenAPI property (via adapter). </returns>
		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			// The name is not checked here, and a missing design element is skipped silently; an
			// adapter with the requested value is returned either way.
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement != null)
			{
				dsElement.setProperty(InnerPropertyName, propValue);
			}
			// The adapter carries the given value, not one read back from the design element.
			return new PropertyAdapter(propName, propValue, element);
		}

		/// <summary>
		/// Returns true if the Advanced property performer can add new properties. The Design
		/// model element must exist on the OpenAPI element and the property to be added must be added
		/// with no errors, as the Design metaclass supports it.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <param name="propName"> the generic name of the property (ignored). </param>
		/// <param name="propValue"> the property value that will be ignored. </param>
		/// <returns> true if the property can be added </returns>
		protected override bool CanAddProperty(Element element, string propName, string propValue)
		{
			if (propName != PropertyName)
			{
				return false;
			}
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement == null)
			{
				return false;
			}
			else
			{
				// The design element has the last word, so a metaclass without this property
				// refuses it.
				return dsElement.canAddProperty(InnerPropertyName, propValue);
			}
		}

		/// <summary>
		/// Adds a specified Design property with a given value to the Design model element
		/// of the OpenAPI element.
		/// </summary>
		/// <param name="element"> the OpenAPI element in which the property should be added. </param>
		/// <param name="propName"> the name of the generic property (ignored). </param>
		/// <param name="propValue"> the value of the Design property to be added. </param>
		/// <returns> a newly created property through an adapter </returns>
		protected override Property AddProperty(Element element, string propName, string propValue)
		{
			Property prop = null;
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			if (dsElement == null)
			{
				return null;
			}
			// A null result from the design element leaves the method returning null.
			IDSProperty dsProp = dsElement.addProperty(InnerPropertyName, propValue);
			if (dsProp != null)
			{
				prop = new DSPropertyAdapter(DSUtils.CreateProperty(dsProp, element), PropertyName);
			}
			return prop;
		}

		/// <summary>
		/// Returns an enumeration of OpenAPI properties for a given Design model
		/// element and using for adaptation the generic property name used during the construction.
		/// This method can also be used to adapt the real properties of the Design model element.
		/// </summary>
		/// <param name="element"> the OpenAPI element. </param>
		/// <returns> a newly created enumeration of OpenAPI properties </returns>
		protected override PropertyEnumeration Properties(Element element, string propName)
		{
			IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
			ArrayList properties = new ArrayList();
			// Without an inner name the enumeration is empty.
			if (InnerPropertyName != null)
			{
				// The design element may be null here; it is passed on unchecked.
				PropertyEnumeration dsProperties = DSUtils.GenerateDSProperties(InnerPropertyName, element, dsElement);
				while (dsProperties.hasMoreElements())
				{
					Property prop = dsProperties.next();
					// Each design property is wrapped so it reports the generic name instead of
					// its own.
					prop = new DSPropertyAdapter(prop, PropertyName);
					properties.Add(prop);
				}
			}
			return EnumerationConverter.CreatePropertyEnumeration(properties);
		}

		/// <summary>
		/// Gets all approachable property names. Actually this method returns collection that contains single element.
		/// Provide your own implementation of properties mapper to handle more specific cases. For example BasicCompositePropertyPerformer
		/// can provide a collection of names of properties it composes.
		/// </summary>
		/// <param name="element"> the element the collection of property names should be obtained for.
		/// </param>
		/// <returns> the collection of property names that are approachable for the specified element. </returns>
		protected override System.Collections.ICollection PropertyNames(Element element)
		{
			// The list is built once and reused; it always holds just the generic name.
			if (myPropNameList == null)
			{
				myPropNameList = new ArrayList();
				myPropNameList.Add(myPropertyName);
			}
			return myPropNameList;
		}

		protected override System.Collections.ICollection GetInternalPropertyNames(Element element)
		{
			if (myInnerPropertyNames == null)
			{
				// No internal name is reported when it equals the generic name or is missing, so
				// the same property is not listed twice.
				if (PropertyName == InnerPropertyName || InnerPropertyName == null)
				{
					myInnerPropertyNames = new string[0];
				}
				else
				{
					myInnerPropertyNames = new string[]{InnerPropertyName};
				}
			}
			return myInnerPropertyNames;
		}

		/// <summary>
		/// Simple read-only property that is built by the company advanced property performer
		/// and mapped from the OpenAPI property identifier to better identify OpenAPI properties. </summary>
		/// <returns> the given value through the constructor. </returns>
		protected string PropertyName
		{
			get
			{
				return myPropertyName;
			}
		}

		/// <summary>
		/// Read-only property that represents the Design property name to which the OpenAPI property name 
		/// (via AbstractPO) will be mapped. </summary>
		/// <returns> the given value through the constructor. </returns>
		protected string InnerPropertyName
		{
			get
			{
				return myInnerPropertyName;
			}
		}

		/// <summary>
		/// The DSPropertyAdapter is an adapter that wraps the OpenAPI properties created
		/// by <code>DSUtils.generateDSProperties</code> method as OpenAPI properties, in order to map
		/// better each property. Along with the base property, it also encapsulates a generic property name
		/// of the OpenAPI property. 
		/// </summary>
		protected class DSPropertyAdapter : Elrevia.Together.OpenAPI3.Model.Elements.Property
		{

			/// <summary>
			/// Contructor method that sets the internal property to be adapted and the OpenAPI
			/// property's name to map.
			/// </summary>
			/// <param name="innerProperty"> the OpenAPI property that will be adapted. </param>
			/// <param name="propertyName"> the OpenAPI propoerty name that will be mapped. </param>
			public DSPropertyAdapter(Property innerProperty, string propertyName)
			{
				myInnerProperty = innerProperty;
				myPropertyName = propertyName;
			}

			/// <summary>
			/// Returns the name of the generic property which was given through the <code>propertyName</code> attribute.
			/// </summary>
			/// <returns> the name of property </returns>
			public string getName()
			{
				return myPropertyName;
			}

			/// <summary>
			/// Returns the real OpenAPI property's (representing a Design property) value. </summary>
			/// <returns> the value of property </returns>
			public string getValue()
			{
				return myInnerProperty.getValue();
			}

			/// <summary>
			/// Returns whether the OpenAPI property is writable by calling <code>isWritable</code>. </summary>
			/// <returns> true if property can be written  </returns>
			public bool isWritable()
			{
				return myInnerProperty.isWritable();
			}

			/// <summary>
			/// Returns whether the value can be set by calling <code>canSetValue</code> method
			/// on the inner property.
			/// </summary>
			/// <returns> return value set by invoking <code>canSetValue</code> on the inner property. </returns>
			public bool canSetValue(string newValue)
			{
				return myInnerProperty.canSetValue(newValue);
			}

			/// <summary>
			/// Sets the new value to the Design property by calling <code>setValue</code> on the inner property.
			/// </summary>
			/// <param name="newValue"> the new value </param>
			public void setValue(string newValue)
			{
				myInnerProperty.setValue(newValue);
			}

			/// <summary>
			/// Returns the sub properties of the inner property.
			/// </summary>
			/// <returns> the sub properties </returns>
			public PropertyMap getSubproperties()
			{
				return myInnerProperty.getSubproperties();
			}

			/// <summary>
			/// Returns the element that containes the OpenAPI property adapted by <code>DSPropertyAdapter</code>. </summary>
			/// <returns> the OpenAPI element that contains the adapted property. </returns>
			public Element getElement()
			{
				return myInnerProperty.getElement();
			}

			/// <summary>
			/// Value, writability, subproperties and owner all pass through to this property; only
			/// the name is replaced.
			/// </summary>
			private Property myInnerProperty;
			private string myPropertyName;
		}

		private readonly string myPropertyName;

		/// <summary>
		/// Value field of the Design property name to map. It is useful for storage,
		/// in case of DSUtils.generateDSProperties does not return a proper mapping.
		/// </summary>
		private readonly string myInnerPropertyName;
		private string[] myInnerPropertyNames;
		private ArrayList myPropNameList;

	}

}
