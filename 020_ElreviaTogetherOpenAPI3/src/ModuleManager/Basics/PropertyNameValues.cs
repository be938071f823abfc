/*
 * Pairs a property name with a list of values and a flag, exposed as IsANDUnion, which is true
 * unless the three-argument constructor was used.
 */
namespace Elrevia.Together.OpenAPI3.ModuleManager.Basics
{
    using System;
    
    
    /// <summary>
    /// A description consisting of a name and possible values.
    /// </summary>
    /// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues']/doc/*"/>
    public class PropertyNameValues
    {
        private string myPropName;
        private string[] myPropValues;

        /// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues.#ctor(System.String,System.Boolean,System.String[])']/doc/*"/>
        public PropertyNameValues(string propName, bool OR_Union, params string[] values) : 
            this(propName, values)
        {
            // The value of OR_Union is never read. Choosing this overload sets the flag to false
            // even when true is passed.
            this.myAND = false;
        }

        /// <summary>
        /// The initializer runs before either constructor body, whatever its position in the class,
        /// so true is the default left by the two-argument constructor.
        /// </summary>
        private bool myAND = true;

        /// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues.#ctor(System.String,System.String[])']/doc/*"/>
        public PropertyNameValues(string propName, params string[] values)
        {
            myPropName = propName;
            myPropValues = values;
        }

        /// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues.Name']/doc/*"/>
        public string Name
        {
            get
            {
                return myPropName;
            }
        }

        /// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues.Values']/doc/*"/>
        public object[] Values
        {
            get
            {
                // Returns the stored string array itself through array covariance, so changes to
                // the caller's array show up here. Storing a non-string into the returned object[]
                // throws ArrayTypeMismatchException.
                return myPropValues;
            }
        }

        /// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.ModuleManager.Basics.PropertyNameValues.IsANDUnion']/doc/*"/>
        public bool IsANDUnion
        {
            get
            {
                return myAND;
            }
        }
    }
}
