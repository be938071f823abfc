using System;

namespace Elrevia.Together.XMIExchange.elements{
    
    /// <summary>
    /// BooleanUtil class contains the opposite parsing methods for the unusual values of boolean values.
    /// </summary>
    public class BooleanUtil {

        /// <summary>
        /// Convert boolean value into PropertyString value.
        /// </summary>
        /// <param name="value">Presented value.</param>
        /// <returns>Return correct String for PropertyString.</returns>
        public static string toPropertyValue(bool value) {
            // PropertyString values are capitalised, for example "True" and "False".
            return (value ? "True" : "False");
        }
        
        /// <summary>
        /// Convert boolean value into string.
        /// </summary>
        /// <param name="value">Presented value.</param>
        /// <returns>Return correct String.</returns>
        public static string toString(bool value){
            // These are lowercase forms, for example "true". Do not mix them up with
            // toPropertyValue.
            return (value ? "true" : "false");
        }
    }
}
