/*
 * Supplies a fixed, read-only property named param_modifier_list that offers the parameter
 * modifiers var, const and out. Properties builds one PropertyAdapter for each entry of the static
 * modifier table. GetValue yields null, and every set or add request is refused, so callers can
 * read the choices but can't change them through this performer.
 */
using System.Collections;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties
{
   public class DelphiParamModifierListPropertyPerformer : BasicPropertyPerformer
   {
      //###############################################################
      /// <summary>
      /// Constructors
      /// </summary>
      public DelphiParamModifierListPropertyPerformer()
      {
      }

      //###############################################################
      private static IList ourPropertyNames = new ArrayList(new string[] { "param_modifier_list" });
      /// <summary>
      /// Each entry joins a modifier key and its keyword with a colon, for example param_ref:var;
      /// the entries become the property values in this order.
      /// </summary>
      private static string[] ourModifiers = new string[] {
         "param_ref" + ':' + "var",
         "param_const" + ':' + "const",
         "param_out" + ':' + "out"
      };

      //#######################################################
      protected override string GetValue(Element element, string propName)
      {
         // There is no single value; the modifiers are exposed only as the list built by
         // Properties.
         return null;
      }

      //#######################################################
      protected override PropertyEnumeration Properties(Element element, string propName)
      {
         ArrayList list = new ArrayList();
         // A null propName asks for all properties and gets the same three entries; any other name
         // yields an empty enumeration.
         if (propName == "param_modifier_list" || propName == null)
         {
            foreach (string modifier in ourModifiers)
            {
               list.Add(new PropertyAdapter("param_modifier_list", modifier, element));
            }
         }
         return EnumerationConverter.CreatePropertyEnumeration(list);
      }

      //#######################################################
      protected override ICollection PropertyNames(Element element)
      {
         return ourPropertyNames;
      }

      //#######################################################
      protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
      {
         // Refusing here, while SetValue and AddProperty return null, keeps the modifier list
         // fixed.
         return false;
      }

      //#######################################################
      protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Element element, string propName, string propValue, Element template)
      {
         return null;
      }

      //#######################################################
      protected override bool CanAddProperty(Element element, string propName, string propValue)
      {
         return false;
      }

      //#######################################################
      protected override Elrevia.Together.OpenAPI3.Model.Elements.Property AddProperty(Element element, string propName, string propValue)
      {
         return null;
      }
   }
}
