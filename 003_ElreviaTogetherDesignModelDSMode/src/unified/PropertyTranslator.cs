/*
 * Translates diagram property names and values between an internal form and an external form, in
 * both directions. Two static tables built once in the static constructor map each known name to
 * its counterpart and an optional translator object. externalizeProperty and internalizeProperty
 * strip a "seq_" or "col_" prefix, look the name up, and send it to the matching translator or to
 * a shared default. The prefix is then put back on the result. Several translators choose a
 * different name from the element's UML version and whether it is a reference, so the same
 * property can translate differently per element.
 */
using Elrevia.Together.InternalAPI.Util;
using System;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.DesignModel.DSModel.Impl.unified
{
  /// <summary>
  /// Holds only static state and nested helpers; the protected constructor allows subclassing
  /// without exposing instances.
  /// </summary>
  public abstract class PropertyTranslator
  {
    /// <summary>
    /// Keyed by internal name; each value is a two-element array of external name and translator,
    /// where the translator may be null.
    /// </summary>
    private static Hashtable ourInternal2external;

    /// <summary>
    /// The reverse table, keyed by external name; each value is an internal name and an optional
    /// translator.
    /// </summary>
    private static Hashtable ourExternal2internal;

    /// <summary>
    /// Names whose values get boolean normalization in the default translators; binary search over
    /// it needs it sorted.
    /// </summary>
    private static string[] ourBooleanPropertyList;



    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so each explicit entry must be unique within its
    /// table, and the reserved-property loop checks both tables before adding.
    /// </summary>
    static PropertyTranslator()
    {
      ourBooleanPropertyList =
        new string[] { "$imported", "$defaultDiagram" };

      ourInternal2external = new Hashtable();
      ourExternal2internal = new Hashtable();

      // Link specific wraps
      ourInternal2external.Add("UserSize", new object[] { "bounds_setted_by_user", new UserSizeExternalizer() });
      // A null translator means the default translator runs on the mapped name; here an external
      // "$imported" becomes "IsShortcut" with its value passed through, since "IsShortcut" is not
      // in the boolean list.
      ourInternal2external.Add("IsShortcut", new object[] { "$imported", null });
      ourExternal2internal.Add("bounds_setted_by_user", new object[] { "UserSize", new UserSizeInternalizer() });
      ourExternal2internal.Add("$imported", new object[] { "IsShortcut", null });

      ourExternal2internal.Add("$sync_condition", new object[] { "@syncCondition", null });
      // The name stays the same; only the value is rewritten to "0" or "1".
      ourExternal2internal.Add("@directed", new object[] { "@directed", new LinkDirectedInternalizer() });

      //Preconditions/PreConditions
      ourExternal2internal.Add("PreCondition", new object[] { "@preconditions", null });
      //Postconditions/PostConditions
      ourExternal2internal.Add("PostCondition", new object[] { "@postconditions", null });

      ourExternal2internal.Add("@0utput", new object[] { "@output", null });

      ourExternal2internal.Add("@text_only", new object[] { "text_only", null });
      // Two external spellings lead to one internal name; only "textOnly" gets a version-dependent
      // translator.
      ourExternal2internal.Add("textOnly", new object[] { "text_only", new TextOnlyInternalizer() });
      ourExternal2internal.Add("@Alias", new object[] { "Alias", null });
      ourInternal2external.Add("text_only", new object[] { "text_only", new TextOnlyExternalizer() });
      ourExternal2internal.Add("@defaultValue", new object[] { "defaultValue", null });
      // On export, the "@" prefix is added only for UML 1.5 non-reference elements.
      ourInternal2external.Add("defaultValue", new object[] { "defaultValue", new AddMonkeyExternalizer15() });
      ourExternal2internal.Add("parameter_direction", new object[] { "@direction", null });
      ourExternal2internal.Add("@parameter_direction", new object[] { "@direction", null });
      ourExternal2internal.Add("clientDerived", new object[] { "@clientIsDerived", null });
      ourExternal2internal.Add("@clientDerived", new object[] { "@clientIsDerived", null });
      ourExternal2internal.Add("supplierDerived", new object[] { "@supplierIsDerived", null });
      ourExternal2internal.Add("@supplierDerived", new object[] { "@supplierIsDerived", null });
      ourExternal2internal.Add("@showCircle", new object[] { "showCircle", null });
      ourExternal2internal.Add("@mod__interface", new object[] { "mod__interface", null });
      ourExternal2internal.Add("mod__interface", new object[] { "mod__interface", null }); // the saver writes this name; the reserved-property loop below would read it as "@mod__interface" on UML 1

      // Metaclass wraps
      ourExternal2internal.Add("$metaclass", new object[] { "$metaclass", Metaclassizer.newInternalizer() });
      ourExternal2internal.Add("__req", new object[] { "@__req", null });
      // Stores the name without its leading "@"; the Uml20Externalizer attached here decides per
      // element whether that stripped name is used.
      ourInternal2external.Add("@__req", new object[] { "@__req".Substring(1), new Uml20Externalizer() });

      // sort the table to allow for binary search
      Array.Sort(ourBooleanPropertyList);

      // Each reserved "@" name is registered in both directions unless an explicit entry above
      // already covers it.
      var reservedProps =
          Elrevia.Together.InternalAPI.Util.PropertyUtils.GetReservedProperties();
      foreach (string key in reservedProps)
      {
        // Taken before the "@" test, so it is the key minus its first character whatever that
        // character is.
        string corresExerName = key.Substring(1);
        // we don't want to add wraps for uml1 properties, because they are included in the .ead
        if (key.StartsWith("@") &&
            corresExerName != "text_only" &&
            corresExerName != "defaultValue" &&
            corresExerName != "Alias" &&
            !ourExternal2internal.ContainsKey(corresExerName) &&
            !ourInternal2external.ContainsKey(key))
        {
          // Listed names are registered with no translator, so on import the name becomes the "@"
          // form for every element; all other names get a version-dependent internalizer.
          switch (key)
          {
            case "@ExecutionTime":
            case "@SequenceNumber":
            case "@Creation":
            case "@Destruction":
            case "@Arguments":
            case "@Return":
            case "@ReturnArrow":
            case "@Iteration":
            case "@Synchronization":
            case "@NonatomicDelivery":
            case "@OperationId":
            case "@OperationClass":
            case "@branchingAnchorUid":
            case "@ChainNumber":
            case "@OrderNumber":
            case "@StmtOrderNumber":
            case "@PredecessorUin":
            case "@StatementType":
            case "@StatementExpression":
            case "@CaliberRmReq":
            case "@persistent":
            case "@Destructed":
            case "@Constructed":
            case "@ViewType":
              // uml1 property
              ourExternal2internal.Add(corresExerName, new object[] { key, null });
              break;
            default:
              // uml2 property
              ourExternal2internal.Add(corresExerName, new object[] { key, new Uml20Internalizer() });
              break;
          }
          // For example, a reserved "@X" exports as "X" for a non-reference UML 1 element and
          // stays "@X" otherwise.
          ourInternal2external.Add(key, new object[] { key.Substring(1), new Uml20Externalizer() });
        }
      }
    }

    /// <summary>
    /// Returns a two-element array of name and value. When a translator is present, it receives the
    /// prefix-stripped internal name rather than the mapped name, so it alone decides the output
    /// name.
    /// </summary>
    public static string[] externalizeProperty(string name, string value, IDSElement dsElement)
    {
      string[] translation = new string[] { name, value };
      string seqColConstant = null;
      // Only one prefix is removed; "seq_col_x" keeps "col_x" as the lookup name.
      if (name.StartsWith("seq_"))
      {
        name = (name.Substring("seq_".Length));
        seqColConstant = "seq_";
      }
      else if (name.StartsWith("col_"))
      {
        name = (name.Substring("col_".Length));
        seqColConstant = "col_";
      }


      if (ourInternal2external.ContainsKey(name))
      {
        object[] internalizerSpec = ourInternal2external[name] as object[];
        translation[0] = internalizerSpec[0] as string;
        if (internalizerSpec[1] != null)
        {
          if (internalizerSpec[1] is TranslatorServiceEx)
          {
            // Replaces the whole array, so the mapped name set just above is discarded; for
            // "@__req" on a UML 2 element the result name is still "@__req".
            translation = ((TranslatorServiceEx)(internalizerSpec[1])).translate(name, value, dsElement);
          }
          else
          {
            TranslatorService service = internalizerSpec[1] as TranslatorService;
            translation = service.translate(name, value);
          }
        }
        else
        {
          // Null translator: the mapped name is used and only boolean normalization may change the
          // value.
          translation = DefaultExternalizer.getInstance().translate(translation[0], value);
        }
      }
      else
      {
        // translate with the default translator
        TranslatorService translator = DefaultExternalizer.getInstance();
        translation = translator.translate(name, value);
      }

      // Restores the stripped prefix, for example "seq_" plus "bounds_setted_by_user" for an input
      // of "seq_UserSize".
      if (seqColConstant != null)
      {
        translation[0] = seqColConstant + translation[0];
      }
      return translation;
    }

    public static string[] internalizeProperty(string name, string value, IDSElement dsElement)
    {
      string[] translation = new string[] { name, value };
      string seqColConstant = null;
      if (name.StartsWith("seq_"))
      {
        name = (name.Substring("seq_".Length));
        seqColConstant = "seq_";
      }
      else if (name.StartsWith("col_"))
      {
        name = (name.Substring("col_".Length));
        seqColConstant = "col_";
      }

      if (ourExternal2internal.ContainsKey(name))
      {
        object[] externalizerSpec = ourExternal2internal[name] as object[];
        translation[0] = externalizerSpec[0] as string;
        if (externalizerSpec[1] != null)
        {
          if (externalizerSpec[1] is TranslatorServiceEx)
          {
            translation = ((TranslatorServiceEx)(externalizerSpec[1])).translate(name, value, dsElement);
          }
          else
          {
            TranslatorService service = externalizerSpec[1] as TranslatorService;
            translation = service.translate(name, value);
          }
        }
        else
        {
          translation = DefaultInternalizer.getInstance().translate(translation[0], value);
        }
      }
      else
      {
        // translate with the default translator
        TranslatorService translator = DefaultInternalizer.getInstance();
        translation = translator.translate(name, value);
      }

      if (seqColConstant != null)
      {
        translation[0] = seqColConstant + translation[0];
      }
      return translation;
    }

    protected PropertyTranslator()
    {
    }

    /// <summary>
    /// Default import translator. One instance is created on first use and shared; subclasses reuse
    /// its two-argument translate after adjusting the name.
    /// </summary>
    private class DefaultInternalizer : TranslatorService
    {
      private static DefaultInternalizer ourInstance;

      public static TranslatorService getInstance()
      {
        if (ourInstance == null)
        {
          ourInstance = new DefaultInternalizer();
        }
        return ourInstance;
      }

      protected DefaultInternalizer()
      {
      }

      public string[] translate(string inName, string inValue)
      {
        string[] translation = new string[] { inName, inValue };
        // A non-negative index means the name is in the list; any value other than the three false
        // spellings, including null or empty, becomes "True".
        int index = Array.BinarySearch(PropertyTranslator.ourBooleanPropertyList, inName);
        if (index >= 0 && index < PropertyTranslator.ourBooleanPropertyList.Length)
        {
          if (inValue == "false" || inValue == "False" || inValue == "0")
          {
            // A false value is dropped to null rather than kept as a string.
            translation[1] = null;
          }
          else
          {
            translation[1] = bool.TrueString;
          }
        }
        return translation;
      }
    }

    /// <summary>
    /// On import, prefixes "@" only for non-reference UML 1 elements; for others the external name
    /// is returned as is.
    /// </summary>
    private class Uml20Internalizer : DefaultInternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        if (!dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          inName = "@" + inName;
        }
        return translate(inName, inValue);
      }
    }

    /// <summary>
    /// Used on export for "defaultValue" but derives from DefaultInternalizer, so its value
    /// handling follows the import rules.
    /// </summary>
    private class AddMonkeyExternalizer15 : DefaultInternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        if (!dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML15)
        {
          inName = "@" + inName;
        }
        return translate(inName, inValue);
      }
    }

    /// <summary>
    /// Default export translator, shared as one lazily created instance like DefaultInternalizer.
    /// </summary>
    private class DefaultExternalizer : TranslatorService
    {
      private static DefaultExternalizer ourInstance;

      public static TranslatorService getInstance()
      {
        if (ourInstance == null)
        {
          ourInstance = new DefaultExternalizer();
        }
        return ourInstance;
      }

      protected DefaultExternalizer()
      {
      }

      public string[] translate(string inName, string inValue)
      {
        string[] translation = new string[] { inName, inValue };
        int index = Array.BinarySearch(PropertyTranslator.ourBooleanPropertyList, inName);
        if (index >= 0 && index < PropertyTranslator.ourBooleanPropertyList.Length)
        {
          // "1", "True" and empty all count as true and are written as lowercase "true".
          if (inValue == "1" || inValue == bool.TrueString || inValue == "")
          {
            translation[1] = ConversionUtil.getBooleanString(true);
          }
          else if (inValue == "0" || inValue == null)
          {
            translation[1] = null;
          }
          else
          {
            // Any other value goes through ConversionUtil: "false" or "False" give "false", and
            // anything else, such as "yes", gives "true".
            translation[1] = ConversionUtil.getBooleanString(inValue);
          }
        }
        return translation;
      }
    }

    /// <summary>
    /// Strips the first character for non-reference UML 1 elements, which assumes the internal name
    /// starts with "@".
    /// </summary>
    private class Uml20Externalizer : DefaultExternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        if (!dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          inName = inName.Substring(1);
        }
        return translate(inName, inValue);
      }
    }

    /// <summary>
    /// For non-reference UML 1 elements the internal "text_only" is written as "textOnly"; other
    /// elements keep "text_only".
    /// </summary>
    private class TextOnlyExternalizer : DefaultExternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        if (!dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          inName = "textOnly";
        }
        return translate(inName, inValue);
      }
    }

    /// <summary>
    /// Turns "textOnly" back into "text_only" only for non-reference UML 1 elements; other elements
    /// keep the incoming name.
    /// </summary>
    private class TextOnlyInternalizer : DefaultInternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        if (!dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          inName = "text_only";
        }
        return translate(inName, inValue);
      }
    }

    private class LinkDirectedInternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        string[] translation = new string[] { inName, inValue };
        // Null and any string not listed, such as "Directed", map to "1".
        if (inValue == "false" || inValue == "False" || inValue == "0" || inValue == "Undirected" || inValue == "Automatic")
        {
          translation[1] = "0";
        }
        else
        {
          translation[1] = "1";
        }
        return translation;
      }
    }

    /// <summary>
    /// Applies the default value handling, then forces the external name regardless of the input
    /// name.
    /// </summary>
    public class UserSizeExternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        string[] translation = PropertyTranslator.DefaultExternalizer.getInstance().translate(inName, inValue);
        translation[0] = "bounds_setted_by_user";
        return translation;
      }
    }

    public class UserSizeInternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        string[] translation = new string[] { "UserSize", inValue };
        try
        {

          // bool.Parse accepts "true" or "false" in any case after trimming, so " TRUE " gives
          // "True"; "1" throws and falls to "False".
          translation[1] = inValue == null ? bool.FalseString : bool.Parse(inValue.Trim()).ToString();
        }
        catch (Exception)
        {
          translation[1] = bool.FalseString;
        }
        return translation;
      }
    }

    /// <summary>
    /// Leaves the name slot null; the value is lowercase "true" or null.
    /// </summary>
    private class ShortcutExternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        string[] translation = new string[2];
        translation[1] = ConversionUtil.getBoolean(inValue) ? ConversionUtil.getBooleanString(true) : null;
        return translation;
      }
    }

    /// <summary>
    /// The name is always "IsShortcut"; the value is "True" or null using the ConversionUtil false
    /// list.
    /// </summary>
    private class ShortcutInternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        return new string[] { "IsShortcut", ConversionUtil.getBoolean(inValue) ? bool.TrueString : null };
      }
    }

    /// <summary>
    /// Returns a four-element array holding two name and value pairs, "$name" and "Name", both
    /// carrying the same value.
    /// </summary>
    private class NamePropertyInternalizer : TranslatorService
    {
      public string[] translate(string inName, string inValue)
      {
        return new string[] { "$name", inValue, "Name", inValue };
      }
    }

    /// <summary>
    /// Boolean parsing and formatting shared by the translators; it formats with lowercase "true"
    /// and "false".
    /// </summary>
    public abstract class ConversionUtil
    {
      private static StringCollection ourTrueStrings;
      private static StringCollection ourFalseStrings;
      private static string[] ourTrueSource = { "true", "1", "yes" };
      private static string[] ourFalseSource = { "false", "False", "0" };

      /// <summary>
      /// Runs after all static field initializers, including TRUE and FALSE below, so those already
      /// hold "true" and "false".
      /// </summary>
      static ConversionUtil()
      {
        ourTrueStrings = new StringCollection();
        ourFalseStrings = new StringCollection();

        for (int i = 0; i < ourTrueSource.Length; i++)
        {
          ourTrueStrings.Add(ourTrueSource[i]);
        }
        for (int i = 0; i < ourFalseSource.Length; i++)
        {
          ourFalseStrings.Add(ourFalseSource[i]);
        }
      }

      /// <summary>
      /// Field initializers run in declaration order, so the source arrays must be declared above
      /// these two or indexing them would fail.
      /// </summary>
      private static string TRUE = ourTrueSource[0];
      private static string FALSE = ourFalseSource[0];

      /// <summary>
      /// Converts a string to a boolean. Null and the known false strings yield
      /// <c>false</c>; any other value yields <c>true</c>.
      /// </summary>
      public static bool getBoolean(string value)
      {
        // Only the false list decides; the comparison is case-sensitive, so "FALSE" and "no" both
        // return true.
        bool result = true;
        if ((value == null) || ourFalseStrings.Contains(value))
        {
          result = false;
        }
        return result;
      }

      /// <summary>
      /// Converts the given boolean to a string.
      /// </summary>
      /// <param name="value">
      /// The <c>boolean</c> value to convert.
      /// </param>
      /// <returns>
      /// The string representing the given value.
      /// </returns>
      public static string getBooleanString(bool value)
      {
        // Returns the lowercase constants taken from the first entries of the source arrays.
        if (!value)
        {
          return FALSE;
        }
        return TRUE;
      }

      /// <summary>
      /// Normalizes any string: "0" gives "false", while "anything" gives "true".
      /// </summary>
      public static string getBooleanString(string likeBoolean)
      {
        return getBooleanString(getBoolean(likeBoolean));
      }

      protected ConversionUtil()
      {
      }

    }

    /// <summary>
    /// Translates metaclass values through a fixed list of name pairs; unmatched values pass
    /// through unchanged.
    /// </summary>
    public abstract class Metaclassizer
    {
      private static Hashtable ourMetaclass2external;
      private static Hashtable ourMetaclass2internal;
      /// <summary>
      /// Read in pairs: an even index holds the key of ourMetaclass2external and the next index its
      /// value; the second table holds the reverse.
      /// </summary>
      private static object[] ourMetaclassReciprocity = { "AnonymousObjectNode20", "ObjectNode20" };

      static Metaclassizer()
      {
        ourMetaclass2external = new Hashtable();
        ourMetaclass2internal = new Hashtable();
        // An odd trailing entry would be ignored by the halved count; a name repeated across pairs
        // would make Add throw.
        for (int i = 0; i < ourMetaclassReciprocity.Length / 2; i++)
        {
          object external = ourMetaclassReciprocity[i * 2];
          object internalized = ourMetaclassReciprocity[i * 2 + 1];
          ourMetaclass2external.Add(external, internalized);
          ourMetaclass2internal.Add(internalized, external);
        }
      }

      public static TranslatorService newExternalizer()
      {
        return new MetaclassExternalizer();
      }

      public static TranslatorService newInternalizer()
      {
        return new MetaclassInternalizer();
      }

      protected Metaclassizer()
      {
      }

      private class MetaclassExternalizer : TranslatorService
      {
        public string[] translate(string inName, string inValue)
        {
          string[] translation = new string[] { inName, inValue };
          // Maps "AnonymousObjectNode20" to "ObjectNode20"; a missing key yields null, so the
          // value stays as given.
          string externalized = (string)PropertyTranslator.Metaclassizer.ourMetaclass2external[inValue];
          if (externalized != null)
          {
            translation[1] = externalized;
          }
          return translation;
        }
      }

      private class MetaclassInternalizer : TranslatorService
      {
        public string[] translate(string inName, string inValue)
        {
          string[] translation = new string[] { inName, inValue };
          // Maps "ObjectNode20" back to "AnonymousObjectNode20"; other values stay as given.
          string internalized = (string)PropertyTranslator.Metaclassizer.ourMetaclass2internal[inValue];
          if (internalized != null)
          {
            translation[1] = internalized;
          }
          return translation;
        }
      }
    }

    private class ViewAsClassInternalizer : DefaultInternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        // Unlike the other translators, this applies to reference elements; for example, "false"
        // yields "$circleView" with "true".
        if (dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          string[] translation = new string[] { "$circleView", ConversionUtil.getBooleanString(!ConversionUtil.getBoolean(inValue)) };
          return translation;
        }

        return translate(inName, inValue);
      }
    }

    private class ViewAsClassExternalizer : DefaultExternalizer, TranslatorServiceEx
    {
      public string[] translate(string inName, string inValue, IDSElement dsElement)
      {
        // Reference UML 1 elements get the inverted value under "view_as_class"; reference UML 1.5
        // elements get "showCircle" with the value normalized but not inverted.
        if (dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML1)
        {
          string[] translation = new string[] { "view_as_class", ConversionUtil.getBooleanString(!ConversionUtil.getBoolean(inValue)) };
          return translation;
        }
        if (dsElement.IsReference && dsElement.getUmlVersion() == UMLVersion.UML15)
        {
          string[] translation = new string[] { "showCircle", ConversionUtil.getBooleanString(inValue) };
          return translation;
        }

        return translate(inName, inValue);
      }
    }
  }
}
