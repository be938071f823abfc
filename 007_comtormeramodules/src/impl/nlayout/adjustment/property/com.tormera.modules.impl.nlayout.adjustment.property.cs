using System;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.impl.nlayout.adjustment;
using com.tormera.modules.impl.nlayout.alg.tree;
using com.tormera.modules.impl.nlayout.adjustment.property;
namespace com.tormera.modules.impl.nlayout.adjustment.property
{
    /// <summary>
    /// The implementation of the PropertyDescriptor.
    /// </summary>
    /// 
    public abstract class PropertyDescriptorImpl:PropertyDescriptor
    {
        /// <summary>
        /// Name of the property.
        /// </summary>
        /// 
        protected internal System.String myName;

        /// <summary>
        /// Public name of the property.
        /// </summary>
        /// 
        protected internal System.String myPublicName;

        /// <summary>
        /// Description of the property.
        /// </summary>
        /// 
        protected internal System.String myDescription;

        /// <summary>
        /// Type of the property value.
        /// </summary>
        /// 
        protected internal sbyte myType;

        /// <summary>
        /// The default value of the property.
        /// </summary>
        /// <returns>The default value of the property as String.
        /// 
        /// </returns>
        public abstract System.String DefaultValueString
        {
            get;
        }

        /// <summary>
        /// Name of the property.
        /// </summary>
        /// <returns>The name of the property.
        /// 
        /// </returns>
        public virtual System.String Name
        {
            get
            {
                return myName;
            }

        }


        /// <summary>
        /// Public name of the property.
        /// </summary>
        /// <returns>The public name of the property.
        /// 
        /// </returns>
        /// <param name="String">publicName The public name of the property.
        /// 
        /// </param>
        public virtual System.String PublicName
        {
            get
            {
                return myPublicName;
            }

            set
            {
                myPublicName = value;
            }

        }


        /// <summary>
        /// Description of the property.
        /// </summary>
        /// <returns>The description of the property.
        /// </returns>
        /// <param name="String">description The description of the property.
        /// 
        /// </param>
        public virtual System.String Description
        {
            get
            {
                return myDescription;
            }

            set
            {
                myDescription = value;
            }

        }


        /// <summary>
        /// Type of the property value.
        /// </summary>
        public virtual sbyte Type
        {
            get
            {
                return myType;
            }

        }


        /// <summary>
        /// Validates the claimant value of the property.
        /// </summary>
        /// <param name="String">claimantOptionValue the claimant value to validate.
        /// </param>
        /// <returns> Whether the claimant value is valid.
        /// 
        /// </returns>
        public abstract bool validateValue(System.String claimantOptionValue);

        /// <summary>
        /// Converts the claimant value string to the property value object.
        /// </summary>
        /// <param name="String">claimantOptionValue the claimant value to convert.
        /// 
        /// </param>
        /// <returns> Object a value from the string
        /// 
        /// </returns>
        public abstract System.Object parseValue(System.String claimantOptionValue);


        /// <summary>
        /// Constructs PropertyDescriptors with the given name and type.
        /// </summary>
        /// <param name="name">propertyName name of the property
        /// </param>
        /// <param name="String">propertyType propertyType  type of the property
        /// 
        /// </param>
        public PropertyDescriptorImpl(System.String name, sbyte type)
        {
            myName = name;
            myType = type;
        }


        /// <summary>
        /// Returns the property type.
        /// </summary>
        /// <param name="String">type The descriptor type.
        /// </param>
        /// <returns>The string representation of property descriptor type
        /// 
        /// </returns>
        private static System.String getTypeName(sbyte type)
        {
            // Codes 0, 1, 2, 8 and 4 map to boolean, int, double, select and string; any other
            // code prints "unknown".
            switch (type)
            {

                case 0:
                    return "boolean";

                case 1:
                    return "int";

                case 2:
                    return "double";

                case 8:
                    return "select";

                case 4:
                    return "string";
                }

            return "unknown";
        }


        /// <summary>
        /// Returns a string representation of the descriptor.
        /// </summary>
        /// <returns> the string representation of the descriptor.
        /// 
        /// </returns>
        public override System.String ToString()
        {
            return "name = " + myName + "; type = " + getTypeName(myType);
        }
    }

    /// <summary>
    /// The BooleanPropertyDescriptor implementation.
    /// </summary>
    /// 
    public class BooleanPropertyDescriptorImpl : PropertyDescriptorImpl, com.tormera.modules.nlayout.adjustment.BooleanPropertyDescriptor
    {
        /// <summary>
        /// The default value of the BooleanPropertyDescriptorImpl.
        /// </summary>
        /// <returns>The default value of the BooleanPropertyDescriptorImpl.
        /// </returns>
        /// <param name="boolean">defaultValue The default value of the BooleanPropertyDescriptorImpl.
        /// 
        /// </param>
        public virtual bool DefaultValue
        {
            get
            {
                return myDefaultValue;
            }

            set
            {
                this.myDefaultValue = value;
            }

        }


        /// <summary>
        /// The default value of the BooleanPropertyDescriptorImpl.
        /// </summary>
        /// <returns> The default value of the BooleanPropertyDescriptorImpl as String.
        /// 
        /// </returns>
        public override System.String DefaultValueString
        {
            get
            {
                return System.Convert.ToString(myDefaultValue);
            }

        }

        /// <summary>
        /// The default value of the BooleanPropertyDescriptorImpl.
        /// </summary>
        /// 
        protected internal bool myDefaultValue = DEFAULT_DEFAULT_VALUE;

        /// <summary>
        /// Validates the claimant value of the option.
        /// </summary>
        /// <param name="claimantOptionValue">Claimant value of option that needs to be validated.
        /// </param>
        /// <returns>  Whether the value can be parsed as a boolean.
        /// 
        /// </returns>
        public override bool validateValue(System.String claimantOptionValue)
        {
            // Accepts exactly the strings that Boolean.Parse in parseValue accepts.
            bool parsed;
            return Boolean.TryParse(claimantOptionValue, out parsed);
        }

        /// <summary>
        /// Parses and converts the string to the boolean value.
        /// </summary>
        /// <param name="claimantOptionValue">claimantOptionValue String to be converted.
        /// </param>
        /// <returns>  boolean representation of the string.
        /// 
        /// </returns>
        public override System.Object parseValue(System.String claimantOptionValue)
        {
            return Boolean.Parse(claimantOptionValue);
        }

        /// <summary>
        /// Constructs the descriptor with the given name.
        /// </summary>
        /// <param name="name">name The name of the descriptor.
        /// </param>
        public BooleanPropertyDescriptorImpl(System.String name):base(name, 0)
        {
        }

        /// <summary>
        /// Returns a string representation of the descriptor.
        /// </summary>
        /// <returns> the string representation of the descriptor.
        /// 
        /// </returns>
        public override System.String ToString()
        {
            // No separator is added, giving for example "name = x; type = booleandef value = True"
            // followed by a newline.
            return base.ToString() + "def value = " + myDefaultValue + "\n";
        }

        /// <summary>
        /// The default value of the BooleanPropertyDescriptorImpl.
        /// </summary>
        /// 
        public const bool DEFAULT_DEFAULT_VALUE = true;
    }
}
