/*
 * Static helpers for in-place text editing of diagram elements. Each setter first validates with a
 * canSet method, which shows a message box when the element refuses. It then runs an undoable
 * command through the command processor and returns the element's resulting property. Multi-valued
 * properties are edited as comma-separated text that is split into separate values. Name text of
 * the form "<<stereotype>> Name<T>" is split into a stereotype, a name or alias, and generic
 * parameters. BaseCommand gathers the undo contexts and builds the description for both command
 * kinds.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace
{

  /// <summary>
  /// Utilities for inplace editing.
  /// </summary>
  public class InplaceUtils
  {
    /// <summary>
    /// Hides one chosen value when displaying: ConvertToDisplayValue returns null when the stored
    /// value equals the excluded string. ConvertFromDisplayValue passes text through unchanged.
    /// </summary>
    public class ExcludeConverter : IPropertyValueConverter
    {
      private string myExclude;

      public ExcludeConverter(string exclude)
      {
        myExclude = exclude;
      }

      public string ConvertToDisplayValue(string val)
      {
        if (myExclude == val)
          return null;
        else
          return val;
      }

      public string ConvertFromDisplayValue(string displayValue)
      {
        return displayValue;
      }
    }

    /// <summary>
    /// Gets property value, but adds a comma separated list of values from related
    /// elements.
    /// </summary>
    /// <param name="element"></param>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public static string getMultiPropertyValue(Element element,
            string propertyName, IPropertyValueConverter converter)
    {
      return Elrevia.Together.InternalAPI.Util.InplaceUtils
                     .GetMultiPropertyValue(element, propertyName, converter);
    }

    /// <summary>
    /// Shows message box with error values. (Like PropertyAccessException)
    /// </summary>
    /// <param name="message"></param>
    public static void ShowMessageBox(string message)
    {
      System.Windows.Forms.MessageBox.Show(message,
        ResourcesAccess.ResManager.CoreResourceProvider().GetString(
        "CannotSetPropertyValue.Error.Caption"));
    }

    /// <summary>
    /// Sets the comma separated values of a multi-valued property on the
    /// entity of the given reference.
    /// </summary>
    /// <param name="reference"></param>
    /// <param name="propName"></param>
    /// <param name="propValue"></param>
    /// <returns></returns>
    public static Property setMultiPropertyValue(Reference reference,
      string propName, string propValue, IPropertyValueConverter converter)
    {
      // The entity behind the reference is the object that gets changed. The reference's
      // collection only supplies the command's undo context.
      return setMultiPropertyValueInt(reference.getEntity(),
        reference.getReferenceCollection(), propName, propValue, converter);
    }

    /// <summary>
    /// Sets the comma separated values of a multi-valued property on the
    /// entity of the given reference.
    /// </summary>
    /// <param name="reference"></param>
    /// <param name="propName"></param>
    /// <param name="propValue"></param>
    /// <returns></returns>
    public static Property setMultiPropertyValue(Reference reference,
      string propName, string propValue)
    {
      return setMultiPropertyValueInt(reference.getEntity(),
        reference.getReferenceCollection(), propName, propValue, null);
    }

    public static Property setReferenceMultiPropertyValue(Reference reference,
      string propName, string propValue, IPropertyValueConverter converter)
    {
      // Unlike setMultiPropertyValue, the reference itself, not its entity, is the element whose
      // property is set.
      return setMultiPropertyValueInt(reference, reference.getReferenceCollection(),
        propName, propValue, converter);
    }

    public static Property setReferenceMultiPropertyValue(Reference reference,
      string propName, string propValue)
    {
      return setMultiPropertyValueInt(reference, reference.getReferenceCollection(),
        propName, propValue, null);
    }

    public static bool canSetPropertyValue(Element element, string propName,
      string propValue, IPropertyValueConverter converter)
    {
      string oldValue = element.getPropertyValue(propName);
      string m_propValue = (converter != null) ?
                          converter.ConvertFromDisplayValue(propValue) : propValue;

      try
      {
        // The element is asked only when the converted value differs from the stored one. Equal
        // values fail both checks and return false with no message. Example: stored "A", entered
        // "A" gives false silently. Stored "A", entered "B", and the element refuses: the default
        // veto is thrown, caught and shown, and false is returned.
        if (oldValue == null || !oldValue.Equals(m_propValue))
        {
          if (element.canSetPropertyValue(propName, m_propValue))
          {
            return true;
          }
        }

        // This is reached only when the value differs and the element refused without throwing its
        // own VetoException.
        if (oldValue == null || !oldValue.Equals(m_propValue))
        {
          // Informs user about the errors which were not displayed to him.
          throw new VetoException(DEFAULT_ERROR_MESSAGE);
        }
      }
      catch (VetoException ex)
      {
        ShowMessageBox(ex.Message);
      }
      return false;
    }

    public static bool canSetMultiPropertyValue(Element element,
      string propName, string propValue, IPropertyValueConverter converter)
    { 
      // oldValue is in display form, taken through the converter, while newValue is converted from
      // display form. The whole comma-separated text is checked as one value.
      string oldValue = getMultiPropertyValue(element, propName, converter);
      string newValue = (converter != null) ? converter.ConvertFromDisplayValue(
                        propValue) : propValue;
      try
      {
        if (element.canSetPropertyValue(propName, newValue))
        {
          // Unlike canSetPropertyValue, the element is asked first. An allowed but unchanged value
          // still returns false.
          if (oldValue == null || !oldValue.Equals(newValue))
          {
            return true;
          }
        }
        else if ((oldValue == null) || !oldValue.Equals(newValue))
        {
          // The message body is the rejected input text itself, not a resource text.
          ShowMessageBox(propValue);
        }
      }
      catch (VetoException ex)
      {
        ShowMessageBox(ex.Message);
      }      
      return false;
    }

    private static Property setMultiPropertyValueInt(Element element,
      ReferenceCollection refColl, string propName, string propValue,
      IPropertyValueConverter converter)
    {
      if (canSetMultiPropertyValue(element, propName, propValue, converter))
      {
        System.Collections.ArrayList values = new System.Collections.ArrayList();
        if (propValue != null)
        {
          // Splits on commas, trims each part and drops empty ones, converting each part
          // separately. Example: " a, ,b " gives ["a", "b"]. A null propValue leaves the list
          // empty, so the command only clears the existing values.
          foreach (string part in propValue.Split(new Char[] {','}))
          {
            string value = part.Trim();
            if (value.Length != 0)
            {
              values.Add((converter != null) ?
                         converter.ConvertFromDisplayValue(value) : value);
            }
          }
        }
        // Running the change through the command processor puts it in the undo history. refColl
        // gives the command its undo context.
        CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
          new SetMultiPropertyCommand(element, refColl, propName, values));
        // This is whatever getProperty returns once the command has run. The method returns null
        // when validation fails.
        return element.getProperty(propName);
      }
      return null;
    }

    /// <summary>
    /// Provides the undo command for multisetting properties.
    /// </summary>
    private class SetMultiPropertyCommand : BaseCommand
    {
      public SetMultiPropertyCommand(Element element, ReferenceCollection refColl,
        string propertyName, System.Collections.ICollection propertyValues)
        : base(element, refColl, propertyName, propertyValues)
      {
      }

      /// <summary>
      /// Replaces the whole property in two passes: each existing entry is first set to null, then
      /// one property is added per new value, in split order. A veto on any single entry is
      /// swallowed and the remaining entries are still processed.
      /// </summary>
      public override void Execute()
      {
        // First delete all elements from a certain property.
        PropertyEnumeration propEnum = myElement.properties(myPropertyName);
        Property prop;
        while (propEnum.hasMoreElements())
        {
          prop = propEnum.next();
          try
          {
            prop.setValue(null);
          }
          catch (VetoException)
          {
          }
        }

        // Now add new propertie based on values.
        System.Collections.ICollection propVals = myPropertyValue
                                        as System.Collections.ICollection;
        foreach (string value in propVals)
        {
          try
          {
            myElement.addProperty(myPropertyName, value);
          }
          catch (VetoException)
          { // nothing can be done
          }
        }
      }
    }

    public static Property setPropertyValue(Reference reference, string propName,
      string propValue, IPropertyValueConverter converter)
    {
      return setPropertyValueInt(reference.getEntity(), reference.getReferenceCollection(),
        propName, propValue, converter);
    }

    public static Property setPropertyValue(Reference reference, string propName,
                                            string propValue)
    {
      return setPropertyValueInt(reference.getEntity(), reference.getReferenceCollection(),
        propName, propValue, null);
    }

    public static Property setReferencePropertyValue(Reference reference,
      string propName, string propValue, IPropertyValueConverter converter)
    {
      return setPropertyValueInt(reference, reference.getReferenceCollection(),
        propName, propValue, converter);
    }

    public static Property setReferencePropertyValue(Reference reference,
      string propName, string propValue)
    {
      return setPropertyValueInt(reference, reference.getReferenceCollection(),
        propName, propValue, null);
    }

    private static Property setPropertyValueInt(Element element,
      ReferenceCollection refColl, string propName, string propValue,
      IPropertyValueConverter converter)
    {
      Property result = null;
      if (canSetPropertyValue(element, propName, propValue, converter))
      {
        // The converter is applied again here because canSetPropertyValue does not pass its
        // converted value back.
        string value = (converter != null) ?
                       converter.ConvertFromDisplayValue(propValue) : propValue;
        CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
          new SetPropertyCommand(element, refColl, propName, value));
        result = element.getProperty(propName);
      }
      return result;
    }

    /// <summary>
    /// Provides the undo command for setting properties.
    /// </summary>
    private class SetPropertyCommand : BaseCommand
    {
      public SetPropertyCommand(Element element, ReferenceCollection refColl,
        string propertyName, string propertyValue)
        : base(element, refColl, propertyName, propertyValue)
      {
      }

      /// <summary>
      /// Unlike the multi-value command, a veto during execution is shown to the user.
      /// </summary>
      public override void Execute()
      {
        try
        {
          // let commands at the lower level do their work
          myElement.setPropertyValue(myPropertyName, (string)myPropertyValue);
        }
        catch (VetoException ex)
        { // nothing can be done
          ShowMessageBox(ex.Message);
        }
      }
    }

    /// <summary>
    /// Read from the core resources when the type is initialised. canSetPropertyValue throws it
    /// when the element refuses without raising its own veto.
    /// </summary>
    private static readonly string DEFAULT_ERROR_MESSAGE = ResourcesAccess.ResManager.
      CoreResourceProvider().GetString("CannotSetPropertyValue.Error.Text");

    /// <summary>
    /// Base class for commands.
    /// </summary>
    public abstract class BaseCommand : IUndoableCommand
    {
      /// <summary>
      /// Collects up to two undo contexts: one for rc when it is non-null, and one for the element
      /// when the element is itself a ReferenceCollection other than rc. The description is built
      /// here, so it records the element's name as it was before Execute runs.
      /// </summary>
      public BaseCommand(Element element, ReferenceCollection rc,
                         string propertyName, object propertyValue)
      {
        myElement = element;
        if (rc != null)
        {
          myUndoContexts.Add(Elrevia.Together.InternalAPI.Util.Undo
                         .UndoContext.CreateContextForDiagram(rc));
        }
        if ((element is ReferenceCollection) && (element != rc))
        {
          myUndoContexts.Add(Elrevia.Together.InternalAPI.Util.Undo
                     .UndoContext.CreateContextForDiagram((ReferenceCollection)element));
        }
        myPropertyName = propertyName;
        myPropertyValue = propertyValue;

        // Example rename description: old name Foo and new value Bar give Text1 + " \"Foo\" " +
        // Text2 + " \"Bar\"". For other properties, the description ends with the element's $name,
        // not the property name.
        if ("$name" == propertyName)
        {
          string @do = ResourcesAccess.ResManager.CoreResourceProvider()
                                                 .GetString("Command.Rename.Text1");
          string to = ResourcesAccess.ResManager.CoreResourceProvider()
                                                .GetString("Command.Rename.Text2");
          string old_name = myElement.getPropertyValue("$name");
          myDescription = @do+" \"" + old_name + "\" " + to + " \""
                        + propertyValue + "\"";
        }
        else
        {
          string do_text = ResourcesAccess.ResManager.CoreResourceProvider()
                                          .GetString("Command.SetProperty.Text1");
          string set_text = ResourcesAccess.ResManager.CoreResourceProvider()
                                          .GetString("Command.SetProperty.Text2");
          string prop_name = myElement.getPropertyValue("$name");
          myDescription = do_text + " " + set_text + " " + prop_name;
        }
      }

      /// <summary>
      /// Refers the element to be set on.
      /// </summary>
      protected Element myElement;
      /// <summary>
      /// The name of property to be set.
      /// </summary>
      protected string myPropertyName;
      /// <summary>
      /// The value of property to be set.
      /// </summary>
      protected object myPropertyValue;
      /// <summary>
      /// Command description.
      /// </summary>
      protected string myDescription;

      /// <summary>
      /// Execution method.
      /// </summary>
      public abstract void Execute();

      /// <summary>
      /// Returns the description of comman.
      /// </summary>
      public string Description
      {
        get { return myDescription; }
      }

      /// <summary>
      /// A field initializer runs before the constructor body, so this list already exists when the
      /// constructor adds contexts to it.
      /// </summary>
      private System.Collections.Generic.List<IUndoContext> myUndoContexts =
                               new System.Collections.Generic.List<IUndoContext>();

      public IUndoContext[] GetUndoContexts ()
      {
        // ToArray returns a new array, so callers cannot change the command's own list.
        return myUndoContexts.ToArray();
      }
    }

    public static bool stereotypeIsPresent (string name)
    {
      name = name.Trim();

      // True only when the trimmed text starts with "<<" and the first ">>" comes after index 1.
      // Example: "<<e>>Foo" gives true, "Foo <<e>>" gives false, and "<<>>" gives true with an
      // empty stereotype.
      return name.IndexOf("<<") == 0 && name.IndexOf(">>") > 1;
    }

    public static string[] getNameAndStereotype (string name)
    {
      string[] names = new string[2];
      // Expects both markers, with ">>" after "<<". Example: "<<entity>> Order" gives ["entity",
      // "Order"].
      int start = name.IndexOf("<<") + 2;
      int stop = name.IndexOf(">>");
      names[0] = name.Substring(start, stop - start).Trim();
      names[1] = name.Substring(stop + 2).Trim();
      return names;
    }

    /// <summary>
    /// Add specified brackets around the given string.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="brackets"></param>
    /// <returns></returns>
    public static string addBrackets(string s, string brackets)
    {
      // Null or whitespace-only text gives null, so no empty bracket pair is produced.
      if ((s == null) || (s.Trim().Length == 0))
      {
        return null;
      }

      // The bracket string is cut in half, and for an odd length the extra character goes to the
      // end. Example: "()" gives "(" and ")", "<<>>" gives "<<" and ">>", and "[]]" gives "[" and
      // "]]".
      int half = brackets.Length / 2;
      string start = brackets.Substring(0, half);
      string end = brackets.Substring(half, (brackets.Length - half));
      return start + s + end;
    }

    /// <summary>
    /// Add specified prefix string.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="prefix"></param>
    /// <returns></returns>
    public static string addPrefix(string s, string prefix)
    {
      if ((s == null) || (s.Trim().Length == 0))
      {
        return null;
      }
      return prefix + s;
    }

    /// <summary>
    /// Splits the given string on the characters I special brackets and 
    /// returns the first entry or if the prefix ist set it returns the
    /// entry after the prefix. (Precondition: The prefix musst exists in the string)
    /// </summary>
    /// <param name="display"></param>
    /// <param name="prefix"></param>
    /// <returns></returns>
    public static string findEntry(string display, Char prefix)
    {
      string name = null;
      if (display == null)
      {
        return null;
      }
      
      // The char '\0' means no prefix. With a prefix, only the text after its first occurrence is
      // used, and a missing prefix gives null. Example: "x : int(3)" with ':' gives " int(3)",
      // which is cut at "(" and trimmed to "int".
      if (prefix != '\0')
      {
        int index = display.IndexOf(prefix);
        if (index == -1)
        {
          return null;
        }
        
        name = display.Substring((index + 1), (display.Length - index - 1));
        return name.Split(new Char[] {'(', ')', '[', ']', '/', '^'})[0].Trim();
      }
      return display.Split(new Char[] {'(', ')', '[', ']', '/', '^'})[0].Trim();;
    }

    /// <summary>
    /// Sets the name from the name entry string. This only sets the name,
    /// not the field type. (Do not use it for operations and attributes!)
    /// </summary>
    /// <param name="reference"></param>
    /// <param name="newValue"></param>
    public static Property setNameInplaceString (Reference reference, string newValue)
    {
      if (reference == null)
      {
        return null;
      }
      
      string[] names = parseNameStereotypeTemplate(newValue);
      // The parse result is always computed, but the stereotype is written only when the text
      // starts with "<<...>>". Writes then follow in order: stereotype, then alias or name, then
      // generic parameters. The last write's property is returned, and that is null if it was
      // refused.
      if (stereotypeIsPresent (newValue))
      {
        setPropertyValue(reference, "@stereotype", names[0]);
      }

      Property result = null;
      string old_alias = reference.getEntity().getPropertyValue("Alias");
      // When the entity has a non-empty alias, the edited text goes to Alias and $name is left as
      // it is.
      if (old_alias != null && old_alias.Length > 0)
      {
        result = setPropertyValue (reference, "Alias", names[1]);
      } 
      else
      {
        result = setPropertyValue (reference, "$name", names[1]);
      }

      // Generic parameters are written only when the text held a "<...>" part. Otherwise the
      // existing text stays.
      if (names[2] != null)
      {
        result = setPropertyValue (reference, "$generic_parameters_text", names[2]);
      }

      return result;
    }

    /// <summary>
    /// Example: "&lt;&lt;entity&gt;&gt; List&lt;T&gt;" gives ["entity", "List", "T"], and
    /// "Map&lt;K,V&gt;" gives [null, "Map", "K,V"]. The generic search runs only on the text after
    /// "&gt;&gt;".
    /// </summary>
    private static string[] parseNameStereotypeTemplate (string name)
    {
      string[] result = new string[3];
      // get stereotype
      int start = name.IndexOf ("<<");
      int stop = name.IndexOf (">>");
      string name_gen_template = null;
      if (start != -1 && stop != -1)
      {
        start += 2;
        result[0] = name.Substring (start, (stop - start)).Trim();
        result[1] = name_gen_template = name.Substring (stop + 2).Trim();
      }
      else
      {
        result[0] = null;
        result[1] = name_gen_template = name;
      }

      // get generic templates if available
      start = name_gen_template.IndexOf ("<");
      stop = name_gen_template.IndexOf (">");
      // The first ">" must come after the first "<"; otherwise no generic parameters are taken and
      // the whole remainder stays as the name.
      if (start != -1 && stop != -1 && stop > start)
      {
        result[2] = name_gen_template.Substring (start + 1, (stop - start - 1)).Trim();
        result[1] = name_gen_template.Substring(0, start);
      }
      else
      {
        result[2] = null;
      }

      return result;
    }

    /// <summary>
    /// Checks the constraints of multiset.
    /// </summary>
    /// <param name="reference"></param>
    /// <param name="newValue"></param>
    /// <returns></returns>
    public static bool canSetNameInplaceString (Reference reference, string newValue)
    {
      // Each canSetPropertyValue call shows its own message on refusal, and checking stops at the
      // first failure. The name check sees the text after the stereotype whole, including any
      // "<...>" part.
      if (stereotypeIsPresent (newValue))
      {
        string[] names = getNameAndStereotype (newValue);
        newValue = names[1];
        if (!canSetPropertyValue (reference.getEntity(), "@stereotype", names[0], null))
          return false;
      }
      
      string old_alias = reference.getEntity().getPropertyValue("Alias");
      
      if (old_alias != null && old_alias.Length > 0)
      {      
        if (!canSetPropertyValue ( reference.getEntity(), "Alias", newValue, null))
          return false;
      }
      else
      {      
        if (!canSetPropertyValue (reference.getEntity(), "$name", newValue, null))
         return false;
      }

      return true;
    }

    public static string getNameInplaceString (Reference reference)
    {
      if (reference == null)
      {
        return null;
      }

      string value = reference.getEntity().getPropertyValue("Alias");
      // An alias counts only when it has non-whitespace text; otherwise $name is shown.
      if (value != null && value.Trim().Length > 0)
      {
        return value;
      }

      return reference.getEntity().getPropertyValue("$name");
    }

    public static string getAliasOrFQNameText(IDiagramElement diagel)
    {
      string text = diagel.ElementEntity.getPropertyValue("Alias");

      //if there is no alias try to display the FQ name
      if (text == null || text.Trim().Length == 0)
      {
        // The qualified name is used only when the reference is marked $imported and the diagram
        // option UML.ShowImportedClassesWithFQN is true.
        bool isImported = diagel.ElementReference.hasProperty("$imported");
        bool showFQName = ViewmapUtil.getPropertyAsBool(diagel.Diagram
                                        .getOption ("UML.ShowImportedClassesWithFQN"));

        if (isImported && showFQName)
        {
          text = getQualifiedName(diagel.ElementEntity);
        }
        else
        {
          //last resort: simple name
          text = diagel.ElementEntity.getPropertyValue("$name");
        }
      }

      return text;
    }

    /// <summary>
    /// Returns the fully qualified name of the entity given as argument
    /// by removing the template values from the qualified name.
    /// </summary>
    private static string getQualifiedName(Entity classifier)
    {
      string fqn = classifier.getPropertyValue("$qualified_name");
      int i = 0;

      // Cuts at the first '<', dropping it and everything after it. Example: "a.b.List<T>" gives
      // "a.b.List".
      if ((i = fqn.IndexOf('<')) != -1)
      {
        fqn = fqn.Substring(0, i);
      }

      return fqn;
    }

  } //end of class

}
