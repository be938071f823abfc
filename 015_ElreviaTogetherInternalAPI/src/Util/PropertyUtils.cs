using System;
using System.Collections;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Properties;

namespace Elrevia.Together.InternalAPI.Util {
	
	public abstract class PropertyUtils {
    /// <summary>
    /// Holds each reserved name bare and with both "@" and "$" prefixes.
    /// </summary>
    private static Hashset ourReservedProperties = new Hashset();
    #region Properties
    /// <summary>
    /// Same qualifier names as the 1.5 forms, without the leading "@".
    /// </summary>
    private static string CLIENT_QUALIFER_20 = "@__clientQualifier".Substring(1, "@__clientQualifier".Length - 1);
    private static string SUPPLIER_QUALIFER_20 = "@__supplierQualifier".Substring(1, "@__supplierQualifier".Length - 1);

    /// <summary>
    /// Client qualifier 1.5
    /// </summary>
    private static string CLIENT_QUALIFER_15 = "@__clientQualifier";
    /// <summary>
    /// Supplier qualifier 1.5
    /// </summary>
    private static string SUPPLIER_QUALIFER_15 = "@__supplierQualifier";

    /// <summary>
    /// Fills the reserved set from the public static string fields of these property classes when
    /// the type is first used.
    /// </summary>
    static PropertyUtils()
    {
      CollectProps(typeof (PropertySet));
      CollectProps(typeof (DSProperties));
      CollectProps(typeof(CoreProperty));
    }

    private PropertyUtils() {}

    /// <summary>
    /// Adds single reserved property name
    /// </summary>
    /// <param name="propName"> Reserved property name</param>
    public static void addReservedProperty(string propName)
    {
      ourReservedProperties.Add(propName);
    }


    /// <summary>
    /// Adds reserved property names
    /// </summary>
    /// <param name="propNames"> ICollection of QualifierValues, property names</param>
    public static void addReservedProperties(ICollection propNames)
    {
      ourReservedProperties.AddRange(propNames);
    }

    /// <summary>
    /// This method checks if property type name could be one of system props.
    /// Property types are checked against prefixes $,@ and non prefixed.
    /// Used in diagram event control to avoid model refreshment on diagram level.
    /// </summary>
    /// <param name="propName">String with property name.</param>
    /// <returns>True is so.</returns>
    public static bool IsModelProperty(string propName)
    {
      // The name is trimmed before matching; qualifier properties count as model properties by
      // prefix, not by exact name.
      return ourReservedProperties.Contains(propName.Trim()) || IsQualifierProperty(propName.Trim());
    }

		public static ICollection GetReservedProperties() {
			return ourReservedProperties.Clone();
		}

    public static void CollectProps(Type type) {
      FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
      for (int i = 0; i < fields.Length; i++) {
        // Every public static field is assumed to be a string; a field of another type throws
        // here.
        string str = (string) fields[i].GetValue(type);
        if (str.StartsWith("@") || str.StartsWith("$")) {
          str = str.Substring(1); //remove the '@' or '$'.
        }
        ourReservedProperties.Add(str);
        ourReservedProperties.Add("@" + str);
        ourReservedProperties.Add("$" + str);
      }
    }

    private static bool IsQualifierProperty(string propName) {
      return (propName.StartsWith(CLIENT_QUALIFER_15))
             || (propName.StartsWith(SUPPLIER_QUALIFER_15))
             || (propName.StartsWith(CLIENT_QUALIFER_20))
             || (propName.StartsWith(SUPPLIER_QUALIFER_20));
    }
    #endregion

    /// <summary>
    /// This method changes n values of given multiProperty, given by propertyName parameter,
    /// by given values parameter until one of the parameters is exhausted to new values
    /// in this way in order to minimize unnecessary undo stack pushes and client-refresh 
    /// when values are the same as the ones, that user proposes to save. 
    /// </summary>
    /// <param name="element">Element container of property that needs to be changed.</param>
    /// <param name="propertyName">Property to be changed.</param>
    /// <param name="values">Values of array to be set.</param>
    public static void ChangeMultiProperty(Element element, string propertyName, string[] values) {
      // Existing values are overwritten in place, surplus existing values are set to null, and
      // missing ones are appended. For 3 existing values and 2 new ones, two are set and the third
      // becomes null.
      int i=0;
      PropertyEnumeration enu = ((PropertyMap)element).properties(propertyName);
      while (enu.hasMoreElements()) {
        Property prop = enu.next();
        if(i < values.Length) {
          prop.setValue(values[i]);
          i+=1;
        } else {
          prop.setValue(null);
          break;
        }
      }

      while (enu.hasMoreElements()) {
        Property prop = enu.next();
        prop.setValue(null);
      }

      for(;i < values.Length; ++i) {
        ((PropertyMap)element).addProperty(propertyName, values[i]);
      }
    }
  }
}
