/*
 * Converts method parameter lists between the notations named by language strings such as "vbnet",
 * "csharp", "msil" and "delphi". Parameters come either from a SciFunction, whose SciProperties
 * flags give the modifiers, or from raw parameter text. Raw text is expanded by delphiCorrect and
 * broken by parseParameter into {type, name, prefix, post} arrays. The public methods join those
 * parts into a parameter list in the target language, a "#type#type" signature string or a list of
 * names. Each type is resolved through SciNames.LookupTypeByLocalName against the element's
 * project. The class holds no state, so calls can come in any order.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using System.Text.RegularExpressions;

namespace Elrevia.Together.DesignPatterns.Model.Utils {

  public static class ParametersUtil {
    
    /// <summary>
    /// Corrects SCI Function parameters so that they can be inserted in code. 
    /// </summary>
    /// <param name="function">SCI Function</param>
    /// <param name="lang">language to apply</param>
    /// <param name="decoration">whether to include in/out/ref/var decoration</param>
    /// <returns>a string that represents the modified parameters list</returns>
    public static string CorrectParametersList(SciFunction function, string lang, bool decoration) {
      SciParameterList parameterList = function.ParameterList;
      // A function without a parameter list yields an empty string, the same as one with zero
      // parameters.
      if (parameterList == null)
        return "";
      string ret = "";
      foreach (SciParameter parameter in parameterList.Parameters) {
        // The type text is mapped through SciNames.LookupTypeByLocalName only when it is appended
        // below.
        string type = parameter.Type.GetText();
        string name = parameter.Name;
        // prefix collects target-language modifiers in a fixed order: reference, then optional or
        // output, then param array. extpost holds a default value and is filled only for a VB.NET
        // source with a VB.NET target.
        string prefix = "";
        string extpost = "";
        // The source language decides which flags are read: VB.NET sources check reference,
        // optional and param array; C# and MSIL check reference, output and param array; Delphi
        // checks reference, output and constant.
        if ("vbnet".Equals(function.Language)) {
          if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ByRef ";
            else if ("csharp".Equals(lang))
              prefix += "ref ";
            else if ("delphi".Equals(lang))
              prefix += "var ";
          }
          // Optional is written only for a VB.NET target; for other targets both the flag and the
          // default value are dropped. A default of 5 gives extpost " = 5" after the type.
          if (parameter.SciProperties[SciProperty.IS_OPTIONAL_PARAMETER] && "vbnet".Equals(lang)) {
            prefix += "Optional ";
            if (parameter.InitialValue != null)
              extpost = " = " + parameter.InitialValue.GetText();
          }
          // No Delphi keyword is produced here, so a VB.NET ParamArray gets no prefix in Delphi
          // output.
          if (parameter.SciProperties[SciProperty.IS_PARAM_ARRAY_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ParamArray ";
            else if ("csharp".Equals(lang))
              prefix += "params ";
          }
        } else if ("csharp".Equals(function.Language) || "msil".Equals(function.Language)) {
          if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ByRef ";
            else if ("csharp".Equals(lang))
              prefix += "ref ";
            else if ("delphi".Equals(lang))
              prefix += "var ";
          }
          // An output parameter becomes ByRef in VB.NET output, so there it reads the same as a
          // reference parameter.
          if (parameter.SciProperties[SciProperty.IS_OUTPUT_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ByRef ";
            else if ("csharp".Equals(lang))
              prefix += "out ";
            else if ("delphi".Equals(lang))
              prefix += "out ";
          }
          if (parameter.SciProperties[SciProperty.IS_PARAM_ARRAY_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ParamArray ";
            else if ("csharp".Equals(lang))
              prefix += "params ";
          }
        } else if ("delphi".Equals(function.Language)) {
          if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ByRef ";
            else if ("csharp".Equals(lang))
              prefix += "ref ";
            else if ("delphi".Equals(lang))
              prefix += "var ";
          }
          if (parameter.SciProperties[SciProperty.IS_OUTPUT_PARAMETER]) {
            if ("vbnet".Equals(lang))
              prefix += "ByRef ";
            else if ("csharp".Equals(lang))
              prefix += "out ";
            else if ("delphi".Equals(lang))
              prefix += "out ";
          }
          // const is kept only when writing Delphi; other targets get no prefix for it.
          if (parameter.SciProperties[SciProperty.IS_CONSTANT_PARAMETER] && "delphi".Equals(lang))
            prefix += "const ";
        }
        // A separator goes before every parameter but the first: "; " for Delphi targets, ", " for
        // all others.
        if (ret.Length > 0) {
          if ("delphi".Equals(lang))
            ret += "; ";
          else
            ret += ", ";
        }
        if ("vbnet".Equals(lang)) {
          // VB.NET puts array brackets on the name: type "int[]" with name "a" becomes "a() As "
          // plus the looked-up "int". Only the text before the first '[' is kept, so "int[,]" also
          // gives "a()".
          if (type.Contains("[")) {
            type = type.Substring(0, type.IndexOf('['));
            name += "()";
          }
          // Without decoration both the modifiers and the default value are left out.
          if (decoration)
            ret += prefix + name + " As " + SciNames.LookupTypeByLocalName(type, function.Project) + extpost;
          else
            ret += name + " As " + SciNames.LookupTypeByLocalName(type, function.Project);
        } else if ("delphi".Equals(lang)) {
          if (decoration) {
            // An empty type writes just the name, which is how untyped Delphi var, out and const
            // parameters appear.
            if (type == null || type.Length == 0)
              ret += prefix + name + extpost;
            else
              ret += prefix + name + ":" + SciNames.LookupTypeByLocalName(type, function.Project) + extpost;
          } else {
            ret += name + ":" + SciNames.LookupTypeByLocalName(type, function.Project);
          }
        } else if ("csharp".Equals(lang)) {
          // C# and every other target put the type before the name; only C# also takes the prefix.
          if (decoration)
            ret += prefix + SciNames.LookupTypeByLocalName(type, function.Project) + " " + name;
          else
            ret += SciNames.LookupTypeByLocalName(type, function.Project) + " " + name;
        } else  // no argument decorations for other languages
          ret += SciNames.LookupTypeByLocalName(type, function.Project) + " " + name;
      }
      return ret;
    }

    /// <summary>
    /// Processes the list of parameters and returns a list of parameters in the language specified.
    /// </summary>
    /// <param name="entity">the function model element</param>
    /// <param name="param">a string with the list of parameters.</param>
    /// <param name="decoration">whether to include in/out/ref/var decoration</param>
    /// <param name="fromLang">the language to convert from - by default, uses the entity language</param>
    public static string CorrectParametersList(Entity entity, string param, bool decoration, string fromLang) {
      // The target language is the entity's $language property, so entity is required even when
      // only text is converted. fromLang names the notation of param and defaults to that target.
      if (entity == null)
        throw new ArgumentNullException("entity");
      string lang = entity.getPropertyValue("$language");
      if (fromLang == null)
        fromLang = lang;
      // Null or whitespace-only text gives an empty list before any parsing.
      if (param == null || param.Trim().Length == 0)
        return "";

      string ret = "";
      if ("delphi".Equals(fromLang)) {
        // delphi allows several parameters with the same name and type: ( a, b, c:word )
        // we need to split them up before processing
        param = delphiCorrect(param);
      }
      // After delphiCorrect, Delphi groups are ';'-separated single parameters, so splitting on
      // both ',' and ';' gives one fragment per parameter for any source.
      string[] list = param.Trim().Split(new char[] {',', ';'});
      for (int i = 0; i < list.Length; i++) {
        // Each fragment is parsed on its own; i numbers the fragments, which gives names such as
        // parameter1 or parameter2 to fragments with no recognisable name.
        string[] parts = parseParameter(i, list[i], lang, fromLang);
        string type = parts[0];
        string name = parts[1];
        string prefix = parts[2];
        string extpost = parts[3];
        if (ret.Length > 0) {
          if ("delphi".Equals(lang))
            ret += "; ";
          else
            ret += ", ";
        }
        if ("vbnet".Equals(lang)) {
          // parseParameter has already turned a VB.NET name "x()" into type "Integer[]" and name
          // "x", so this step moves the brackets back onto the name for VB.NET output.
          if (type.IndexOf('[') > 0) {
            type = type.Substring(0, type.IndexOf('['));
            name += "()";
          }
          // SciHelper.FindSciElement(entity) is looked up again for every parameter; its Project
          // resolves the local type names.
          if (decoration)
            ret += prefix + name + " As " + SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project) + extpost;
          else
            ret += name + " As " + SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project);
        } else if ("delphi".Equals(lang)) {
          if (decoration) {
            if (type == null || type.Length == 0)
              ret += prefix + name + extpost;
            else
              ret += prefix + name + ":" + SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project) + extpost;
          } else
            ret += name + ":" + SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project);
        } else if ("csharp".Equals(lang)) {
          if (decoration)
            ret += prefix + SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project) + " " + name;
          else
            ret += SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project) + " " + name;
        } else  // no argument decorations for other languages
          ret += SciNames.LookupTypeByLocalName(type, SciHelper.FindSciElement(entity).Project) + " " + name;
      }
      return ret;
    }

    /// <summary>
    /// Converts a parameter list to different languages
    /// </summary>
    /// <param name="param">parameter list</param>
    /// <param name="lang">convert to language</param>
    /// <returns>
    /// returns a list of arrays {type, name, prefix, post} for each parameter. This can be used to
    /// check names, types, prefixes and other details.
    /// </returns>
    public static string[][] getParametersList(string param, string lang) {
      // Missing text gives an empty array, not null, so callers can loop over the result without a
      // check.
      if (param == null || param.Trim().Length == 0)
        return new string[0][];

      if ("delphi".Equals(lang)) {
        // delphi allows several parameters with the same name and type: ( a, b, c:word )
        // we need to split them up before processing
        param = delphiCorrect(param);
      }

      string[] list = param.Trim().Split(new char[] { ',', ';' });
      string[][] ret = new string[list.Length][];
      for (int i = 0; i < list.Length; i++) {
        // lang is both source and target, so modifiers keep their own spelling: C# "ref int x"
        // gives {"int", "x", "ref ", ""}.
        string[] parts = parseParameter(i, list[i], lang, lang);
        ret[i] = parts;
      }

      return ret;
    }

    /// <summary>
    /// Splits up parameters like (a, b, c:word) into (a:word, b:word, c:word)
    /// </summary>
    private static string delphiCorrect(string paramList) {
      // Tabs and newlines become spaces first, so multi-line Delphi declarations split the same
      // way as one-line ones.
      paramList = paramList.Replace("\t", " ");
      paramList = paramList.Replace("\n", " ");
      // Each ';' group holds names that share one type, and the first ':' separates the names from
      // the type. Trace: "a, b: Word; c: Integer" gives "a:Word; b:Word;c:Integer"; names keep
      // their inner spaces for parseParameter to trim.
      string[] frags = paramList.Trim().Split(new char[] { ';' });
      string ret = "";
      for (int i = 0; i < frags.Length; i++) {
        string frag = frags[i];
        int pos = frag.IndexOf(":");
        string type = "";
        // A group without ':' keeps an empty type, so "x" becomes "x:". A default value stays in
        // the type text, as in "Word = 0", for parseParameter to cut at '='.
        if (pos > 0) {
          type = frag.Substring(pos+1).Trim();
          frag = frag.Substring(0, pos).Trim();
        }
        string[] list = frag.Trim().Split(new char[] { ',' });
        for (int j = 0; j < list.Length; j++) {
          // The output is joined with ';' only, one name per entry.
          if (ret.Length > 0)
            ret += ";";
          ret += list[j] + ":" + type;
        }
      }
      return ret;
    }

    /// <summary>
    /// Removes any language-specific modifiers from the parameter definition.
    /// </summary>
    private static string removeModifier(string parameter, string modifier) {
      // modifier must be lower case, because it is matched against the lower-cased parameter. The
      // trailing space keeps "out" from matching inside "output".
      int pos = parameter.ToLower().IndexOf(modifier + " ");
      if (pos >= 0) {
        // A match must start the text or follow a space. In "byref x", "ref " is found at 2 after
        // 'y', so null is returned. Only the first occurrence is examined.
        if (pos > 0 && parameter[pos - 1] != ' ')
          return null;
        // The modifier and its space are cut out and the rest keeps its case: "ByRef x As Integer"
        // minus "byref" is "x As Integer".
        return parameter.Substring(0, pos) + parameter.Substring(pos + modifier.Length + 1);
      }
      // A null return, rather than the unchanged text, signals no match, so callers overwrite
      // parameter only on a match.
      return null;
    }

    /// <summary>
    /// Parsed an individual parameter and returns an array that represents {type, name, prefix, post}
    /// </summary>
    private static string[] parseParameter(int i, string parameter, string lang, string fromLang) {
      // Returns {type, name, prefix, post}: prefix is target-language modifier text with a
      // trailing space, and post is a default value such as " = 5".
      string prefix = "";
      string post = "";
      parameter = parameter.Trim();
      // Inner tabs and newlines become spaces so the " as " and last-space searches below see
      // single-line text.
      parameter = parameter.Replace("\t", " ");
      parameter = parameter.Replace("\n", " ");
      int pos;
      string result;

      // Source-language modifiers are stripped from the text and translated into prefix for lang.
      // A source not listed here, such as "design" or "cpp", keeps its text and gets no prefix.
      if ("vbnet".Equals(fromLang)) {
        result = removeModifier(parameter, "byval");
        // ByVal has no counterpart in prefix, so it is only stripped.
        if (result != null) // does nothing
          parameter = result;
        result = removeModifier(parameter, "byref");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ByRef ";
          else if ("csharp".Equals(lang))
            prefix += "ref ";
          else if ("delphi".Equals(lang))
            prefix += "var ";
        }
        result = removeModifier(parameter, "optional");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "Optional ";
          // The default is cut at the first '=': "x As Integer = 5" leaves "x As Integer" with
          // post " = 5".
          pos = parameter.IndexOf("=");
          if (pos > 0) {
            post = " " + parameter.Substring(pos);
            parameter = parameter.Substring(0, pos).Trim();
          }
        }
        result = removeModifier(parameter, "paramarray");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ParamArray ";
          else if ("csharp".Equals(lang))
            prefix += "params ";
        }
      } else if ("csharp".Equals(fromLang) || "msil".Equals(fromLang)) {
        result = removeModifier(parameter, "ref");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ByRef ";
          else if ("csharp".Equals(lang))
            prefix += "ref ";
          else if ("delphi".Equals(lang))
            prefix += "var ";
        }
        // For MSIL sources the same C# keywords ref, out and params are recognised.
        result = removeModifier(parameter, "out");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ByRef ";
          else if ("csharp".Equals(lang))
            prefix += "out ";
          else if ("delphi".Equals(lang))
            prefix += "out ";
        }
        result = removeModifier(parameter, "params");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ParamArray ";
          else if ("csharp".Equals(lang))
            prefix += "params ";
        }
      } else if ("delphi".Equals(fromLang)) {
        result = removeModifier(parameter, "var");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ByRef ";
          else if ("csharp".Equals(lang))
            prefix += "ref ";
          else if ("delphi".Equals(lang))
            prefix += "var ";
        }
        result = removeModifier(parameter, "out");
        if (result != null) {
          parameter = result;
          if ("vbnet".Equals(lang))
            prefix += "ByRef ";
          else if ("csharp".Equals(lang))
            prefix += "out ";
          else if ("delphi".Equals(lang))
            prefix += "out ";
        }
        // const is carried only into a Delphi target.
        result = removeModifier(parameter, "const");
        if (result != null) {
          parameter = result;
          if ("delphi".Equals(lang))
            prefix += "const ";
        }
        // A Delphi default adds Optional for VB.NET output; post keeps the default for every
        // target.
        pos = parameter.IndexOf("=");
        if (pos > 0) {
          post = " " + parameter.Substring(pos);
          parameter = parameter.Substring(0, pos).Trim();
          if ("vbnet".Equals(lang))
            prefix += "Optional ";
        }
      } 

      //reorders names: value:type => type value  and name as type => type name
      pos = parameter.ToLower().IndexOf(":");
      // Delphi "a:Word" becomes "Word a". An untyped "Buffer:" becomes " Buffer", whose only space
      // is at index 0.
      if (pos > 0) {
        parameter = parameter.Substring(pos + 1).Trim() + " " + parameter.Substring(0, pos).Trim();
      }
      pos = parameter.ToLower().IndexOf(" as ");
      // VB.NET "x As Integer" becomes "Integer x" through the case-insensitive " as " search, so
      // both notations end up in C# order.
      if (pos > 0) {
        parameter = parameter.Substring(pos + 4) + " " + parameter.Substring(0, pos);
      }

      string type;
      string name;
      // The last space splits type from name, so in "unsigned int x" every word but the last
      // counts as the type.
      pos = parameter.LastIndexOf(" ");
      type = parameter.Trim();
      if (pos > 0) { // try to find the name at the end of the string
        type = parameter.Substring(0, pos).Trim();
        name = parameter.Substring(pos + 1).Trim();
        // VB.NET array names move their parentheses to the type: "Integer x()" gives type
        // "Integer[]" and name "x".
        if (name.IndexOf('(') > 0) { // convert "value()" to "value[]"
          name = name.Substring(0, name.IndexOf('('));
          type += "[]";
        }
      } else if (("delphi".Equals(lang) && "const ".Equals(prefix)) ||
        "var ".Equals(prefix) || "out ".Equals(prefix)) {
        // Reached when the text has no space after index 0 but prefix is exactly "var ", "out "
        // or, for a Delphi target, "const ". The text is then the name of an untyped parameter, so
        // type stays empty.
        name = parameter.Trim();
        type = "";
      } else {
        // Otherwise the text is taken as a bare type and a name is built from the 1-based
        // position: "int" at index 0 gives type "int" and name "parameter1".
        name = "parameter" + (i + 1);
      }

      return new string[] { type, name, prefix, post };
    }

    /// <summary>
    /// Creates a list of "#type1#type2#type3#..." from the parameters of a SCI function
    /// </summary>
    public static string ParametersTypeList(SciFunction function, string lang, bool includePrefix) {
      SciParameterList parameterList = function.ParameterList;
      if (parameterList == null)
        return "";
      string ret = "";
      foreach (SciParameter parameter in parameterList.Parameters) {
        string type = parameter.Type.GetText();
        // With includePrefix, the modifier rules match CorrectParametersList, except that Optional
        // is never added. The signature strings therefore carry the type and passing mode but not
        // optionality.
        if (includePrefix) {
          string prefix = "";
          if ("vbnet".Equals(function.Language)) {
            if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ByRef ";
              else if ("csharp".Equals(lang))
                prefix += "ref ";
              else if ("delphi".Equals(lang))
                prefix += "var ";
            }
            if (parameter.SciProperties[SciProperty.IS_PARAM_ARRAY_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ParamArray ";
              else if ("csharp".Equals(lang))
                prefix += "params ";
            }
          } else if ("csharp".Equals(function.Language) || "msil".Equals(function.Language)) {
            if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ByRef ";
              else if ("csharp".Equals(lang))
                prefix += "ref ";
              else if ("delphi".Equals(lang))
                prefix += "var ";
            }
            if (parameter.SciProperties[SciProperty.IS_OUTPUT_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ByRef ";
              else if ("csharp".Equals(lang))
                prefix += "out ";
              else if ("delphi".Equals(lang))
                prefix += "out ";
            }
            if (parameter.SciProperties[SciProperty.IS_PARAM_ARRAY_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ParamArray ";
              else if ("csharp".Equals(lang))
                prefix += "params ";
            }
          } else if ("delphi".Equals(function.Language)) {
            if (parameter.SciProperties[SciProperty.IS_REFERENCE_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ByRef ";
              else if ("csharp".Equals(lang))
                prefix += "ref ";
              else if ("delphi".Equals(lang))
                prefix += "var ";
            }
            if (parameter.SciProperties[SciProperty.IS_OUTPUT_PARAMETER]) {
              if ("vbnet".Equals(lang))
                prefix += "ByRef ";
              else if ("csharp".Equals(lang))
                prefix += "out ";
              else if ("delphi".Equals(lang))
                prefix += "out ";
            }
            if (parameter.SciProperties[SciProperty.IS_CONSTANT_PARAMETER] && "delphi".Equals(lang))
              prefix += "const ";
          }
          // Each parameter adds "#", the prefix and the looked-up type. A C# (int x, ref string s)
          // written as C# gives "#" + lookup("int") + "#ref " + lookup("string"); no parameters
          // give "".
          ret += "#" + prefix + SciNames.LookupTypeByLocalName(type, function.Project);
        }
        else
          ret += "#" + SciNames.LookupTypeByLocalName(type, function.Project);
      }
      return ret;
    }

    /// <summary>
    /// Creates a list of "#type1#type2#type3#..." defining the types of parameters.
    /// Useful for defining signatures
    /// </summary>
    /// <returns>type string</returns>
    public static string ParametersTypeList(Entity entity, string param, bool includePrefix) {
      // A null entity throws before the text is checked; null or blank text then returns "".
      if (entity == null)
        throw new ArgumentNullException("entity");
      
      if (param == null || param.Trim().Length == 0)
        return "";

      string lang = entity.getPropertyValue("$language");
      // The project can be null, and type names are then kept as parsed instead of being looked
      // up.
      SciProject project = SciNames.TryGetSciProject(entity);

      string ret = "";
      if ("delphi".Equals(lang)) {
        param = delphiCorrect(param);
      }

      string[] list;
      switch (lang) {
        // splits commas, but does not split on commas in generic types, like "Type<t1, t2>"
        case "csharp":
        case "cpp":
          // A comma splits only when the negative lookahead finds no unmatched closing '>' ahead;
          // the balancing group D counts nested '<' and '>' pairs. "Dictionary<string, int> d, int
          // n" splits only at the second comma.
          list = new Regex(@",(?![^\<\>]*(\<(?>\<(?<D>)|\>(?<-D>)|.?)*(?(D)(?!))\>[^\<\>]*)*\>)").Split(param.Trim());
          break;
        // splits commas, but does not split on commas in generic types, like "Type(of t1, t2)"
        case "vbnet":
          // Same pattern with '(' and ')', so "x As Dictionary(Of String, Integer), y As Integer"
          // splits only after the closing parenthesis.
          list = new Regex(@",(?![^\(\)]*(\((?>\((?<D>)|\)(?<-D>)|.?)*(?(D)(?!))\)[^\(\)]*)*\))").Split(param.Trim());
          break;
        // splits commas, but does not split on commas in brackets, like "array[0..1, 0..1]"
        case "delphi":
          // Same pattern with '[' and ']', keeping commas inside array bounds together.
          list = new Regex(@",(?![^\[\]]*(\[(?>\[(?<D>)|\](?<-D>)|.?)*(?(D)(?!))\][^\[\]]*)*\])").Split(param.Trim());
          break;
        case "design":
          list = param.Trim().Split(new char[] { ',' });
          break;
        case "msil":
          // MSIL text gives no signature at all.
          return "";
        default:
          // Any other language throws, including a null $language, which matches no case.
          throw new ArgumentException(DPResources.GetString("LanguageUnsupported", lang), "lang");
      }
      for (int i = 0; i < list.Length; i++) {
        string[] parts = parseParameter(i, list[i], lang, lang);
        string type = parts[0];
        if (includePrefix) {
          string prefix = parts[2];
          // Optional is removed from VB.NET prefixes, so "ByRef Optional " becomes "ByRef " and
          // "Optional " becomes empty.
          if ("vbnet".Equals(lang)) { // remove the optional for types
            string result = removeModifier(prefix, "optional");
            if (result != null)
              prefix = result;
          }
          ret += "#" + prefix + (project != null ? SciNames.LookupTypeByLocalName(type, project) : type);
        } else
          ret += "#" + (project != null ? SciNames.LookupTypeByLocalName(type, project) : type);
      }
      return ret;
    }

    /// <summary>
    /// Creates a comma separated list of the parameter names of a SCI function
    /// </summary>
    public static string ParametersTypeList(SciFunction function, string lang) {
      SciParameterList parameterList = function.ParameterList;
      if (parameterList == null)
        return "";
      string ret = "";
      foreach (SciParameter parameter in parameterList.Parameters) {
        // Names are written as stored, without modifiers or types and without language conversion.
        if (ret.Length > 0) ret += ", ";
        ret += parameter.Name;
      }
      return ret;
    }

    /// <summary>
    /// takes a parameter list in a language and transforms it into a comma separated list of names
    /// </summary>
    public static string ParametersNameList(string param, string lang) {
      if (param == null || param.Trim().Length == 0)
        return "";
      string ret = "";
      if ("delphi".Equals(lang)) {
        param = delphiCorrect(param);
      }
      // Names come from parseParameter, so type-only fragments yield generated names like
      // "parameter2", and VB.NET "x() As Integer" yields "x".
      string[] list = param.Trim().Split(new char[] { ',', ';' });
      for (int i = 0; i < list.Length; i++) {
        string[] parts = parseParameter(i, list[i], lang, lang);
        string name = parts[1];
        if (ret.Length > 0)
          ret += ", ";
        ret += name;
      }
      return ret;
    }

  }

}
