/*
 * Turns text typed into an in-place editor into parameter and attribute value objects. It also
 * maps parameter direction keywords between their localized display form and the fixed internal
 * strings "in", "out" and "inout". ParseParameterString splits a comma-separated list and cuts
 * each entry apart in a fixed order: default value after "=", multiplicity in brackets, type after
 * ":", then an optional direction word before the name. ParseAttributeInplaceString does the same
 * for one attribute, after first removing a braced constraint list, and it treats a leading "/" as
 * marking a derived attribute. Both check the name and type with ValidateName and ValidateType and
 * report problems by throwing ParseException with a localized message.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils
{
   using System;
   using System.Collections;
   using System.Text;

   using Elrevia.Together.OpenAPI3.Model;
   using Elrevia.Together.OpenAPI3.Model.Elements;
   using Elrevia.Together.OpenAPI3.Model.Utils;
   using Elrevia.Together.OpenAPI3.Resources;
   using Elrevia.Together.UMLDiagrams1x.Common.Utils;

      /// <summary>
      /// Utility class used to parse an inplace editor contents and create inplace value objects for the specified and corresponding created string from objects representation.
      /// </summary>
      public sealed class InplaceParser
      {
             /// <summary>
             /// Read-only holder for one parsed parameter; every field is set once by the
             /// constructor, and the parts the parser did not find stay null.
             /// </summary>
             public class Parameter : IParameter
             {
                    private string myName;
                    private string myType;
                    private string myDefault;
                    private string myMultiplicity;
                    /// <summary>
                    /// Holds the internal direction string produced by GetInternalDirection, or
                    /// null when the entry had no direction word.
                    /// </summary>
                    private string myDirection;

                    public Parameter(string name, string type, string defaultValue, string multiplicity, string directionKind)
                    {
                           myName = name;
                           myType = type;
                           myDefault = defaultValue;
                           myMultiplicity = multiplicity;
                           myDirection = directionKind;
                    }

                    public string ParamName
                    {
                           get
                           {
                                  return myName;
                           }
                    }

                    public string ParamType
                    {
                           get
                           {
                                  return myType;
                           }
                    }

                    public string Default
                    {
                           get
                           {
                                  return myDefault;
                           }
                    }

                    public string Multiplicity
                    {
                           get
                           {
                                  return myMultiplicity;
                           }
                    }

                    public string Direction
                    {
                           get
                           {
                                  return myDirection;
                           }
                    }
             }

             /// <summary>
             /// Read-only view of a parsed parameter, as returned in the array from
             /// ParseParameterString.
             /// </summary>
             public interface IParameter
             {
                    string ParamName
                    {
                          get;
                    }

                    string ParamType
                    {
                          get;
                    }

                    string Default
                    {
                          get;
                    }

                    string Multiplicity
                    {
                          get;
                    }

                    string Direction
                    {
                          get;
                    }
             }

             /// <summary>
             /// Mutable builder that ParseAttributeInplaceString fills step by step; callers only
             /// ever receive it through the read-only IAttribute view.
             /// </summary>
             private class Attribute : IAttribute
             {
                 private string myName;
                 private string myType;
                 private string myDefault;
                 private string myMultiplicity;
                 /// <summary>
                 /// Collects every redefines constraint in the order it appears, so an attribute
                 /// can carry several. A later subsets item, by contrast, overwrites an earlier
                 /// one.
                 /// </summary>
                 private ArrayList myRedefines = new ArrayList();
                 private string mySubsets;
                 /// <summary>
                 /// The flags start false, and the parser only ever sets them to true when the
                 /// matching keyword or a leading slash is found.
                 /// </summary>
                 private bool myIsDerived;
                 private bool myIsReadOnly;
                 private bool myIsUnion;
                 private bool myIsOrdered;
                 private bool myIsUnique;

                 public Attribute() {}

                 public string Name
                 {
                        get
                        {
                             return myName;
                        }

                        set
                        {
                             myName = value;
                        }
                 }

                 public string Type
                 {
                        get
                        {
                             return myType;
                        }

                        set
                        {
                             myType = value;
                        }
                 }

                 public string DefaultValue
                 {
                        get
                        {
                             return myDefault;
                        }

                        set
                        {
                             myDefault = value;
                        }
                 }

                 public string Multiplicity
                 {
                        get
                        {
                             return myMultiplicity;
                        }

                        set
                        {
                             myMultiplicity = value;
                        }
                 }

                 public bool Derived
                 {
                        get
                        {
                             return myIsDerived;
                        }

                        set
                        {
                             myIsDerived = value;
                        }
                 }

                 public bool ReadOnly
                 {
                        get
                        {
                             return myIsReadOnly;
                        }

                        set
                        {
                             myIsReadOnly = value;
                        }
                 }

                 public bool Union
                 {
                        get
                        {
                             return myIsUnion;
                        }

                        set
                        {
                             myIsUnion = value;
                        }
                 }

                 public bool Ordered
                 {
                        get
                        {
                             return myIsOrdered;
                        }

                        set
                        {
                             myIsOrdered = value;
                        }
                 }

                 public bool Unique
                 {
                        get
                        {
                             return myIsUnique;
                        }

                        set
                        {
                             myIsUnique = value;
                        }
                 }

                 public string Subsets
                 {
                        get
                        {
                             return mySubsets;
                        }

                        set
                        {
                             mySubsets = value;
                        }
                 }

                 /// <summary>
                 /// Builds a new string array from the list on each read, so changing the returned
                 /// array does not change the attribute. An attribute with no redefines gives an
                 /// empty array, not null.
                 /// </summary>
                 public string[] Redefines
                 {
                        get
                        {
                             return (string[]) myRedefines.ToArray(typeof(string));
                        }
                 }

                 public void AddRedefines(string redefines)
                 {
                        myRedefines.Add(redefines);
                 }
             }

             /// <summary>
             /// Read-only view of a parsed attribute; string members are null when the matching
             /// part was absent, except Type, which can also be empty.
             /// </summary>
             public interface IAttribute
             {
                 string Name
                 {
                       get;
                 }

                 string Type
                 {
                       get;
                 }

                 string DefaultValue
                 {
                       get;
                 }

                 string Multiplicity
                 {
                       get;
                 }

                 bool Derived
                 {
                       get;
                 }

                 bool ReadOnly
                 {
                       get;
                 }

                 bool Union
                 {
                       get;
                 }

                 bool Ordered
                 {
                       get;
                 }

                 bool Unique
                 {
                       get;
                 }

                 string Subsets
                 {
                       get;
                 }

                 string[] Redefines
                 {
                       get;
                 }
             }

             /// <summary>Maps display direction names to internal ones.</summary>
             public static Hashtable ourDisplay2InternalDirectionMap = new Hashtable();

             /// <summary>Maps internal direction names to display ones.</summary>
             public static Hashtable ourInternal2DisplayDirectionMap = new Hashtable();

             /// <summary>
             /// Localized direction keywords, read once from resources. A lower-cased direction
             /// word is compared against them, and they are the keys of the display-to-internal
             /// map.
             /// </summary>
             public static readonly string IN = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.parameter.direction.in");
             public static readonly string OUT = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.parameter.direction.out");
             public static readonly string INOUT = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.parameter.direction.inout");

             /// <summary>
             /// The trailing space means a constraint matches only when the keyword is followed by
             /// a space, and the combined length marks where the redefined or subsetted name
             /// starts.
             /// </summary>
             public static readonly string REDEFINES = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.redefines") + " ";
             public static readonly string SUBSETS = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.subsets") + " ";
             /// <summary>
             /// These are lower-cased at the point of comparison and matched against lower-cased
             /// constraint text, so matching ignores case.
             /// </summary>
             public static readonly string UNIQUE = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.unique");
             public static readonly string READONLY = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.readOnly");
             public static readonly string ORDERED = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.ordered");
             public static readonly string UNION = ResourcesAccess.ResManager.CallerResourceProvider().GetString("inplace.union");

             /// <summary>
             /// Fills the two maps as inverses of each other, so a direction round-trips:
             /// GetInternalDirection(IN) gives "in" and GetDisplayDirection("in") gives IN. The
             /// field initializers above run before this body, so IN, OUT and INOUT are already
             /// loaded.
             /// </summary>
             static InplaceParser()
             {
                    ourDisplay2InternalDirectionMap[IN] = "in";
                    ourDisplay2InternalDirectionMap[OUT] = "out";
                    ourDisplay2InternalDirectionMap[INOUT] = "inout";

                    ourInternal2DisplayDirectionMap["in"] = IN;
                    ourInternal2DisplayDirectionMap["out"] = OUT;
                    ourInternal2DisplayDirectionMap["inout"] = INOUT;
             }

             /// <summary>
             /// A private constructor, together with the sealed class, leaves only the static
             /// members usable.
             /// </summary>
             private InplaceParser() {}

             /// <summary>
             /// Returns the localized word for a known internal direction and passes any other
             /// value through unchanged. internalValue must not be null, because
             /// Hashtable.ContainsKey throws on a null key.
             /// </summary>
             internal static string GetDisplayDirection(string internalValue)
             {
                    if (ourInternal2DisplayDirectionMap.ContainsKey(internalValue))
                    {
                           return ourInternal2DisplayDirectionMap[internalValue] as string;
                    }

                    return internalValue;
             }

             /// <summary>
             /// Inverse of GetDisplayDirection: a known localized keyword becomes its internal
             /// string, and any other text is returned as given. The same non-null requirement
             /// applies.
             /// </summary>
             internal static string GetInternalDirection(string displayValue)
             {
                    if (ourDisplay2InternalDirectionMap.ContainsKey(displayValue))
                    {
                           return ourDisplay2InternalDirectionMap[displayValue] as string;
                    }

                    return displayValue;
             }

             /// <summary>
             /// Reduces a parameter list to its types alone, joined by commas, by parsing it and
             /// keeping only ParamType. For example, "a : int, b : string" gives "int,string", and
             /// an untyped parameter adds an empty item, so "a, b : int" gives ",int". Parse errors
             /// propagate as ParseException.
             /// </summary>
             public static string NormalizeParameters(string paramString)
             {
                   StringBuilder result = new StringBuilder();

                   IParameter[] parameter = ParseParameterString(paramString);

                   for (int i = 0; i < parameter.Length; i++)
                   {
                          result.Append(parameter[i].ParamType);
                          result.Append(",");
                   }

                   // Drops the trailing comma left by the loop; with no parameters the builder is
                   // empty and nothing is removed.
                   if (result.Length > 0)
                   {
                          result.Remove(result.Length - 1, 1);
                   }

                   return result.ToString();
             }

             /// <summary>
             /// Returns an empty array for null or blank input. The order of steps matters, because
             /// each step cuts the entry down to the text before its marker. For example, "count :
             /// int[0..1] = 5" gives default "5", multiplicity "0..1", type "int" and name "count".
             /// </summary>
             public static IParameter[] ParseParameterString(string paramString)
             {
                  ArrayList result = new ArrayList();

                  if ((paramString != null) && (paramString.Trim().Length > 0))
                  {
                        //multiple parameters as separated by commas
                        string[] parameters = paramString.Split(",".ToCharArray());

                        for (int k = 0; k < parameters.Length; ++k)
                        {
                              string type = null;
                              string defaultValue = null;
                              string multiplicity = null;
                              string name = null;
                              string direction = null;

                              // Only the first "=" counts, so anything after it, including further
                              // "=" signs, belongs to the default. An "=" at position 0 is not
                              // treated as a marker and stays in the text.
                              int index = parameters[k].IndexOf("=");

                              if (index > 0)
                              {
                                  // A trailing "=" with nothing after it is still cut off, but the
                                  // default stays null.
                                  if (index < (parameters[k].Length - 1))
                                  {
                                     defaultValue = parameters[k].Substring(index + 1).Trim();
                                  }

                                  parameters[k] = parameters[k].Substring(0, index);
                              }

                              // multiStart is one past the "[" position, so 0 means no bracket and
                              // 1 means a bracket in the first position. A closing bracket is
                              // searched for only when the "[" is not first.
                              int multiStart = parameters[k].IndexOf("[") + 1;
                              int multiEnd = multiStart > 1 ? parameters[k].IndexOf("]", multiStart) : -1;

                              // A "[" without a later "]" is an error. This also covers a "[" in
                              // the first position, where multiEnd has been forced to -1.
                              if ((multiStart > 0) && (multiEnd < multiStart))
                              {
                                     throw new ParseException(ResourcesAccess.ResManager.CallerResourceProvider().GetString("operation_parser.no_closing_bracket"));
                              }

                              // A "]" with no "[" anywhere in the entry is the opposite error.
                              if ((multiStart == 0) && (parameters[k].IndexOf("]", multiStart) > -1))
                              {
                                     throw new ParseException(ResourcesAccess.ResManager.CallerResourceProvider().GetString("operation_parser.no_starting_bracket"));
                              }

                              // Takes the text between the brackets as the multiplicity and cuts
                              // the entry just before "[", dropping anything after "]". For
                              // "ids[1..*]", multiStart is 4 and multiEnd is 8, so the
                              // multiplicity is "1..*" and the entry becomes "ids".
                              if ((multiStart > 1) && (multiEnd > 0))
                              {
                                     multiplicity = parameters[k].Substring(multiStart, multiEnd - multiStart).Trim();

                                     parameters[k] = parameters[k].Substring(0, multiStart - 1);
                              }

                              // As with "=", a ":" at position 0 stays in the text, and a ":" at
                              // the end cuts the entry but leaves the type null.
                              index = parameters[k].IndexOf(":");

                              if (index > 0)
                              {
                                  if (index < (parameters[k].Length - 1))
                                  {
                                        type = parameters[k].Substring(index + 1).Trim();
                                  }

                                  parameters[k] = parameters[k].Substring(0, index);
                              }

                              parameters[k] = parameters[k].Trim();

                              //a parameter definition can look like "in widgetId : Integer" or just " widgetId : Integer"
                              //so it is need to proceed to go separated in these two cases
                              string[] parts = parameters[k].Split(" ".ToCharArray());

                              if (parts.Length == 0)
                              {
                                  throw new ParseException(GetErrorMessage("parameter.parse.error.format.empty_name", new object[]{k}));
                              }
                              else if (parts.Length == 1)
                              {
                                  // A single word is the name. An empty entry, such as the text
                                  // between ",,", gives an empty name, which ValidateName then
                                  // rejects.
                                  name = parts[0].Trim();
                              }
                              else if (parts.Length == 2)
                              {
                                  // Two words are read as a direction followed by a name. The
                                  // direction word is lower-cased and must equal one of the
                                  // localized keywords.
                                  name = parts[1].Trim();
                                  parts[0] = parts[0].Trim().ToLower();

                                  if ((parts[0] != IN) && (parts[0] != OUT) && (parts[0] != INOUT))
                                  {
                                        throw new ParseException(GetErrorMessage("parameter.parse.error.format.invalid_direction_kind", new object[]{parts[0], k}));
                                  }

                                  // The parameter stores the internal form, so it does not depend
                                  // on the UI language.
                                  direction = GetInternalDirection(parts[0]);
                              }

                              else {
                                  // Three or more space-separated parts are rejected. Because the
                                  // split is on single spaces, two spaces between words also
                                  // produce an extra empty part and end up here.
                                  throw new ParseException(GetErrorMessage("parameter.parse.error.format.extra_modifier_was_found", new object[]{k}));
                              }

                              string message;

                              // The indexed error text, where k is the zero-based position of the
                              // entry, is followed by the detail message from ValidateName.
                              if (!ValidateName(name, out message))
                              {
                                  throw new ParseException(GetErrorMessageEx("parameter.parse.error.format.invalid_name", message, new object[]{k}));
                              }

                              // The type is checked only when present, so a parameter without a
                              // type is accepted with a null type.
                              if ((type != null) && (type.Trim().Length > 0))
                              {
                                     if (!ValidateType(type, out message))
                                     {
                                        throw new ParseException(GetErrorMessageEx("parameter.parse.error.format.invalid_type", message, new object[]{k, type}));
                                     }
                              }

                              result.Add(new Parameter(name, type, defaultValue, multiplicity, direction));
                        }
                  }

                  // Converts the list to a typed IParameter array; it is empty when the input was
                  // blank.
                  return (IParameter[]) result.ToArray(typeof(IParameter));
             }

             /// <summary>
             /// Parses one attribute line such as "/size : int[0..1] = 3 {...}". It removes the
             /// braced constraints, then the default, multiplicity, type and derived slash, and
             /// what remains is the name. That example gives derived true, name "size", type "int",
             /// multiplicity "0..1" and default "3". Unlike ParseParameterString, the input must
             /// not be null, because IndexOf is called on it directly.
             /// </summary>
             public static IAttribute ParseAttributeInplaceString(string inplaceString)
             {
                    Attribute attribute = new Attribute();

                    // As with brackets, a "{" in the first position is not recognized as a
                    // constraint block. An unmatched "{" raises no error here and simply stays in
                    // the text.
                    int multiStart = inplaceString.IndexOf("{") + 1;
                    int multiEnd = multiStart > 1 ? inplaceString.IndexOf( "}", multiStart) : -1;

                    if ((multiStart > 1) && (multiEnd > 0))
                    {
                           string constraints = inplaceString.Substring(multiStart, multiEnd - multiStart).Trim();

                           // Everything from "{" onward is cut, including any text after "}".
                           inplaceString = inplaceString.Substring(0, multiStart - 1);

                           // Keywords are matched on a lower-cased copy, while the item at the
                           // same index in the original split supplies the value with its case
                           // kept.
                           string[] modifiers = constraints.ToLower().Split(",".ToCharArray());

                           //keep the original case of the redefines and subsets values in a separate array
                           string[] redefinesConstraints =  constraints.Split(",".ToCharArray());

                           // Items that match no keyword are ignored without error.
                           for (int k = 0; k < modifiers.Length; k++)
                           {
                                  modifiers[k] = modifiers[k].Trim();

                                  if (modifiers[k].StartsWith(REDEFINES))
                                  {
                                         // The value is the original-case item with the keyword
                                         // and its space cut off, then trimmed.
                                         attribute.AddRedefines(redefinesConstraints[k].Substring(REDEFINES.Length).Trim());
                                  }
                                  else if (modifiers[k].StartsWith(SUBSETS))
                                  {
                                         attribute.Subsets = redefinesConstraints[k].Substring(SUBSETS.Length).Trim();
                                  }
                                  else if ((modifiers[k]) == UNIQUE.ToLower())
                                  {
                                         attribute.Unique = true;
                                  }
                                  else if ((modifiers[k]) == READONLY.ToLower())
                                  {
                                         attribute.ReadOnly = true;
                                  }
                                  else if ((modifiers[k]) == ORDERED.ToLower())
                                  {
                                         attribute.Ordered = true;
                                  }
                                  else if ((modifiers[k]) == UNION.ToLower())
                                  {
                                         attribute.Union = true;
                                  }
                           }
                    }

                    // As in the parameter parser, only an "=" after position 0 splits off a
                    // default, and a trailing "=" is cut without setting one.
                    int index = inplaceString.IndexOf("=");

                    if (index > 0)
                    {
                        if (index < (inplaceString.Length - 1))
                        {
                              attribute.DefaultValue = inplaceString.Substring(index + 1).Trim();
                        }
                        inplaceString = inplaceString.Substring(0, index);
                    }

                    // The bracket rules match ParseParameterString, but the errors use the
                    // attribute parser's resource keys.
                    multiStart = inplaceString.IndexOf("[") + 1;
                    multiEnd = multiStart > 1 ? inplaceString.IndexOf("]", multiStart) : -1;

                    if ((multiStart > 0) && (multiEnd < multiStart))
                    {
                           throw new ParseException(ResourcesAccess.ResManager.CallerResourceProvider().GetString("attribute_parser.no_closing_bracket"));
                    }

                    if ((multiStart == 0) && (inplaceString.IndexOf("]", multiStart) > -1))
                    {
                           throw new ParseException(ResourcesAccess.ResManager.CallerResourceProvider().GetString("attribute_parser.no_starting_bracket"));
                    }

                    if ((multiStart > 1) && (multiEnd > 0))
                    {
                           attribute.Multiplicity = inplaceString.Substring(multiStart, multiEnd - multiStart).Trim();

                           inplaceString = inplaceString.Substring(0, multiStart - 1);
                    }

                    index = inplaceString.IndexOf(":");

                    // Unlike the parameter parser, a trailing ":" sets Type to an empty string
                    // rather than leaving it null, so callers can tell a cleared type (empty) from
                    // no type given (null).
                    if (index > 0)
                    {
                        if (index < (inplaceString.Length - 1))
                        {
                              attribute.Type = inplaceString.Substring(index + 1).Trim();
                        }

                        //allow emptying the type via the inplace editor
                        else if (index == (inplaceString.Length - 1))
                        {
                              attribute.Type = "";
                        }
                        inplaceString = inplaceString.Substring(0, index);
                    }

                    inplaceString = inplaceString.Trim();

                    // After trimming, a leading "/" marks the attribute derived, and only that one
                    // character is removed before the name is taken.
                    if (inplaceString.StartsWith("/"))
                    {
                            attribute.Derived = true;

                            inplaceString = inplaceString.Substring(1);
                    }

                    attribute.Name = inplaceString.Trim();

                    string message;

                // Unlike the parameter parser, a name problem is thrown with the message from
                // ValidateName alone, without a positional prefix.
                if (!ValidateName(attribute.Name, out message))
                {
                      throw new ParseException(message);
                }

                    // An empty type left by a trailing ":" skips validation, so clearing the type
                    // is accepted.
                    if ((attribute.Type != null) && (attribute.Type.Trim().Length > 0))
                    {
                           if (!ValidateType(attribute.Type, out message))
                           {
                                  throw new ParseException(GetErrorMessage("attribute.parse.error.format.invalid_type", new object[]{message}));
                           }
                    }

                    return attribute;
             }

             /// <summary>
             /// Formats the localized template with string.Format, so the resource text decides
             /// where each argument appears.
             /// </summary>
             private static string GetErrorMessage(string resKey, params object[] objects)
             {
                    return string.Format(ResourcesAccess.ResManager.CallerResourceProvider().GetString(resKey), objects);
             }

             /// <summary>
             /// Formats like GetErrorMessage, then appends a space and the detail message from the
             /// validator.
             /// </summary>
             private static string GetErrorMessageEx(string resKey, string message, params object[] objects)
             {
                    return string.Format(ResourcesAccess.ResManager.CallerResourceProvider().GetString(resKey), objects) + " " + message;
             }

             /// <summary>
             /// Delegates entirely to PerformerUtils.IsValidClassName; that call's out argument
             /// replaces the initial null.
             /// </summary>
             public static bool ValidateType(string type, out string message)
             {
                    message = null;

                    return PerformerUtils.IsValidClassName(type, out message);
             }

        /// <Summary>
        /// Checks whether the specified is a valid element name or not.
        /// In the last case the message that describes the occured problem is returned in message out parameter.
        /// </Summary>
        /// <param name="name">Name string to be checked.</param>
        /// <param name="message">
        ///          Outgoing parameter which is meant to contain an error description in case if the specified name is
        ///          not correct one. If the specified name string is correct, then message can be null.
        ///</param>
        /// <returns>
        /// <code>true</code> if the specified is a valid element name string, otherwise
        /// <code>false</code> is returned and detailed information is filled into the specified message out
        /// parameter.
        /// </returns>
        public static bool ValidateName(string name, out string message)
             {
                    bool result = true;

                    message = null;

                    // Checks run in order and stop at the first failure: empty name, then any dot,
                    // then each forbidden symbol, so the message names only the first problem
                    // found.
                    if ((name == null) || (name.Length == 0))
                    {
                           message = ResourcesAccess.ResManager.CallerResourceProvider().GetString("parse.error.empty_name");

                           result = false;
                    }
                    else if (name.IndexOf(".") > -1)
                    {
                           message = ResourcesAccess.ResManager.CallerResourceProvider().GetString("parse.error.full_qualified_names_are_not_allowed");

                           result = false;
                    }
                    else {

                          // Symbols are tried in this listed order, so for "x>y,z" the message
                          // reports "," even though ">" comes earlier in the name.
                          char[] wrongSymbols = ",:<>".ToCharArray();

                          foreach (char symbol in wrongSymbols)
                          {
                                 if (name.IndexOf(symbol) > -1)
                                 {
                                        message = string.Format(ResourcesAccess.ResManager.CallerResourceProvider().GetString("parse.error.format.wrong_symbol_found"), name, symbol);

                                        result = false;

                                        break;
                                 }
                          }
                    }

                    return result;
             }
        }
}
