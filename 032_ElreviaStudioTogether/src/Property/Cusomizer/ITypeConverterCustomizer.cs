using Elrevia.Together.OpenAPI3.Inspector;
using System.ComponentModel;

namespace Elrevia.Studio.Together.Property.Cusomizer {

   /// <summary>
   /// TypeConverter Customizer for providing type converters for properties objects with specified type.
   /// </summary>
   public interface ITypeConverterCustomizer {
      /// <summary>
      /// Returns true when a converter is supplied for the property; otherwise typeConverter should
      /// not be used.
      /// </summary>
      bool GetTypeConverter(IProperty property, out TypeConverter typeConverter);
   }

}
