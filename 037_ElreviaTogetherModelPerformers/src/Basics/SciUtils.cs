/*
 * Static helpers that connect the modeling layer's entities with the Sci source-code model. They
 * create code members from template property tables and read and write visibility and modifier
 * flags. They also store model properties as doc-comment tags, keep inheritance lists and links in
 * step, bind code objects to model nodes, and edit using directives and attributes. Most creation
 * methods get the factory from the element's project, build a detached object, check CanPaste on
 * the container, then Paste and return the pasted copy, logging exceptions and returning null when
 * something fails. Lookup tables built once in the static constructor are shared by every call:
 * type aliases, a key-stripping cache, old tag names and XML escape pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;

using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.Together.ModelPerformers.Properties.Adapters;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using SciHelperAccess = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;

namespace Elrevia.Together.ModelPerformers.Basics
{
	using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
  public class SciUtils
  {
    /// <summary>
    /// Access keywords returned by GetSciElementAccess and matched by SetSciElementAccess and
    /// CanSetSciElementAccess. Matching is exact and case-sensitive, so "Public" or "PUBLIC"
    /// matches none of them.
    /// </summary>
    private const string ACCESS_PUBLISHED = "published";
    private const string ACCESS_PUBLIC = "public";
    private const string ACCESS_PROTECTED = "protected";
    private const string ACCESS_PRIVATE = "private";
    private const string ACCESS_INTERNAL = "internal";
    private const string ACCESS_PROTECTEDINTERNAL = "protected internal";

    /// <summary>
    /// Cache from a raw property key to its stripped form. ReplaceNonXmlChars fills it lazily and
    /// nothing removes entries, so it grows with every distinct key seen.
    /// </summary>
    private static Hashtable ourQuick2xml = new Hashtable();
    /// <summary>
    /// Symbol-to-entity pairs walked by EscapeString in insertion order.
    /// </summary>
    private static Hashtable ourSymbolToEscaped = new LinkedHashtable();
    private static Hashtable ourEscapedToSymbol = new LinkedHashtable();
    /// <summary>
    /// Maps every accepted spelling of a built-in type to its CLR full name. It is filled once
    /// below and only read afterwards.
    /// </summary>
    private static Hashtable ourTypes = new Hashtable();
    /// <summary>
    /// Maps a stripped new property key to the tag name older data used for it.
    /// getLinkDocCommentProperty also adds entries at run time.
    /// </summary>
    private static Hashtable ourQuickOldProps = new Hashtable();
    /// <summary>
    /// Maps a stripped association tag name to its older name, which carries the "link_" prefix.
    /// </summary>
    private static Hashtable ourQuickOldAssociationTags = new Hashtable();

    /// <summary>
    /// Static field initializers run before this body, so ourQuick2xml already exists when
    /// ReplaceNonXmlChars is called here.
    /// </summary>
    static SciUtils()
    {
      // Each row lists the CLR name first and then its aliases. A row with a single entry, such as
      // "Extended", maps only to itself.
      string[][] clsTypes = new string[][]
      {
        new string[] { "System.Boolean", "bool", "Boolean" },
        new string[] { "System.Byte", "byte", "Byte" },
        new string[] { "System.SByte", "sbyte", "SByte", "Shortint" },
        new string[] { "System.Char", "char", "Char" },
        new string[] { "System.Decimal", "decimal", "Decimal" },
        new string[] { "System.Double", "double", "Double", "Real", "Currency" },
        new string[] { "System.Single", "float", "Single" },
        new string[] { "System.Int32", "int", "Int32", "Integer", "Longint" },
        new string[] { "System.UInt32", "uint", "UInt32", "Cardinal", "Longword" },
        new string[] { "System.Int64", "long", "Int64", "Long", "Comp" },
        new string[] { "System.UInt64", "ulong", "UInt64" },
        new string[] { "System.Object", "object", "Object" },
        new string[] { "System.Int16", "short", "Int16", "Short", "Smallint" },
        new string[] { "System.UInt16", "ushort", "UInt16", "Word" },
        new string[] { "System.String", "string", "String" },
        new string[] { "System.DateTime", "Date" },
        new string[] { "Extended" }
      };
      foreach (string[] names in clsTypes)
      {
        foreach (string name in names)
        {
          // Every spelling, including the first, points at the row's first entry. Example:
          // "Longint" and "int" both map to "System.Int32", and "System.Int32" maps to itself.
          ourTypes[name] = names[0];
        }
      }

      string[] associationTags = new string[] { "@directed", "@label", "@associationAsClass", "@clientRole", "@$clientQualifier", "@supplierRole", "@$supplierQualifier", "@clientCardinality", "@supplierCardinality", "@link", "@stereotype" };
      foreach (string tag in associationTags)
      {
        // Keys are stored stripped of '@' and '$'. Example: "@$clientQualifier" becomes the key
        // "clientQualifier" with the value "link_clientQualifier".
        string key = ReplaceNonXmlChars(tag);
        ourQuickOldAssociationTags[key] = ASSOCIATIONLINK_PROPPREFIX + key;
      }

      // Example: the stripped key "preconditions" maps to the old tag "PreCondition". "Alias" maps
      // to itself.
      ourQuickOldProps[ReplaceNonXmlChars("@preconditions")] = "PreCondition";
      ourQuickOldProps[ReplaceNonXmlChars("@postconditions")] = "PostCondition";
      ourQuickOldProps[ReplaceNonXmlChars("Alias")] = "Alias";

      ourSymbolToEscaped["&"] = "&amp;";
      ourSymbolToEscaped[">"] = "&gt;";
      ourSymbolToEscaped["<"] = "&lt;";

      // The insertion order sets the order in which they are replaced in UnescapeString. "&amp;"
      // has to come last.
      ourEscapedToSymbol["&lt;"] = "<";
      ourEscapedToSymbol["&gt;"] = ">";
      ourEscapedToSymbol["&amp;"] = "&";
    }

    public SciUtils()
    {
    }

    #region SciElement specific methods
    /// <summary>
    /// True only for a class-or-struct element whose "$metaclass" doc tag reads exactly
    /// "AssociationClass". Every other kind returns false without reading tags.
    /// </summary>
    public static bool IsAssociationClass(SciElement sciClass)
    {
        bool isAssociationClass = false;
        if ( sciClass.Kind == SciElementKind.CLASS_OR_STRUCT )
        {
            isAssociationClass = "AssociationClass" == GetDocCommentProperty( sciClass, "$metaclass" );
        }
        return isAssociationClass;
    }

    /// <summary>
    /// Association class link aspects are recognized only by the fixed suffix on the entity's
    /// unique-name uin.
    /// </summary>
    public static bool IsAssociationClassLinkAspect( Entity element )
    {
        return element.getUniqueName().getUin().EndsWith( UniqueNameUtil.ASSOCIATION_CLASS_LINK_APECT_UIN_SUFFIX );
    }

    /// <summary>
    /// Variables count as association ends when their "$metaclass" tag reads exactly
    /// "AssociationEnd". Any other element kind returns false.
    /// </summary>
    public static bool IsAssociationEnd( SciElement sciClass )
    {
      bool isAssociationEnd = false;
      if ( sciClass.Kind == SciElementKind.VARIABLE )
      {
        isAssociationEnd = "AssociationEnd" == GetDocCommentProperty( sciClass, "$metaclass" );
      }
      return isAssociationEnd;
    }

    /// <summary>
    /// Normalizes a type spelling through ourTypes after trimming. Example: " int " returns
    /// "System.Int32". An unknown name comes back trimmed but otherwise unchanged.
    /// </summary>
    public static string GetClsType(string type)
    {
        type = type.Trim();
        if ( ourTypes.ContainsKey( type ) )
            return ourTypes[ type ] as string;

        return type;
    }
    
    /// <summary>
    /// Like the overload above, but a name that is not a built-in alias is also looked up as a
    /// class relative to anchor. When the model finds it, the code class's qualified name replaces
    /// it; otherwise the trimmed input is returned.
    /// </summary>
    public static string GetClsType(string type, Element anchor)
    {
        type = type.Trim();
        if ( ourTypes.ContainsKey( type ) )
            return ourTypes[ type ] as string;

        Entity entity = SciHelper.FindClassByFQName(type, anchor);
        if ( entity != null )
        {
            SciClass sciClass = SciHelper.FindSciElement(entity) as SciClass;
            if ( sciClass != null )
                type = sciClass.QualifiedName;
        }
    
        return type;
    }

    /// <summary>
    /// No trimming happens here, unlike GetClsType, so " int" is not treated as primitive while
    /// "int" is.
    /// </summary>
    public static bool IsPrimitiveLikeType( string type )
    {
        return ourTypes.ContainsKey( type );
    }

    /// <summary>
    /// Returns the access keyword for the first flag found set, in the order below. NO_VISIBILITY
    /// yields an empty string. If no flag is set, the default comes from the parent kind, and
    /// sciParent is read only in that case.
    /// </summary>
    public static string GetSciElementAccess(SciElement sciElement, SciElement sciParent)
    {
      string sAccess = null;
      try
      {
        if (sciElement.SciProperties[SciProperty.PUBLIC])
        {
          sAccess = ACCESS_PUBLIC;
        }
        else
        if (sciElement.SciProperties[SciProperty.INTERNAL])
        {
          sAccess = ACCESS_INTERNAL;
        }
        else
        if (sciElement.SciProperties[SciProperty.PROTECTED])
        {
          sAccess = ACCESS_PROTECTED;
        }
        else
        if (sciElement.SciProperties[SciProperty.PRIVATE])
        {
          sAccess = ACCESS_PRIVATE;
        }
        else
        if (sciElement.SciProperties[SciProperty.FRIEND])
        {
            sAccess = ACCESS_PROTECTEDINTERNAL;
        }
        else
        if (sciElement.SciProperties[SciProperty.PUBLISHED])
        {
          sAccess = ACCESS_PUBLISHED;
        }
        else
        if (sciElement.SciProperties[SciProperty.NO_VISIBILITY])
        {
          sAccess = String.Empty;
        }
        if (sAccess == null)
        {
          // No explicit modifier: members of structs, interfaces and interface parts default to
          // public, and everything else defaults to private.
          switch (sciParent.Kind)
          {
            case SciElementKind.STRUCT:
            case SciElementKind.INTERFACE:
            case SciElementKind.INTERFACE_PART:
              sAccess = ACCESS_PUBLIC;
              break;
            default:
              sAccess = ACCESS_PRIVATE;
              break;
          }
        }
      } catch (Exception e)
      {
        // After an exception the value reached so far is returned. This is null if reading the
        // flags failed.
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.GetSciElementAccess()", e);
      }
      return sAccess;
    }

    /// <summary>
    /// Sets the one flag that matches sAccess and reports whether the change held. An access string
    /// that is not one of the constants leaves the element untouched and returns false.
    /// </summary>
    public static bool SetSciElementAccess(SciElement sciElement, SciElement parent, string sAccess)
    {
      bool bOk = false;
      switch (sAccess)
      {
        case ACCESS_PUBLIC:
          // Public is applied unless the parent is missing, or the parent is an interface and the
          // element is not itself an interface. In those cases nothing changes and the call still
          // reports success.
          if ((parent != null) && ((parent.Kind != SciElementKind.INTERFACE) || (sciElement.Kind == SciElementKind.INTERFACE)))
          {
            bOk = SetSciProperty(sciElement, SciProperty.PUBLIC, true);
          }
          else
          { // Ignore access change for interface methods
            bOk = true;
          }
          break;
        case ACCESS_PUBLISHED:
          bOk = SetSciProperty(sciElement, SciProperty.PUBLISHED, true);
          break;
        case ACCESS_PROTECTED:
          bOk = SetSciProperty(sciElement, SciProperty.PROTECTED, true);
          break;
        case ACCESS_PRIVATE:
          bOk = SetSciProperty(sciElement, SciProperty.PRIVATE, true);
          break;
        case ACCESS_INTERNAL:
          bOk = SetSciProperty(sciElement, SciProperty.INTERNAL, true);
          break;
        case ACCESS_PROTECTEDINTERNAL:
            bOk = SetSciProperty(sciElement, SciProperty.FRIEND, true);
            break;
      }
      return bOk;
    }

    /// <summary>
    /// Same decision table as SetSciElementAccess, but it only asks CanSetSciProperty and changes
    /// nothing. The two must stay in step so that a positive check is followed by a matching set.
    /// </summary>
    public static bool CanSetSciElementAccess(SciElement sciElement, SciElement parent, string sAccess)
    {
      bool bOk = false;
      switch (sAccess)
      {
        case ACCESS_PUBLIC:
          if ((parent != null) && ((parent.Kind != SciElementKind.INTERFACE) || (sciElement.Kind == SciElementKind.INTERFACE)))
          {
            bOk = CanSetSciProperty(sciElement, parent, SciProperty.PUBLIC, true);
          }
          else
          { // Ignore access change for interface methods
            bOk = true;
          }
          break;
        case ACCESS_PUBLISHED:
          bOk = CanSetSciProperty(sciElement, parent, SciProperty.PUBLISHED, true);
          break;
        case ACCESS_PROTECTED:
          bOk = CanSetSciProperty(sciElement, parent, SciProperty.PROTECTED, true);
          break;
        case ACCESS_PRIVATE:
          bOk = CanSetSciProperty(sciElement, parent, SciProperty.PRIVATE, true);
          break;
        case ACCESS_INTERNAL:
          bOk = CanSetSciProperty(sciElement, parent, SciProperty.INTERNAL, true);
          break;
        case ACCESS_PROTECTEDINTERNAL:
          bOk = CanSetSciProperty(sciElement, parent, SciProperty.FRIEND, true);
          break;
      }
      return bOk;
    }

    /// <summary>
    /// Combines fixed rules based on the parent kind with the element's own CanSet answer.
    /// Properties not listed start as allowed. Every listed case except the class-or-struct
    /// shortcut for ABSTRACT and the others reads parent.Kind, so parent must not be null for them.
    /// </summary>
    public static bool CanSetSciProperty(SciElement sciElement, SciElement parent, SciProperty sciProperty, bool bValue)
    {
      bool bCan = true;
      switch (sciProperty)
      {
        case SciProperty.ABSTRACT:
        case SciProperty.SEALED:
        case SciProperty.VIRTUAL:
        case SciProperty.OVERRIDE:
          // Classes and structs may always take these modifiers. Members may take them only when
          // the parent is not an interface, struct, delegate or thunk.
          bCan = (sciElement.Kind == SciElementKind.CLASS_OR_STRUCT) || (
                   (parent.Kind != SciElementKind.INTERFACE) &&
                   (parent.Kind != SciElementKind.STRUCT) &&
                   (parent.Kind != SciElementKind.DELEGATE) &&
                   (parent.Kind != SciElementKind.THUNK));
          break;
        case SciProperty.STATIC:
          bCan = (parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK) && (parent.Kind != SciElementKind.INTERFACE);
          break;
        case SciProperty.EXTERNAL:
          bCan = (parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK);
          break;
        case SciProperty.NEW:
          bCan = (parent.Kind == SciElementKind.CLASS_OR_STRUCT) || (parent.Kind == SciElementKind.INTERFACE) || (parent.Kind == SciElementKind.STRUCT);
          break;
        case SciProperty.PUBLIC:
        case SciProperty.PUBLISHED:
          // Public and published are refused for a constructor of a delegate and for anything
          // inside a thunk.
          bCan = (sciElement.Kind != SciElementKind.CONSTRUCTOR || parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK);
          break;
        case SciProperty.INTERNAL:
          bCan = (parent.Kind != SciElementKind.INTERFACE) || (sciElement.Kind == SciElementKind.INTERFACE);
          bCan = bCan && (sciElement.Kind != SciElementKind.CONSTRUCTOR || parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK);
          break;
        case SciProperty.PRIVATE:
          // Private is refused inside interfaces and directly in namespaces, and then goes through
          // the same delegate and thunk rule as public.
          bCan = (parent.Kind != SciElementKind.INTERFACE) && (parent.Kind != SciElementKind.NAMESPACE);
          bCan = bCan && (sciElement.Kind != SciElementKind.CONSTRUCTOR || parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK);
          break;
        case SciProperty.PROTECTED:
        case SciProperty.FRIEND:
          bCan = (parent.Kind != SciElementKind.NAMESPACE) && (parent.Kind != SciElementKind.INTERFACE) &&
              (parent.Kind != SciElementKind.STRUCT) && (parent.Kind != SciElementKind.DELEGATE) && (parent.Kind != SciElementKind.THUNK);
          break;
      }
      // Even when the parent rules allow the change, the element's own property set has the final
      // word for this value.
      return bCan && sciElement.SciProperties.CanSet(sciProperty, bValue);
    }

    /// <summary>
    /// Writes the flag and then reads it back. The result is true only if the element kept the
    /// requested value, so a silently refused change returns false.
    /// </summary>
    public static bool SetSciProperty(SciElement sciElement, SciProperty sciProperty, bool bValue)
    {
      bool bOk = false;
      try
      {
        sciElement.SciProperties[sciProperty] = bValue;
        bOk = sciElement.SciProperties[sciProperty] == bValue;
      }
      catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.SetSciProperty()", e);
      }
      return bOk;
    }
    #endregion

    #region Add/Edit methods
    /// <summary>
    /// Creates a type of the given kind under parent and pastes it. Returns the pasted class, or
    /// null if creation, the paste check or the paste fails. The template's "$name" is published
    /// through NameCash.ExpectedClassName while the type is created.
    /// </summary>
    public static SciClass AddNewType(SciElement parent, SciElementKind typeKind, Entity template)
    {
      SciClass newClass = null;
      try
      {
          string name = null;
          if (template != null) {
              name = getElementProperty(template, "$name");
              NameCash.ExpectedClassName = name;
          }
        SciClass scieNewClass = MakeNewType(parent, typeKind, template);
        //for cpp addition all classes to not defined nmespace shouldn't be paste blindly
        if (parent != null && "cpp".Equals(parent.Language) && scieNewClass != null && !string.IsNullOrEmpty(name) && scieNewClass.CanSetName(name))
        {
            scieNewClass.Name = name;
            if (scieNewClass.Name.Equals(name))
            {
                // Once the rename has taken effect, "$name" is dropped from the template's
                // ElementProperties. Later getElementProperty calls for it then return null.
                removeElementProperty(template, "$name");
            }
        }
        SciContainer parentCast = parent as SciContainer;
        // The paste check runs against the detached type. A parent that is not a container, or
        // that refuses the paste, leaves the result null.
        if (scieNewClass != null && parentCast != null && parentCast.CanPaste(scieNewClass, null, false))
            newClass = parentCast.Paste(scieNewClass, null, false) as SciClass;
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewType()", e);
      } finally {
          // Cleared in finally so the expected name never outlives this call, even after an
          // exception.
          NameCash.ExpectedClassName = null;
      }
      return newClass;
    }

    /// <summary>
    /// Builds a detached type from the parent project's factory without pasting it. The template
    /// does not influence the result.
    /// </summary>
    public static SciClass MakeNewType(SciElement parent, SciElementKind typeKind, Entity template)
    {
      SciClass newClass = null;
      try
      {
        newClass = GetSciFactory(parent).NewClass(typeKind);
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.MakeNewType()", e);
      }
      return newClass;
    }

    /// <summary>
    /// Creates a variable member and pastes it into parent. The template's "$name" is exposed
    /// through NameCash.ExpectedFieldName only for the duration of the call.
    /// </summary>
    public static SciField AddNewField(SciClass parent, Entity template)
    {
      SciField newField = null;
      try
      {
          if (template != null) {
              NameCash.ExpectedFieldName = getElementProperty(template, "$name");
          }
          SciField sciField = GetSciFactory(parent).NewMember(SciElementKind.VARIABLE) as SciField;
        if (sciField != null)
        {
          if (parent.Kind == SciElementKind.UNION)
          {
            // Members of a union get an "e" prefixed to their generated name. Example: a generated
            // name "x" becomes "ex".
            sciField.Name = sciField.Name.Insert(0, "e");
          }
          // A template that carries a "unionField" object property marks the new field through its
          // UserData before pasting.
          if (template != null && template.getObjectPropertyValue("unionField") != null) {
              sciField.UserData[ "unionField" ] = "unionField";
          }
          if (parent.CanPaste(sciField, null, false))
            newField = parent.Paste(sciField, null, false) as SciField;
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewField()", e);
      } finally {
          NameCash.ExpectedFieldName = null;
      }
      return newField;
    }

    /// <summary>
    /// Events whose template has a "$Body" entry are created as compound members, which have
    /// accessors. Otherwise a simple event member is created. A null template takes the simple
    /// path.
    /// </summary>
    public static SciElement AddNewEvent(SciClass parent, Entity template)
    {
      SciElement newEvent = null;
      try
      {
        SciElement scieEvent = null;
        if (getElementProperty(template, "$Body") == null)
        {
          scieEvent = GetSciFactory(parent).NewMember(SciElementKind.EVENT);
        } else
        {
          scieEvent = GetSciFactory(parent).NewCompoundMember(SciElementKind.EVENT);
        }
        if (scieEvent != null && parent.CanPaste(scieEvent, null, false))
        {
          newEvent = parent.Paste(scieEvent, null, false) as SciElement;
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewEvent()", e);
      }
      return newEvent;
    }

    /// <summary>
    /// Creates a method, or a subroutine when the template's "$issubroutine" is the exact string
    /// "True", and pastes it into parent. Lowercase "true" creates a normal method.
    /// </summary>
    public static SciMethod AddNewMethod(SciClass parent, Entity template)
    {
      SciMethod newMethod = null;
      try
      {
          bool isSubroutine = false;
          if (template != null) {
              isSubroutine = bool.TrueString.Equals(getElementProperty(template, "$issubroutine"));
              NameCash.ExpectedMethodName = getElementProperty(template, "$name");
          }
          SciObject scieMethod = GetSciFactory(parent).NewMethod(isSubroutine);
        if (scieMethod != null && parent.CanPaste(scieMethod, null, false))
        {
          newMethod = parent.Paste(scieMethod, null, false) as SciMethod;
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewMethod()", e);
      } finally {
          NameCash.ExpectedMethodName = null;
      }
      return newMethod;
    }

    /// <summary>
    /// Creates a delegate, or a subroutine delegate when "$issubroutine" is "True", and pastes it
    /// into parent through its container view.
    /// </summary>
    public static SciDelegate AddNewDelegate(SciElement parent, Entity template)
    {
      SciDelegate newDelegate = null;
      try
      {
          bool isSubroutine = false;
          if (template != null) {
              isSubroutine = bool.TrueString.Equals(getElementProperty(template, "$issubroutine"));
          }
          SciObject scieDelegate = GetSciFactory(parent).NewDelegate(isSubroutine);
        SciContainer parentCast = parent as SciContainer;
        if (scieDelegate != null && parentCast.CanPaste(scieDelegate, null, false))
        {
          newDelegate = parentCast.Paste(scieDelegate, null, false) as SciDelegate;
        }
      } catch (Exception e)
      {
          GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewDelegate()", e);
      }
      return newDelegate;
    }

    /// <summary>
    /// Without a "$name" entry this falls back to a plain method. Otherwise it writes a declaration
    /// in source form and lets the generic factory parse it into a member. Either way the result is
    /// then forced public and static.
    /// </summary>
    public static SciMethod AddNewOperator(SciClass parent, Entity template) {
        string name = null;
        if (template != null) {
            name = getElementProperty(template, "$name");
        }
        SciMethod newMethod = null;
        if (name == null) {
            newMethod = AddNewMethod(parent, template);
        } else {
            try {
                NameCash.ExpectedMethodName = name;
                // The return type defaults to "System.Object" and the parameter text defaults to
                // empty when the template lacks them.
                string typeName = getElementProperty(template, "$typeName");
                if (typeName == null) {
                    typeName = "System.Object";
                }

                string Params = getElementProperty(template, "$Params");
                if (Params == null) {
                    Params = "";
                }

                string declaration = null;
                // Delphi example: name "Add", Params "a, b: TMoney", typeName "TMoney" gives
                // "public class operator Add(a, b: TMoney): TMoney;". A name that already starts
                // with "operator " is not prefixed again.
                if ("delphi".Equals(parent.Language)) {
                    if (name.StartsWith("operator ")) {
                        declaration = "public class " + name + "(" + Params + "): " + typeName + ";";
                    } else {
                        declaration = "public class operator " + name + "(" + Params + "): " + typeName + ";";
                    }
                } else {
                    string method = name.Trim();
                    // The last non-blank character of the name decides the form. Example:
                    // "operator +" ends in '+', so it gives "public static Money operator + (Money
                    // a, Money b){}" when typeName is "Money".
                    char last = method[method.Length - 1];

                    if ("+-*/%<=>!|&^".IndexOf(last) >= 0 || name.EndsWith(" true") || name.EndsWith(" false")) {
                        declaration = "public static " + typeName + " " + name + " (" + Params + "){}";
                    } else {
                        // Any other name, such as "operator int", becomes a conversion: "public
                        // static implicit operator int (Money m){}". typeName is not used in this
                        // form.
                        declaration = "public static implicit " + name + " (" + Params + "){}";
                    }
                }

                // The generic factory parses the declaration text against parent. If it returns
                // null or the paste is refused, newMethod stays null and nothing else changes.
                SciGenericFactory factory = parent.Project.GetGenericFactory();
                SciObject operatorMember = factory.NewMember(declaration, parent);
                if (operatorMember != null && parent.CanPaste(operatorMember, null, false)) {
                    newMethod = parent.Paste(operatorMember, null, false) as SciMethod;
                }
            } catch (Exception e)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewOperator()", e);
            } finally {
                NameCash.ExpectedMethodName = null;
            }
        }

        // Applied after both paths, so even the plain-method fallback ends up public and static
        // when it was created.
        if (newMethod != null) {
            SetSciElementAccess(newMethod, parent, ACCESS_PUBLIC);
            SetSciProperty(newMethod, SciProperty.STATIC, true);
        }
        return newMethod;
    }

        /// <summary>
        /// Shared by the constructor and destructor helpers: it creates a member of the given kind,
        /// pastes it and returns the pasted member, or null.
        /// </summary>
        public static SciMember AddNewMember( SciClass parent, SciElementKind kind )
    {
      SciMember newMember = null;
      try
      {
          SciMember sciMember = GetSciFactory(parent).NewMember( kind );
          if ( sciMember != null && parent.CanPaste( sciMember, null, false ) )
          {
              newMember = parent.Paste( sciMember, null, false ) as SciMember;
          }
      } catch (Exception e)
      {
          GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewMember()", e);
      }
      return newMember;
    }

    /// <summary>
    /// Creates a constructor in parent. In a struct the new constructor gets a parameter list
    /// longer than any existing constructor's, so its signature cannot match any of them.
    /// </summary>
    public static SciMethod AddNewConstructor(SciClass parent, Entity template)
    {
      SciMethod newConstructor = null;
      if (parent.Kind == SciElementKind.STRUCT)
      {
        // Structs have to have a constructor with a signature different from the other constructors.
        // Create a signature to match no other measure for (up) to a certain maximal number of
        // parameters.
        String language = parent.Project.Language;
        // Tracks the largest parameter count among existing constructors.
        int mostParam = 0;
        foreach (SciMethod method in parent.Methods)
        {
          if (method.Kind == SciElementKind.CONSTRUCTOR)
          {
            int count= 0;
            foreach (SciParameter param in method.ParameterList.Parameters)
            {
              count++;
            }
            if (mostParam < count)
              mostParam = count;
          }
        }
        // add one for good luck...
        mostParam++;
        StringBuilder buffer = new StringBuilder();
        {
          int i;
          // With mostParam 3, C# gets "int param0,int param1,int param2" and VB.NET gets "param0
          // as Integer,param1 as Integer,param2 as Integer". Other languages get an empty
          // signature, which is then not applied.
          for (i= 0; i < mostParam; i++)
          {
            if (language == "csharp")
            {
              buffer.Append("int ");
              buffer.Append("param");
              buffer.Append(i);
              if (i < mostParam-1)
              {
                buffer.Append(",");
              }
            } else if (language == "vbnet")
            {
              buffer.Append("param");
              buffer.Append(i);
              buffer.Append(" as Integer");
              if (i < mostParam-1)
              {
                buffer.Append(",");
              }
            }
          }
          String singnature = buffer.ToString();
          newConstructor = AddNewMember(parent,SciElementKind.CONSTRUCTOR) as SciMethod;
          if (newConstructor != null)
          {
            // A static constructor, whose template "@Static" is "True", keeps the empty parameter
            // list the factory gave it.
            bool sttc = (getElementProperty(template, "@Static") == bool.TrueString);
            if (!sttc && singnature.Trim().Length > 0 && newConstructor.ParameterList.CanSetText(singnature))
              newConstructor.ParameterList.Text = singnature;
          }
        }
      } else {
        try
        {
          newConstructor = AddNewMember(parent,SciElementKind.CONSTRUCTOR) as SciMethod;
        } catch (Exception e)
        {
          GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewConstructor()", e);
        }
      }
      return newConstructor;   
    }

    /// <summary>
    /// Creates and pastes a destructor. The template is not consulted.
    /// </summary>
    public static SciMethod AddNewDestructor(SciClass parent, Entity template)
    {
      SciMethod newDestructor = null;
      try
      {
        newDestructor = AddNewMember(parent,SciElementKind.DESTRUCTOR) as SciMethod;
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewDestructor()", e);
      }
      return newDestructor;
    }

    public static SciCompoundMember AddNewProperty(SciClass parent, Entity template)
    {
        return AddNewProperty(parent, template, SciElementKind.PROPERTY);
    }
    
    public static SciCompoundMember AddNewIndexer(SciClass parent, Entity template)
    {
        return AddNewProperty(parent, template, SciElementKind.INDEXER);
    }
    
    /// <summary>
    /// Shared body for properties and indexers. It creates the compound member, marks it read-only
    /// or write-only, pastes it, names it from the template, and deletes the accessors that are not
    /// wanted.
    /// </summary>
    private static SciCompoundMember AddNewProperty(SciClass parent, Entity template, SciElementKind kind)
    {
      SciCompoundMember newCompoundMember = null;
      try
      {
        bool getter = true;
        bool setter = true;
        if (template != null) {
            NameCash.ExpectedPropertyName = getElementProperty(template, "$name");
            string sGet = getElementProperty(template, "$Getter");
            string sSet = getElementProperty(template, "$Setter");
            // When neither entry is present, both accessors stay. When either is present, each
            // accessor is kept only if its entry is the exact string "True". Example: only
            // "$Getter" = "True" gives a getter without a setter.
            if (sGet != null || sSet != null)
            {
                getter = bool.TrueString.Equals(sGet);
                setter = bool.TrueString.Equals(sSet);
            }
        }

        SciCompoundMember sciCpndMember = GetSciFactory(parent).NewMember(kind) as SciCompoundMember;
        // Getter only means READ_ONLY, setter only means WRITE_ONLY, and neither flag is set when
        // both are wanted or both are absent.
        if (getter == true && setter == false)
        {
            sciCpndMember.SciProperties[SciProperty.READ_ONLY] = true;
        }
        if (getter == false)
        {
            if (setter == true)
            {
                sciCpndMember.SciProperties[SciProperty.WRITE_ONLY] = true;
            }
        }
        if (sciCpndMember != null && parent.CanPaste(sciCpndMember, null, false))
        {
          newCompoundMember = parent.Paste(sciCpndMember, null, false) as SciCompoundMember;
          // erase accessors if necessary:
          if ( newCompoundMember != null )
          { 
              // The name is applied after pasting, through SetNewName, and only when the
              // template's "$name" is non-empty and accepted.
              SetNewName( newCompoundMember, template );
              // Unwanted accessors are collected first and deleted after the loop, so the
              // Accessors sequence is not changed while it is enumerated.
              List<SciElement> paccs = new List<SciElement>( );
              foreach ( SciAccessor acc in newCompoundMember.Accessors )
              {
                  if ( acc.Deleted == false )
                      {
                    // Setter and input accessors go when no setter is wanted; getter and output
                    // accessors go when no getter is wanted. Accessors already deleted are
                    // skipped.
                    if ( !setter && ( SciElementKind.SETTER.Equals( acc.Kind ) || SciElementKind.INPUT.Equals( acc.Kind ) )
                    || !getter && ( SciElementKind.GETTER.Equals( acc.Kind ) || SciElementKind.OUTPUT.Equals( acc.Kind ) ) )
                      {
                          paccs.Add( acc );
                          SciReference reference = acc as SciReference;
                          if (reference != null) {
                              SciElement referencedElement = reference.ReferencedElement;
                              if ( referencedElement != null ) {
                                  // For accessors that reference another element, that element is
                                  // deleted together with the accessor.
                                  paccs.Add( referencedElement );
                              }
                          }
                      }
                  }
              }
                  
              foreach ( SciElement element in paccs )
              {
                  element.Delete( );
              }
          }
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddNewProperty()", e);
      } finally {
          NameCash.ExpectedPropertyName = null;
      }
      return newCompoundMember;
    }

    /// <summary>
    /// Replaces a function's parameter list with the template's "$Params" text when it is non-empty
    /// and accepted. Elements that are not functions are ignored.
    /// </summary>
    private static void SetParameters(SciElement sciElement, Entity template)
    {
      SciFunction sciFunct = sciElement as SciFunction;
      if (sciFunct != null)
      {
        string sParameters = getElementProperty(template, "$Params");
        if (sParameters != null && (!String.Empty.Equals(sParameters)) && sciFunct.ParameterList.CanSetText(sParameters))
          sciFunct.ParameterList.Text = sParameters;
      }
    }
    /// <summary>
    /// Fills the two parallel lists from propMap: the listed keys come first, in this fixed order
    /// and only if present, then every other entry in Hashtable enumeration order, which is
    /// unspecified.
    /// </summary>
    public static void SortProperties(ArrayList propNames, ArrayList propValues, Hashtable propMap)
    {
        // A clone is consumed so the caller's map keeps all its entries.
        Hashtable remaining = propMap.Clone() as Hashtable;
        AddProperty( "$name", propNames, propValues, remaining );
        AddProperty( "$elementType", propNames, propValues, remaining );
        AddProperty( "$typeName", propNames, propValues, remaining );
        AddProperty( "$shortType", propNames, propValues, remaining );
        AddProperty( "$TypeRefElement", propNames, propValues, remaining );
        AddProperty( "$ReturnTypeName", propNames, propValues, remaining );
        AddProperty( "$ReturnTypeRefElement", propNames, propValues, remaining );
        AddProperty( "$abstract", propNames, propValues, remaining );
        AddProperty( "@Static", propNames, propValues, remaining );
        AddProperty( "$Const", propNames, propValues, remaining );
        AddProperty( "$Virtual", propNames, propValues, remaining );
        AddProperty( "$ReadOnlyModifier", propNames, propValues, remaining );
        AddProperty( "$InitialValue", propNames, propValues, remaining );

        IDictionaryEnumerator enumerator = remaining.GetEnumerator();
        while (enumerator.MoveNext())
        {
            propNames.Add(enumerator.Key);
            propValues.Add(enumerator.Value);
        }
    }

    /// <summary>
    /// Moves one key from propMap into the parallel lists. Missing keys are skipped, so the fixed
    /// order only covers keys that exist.
    /// </summary>
    private static void AddProperty(string property, ArrayList propNames, ArrayList propValues, Hashtable propMap)
    {
      if (propMap.ContainsKey(property))
      {
        propNames.Add(property);
        propValues.Add(propMap[property]);
        propMap.Remove(property);
      }
    }

    /// <summary>
    /// Creates a namespace under parent and pastes it. A null, blank or refused name keeps the
    /// factory's default name.
    /// </summary>
    public static SciNamespace AddNewNamespace(SciNamespace parent, string shortName)
    {
        SciNamespace newNamespace = null;
        SciNamespace sciNamespace = GetSciFactory(parent).NewNamesapce();
        if (shortName != null && shortName.Trim() != String.Empty && sciNamespace.CanSetName(shortName))
        {
            sciNamespace.Name = shortName;
        }
        if (sciNamespace != null && parent.CanPaste(sciNamespace, null, true))
        {
            newNamespace = parent.Paste( sciNamespace, null, true ) as SciNamespace;
        }
        return newNamespace;
    }

    /// <summary>
    /// Renames element to the template's "$name" when it is present, non-empty and accepted.
    /// Otherwise the current name stays.
    /// </summary>
    static private void SetNewName(SciElement element, Entity template)
    {
      string name = getElementProperty(template, "$name");
      if (name != null && (!String.Empty.Equals(name)) && element.CanSetName(name))
      {
        element.Name = name;
      }
    }

    static private void SetVisibility(SciElement element, SciElement parent, Entity template)
    {
      string visibility = getElementProperty(template, "@visibility");
      if (visibility == null || visibility.Trim().Length == 0)
        return;

      if (CanSetSciElementAccess(element, parent, visibility))
      {
        SetSciElementAccess(element, parent, visibility);
      }
    }

    /// <summary>
    /// Reads a flag from the template and applies it when allowed. Only the exact string "True"
    /// sets the flag; any other non-blank value clears it, and a blank or missing value leaves it
    /// alone.
    /// </summary>
    static private void SetPropertyValue(SciElement element, SciElement parent, Entity template, string propName, SciProperty sciProperty)
    {
      string @isTrue = getElementProperty(template, propName);
      if (@isTrue == null || @isTrue.Trim().Length == 0)
        return;
        bool isTrue_ = bool.TrueString.Equals(@isTrue);
        if (CanSetSciProperty(element, parent, sciProperty, isTrue_))
      {
        SetSciProperty(element, sciProperty, isTrue_);
      }
    }

    static private bool SetType(SciElement element, Entity template, SciType sciType)
    {
        string sTypeName = getElementProperty( template, "$typeName" );
        return SetType( element, sTypeName, sciType );
    }

    /// <summary>
    /// Points sciType at sTypeName and returns true unless a direct element reference is required
    /// and refused. The text written at the end is always the name as requested, not the qualified
    /// form used for lookup.
    /// </summary>
    public static bool SetType(SciElement element, string sTypeName, SciType sciType)
    {
      string requestedTypeName = sTypeName;

      SciElement sciElementType = ((SciObject)element).Project.FindKnownClass(sTypeName);
      
      // A short name not found as given is retried in the element's namespace. Example: "Foo"
      // inside namespace "A.B" is looked up as "A.B.Foo".
      if (sciElementType == null && !sTypeName.Contains("."))
      {
        SciNamespace containingNamespace = GetNamespace(element);
        if (containingNamespace != null)
        {
          sTypeName = containingNamespace.QualifiedName + "." + sTypeName;
          sciElementType = ((SciObject)element).Project.FindKnownClass(sTypeName);
        }
      }
      if (sciElementType != null)
      {
          // Template classes, and names the type text refuses, are bound by setting the referenced
          // element directly. Delphi projects then also get the needed import.
          if (Generics.isTemplateClass(sciElementType) || !sciType.CanSetText(sTypeName))
        {
          if (((SciReference)sciType).CanSetReferencedElement(sciElementType))
          {
            ((SciReference)sciType).ReferencedElement = sciElementType;
            SciDelphiHelper helper = ((SciObject)element).Project.GetLanguageHelper() as SciDelphiHelper;
            if (helper != null)
            {
              helper.EnsureImport(sciElementType, element);
            }
            return true;
          }
          return false;
        } else
        {
          // Only Delphi projects go further here: a type in the same namespace gets a forward
          // declaration, and a type from another namespace gets an import.
          SciDelphiHelper helper = ((SciObject)element).Project.GetLanguageHelper() as SciDelphiHelper;
          if (helper != null)
          {
            // Walks outward from the element's scope, through containing classes and then the
            // namespace, until a definition with the same qualified name is found. The first match
            // gets a forward declaration and ends the walk.
            if (GetNamespace(element) == GetNamespace(sciElementType))
            {
              SciContainer localScope = ((SciObject)element).ContainingScope;
              if (localScope is SciClassPart)
                localScope = ((SciClassPart)localScope).CorrespondingClass;
              else if (localScope is SciNamespaceDeclaration)
                localScope = ((SciNamespaceDeclaration)localScope).Namespace;
              SciContainer searchScope = localScope;

              while (searchScope != null)
              {
                foreach (SciObject definition in searchScope.Objects)
                {
                  SciElement def = null;
                  if (definition is SciClassPart)
                    def = ((SciClassPart)definition).CorrespondingClass;
                  else
                    def = definition as SciElement;
                  if (def != null && helper.NameEqual(def.QualifiedName, sTypeName))
                  {
                    helper.EnsureForward(element, def);
                    searchScope = null;
                    break;
                  }
                }
                // Only class scopes have an outer scope to climb to. Any other scope ends the walk
                // after one pass.
                if (searchScope is SciClass)
                  if (((SciClass)searchScope).ContainingClass != null)
                    searchScope = ((SciClass)searchScope).ContainingClass;
                  else
                    searchScope = ((SciClass)searchScope).ContainingNamespace;
                else
                  searchScope = null;
              }
            } else
              helper.EnsureImport(sciElementType, element);
          }
        }
      }
      sciType.SetText(requestedTypeName);
      return true;
    }

    /// <summary>
    /// Returns the namespace around the element's scope. A class part resolves through its class,
    /// and a namespace declaration through its namespace. Any other scope gives null.
    /// </summary>
    public static SciNamespace GetNamespace(SciElement element)
    {
      SciNamespace sciNamespace = null;
      SciScope scope = ((SciObject)element).ContainingScope;
      if (scope is SciClassPart)
      {
        sciNamespace = ((SciClassPart)scope).CorrespondingClass.ContainingNamespace;
      } else if (scope is SciClass)
      {
        sciNamespace = ((SciClass)scope).ContainingNamespace;
      } else if (scope is SciNamespaceDeclaration)
      {
        sciNamespace = ((SciNamespaceDeclaration)scope).Namespace;
      } else if (scope is SciNamespace)
      {
        sciNamespace = (SciNamespace)scope;
      }
      return sciNamespace;
    }

    /// <summary>
    /// Returns the root namespace of the code project behind the model entity, or null when no code
    /// project is found.
    /// </summary>
    public static SciNamespace GetProjectRootPackage(Entity projectEntity)
    {
        SciNamespace sciNamespace = null;
        SciProject sciProject = SciHelper.FindSciProject( projectEntity );
        if ( sciProject != null )
        {
            sciNamespace = sciProject.RootNamespace;
        }
        return sciNamespace;
    }

    /// <summary>
    /// Tries the name as given first, then qualified with the anchor's namespace. Returns null when
    /// neither lookup finds a typedef.
    /// </summary>
    public static SciTypeDef FindTypedef(string name, SciClass anchor)
    {
      SciElement scie = anchor.Project.FindElement(name);
      if (scie == null) {
        scie = anchor.Project.FindElement(anchor.ContainingNamespace.QualifiedName+"."+name);
      }
      return scie as SciTypeDef;
    }
    
    /// <summary>
    /// Resolves the name in the model relative to the anchor, then maps the entity to its code
    /// class. Returns null if either step fails.
    /// </summary>
    public static SciClass FindSciClass(string fqn, Element anchror)
    {
      SciClass sciClass = null;
      Entity foundClass= SciHelper.FindClassByFQName(fqn, anchror);
      if (foundClass != null)
      {
        sciClass = SciHelper.FindSciElement(foundClass) as SciClass;
      }
      return sciClass;
    }

    public static SciClass FindSciClass(string fqn, SciClass sciAnchror)
    {
      Element element = SciHelper.FindModelNode(sciAnchror);
      return FindSciClass(fqn, element);
    }

    /// <summary>
    /// True when some property of the method's class, or, for an override, of a base class, has an
    /// accessor that references a method with the same signature.
    /// </summary>
    public static bool IsAccessor(SciMethod method) {
      return (method != null) && GetProperty( method.Signature, method.ContainingClass, method.SciProperties[SciProperty.OVERRIDE] ) != null;
    }

    public static SciElement GetProperty( SciMethod method )
    {
      return GetProperty( method.Signature, method.ContainingClass, method.SciProperties[SciProperty.OVERRIDE] );
    }

    /// <summary>
    /// Only members of kind PROPERTY are searched, so indexer accessors never match. Signatures are
    /// compared as exact strings. A null class or an empty signature gives null.
    /// </summary>
    private static SciElement GetProperty( string methodSignature, SciClass clazz, bool seeInheritance )
    {
        if (clazz == null || methodSignature == null || methodSignature.Length == 0)
            {
            return null;
        }

        foreach ( SciMember member in clazz.Members )
        {
            if ( member.Kind == SciElementKind.PROPERTY )
            {
                foreach ( SciAccessor accessor in ( ( SciCompoundMember )member ).Accessors )
                {
                    if ( accessor is SciReference )
                    {
                        SciMethod m = ( ( SciReference )accessor ).ReferencedElement as SciMethod;
                        if ( m != null )
                        {
                            if ( methodSignature == m.Signature )
                            {
                                return member;
                            }
                        }
                    }
                }
            }
        }

        // Base classes are searched depth first, in the order of the extends list, and the first
        // hit wins.
        if ( seeInheritance )
        {
            foreach ( SciInheritance scie in clazz.ExtendsList.Inheritences )
            {
                SciElement element = GetProperty( methodSignature, scie.ReferencedElement as SciClass, true );
                if ( element != null )
                {
                    return element;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Model-level variant: maps the method entity to code, finds the owning property, and maps it
    /// back to a model entity. Null at any step gives null.
    /// </summary>
    public static Entity GetProperty( Entity method )
    {
        SciMethod scieMethod = FindCodeElement( method ) as SciMethod;
        if ( scieMethod == null )
        {
            return null;
        }

        SciElement scieProperty = GetProperty( scieMethod.Signature, scieMethod.ContainingClass, scieMethod.SciProperties[SciProperty.OVERRIDE] );
        if ( scieProperty == null )
        {
            return null;
        }

        return SciHelper.FindModelNode( scieProperty ) as Entity;
    }
    #endregion

    #region Doc comment operation methods
    public static string ConvertPropertyNameToDocCommentFormat(string key)
    {
        return ReplaceNonXmlChars(key).ToLower();
    }

    /// <summary>
    /// Writes the value under the lowercase key and then removes the mixed-case tag, if one
    /// existed. Example: key "Associates" with an existing "Associates" tag writes "associates" and
    /// deletes the old tag.
    /// </summary>
    static private bool SetDocCommentPropertyLowercase(SciElement element, string key, string value, bool isBoolean)
    {
      bool result = true;
      bool hasOldEntry = false;
      key = ReplaceNonXmlChars(key);
      try
      {
        string lowkey = key.ToLower();
        SciTag sciTag = element.TagList.GetTag(key);
        // Only a key that differs from its lowercase form can leave a tag behind. A key that is
        // already lowercase is written in place.
        if (sciTag != null && key != lowkey)
        {
          hasOldEntry = true;
        }
        result = SetDocCommentProperty(element, lowkey, value, isBoolean);
        if (hasOldEntry)
        {
          sciTag = element.TagList.GetTag(key);
          RemoveSciTag(sciTag);
        }
      } catch (Exception e)
      {
        result = false;
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.SetDocCommentPropertyLowercase()", e);
      }
      return result;
    }

    static public bool SetDocCommentPropertyLowercase(SciElement element, string key, string value)
    {
        return SetDocCommentPropertyLowercase(element, key, value, false);
    }

    static public bool SetBooleanDocCommentPropertyLowercase(SciElement element, string key, string value)
    {
        return SetDocCommentPropertyLowercase(element, key, value, true);
    }

    /// <summary>
    /// Renames every tag with the stripped key to its lowercase form, then always adds one more
    /// tag. Repeated calls therefore give several tags with the same key.
    /// </summary>
    static public bool AddDocCommentPropertyLowercase(SciElement element, string key, string value)
    {
      bool result = true;
      key = ReplaceNonXmlChars(key);
      string lowkey = key.ToLower();
      try
      {
        foreach (SciTag sciTag in element.TagList.Tags(key))
        {
          sciTag.Name = lowkey;
        }
        result = AddDocCommentProperty(element, lowkey, value);
      } catch (Exception e)
      {
        result = false;
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddDocCommentPropertyLowercase()", e);
      }
      return result;
    }

    static public bool SetDocCommentProperty(SciElement element, string key, string value)
    {
        return SetDocCommentProperty(element, key, value, false);
    }

    /// <summary>
    /// Creates, updates or removes the single tag with this key. A null value removes it. An empty
    /// value also removes it for non-boolean model properties, while any other empty value is
    /// stored as is.
    /// </summary>
    static public bool SetDocCommentProperty(SciElement element, string key, string value, bool isBoolean)
    {
      bool result = true;
      key = ReplaceNonXmlChars(key);
      try
      {
        SciTag sciTag = element.TagList.GetTag(key);
        if (value == null || (!isBoolean && value.Trim().Equals(String.Empty) && PropertyUtils.IsModelProperty(key)))
        {
          RemoveSciTag(sciTag);
        } else if (sciTag == null)
        {
          sciTag = CreateSciTag (element, key, value);
        } else
        {
          sciTag.Value = value;
        }
      } catch (Exception e)
      {
        result = false;
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.SetDocCommentProperty()", e);
      }
      return result;
    }

    /// <summary>
    /// Moves a property from its old tag name to the new key. The old tag is removed when
    /// ourQuickOldProps has a mapping for the key, and the value is written under the lowercase new
    /// key.
    /// </summary>
    static public bool SetChangedDocCommentProperty(SciElement element, string newKey, string value)
    {
        string newDocProp = ReplaceNonXmlChars( newKey );
        // ReplaceNonXmlChars returns null for a key with no mapping, so the removal is skipped.
        string oldDocProp = ReplaceNonXmlChars( ourQuickOldProps[ newDocProp ] as string );
        if ( oldDocProp != null )
        {
            SciTag sciTag = element.TagList.GetTag( oldDocProp );
            if ( sciTag != null )
            {
                RemoveSciTag( sciTag );
            }
        }
        return SetDocCommentPropertyLowercase( element, newKey, value );
    }

    static public bool SetLinkDocCommentProperty( SciElement element, string key, string value )
    {
        key = ReplaceNonXmlChars( key );
        
        SciTag sciTag = null;
        string oldNotation = ourQuickOldAssociationTags[ key ] as string;
 
        if ( oldNotation != null )
        {
            sciTag = element.TagList.GetTag( oldNotation );
            if ( sciTag != null )
            {
                sciTag.Name = key;
            }
        }
        return SetDocCommentProperty( element, key, value );
    }

    /// <summary>
    /// Renames every old "link_" tag for this key to the new name, then appends a new tag, so
    /// existing values are kept beside the new one.
    /// </summary>
    static public bool AddLinkDocCommentProperty( SciElement element, string key, string value )
    {
        key = ReplaceNonXmlChars( key );

        string oldNotation = ourQuickOldAssociationTags[key] as string;
        if ( oldNotation != null )
        {
            foreach ( SciTag sciTag in element.TagList.Tags( oldNotation ) )
            {
                sciTag.Name = key;
            }
        }

        return AddDocCommentProperty( element, key, value );
    }
    
    /// <summary>
    /// Appends a tag even when one with this key already exists. A missing tag list or a refused
    /// paste leaves the element unchanged and still returns true.
    /// </summary>
    static public bool AddDocCommentProperty(SciElement element, string key, string value)
    {
      bool result = true;
      key = ReplaceNonXmlChars(key);
      try
      {
        SciTagList tagList = element.TagList;
        if (tagList != null)
        {
          SciTag sciTag = GetSciFactory(element).NewTag();
          if (tagList.CanPaste(sciTag, null, false))
          {
            sciTag = (SciTag) tagList.Paste(sciTag, null, false);
            sciTag.Name = key;
            sciTag.Value = value;
          }
        }
      } catch (Exception e)
      {
        result = false;
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.AddDocCommentProperty()", e);
      }
      return result;
    }

    static public bool SetDocCommentProperty(SciElement element, string key, string subKey, string value)
    {
      return false;
    }

    /// <summary>
    /// Reads and unescapes the first matching tag value. Returns null when there is no tag list or
    /// no tag with this key.
    /// </summary>
    static public string GetDocCommentProperty(SciElement element, string key)
    {
      SciTagList tagList = element.TagList;
      if (tagList == null)
        return null;
      key = ReplaceNonXmlChars (key);

      return UnescapeString(tagList.GetTagValue(key));
    }

    /// <summary>
    /// Tries only two spellings: the lowercase key, then the key as stripped. Example: "Associates"
    /// finds "associates" or "Associates", but not "ASSOCIATES".
    /// </summary>
    static public string GetDocCommentPropertyIgnoreCase(SciElement element, string key)
    {
      key = ReplaceNonXmlChars (key);
      SciTagList tagList = element.TagList;
      string value = null;
      if (tagList != null)
      {
        value = UnescapeString(tagList.GetTagValue(key.ToLower()));
        if (value == null)
        {
          value = UnescapeString(tagList.GetTagValue(key));
        }
      }
      return value;
    }

    static public string GetChangedDocCommentProperty(SciElement element, string newKey)
    {
        SciTagList tagList = element.TagList;
        if ( tagList == null )
        {
            return null;
        }

        string newProp = ReplaceNonXmlChars( newKey );
        // The value is already unescaped by GetDocCommentPropertyIgnoreCase, so unescaping it
        // again decodes once more. Example: "&amp;lt;" ends up as "<".
        string value = UnescapeString( GetDocCommentPropertyIgnoreCase( element, newProp ) );
        if ( value == null )
        {
            // Only when the new key has no value is the old tag name from ourQuickOldProps tried.
            string oldProp = ourQuickOldProps[ newProp ] as string;
            if ( oldProp != null )
            {
                value = UnescapeString( tagList.GetTagValue( oldProp ) );
            }
        }
        return value;
    }

    /// <summary>
    /// Reads a link property under its current name, then under its old name. The old name is taken
    /// from ourQuickOldProps or built as "link_" plus the name and cached there.
    /// </summary>
    static public string getLinkDocCommentProperty( SciElement sciElement, string propertyName )
    {
        string result = GetDocCommentProperty( sciElement, propertyName );
        if ( result == null )
        {
            string associationLinkProperty = ourQuickOldProps[propertyName] as string;
            if ( associationLinkProperty == null )
            {
                // Example: "clientRole" with no mapping caches and reads "link_clientRole". Later
                // calls skip building the name.
                associationLinkProperty = ASSOCIATIONLINK_PROPPREFIX + propertyName;
                ourQuickOldProps[propertyName] = associationLinkProperty;
            }
            result = GetDocCommentProperty( sciElement, associationLinkProperty );
        }
        return result;
    }

    /// <summary>
    /// Returns "True" or "False" as text. A missing tag gives "False". Any stored value except the
    /// exact string "False" gives "True", so "no" or "false" read as "True".
    /// </summary>
    static public string GetBooleanDocCommentProperty( SciElement element, string key )
    {
        bool value = false;
        try
        {
            string strValue = GetDocCommentProperty(element, key);
            if (strValue != null)
            {
                value = !bool.FalseString.Equals( strValue );
            } else
            {
                value = false;
            }
        } catch (Exception e)
        {
            GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.GetBooleanDocCommentProperty()", e);
        }
        return value.ToString();
    }

    static public string GetBooleanDocCommentPropertyIgnoreCase( SciElement element, string key )
    {
        bool value = false;
        try
        {
            string stringValue = GetDocCommentPropertyIgnoreCase(element, key);
            if (stringValue != null)
            {
                value = !bool.FalseString.Equals( stringValue );
            } else
            {
                value = false;
            }
        } catch (Exception e)
        {
            GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.GetBooleanDocCommentPropertyIgnoreCase()", e);
        }
        return value.ToString();
    }
    static public string GetDocCommentProperty(SciElement element, string key, string subKey)
    {
      return "";
    }

    static public StringEnumerator GetDocCommentLinkedUIN()
    {
      StringCollection emptyList = new StringCollection();
      return emptyList.GetEnumerator();
    }
    #endregion

    #region SciTag specific methods
    /// <summary>
    /// Builds a tag with the stripped name and the value as given, without escaping, and pastes it.
    /// Returns the pasted tag, or null if pasting is refused or fails.
    /// </summary>
    public static SciTag CreateSciTag(SciElement sciElement, string sName, string sValue)
    {
      SciTag sciTag = null;
      string sAdjustedName = ReplaceNonXmlChars (sName);
      try
      {
        SciTag newTag = GetSciFactory(sciElement).NewTag();
        newTag.Name = sAdjustedName;
        newTag.Value = sValue;
        if (sciElement.TagList.CanPaste(newTag, null, false))
        {
          sciTag = sciElement.TagList.Paste(newTag, null, false) as SciTag;
        }
      } catch (Exception e)
      {
        sciTag = null;
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.CreateSciTag()", e);
      }
      return sciTag;
    }

    /// <summary>
    /// Accepts null and deletes only when the tag allows it. A refused delete leaves the tag in
    /// place without any error.
    /// </summary>
    static public void RemoveSciTag(SciTag tag)
    {
      if (tag == null)
        return;
      try
      {
        if (tag.CanDelete())
        {
          tag.Delete();
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.RemoveSciTag()", e);
      }
    }
    #endregion

    #region Name transformation methods
    /// <summary>
    /// Removes every '@' and '$' from the key and caches the result per input. A null input returns
    /// null.
    /// </summary>
    public static string ReplaceNonXmlChars(string sSource)
    {
      if (sSource == null)
        return null;
      string xmlName = ourQuick2xml [sSource] as string;
      if (xmlName == null)
      {
        // Example: "@$supplierQualifier" becomes "supplierQualifier", and "$name" becomes "name".
        xmlName = sSource.Replace("@", "");
        xmlName = xmlName.Replace("$", "");
        ourQuick2xml [sSource] = xmlName;
      }
      return xmlName;
    }

    public static string EscapeString(string sSource)
    {
      if (sSource == null)
      {
        return null;
      }
      // The order of replacement matters. '&' must be escaped before '<' and '>', otherwise "&lt;"
      // would turn into "&amp;lt;". The static constructor fills this LinkedHashtable in that
      // order, and the order is relied on here.
      foreach (DictionaryEntry entry in ourSymbolToEscaped)
      {
          // Example: "a<b&c" becomes "a&lt;b&amp;c".
          sSource = sSource.Replace((string) entry.Key, (string) entry.Value);
      }
      return sSource;
    }

    public static string UnescapeString(string sSource)
    {
      if (sSource == null)
      {
        return null;
      }
      // Unescaping runs in the reverse order, with "&amp;" handled last. Example: "&amp;lt;"
      // becomes "&lt;" and is not decoded a second time to "<".
      foreach (DictionaryEntry entry in ourEscapedToSymbol)
      {
        sSource = sSource.Replace((string)entry.Key, (string)entry.Value);
      }
      return sSource;
    }
    #endregion

    #region SciFactory and SciGenericFactory methods
    /// <summary>
    /// Each factory call goes through the element's project, so an element without a project cannot
    /// be used here.
    /// </summary>
    public static SciFactory GetSciFactory( SciElement element )
    {
      return element.Project.GetFactory();
    }

    public static SciGenericFactory GetSciGenericFactory( SciElement element )
    {
      return element.Project.GetGenericFactory();
    }

    public static SciElement FindDependencyLinkPropertyStorage(Element link)
    {
        return SciHelper.FindSciElement(link);
    }

    /// <summary>
    /// An auto-dependency link is recognized only by the uin of the entity behind the link element.
    /// </summary>
    public static bool IsAutoDependencyLink(Element link)
    {
        Entity entity = ModelSearchHelper.GetEntity(link);
      return UniqueNameUtil.isAutodependencyRuntimeUin(entity.getUniqueName().getUin());
    }

    /// <summary>
    /// The given project comes first, followed by its dependencies in the order GetDependencies
    /// returns them.
    /// </summary>
    internal static List<SciProject> getProjectWithDependencies(SciProject sciProject)
    {
        List<SciProject> projects = new List<SciProject>();
        projects.Add(sciProject);
        foreach (SciProject project in SciModelAccess.Model.GetDependencies(sciProject))
        {
            projects.Add(project);
        }
        return projects;
    }
    /// <summary>
    /// Returns the first element found, searching the anchor project before its dependencies. Null
    /// means no project has this name.
    /// </summary>
    internal static SciElement findElementByProject(SciProject anchor, string fqn)
    {
        SciElement sciElement = null;
        List<SciProject> projects = getProjectWithDependencies(anchor);
        foreach (SciProject sciProject in projects)
        {
            sciElement = sciProject.FindElement(fqn);
            if (sciElement != null)
                break;
        }
        return sciElement;
    }

    #endregion

    #region Inheritance operations
    /// <summary>
    /// Allows an extends link only to a class or struct supplier, only when no cycle results, and
    /// only when CanCreateInheritance accepts the pair.
    /// </summary>
    internal static bool CanExtendClass( SciClass sciClass, SciClass sciSuperClass )
    {
      bool success = true;
      Entity superClass = SciHelper.FindModelNode(sciSuperClass) as Entity;
      Entity clazz = SciHelper.FindModelNode(sciClass) as Entity;

      MetaInfo classMeta = ModelAccess.getInstance ().getMetaInfo (superClass);
      if (superClass == null || ! ("mt:Class".Equals( classMeta.TheMetaType ) || "mt:Struct".Equals( classMeta.TheMetaType ))) {
          success = false;
      } else {
          success = CheckForCircularInheritances( clazz, superClass) && CanCreateInheritance( clazz, superClass );
      }
      return success;
    }

    /// <summary>
    /// Implementing needs an interface supplier and CanCreateInheritance. No cycle check is made
    /// here.
    /// </summary>
    internal static bool CanImplementsInterface(SciClass sciClass, SciClass sciSuperClass)
    {
      bool success = true;
      Entity superClass = SciHelper.FindModelNode(sciSuperClass) as Entity;
      Entity clazz = SciHelper.FindModelNode(sciClass) as Entity;

      MetaInfo classMeta = ModelAccess.getInstance().getMetaInfo(superClass);
      if (superClass == null || !("mt:Interface".Equals(classMeta.TheMetaType))) {
          success = false;
      } else {
          success = CanCreateInheritance( clazz, superClass );
      }
      return success;
    }

    /// <summary>
    /// Extending an interface needs an interface supplier, no resulting cycle, and
    /// CanCreateInheritance.
    /// </summary>
    internal static bool CanExtendsInterface(SciClass sciClass, SciClass sciSuperClass)
    {
      bool success = true;
      Entity superClass = SciHelper.FindModelNode(sciSuperClass) as Entity;
      Entity clazz = SciHelper.FindModelNode(sciClass) as Entity;

      MetaInfo classMeta = ModelAccess.getInstance ().getMetaInfo (superClass);
      if (superClass == null || ! ("mt:Interface".Equals( classMeta.TheMetaType ))) {
          success = false;
      } else {
          success = CheckForCircularInheritances( clazz, superClass) && CanCreateInheritance( clazz, superClass );
      }

      return success;
    }

    /// <summary>
    /// Joins the presentable names of all resolved suppliers with commas and without spaces.
    /// Example: "A.Base,A.IFoo". Entries without a referenced element are skipped, and no entries
    /// give an empty string.
    /// </summary>
    internal static String GetInheritanceList(IEnumerable inheritences)
    {
      StringBuilder inheritanceList = new StringBuilder();
      IEnumerator enumerator = inheritences.GetEnumerator();
      while (enumerator.MoveNext())
      {
          SciInheritance inheritance = enumerator.Current as SciInheritance;
        if (inheritance != null)
        {
          SciElement supplier = inheritance.ReferencedElement;
          if (supplier != null)
          {
            inheritanceList.Append(Generics.getPresentableQualifiedName(supplier) + ",");
          }
        }
      }
      if (inheritanceList.Length > 0)
      {
        // Removes the single trailing comma left by the loop.
        inheritanceList.Remove(inheritanceList.Length-1, 1);
      }
      return inheritanceList.ToString();
    }

    /// <summary>
    /// Key used to compare existing and requested links: the qualified name, then '#', then the
    /// generic parameter text. Example: "A.Base" with no parameters gives "A.Base#".
    /// </summary>
    private static String mangleLinkName(string destFqn, string genericParams)
    {
        return string.Format("{0}#{1}", destFqn, genericParams == null ? string.Empty : genericParams);
    }

    /// <summary>
    /// Builds the key for an existing link entity from its code inheritance. Any failure gives null
    /// instead of an exception.
    /// </summary>
    private static String mangleLinkName(Entity link)
    {
        String result = null;
        try
        {
            SciInheritance scie = FindCodeElement(link) as SciInheritance;
            if (scie != null)
            {
                string qfn = scie.ReferencedElement.QualifiedName;
                string genericParamsText = link.getPropertyValue("$generic_parameters_text");
                result = mangleLinkName(qfn, genericParamsText);
            }
        }
        catch { }
        return result;
    }

    /// <summary>
    /// Makes the class's extends or implements links, chosen by linkMetaclass, match sFqns. Plain
    /// suppliers are added to code directly. Template suppliers are instantiated and added as model
    /// links afterwards, and links not in the new set are deleted. It returns false as soon as a
    /// requested name cannot be found, with earlier names already applied.
    /// </summary>
    internal static bool SetInheritanceList(Entity clazz, String[] sFqns, string linkMetaclass)
    {
        bool success = true;

        Hashset fqnsOld = new Hashset();
        Hashset fqnsNew = new Hashset();
        Hashtable templateNames = new Hashtable();

        // Old keys come from two sources: existing link entities of this metaclass, and the code
        // inheritances of the chosen list, which get the "#" suffix with no parameters.
        EntityEnumeration entEnum = clazz.childEntities();
        while (entEnum.hasMoreElements())
        {
            Entity ent = entEnum.next();
            if (linkMetaclass.Equals(ent.getUniqueName().getMetaclass()))
            {
                fqnsOld.Add(mangleLinkName(ent));
            }
        }
        // Don't remove templates here because it's easier to update their parameters rather than remove and create a new links
        SciClass sciClass = SciHelper.FindSciElement(clazz) as SciClass;
        IEnumerable supplierList = null;
        // Only these two metaclass strings select a list. Any other value leaves supplierList
        // null.
        if ("Generalization Link" == linkMetaclass)
        {
            supplierList = sciClass.ExtendsList.Inheritences;
        } else if ("Implementation Link" == linkMetaclass)
        {
            supplierList = sciClass.ImplementsList.Inheritences;
        }
        foreach (SciInheritance sciInheritance in supplierList)
        {
            string mangled = mangleLinkName(sciInheritance.ReferencedElement.QualifiedName, null);
            fqnsOld.Add(mangled);
        }

        // Scan difference between old and new lists
         SciElement found;
        string toBeadded;
        if (sFqns != null)
        {
          // Creating new list
          for (int i = 0; i < sFqns.Length; i++)
          {
            string fqn = sFqns[i].Trim();
                // Splits the requested name into its non-specialized name and its parameter text.
                // A typedef with that name is preferred over a class.
                string nonspecializedFQN = UniqueNameUtil.getNonspecializedQualifiedName(fqn, out toBeadded);
                found = null;
            // check if the element is a template:
            Entity toBeaddedSupplier = null;
                SciTypeDef toBeaddedTypeDef = FindTypedef(nonspecializedFQN, sciClass);
            found = (SciElement) toBeaddedTypeDef ?? FindSciClass(nonspecializedFQN, clazz);
            if (found == null)
            {
                return false;
            }
            toBeaddedSupplier = SciHelper.FindModelNode(found) as Entity;
            // Templates are instantiated with the requested parameter text. When that succeeds,
            // the key carries the parameters and the text is remembered for the new link entity;
            // otherwise the plain qualified name is used as the key.
            if (toBeaddedSupplier != null && found is SciTemplate) {
                //check and create template instantiation
                    SciTemplateInstantiation templateInstantiation = Generics.instantiateTemplate((SciTemplate) found, sciClass, toBeadded.Split(new[] { ',' }));
                if (templateInstantiation != null) {
                    templateNames[toBeaddedSupplier] = toBeadded;
                    fqnsNew.Add(mangleLinkName(found.QualifiedName, toBeadded));
                } else {
                    fqnsNew.Add(found.QualifiedName);
                }
            } else {
                // Non-template suppliers go straight into the code extends list. Removing their
                // key from the old set keeps them out of the deletion pass below.
                SciInheritance newInheritance = AddInheritance(sciClass, found.QualifiedName);
                fqnsOld.Remove(mangleLinkName(newInheritance.ReferencedElement.QualifiedName, null));
            }
          }
        } else
        {
            // A null list clears both inheritance lists at once for C++. For other languages it
            // leaves fqnsNew empty, so every old link is removed below.
            if ("cpp" == clazz.getPropertyValue("$language"))
            {
                //clear inheritance list is ALWAYS work for cpp
                sciClass.ExtendsList.Text = string.Empty;
                sciClass.ImplementsList.Text = string.Empty;
                return true;
            }
        }

        // Keys in both sets are kept. Old-only keys are deleted, and new-only keys become new link
        // entities.
        Hashset intersection = Hashset.Intersect(fqnsOld, fqnsNew);
        Hashset toRemoveM = Hashset.Subtract(fqnsOld, intersection);
        Hashset toBeAddedM = Hashset.Subtract(fqnsNew, intersection);

        // Remove links
        if (toRemoveM.Count > 0)
        {
            // Link entities are matched first and deleted after the scan, so the child enumeration
            // is not changed while it runs.
            List<Entity> toCreateList = new List<Entity>();
            EntityEnumeration entEnum1 = clazz.childEntities();
            while (entEnum1.hasMoreElements())
            {
                Entity ent = entEnum1.next();
                if (linkMetaclass.Equals(ent.getUniqueName().getMetaclass()))
                {
                    try
                    {
                        string mangled = mangleLinkName(ent);
                        if (toRemoveM.Contains(mangled))
                        {
                            toRemoveM.Remove(mangled);
                            toCreateList.Add(ent);
                        }
                    } catch { }
                }
            }
            if (toCreateList.Count > 0)
            {
                foreach (Entity ent in toCreateList)
                {
                    found = SciHelper.FindSciElement(ent);
                    found.Delete();
                }
            }
            // Keys that no link entity matched are removed through the class's code inheritances.
            if (toRemoveM.Count > 0)
            {
                foreach (SciInheritance sciInheritance in sciClass.Inheritances)
                {
                    string mangled = mangleLinkName(sciInheritance.ReferencedElement.QualifiedName, null);
                    if (toRemoveM.Contains(mangled))
                    {
                        toRemoveM.Remove(mangled);
                        sciInheritance.Delete();
                    }
                }
            }
        }

        // Adding links
        foreach (string element in toBeAddedM)
        {
            // The part before '#' is the supplier's qualified name. The parameter text is taken
            // from templateNames instead.
            String[] qfns = element.Split(new char[] { '#' });
            Entity toCreate = SciHelper.FindClassByFQName(qfns[0], clazz);
            Entity fake = TemplateHelper.CreateTemplateForLink(clazz, toCreate);
            try
            {
                // The link entity is created from a template built for the class and supplier. A
                // veto from the model skips that link without failing the whole update.
                Entity result = clazz.createChildEntity(linkMetaclass, fake);
                if (result != null)
                {
                    string tmplText = (string )templateNames[toCreate];
                    if (tmplText != null)
                    {
                        ((PropertyMap) result).setPropertyValue("$generic_parameters_text", tmplText);
                    }
                }
            } catch (VetoException) { }
        }
        return success;
    }
    /// <summary>
    /// Adds an inheritance only for a known class or typedef. Any other name returns null and
    /// leaves the class unchanged.
    /// </summary>
    public static SciInheritance AddInheritance(SciClass sciClass, String fqn)
    {
      SciInheritance inheritance = null;
      SciElement found = sciClass.Project.FindKnownElement (fqn);
      if ((found is SciClass) || (found is SciTypeDef)) {
        inheritance = GetSciFactory (sciClass).NewInheritance ();
        inheritance.ReferencedElement = found;
        sciClass.ExtendsList.Paste (inheritance, null, false);
      }
      return inheritance;
    }
    #endregion

    #region Associates datum
    /// <summary>
    /// A deleted code element is treated the same as a missing one.
    /// </summary>
    public static SciElement FindCodeElement(Element element)
    {
        SciElement sci = SciHelperAccess.SciHelper.FindSciElement(element);
        if (sci == null || sci.Deleted)
        {
            return null;
        }
        return sci;
    }

    /// <summary>
    /// A code element stored on the template as the "SciElement" object property takes precedence
    /// over looking up element.
    /// </summary>
    public static SciElement FindCodeElement( Element element , Element template )
    {
        SciElement sci = template != null ? template.getObjectPropertyValue( "SciElement" ) as SciElement : null;

        if ( sci == null )
        {
            sci = FindCodeElement( element );
        }
        return sci;
    }

    /// <summary>
    /// Decides whether elem1 may refer to elem2. Both must have code elements, elem2 must not be
    /// static, and elem2 must be in the same project as elem1 or in one of elem1's dependencies.
    /// The check is one-way.
    /// </summary>
    public static bool canBeReference(Element elem1, Element elem2)
    {
        SciObject sci1 = SciUtils.FindCodeElement(elem1);
        SciObject sci2 = SciUtils.FindCodeElement(elem2);

        if (sci1 != null && sci2 != null)
        {
            // The cast assumes the second code object is a SciElement, which FindCodeElement
            // guarantees.
            if (((SciElement) sci2).SciProperties[SciProperty.STATIC])
            {
                return false;
            }
            // check project dependencies
            SciProject sciProject1 = sci1.Project;
            SciProject sciProject2 = sci2.Project;

            if (sciProject1 == null || sciProject2 == null)
            {
                return false;
            }

            if (sciProject1 == sciProject2)
            {
                return true;
            }

            {
                IEnumerator enumerator = SciModelAccess.Model.GetDependencies(sciProject1).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    SciProject sciProject = enumerator.Current as SciProject;
                    if (sciProject2 == sciProject)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    #endregion

    #region Project specific methods

    public static String GetUmlProfile( SciProject sciProject )
    {
        return "uml15";
    }

    /// <summary>
    /// Reads "$profile" from the enclosing Project entity. Any value other than "uml15" or "uml20"
    /// falls back to "uml15".
    /// </summary>
    public static String GetUmlProfile( Entity entity )
    {
        Entity project = ModelSearchHelper.FindParentByMetaclass( entity, "Project", true );
        string profile = ((PropertyMap)project).getPropertyValue( "$profile" );
        if ( profile != "uml15" &&
             profile != "uml20" )
        {
            profile = "uml15";
        }
        return profile;
    }

    public static String GetUmlProfile( SciObject sciObject )
    {
        return GetUmlProfile( sciObject.Project );
    }

    #endregion

    #region UniqueName transformation methods

    /// <summary>
    /// Chooses the model metaclass for a code object and builds its unique-name descriptor. The
    /// first matching type test below wins. Kinds not listed, and objects that are not SciElements,
    /// give null.
    /// </summary>
    public static UniqueNameDescriptor CreateUNDescriptor( SciObject sciObject )
    {
        UniqueNameDescriptor result = null;
        SciElement sciElement = sciObject as SciElement;
        if ( sciElement == null )
        {
            return null;
        }
        else
        {
            if ( sciElement is SciNamespace )
            {
                result = SciUinDescriptorAdapter.CreateNamespaceUNDescriptor( ( SciNamespace )sciElement );
            }
            else if ( sciElement is SciClass )
            {
                // Events, arrays, managed arrays, pointers and references to types get no
                // descriptor. Association classes are told apart from plain classes by their
                // "$metaclass" tag.
                switch ( sciElement.Kind )
                {
                    case SciElementKind.EVENT:
                    case SciElementKind.ARRAY:
                    case SciElementKind.MANAGED_ARRAY:
                    case SciElementKind.POINTER:
                    case SciElementKind.REFERENCE_TO:
                        break;
                    case SciElementKind.CLASS_OR_STRUCT:
                        result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( IsAssociationClass( sciElement ) ? "AssociationClass" : "Class", sciElement.Name, sciElement );
                        break;
                    case SciElementKind.INTERFACE:
                    case SciElementKind.INTERFACE_PART:
                        result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Interface", sciElement.Name, sciElement );
                        break;
                    case SciElementKind.STRUCT:
                    case SciElementKind.UNION:
                    case SciElementKind.ENUM:
                    case SciElementKind.PRIMITIVE:
                    case SciElementKind.DELEGATE:
                    case SciElementKind.THUNK:
                    case SciElementKind.UnitClass:
                        result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Class", sciElement.Name, sciElement );
                        break;
                    case SciElementKind.TYPEDEF:
                        result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Class", sciElement.Name, sciElement );
                        break;
                    default:
                        break;
                }
            }
            else if ( sciElement is SciTypeDef )
            {
                result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Class", sciElement.Name, sciElement );
            }
            else if ( sciElement is SciField )
            {
                // Fields become attributes only when they are variables or events. Other field
                // kinds give null.
                if ( sciElement.Kind == SciElementKind.VARIABLE || sciElement.Kind == SciElementKind.EVENT )
                    result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Attribute", sciElement.Name, sciElement );
            }
            else if ( sciElement is SciMethod )
            {
                if ( sciElement.Kind == SciElementKind.EVENT )
                    result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Attribute", sciElement.Name, sciElement );
                else
                    result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Operation", sciElement.Name, sciElement );
            }
            else if ( sciElement is SciExplicitImplStatement )
            {
                result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Operation", sciElement.Name, sciElement );
            }
            else if ( sciElement is SciCompoundMember )
            {
                // Compound members map to attributes only for events, indexers and properties.
                if ( sciElement.Kind == SciElementKind.EVENT
                    || sciElement.Kind == SciElementKind.INDEXER
                    || sciElement.Kind == SciElementKind.PROPERTY )
                    result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Attribute", sciElement.Name, sciElement );
            }
            else if ( sciElement is SciAccessor )
            {
                result = SciUinDescriptorAdapter.CreateNodeUNDescriptor( "Operation", sciElement.Name, sciElement );
            }
        }
        return result;
    }
    #endregion

    #region extra SCI methods
    /// <summary>
    /// Follows a chain of typedefs until it reaches a non-typedef. Example: typedef B of typedef A
    /// of struct S is true for STRUCT. A non-typedef e, or an unresolved original type anywhere in
    /// the chain, gives false.
    /// </summary>
    public static bool IsTypedefToKind(SciElement e, SciElementKind kind)
    {
      if ( e.Kind != SciElementKind.TYPEDEF )
        return false;
      SciTypeDef typedef = (SciTypeDef) e;
      while (true)
      {
        SciElement element = typedef.OriginalType.ReferencedElement;
        if (element == null)
          return false;
        if (element.Kind == kind)
          return true;
        if ( element.Kind != SciElementKind.TYPEDEF )
          return false;
        typedef = (SciTypeDef) element;
      }
    }
    #endregion

    #region Checking methods

    /// <summary>
    /// True when a non-deleted generalization or implementation link of parent points at supplier.
    /// The destination is compared by reference.
    /// </summary>
    internal static bool IsGeneralizationLinkExists(Entity parent, Element supplier)
    {
      bool success = false;
      
      EntityEnumeration links = parent.childEntities();
      while (links.hasMoreElements())
      {
        Entity link = links.next();
        if (!link.isDeleted())
        {
          string currMetaClass = link.getUniqueName().getMetaclass();
          
          if ("Generalization Link" == currMetaClass || "Implementation Link" == currMetaClass)
          {
            Element dest = ((Link)link).Destination;
            if (dest == supplier)
            {
              success = true;
              break;
            }
          }
        }
      }
      return success;
    }

    /// <summary>
    /// True when parent has at least one non-deleted generalization link. Implementation links are
    /// not counted.
    /// </summary>
    internal static bool IsGeneralizationLinkExists(Entity parent)
    {
      bool success = false;

      EntityEnumeration links = parent.childEntities();
      while (links.hasMoreElements())
      {
        Entity link = links.next();
        if (!link.isDeleted())
        {
          string currMetaClass = link.getUniqueName().getMetaclass();

          if ("Generalization Link" == currMetaClass)
          {
            success = true;
            break;
          }
        }
      }
      return success;
    }
  
    /// <summary>
    /// Returns true when adding source-to-destination would not create a generalization cycle, and
    /// false for a cycle or for a null argument.
    /// </summary>
    internal static bool CheckForCircularInheritances(Entity source, Entity destination )
    {
      if (source == null || destination == null)
        return false;

      bool ok = true;
      
      ArrayList classes = new ArrayList();

      ok = CollectClasses( source.getUniqueName().getID(), destination, classes, "Generalization Link" );
      return ok; 
    }

    /// <summary>
    /// Checks whether source may inherit from destination. It looks at visibility, at two types
    /// with the same name, and, for C#, at whether source encloses destination.
    /// </summary>
    internal static bool CanCreateInheritance(Entity source, Entity destination)
    {
      if (source == null || destination == null)
        return false;

      string srcVisibility = source.getPropertyValue( "@visibility" );
      string dstVisibility = destination.getPropertyValue( "@visibility" );
      string srcMeta = source.getUniqueName().getMetaclass();
      string dstMeta = destination.getUniqueName().getMetaclass();

      if ((("Class" == srcMeta) && ("Class" == dstMeta)) || 
          (("Interface" == srcMeta) && ("Interface" == dstMeta)))
      {
        // A public class or interface cannot inherit from a non-public one of the same metaclass.
        // A missing visibility on the supplier counts as non-public.
        if (ACCESS_PUBLIC == srcVisibility && ACCESS_PUBLIC != dstVisibility)   
          return false;  
      }
      string srcName = source.getPropertyValue("$name");
      string dstName = destination.getPropertyValue("$name");
      string language = source.getPropertyValue("$language");

      if (srcName == dstName)
      {
        string dstNs = destination.getPropertyValue("$Namespace");
        // fake entities have no namespace.
        if (dstNs == null || dstNs.Trim().Length == 0) // supplier must have namespace, prevent head of all packages 
          return false;
        
        // For VB.NET two types with the same name are allowed only when the supplier's namespace
        // differs from the project name.
        if ("vbnet" == language)
        {
          // relaxation; interfaces in 2 different packages may have the same name
          Entity rootPackage = ModelSearchHelper.FindParentByMetaclass(destination, "Project", true);
          string projectName = rootPackage.getPropertyValue("$name");
          return (projectName != dstNs);
        }
      }

      if ("csharp" == language)
      {
        // Walks the supplier's parents. In C# a type cannot inherit from a type nested inside it.
        Entity current = destination.getParent();
         
        while (current != null)
        {
          if (source.Equals(current))
            return false;
          current = current.getParent();
        }
      }
      
      return true;
    }
    #endregion

    #region Navigation methods
    /// <summary>
    /// Depth-first walk from destination along non-deleted links of linkMetaclass. It fails as soon
    /// as it reaches the id destId. Example: B extends A and we ask whether A may extend B: the
    /// walk visits B, follows B's link to A, finds A's id and returns false.
    /// </summary>
    private static bool CollectClasses( int destId, Entity destination, ArrayList classes, string linkMetaclass )
    {
      bool success = true;
      
      classes.Add(destination.getUniqueName().getID());
      if (classes.Contains(destId))
        success = false;
      else
      {        
        EntityEnumeration links = destination.childEntities();
        while (links.hasMoreElements())
        {
          Entity link = links.next();
          if (!link.isDeleted() && link.getUniqueName().getMetaclass() == linkMetaclass) 
          {
            Entity dest = ((Link)link).Destination as Entity;
            if (dest != null)
            {
              success = CollectClasses(destId, dest, classes, linkMetaclass);
              if (!success)
                break;
            }
          }
        }
      }
      return success;
    }
    #endregion

    #region Node-Model binding methods

    /// <summary>
    /// Registers the code element behind a model element as its node. Association class link
    /// aspects get a linked descriptor instead. A Project element binds its root namespace. Returns
    /// the bound object, or null.
    /// </summary>
    public static SciElement BindNodeWithModel( Element element )
    {
        if ( element == null )
        {
            return null;
        }

        SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement( element );

        if ( sciElement != null )
        {
            if(element.getMetaInfo().TheRegistrationClass == "rc:AssociationClassLinkAspect")
                ((SciHelperEx)SciHelperAccess.SciHelper).setLinkedDescriptor(sciElement, element.getUniqueName());
            else
                SciHelperAccess.SciHelper.BindSciObjectAsNode( sciElement, element.getUniqueName().getID() );
            return sciElement;
        }
        else if ( "Project".Equals( element.getUniqueName().getMetaclass() ) )
        {

            SciProject project = SciHelperAccess.SciHelper.FindSciProject( element );
            if ( project != null )
            {

                SciNamespace ns = project.RootNamespace;
                if ( ns != null )
                {
                    SciHelperAccess.SciHelper.BindSciObjectAsNode( ns, element.getUniqueName().getID() );
                }
                return ns;
            }
        }        
        return null;
    }

    public static void BindLinkWithModel( Element element )
    {
        if ( element == null )
        {
            return;
        }

        SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement( element );
        if ( sciElement != null )
        {
            SciHelperAccess.SciHelper.BindSciObjectAsLink( sciElement, element.getUniqueName().getID() );
        }
    }

    /// <summary>
    /// Same binding by id. The element is looked up by nId, and nothing happens when the id is
    /// unknown. The unique name passed in is not used.
    /// </summary>
    public static void BindNodeWithModel( UniqueName un, int nId )
    {
        Element element = ModelAccess.getInstance().findElement(nId);
        if (element == null)
        {
            return;
        }

        SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(element);
        if (sciElement != null)
        {

            SciHelperAccess.SciHelper.BindSciObjectAsNode(sciElement, nId);
        }
        else if ("Project".Equals(element.getUniqueName().getMetaclass()))
        {

            SciProject project = SciHelperAccess.SciHelper.FindSciProject(element);
            SciNamespace ns = project.RootNamespace;
            if (ns!=null)
            {
                SciHelperAccess.SciHelper.BindSciObjectAsNode(ns, nId);
            }            
        }
    }

    #endregion

    #region Namespace-FS binding methods

    /// <summary>
    /// Finds the IDE project whose code project owns the namespace and returns its model support
    /// path. Null when none matches.
    /// </summary>
    public static string GetProjectModelFolder( SciNamespace ns )
    {
        if ( ns == null )
        {
            return null;
        }
        
        foreach ( IIdeProject project in IdeCoreAccess.ProjectManager.SupportedGroup.Projects )
        {
            if ( project.GetSciProject( false ) == ns.Project )
            {
                return project.ModelSupportPath;
            }
        }
        return null;
    }

    public static string GetNamespaceModelFolder( SciNamespace ns )
    {
        string projectFolder = GetProjectModelFolder( ns );
        return GetNamespaceModelFolder( ns, projectFolder );
    }

    public static string GetNamespaceModelFolder( SciNamespace ns, string projectFolder )
    {
        if ( projectFolder == null )
        {
            return null;
        }

        string qualName = ns.QualifiedName;
        // Example: namespace "A.B.C" with project folder "P" gives "P/A/B/C" on systems that use
        // '/' as the separator.
        string relativePath = qualName.Replace( ".", System.IO.Path.DirectorySeparatorChar.ToString() );
        return System.IO.Path.Combine( projectFolder, relativePath );
        
    }

    public static void X__CreateNamespaceModelFolder( SciNamespace ns )
    {
    }
    public static void X__DeleteNamespaceModelFolder( SciNamespace ns )
    {
    }

    public static bool X__MoveNamespaceModelFolder( string newValue, string oldValue, SciNamespace ns )
    {
        return false;

    }
    #endregion

    #region Helper for calculating method alias within uins
    /// <summary>
    /// Template values live in a Hashtable under the "ElementProperties" object property. A null
    /// template, a missing table, or a value that is not a string gives null.
    /// </summary>
    public static string getElementProperty(Entity template, string propName)
    {
        String result = null;
        if ( template != null )
        {
            System.Collections.Hashtable hash = template.getObjectPropertyValue( "ElementProperties" ) as System.Collections.Hashtable;
            if ( hash != null )
            {
                result = hash[ propName ] as string;
            }
        }
        return result;
    }

    /// <summary>
    /// Removes one key from the template's ElementProperties table. Null arguments or a missing
    /// table are ignored.
    /// </summary>
    public static void removeElementProperty( Entity template, string propName )
    {

        if ( template == null || propName == null )
            return;

        System.Collections.Hashtable hash = template.getObjectPropertyValue( "ElementProperties" ) as System.Collections.Hashtable;
        if ( hash != null )
            hash.Remove( propName );

    }

    public static void removeElementProperties( Entity template, params string[] propNames )
    {

        if ( template != null )
        {
            System.Collections.Hashtable hash = template.getObjectPropertyValue( "ElementProperties" ) as System.Collections.Hashtable;
            if ( hash != null )
            {
                foreach ( String propName in propNames )
                {
                    hash.Remove( propName );
                }
            }
        }
    }

    #endregion

    #region Using methods
    /// <summary>
    /// Gathers the directives visible from myScope by walking outward through namespace
    /// declarations to the file. Returns using lines, then alias lines, then uses lines, each ended
    /// by '\n', or null when there are none.
    /// </summary>
    public static string GetUsingText ( Elrevia.SCI.SciScope myScope)
    {
      ArrayList usings = new ArrayList();
      ArrayList aliases = new ArrayList();
      ArrayList uses = new ArrayList();
      for (SciScope scope = myScope; scope != null; scope = scope.ContainingScope)
      {
        if (scope is SciNamespaceDeclaration)
          analyzeUsing(scope.Objects, usings, aliases, uses);
          if (scope is SciFile)
            analyzeUsing(scope.Objects, usings, aliases, uses);
      }

      StringBuilder result = new StringBuilder();

      foreach (SciUsingDirective u in usings)
      {
        result.Append(u.GetText());
        result.Append('\n');
      }
      foreach (SciAliasDirective a in aliases)
      {
        result.Append(a.GetText());
        result.Append('\n');
      }
      foreach (SciUsesDirective u in uses) {
        result.Append(u.GetText());
        result.Append('\n');
      }

      if (result.Length > 0)
        return result.ToString();
      else
        return null;

    }

    /// <summary>
    /// Sorts the leading directives of a scope into the three lists. The scan stops at the first
    /// object that is not a directive, so directives after other declarations are not collected.
    /// </summary>
    private static void analyzeUsing(IEnumerable objects, ArrayList namespaces, ArrayList aliases, ArrayList uses)
    {
      IEnumerator e = objects.GetEnumerator();
      while (e.MoveNext())
      {
        SciDirective element = e.Current as SciDirective;
        if (element == null)
          break;
        if (element.Kind == SciDirectiveKind.ALIAS)
        {
          SciAliasDirective dir = element as SciAliasDirective;
          if (dir != null)
            aliases.Add(dir);
        }
        else if (element.Kind == SciDirectiveKind.USING)
        {
          SciUsingDirective dir = element as SciUsingDirective;
          if (dir != null)
            namespaces.Add(dir);
        }
        else if (element.Kind == SciDirectiveKind.USES)
        {
          SciUsesDirective dir = element as SciUsesDirective;
          if (dir != null)
            uses.Add(dir);
        }
      }
    }
    /// <summary>
    /// Adds one directive per non-blank line of text, processing lines from last to first. Each
    /// line is stripped of a "using ", "imports " or "uses " keyword, cut at the first ';', and
    /// then becomes an alias, a Delphi uses entry, a C++ declaration or a using directive.
    /// </summary>
    public static bool AddUsing(SciScope myScope, string text)
    {
      SciFile scie = myScope.ContainingFile;
      SciProject project = myScope.Project;
      if ((scie == null) || (project == null))
      {
        return false;
      }
      bool result = true;
      string[] directives = text.Split(new char[] { '\n' });
      for (int i = directives.Length-1; i >= 0; i--)
      {
        string dir = directives[i].Trim();
        if (dir.Length == 0)
          continue;
        bool isDelphi = "delphi".Equals(myScope.Language);
        bool isCpp = "cpp".Equals(myScope.Language);
        // The keyword search is case-insensitive and can match anywhere in the line. A "uses "
        // line is handled as Delphi whatever the scope's language.
        int usingIndex = dir.ToLower (). IndexOf ("using ");
        string namespaceName = dir;
        if ( usingIndex >= 0 )
        {
          namespaceName = dir.Substring (usingIndex+6).Trim ();
        } else {
          usingIndex = dir.ToLower().IndexOf("imports ");
          if (usingIndex >= 0)
          {
            namespaceName = dir.Substring(usingIndex+8).Trim();
          } else {
            usingIndex = dir.ToLower().IndexOf("uses ");
            if (usingIndex >= 0)
            {
              namespaceName = dir.Substring(usingIndex + 5).Trim();
              isDelphi = true;
            }
          }
        }
        if (namespaceName.IndexOf(";") > 0)
          namespaceName = namespaceName.Substring(0, namespaceName.IndexOf(";")).Trim();

        // A '=' after the first character makes an alias. Example: "using IO = System.IO;" gives
        // the alias "IO" for "System.IO".
        if (namespaceName.IndexOf("=") > 0)
        {
          string aliasname = namespaceName.Substring(0, namespaceName.IndexOf("=")).Trim();
          namespaceName = namespaceName.Substring(namespaceName.IndexOf("=")+1).Trim();
          SciAliasDirective newDir = project.GetFactory().NewDirective(SciDirectiveKind.ALIAS) as SciAliasDirective;
          newDir.Name = aliasname;
          newDir.NamespaceOrTypeName = namespaceName;
          SciAliasDirective sciDir = scie.Paste(newDir, null, false) as SciAliasDirective;
          if (sciDir != null)
          {
            result = false;
          }
        } 
        else if (isDelphi)
        {
          // A Delphi unit already listed is skipped. It counts as listed only when it is not next
          // to a letter on either side, so existing "uses SysUtils;" does not hide a request for
          // "Utils".
          string exsitenUses = GetUsingText(myScope);
          if (exsitenUses != null) {
            int occurance = exsitenUses.ToLower().IndexOf(namespaceName.ToLower());
            if ((occurance >= 0) && (((occurance > 0)&&!(char.IsLetter(exsitenUses[occurance-1]))||occurance==0))
                && ((exsitenUses.Length > (occurance + namespaceName.Length)&&(!char.IsLetter(exsitenUses[occurance + namespaceName.Length]))||exsitenUses.Length == (occurance + namespaceName.Length)))) {
              continue;
            }
          }
          SciUsesDirective newDir = project.GetFactory ().NewDirective (SciDirectiveKind.USES) as SciUsesDirective;
          newDir.Text = namespaceName;
          
          SciUsesDirective sciDir = scie.Paste (newDir, null, false) as SciUsesDirective;
          if (sciDir != null) {
            result = false;
          }
        } else if (isCpp) {
          SciCppHelper cpp = myScope.Project.GetLanguageHelper() as SciCppHelper;
          bool addCast = true;
          // For C++, angle brackets are stripped and mark the fourth AddDeclaration argument true.
          // Square brackets are also stripped and turn addCast off. Example: "<[vector]>" passes
          // "vector" with both flags set that way.
          if (namespaceName.StartsWith ("<") || namespaceName.EndsWith (">"))
          {
            namespaceName = namespaceName.Trim(new char[] { '<', '>', ' ', '\t' });
            if (namespaceName.StartsWith("[") || namespaceName.EndsWith("]"))
            {
              addCast = false;
              namespaceName = namespaceName.Trim(new char[] { '[', ']', ' ', '\t' });
            }
            cpp.AddDeclaration(myScope as SciElement, namespaceName, true, true, addCast);
          } else {
            if (namespaceName.StartsWith("[") || namespaceName.EndsWith("]"))
            {
              addCast = false;
              namespaceName = namespaceName.Trim(new char[] { '[', ']', ' ', '\t' });
            }
            cpp.AddDeclaration(myScope as SciElement, namespaceName, true, false, addCast);
          }
          result = false;
        } else {
          SciUsingDirective newDir = project.GetFactory().NewDirective(SciDirectiveKind.USING) as SciUsingDirective;
          newDir.NamespaceName = namespaceName;
          SciUsingDirective sciDir = scie.Paste(newDir, null, false) as SciUsingDirective;
          if (sciDir != null)
          {
            result = false;
          }
        }
      }
      return result;
    }
    #endregion

    #region Attributes methods
    /// <summary>
    /// Returns the text of the first attribute section of the element, or null when the language
    /// has no helper or the element has no section.
    /// </summary>
    public static string GetAttributesText(SciElement sciElement)
    {
      SciLanguageHelper languageHelper =sciElement.Project.GetLanguageHelper();
      if (languageHelper == null)
        return null;
      SciAttributeSection attrSection = languageHelper.GetAttributeSection(sciElement, true);
      if (attrSection == null)
        return null;
      return attrSection.GetText();
    }

    /// <summary>
    /// Joins all attribute section texts with single spaces. No sections give an empty string.
    /// </summary>
    internal static string GetAllAttributesText(SciElement sciElement) {
      StringBuilder sb = new StringBuilder ();
      StringCollection attrs = GetAllAttributes (sciElement);
      if (attrs != null) {
        foreach (string s in attrs) {
          sb.Append (s);
          sb.Append (" ");
        }
      }
      return sb.ToString ().Trim ();
    }

    /// <summary>
    /// Classes go through GetAllAttributesForClass so that every part is covered. Other elements
    /// follow the chain in which each section's next section is asked from the previous one.
    /// </summary>
    internal static StringCollection GetAllAttributes(SciElement sciElement) {
      StringCollection attrs = null;
      if (sciElement is SciClass) {
        attrs = GetAllAttributesForClass((SciClass)sciElement);
      } else {
        SciLanguageHelper languageHelper =sciElement.Project.GetLanguageHelper();
        if (languageHelper != null) {
          attrs = new StringCollection ();
          for (SciAttributeSection attrSection = languageHelper.GetAttributeSection (sciElement, true); attrSection != null; attrSection = languageHelper.GetAttributeSection (attrSection, true)) {
            attrs.Add(attrSection.GetText ());
          }
        }
      }
      return attrs;
    }

    internal static StringCollection GetAllAttributesForClass(SciClass sciClass) {
      StringCollection attrs = new StringCollection();

      SciLanguageHelper languageHelper =sciClass.Project.GetLanguageHelper();
      if (languageHelper == null)
        return null;

      // A class in one part is read directly. A class in several parts contributes every part's
      // sections in part order.
      if (sciClass.IsSingleParted) {
        for (SciAttributeSection attrSection = languageHelper.GetAttributeSection (sciClass, true); attrSection != null; attrSection = languageHelper.GetAttributeSection (attrSection, true)) {
          attrs.Add (attrSection.GetText ());
        }
      } else {
        foreach (SciClassPart scie in sciClass.Parts) {
          for (SciAttributeSection attrSection = languageHelper.GetAttributeSection (scie, true); attrSection != null; attrSection = languageHelper.GetAttributeSection (attrSection, true)) {
            attrs.Add (attrSection.GetText ());
          }
        }
      }
      return attrs;
    }

    /// <summary>
    /// Checks whether the attribute text can replace all sections. A class split into two or more
    /// parts is refused, and a class with exactly one part is checked through that part.
    /// </summary>
    static public bool CanSetAttributesText(SciElement sciElement, string text)
    {
      bool ok = true;
      SciObject sciObject = sciElement;

      SciLanguageHelper languageHelper = sciElement.Project.GetLanguageHelper();
      if (sciElement is SciClass) {
        SciClass sciClass = (SciClass) sciElement;
        if (!sciClass.IsSingleParted) {
          IEnumerable parts = sciClass.Parts;
          IEnumerator enumerator = parts.GetEnumerator();
          if (enumerator.MoveNext()) {
            if (enumerator.MoveNext()) {
              return false;
            }
          }
          enumerator.Reset();
          if (enumerator.MoveNext()) {
            sciObject = (SciObject) enumerator.Current;
          }
        }
      }

      ok = languageHelper.CanSetAllAttributeSectionsText(sciObject, text);
      return ok;
    }

    /// <summary>
    /// Same part rule as CanSetAttributesText. It writes only after the check passes and returns
    /// false on refusal or exception.
    /// </summary>
    static public bool SetAttributesText(SciElement sciElement, string text)
    {
      bool ok = false;
      try
      {
        SciObject sciObject = sciElement;
        SciLanguageHelper languageHelper = sciElement.Project.GetLanguageHelper();
        if (sciElement is SciClass) {
          SciClass sciClass = (SciClass) sciElement;
          if (!sciClass.IsSingleParted) {
            IEnumerable parts = sciClass.Parts;
            IEnumerator enumerator = parts.GetEnumerator();
            if (enumerator.MoveNext()) {
              if (enumerator.MoveNext()) {
                return false;
              }
            }
            enumerator.Reset();
            if (enumerator.MoveNext()) {
              sciObject = (SciObject) enumerator.Current;
            }
          }
        }

        if (languageHelper.CanSetAllAttributeSectionsText(sciObject, text))
        {
          languageHelper.SetAllAttributeSectionsText(sciObject, text);
          ok = true;
        }
      } catch (Exception e)
      {
        GlobalLog.Instance.TraceException("ModelPerformers", "SciUtils.SetAttributeText()", e);
      }
      return ok;
    }
    #endregion

    #region Arrtibutes taken from AssociatesUtils
    /// <summary>
    /// Fills source with the member's model node and destination with its association target, using
    /// the member's own type.
    /// </summary>
    public static void resolveAssociationLink(SciMember member, ref Entity source, ref Entity destination)
    {
        source = SciHelper.FindModelNode( member ) as Entity;
        destination = GetAssociationLinkDestination( member ) as Entity;
    }

    public static void resolveAssociationLink(SciMember member, SciType type, ref Entity source, ref Entity destination)
    {
        source = SciHelper.FindModelNode( member ) as Entity;
        destination = GetAssociationLinkDestination( member, type ) as Entity;
    }

    public static Element GetAssociationLinkDestination( SciMember member )
    {
        Element result = null;
        if ( member is SciField )
        {
            SciField scieField = member as SciField;
            result = GetAssociationLinkDestination( scieField, scieField.Type );
        }
        else if ( member is SciCompoundMember )
        {
            SciCompoundMember scieMember = member as SciCompoundMember;
            result = GetAssociationLinkDestination( scieMember, scieMember.Type );
        }
        else if ( member is SciMethod )
        {
            SciMethod scieMethod = member as SciMethod;
            // Methods have no type here, so only an "@Associates" tag can give them a destination.
            result = GetAssociationLinkDestination( scieMethod, null );
        }
        return result;
    }

    public static Element GetAssociationLinkDestination( SciMember member, SciType type )
    {
        Element dest = null;

        string nameForTooltip = GetDocCommentPropertyIgnoreCase( member, "@Associates" );
        if ( nameForTooltip != null && nameForTooltip.Trim().Length > 0 )
        {
            Element owner = SciHelper.FindModelNode( member.ContainingClass );
            dest = SciHelper.FindClassByFQName( nameForTooltip, owner );
        }
        else if ( type != null )
        {
            SciElement e = type.ReferencedElement;
            // Example: a field of an instantiation of List resolves to the List template's model
            // node.
            while ( e is SciTemplateInstantiation )
            {
                e = ( ( SciTemplateInstantiation )e ).InstantiatedTemplate;
            }

            dest = SciHelper.FindModelNode( e );

        }
        return dest;
    }

    /// <summary>
    /// Returns the model id of the type's target as text, using the template for an instantiation,
    /// or "-1" when there is no model node.
    /// </summary>
    public static string GetTypeReferencedElement(SciType sciType)
    {
        SciElement sciTemplate = sciType.ReferencedElement;
        Element modelElement;
        if (sciTemplate is SciTemplateInstantiation)
        {
            SciTemplate instantiatedTemplate = ((SciTemplateInstantiation)sciTemplate).InstantiatedTemplate;
            modelElement = SciHelper.FindModelNode(instantiatedTemplate);
        }
        else
        {
            modelElement = SciHelper.FindModelNode( sciType.ReferencedElement );
        }
        if ( modelElement == null )
        {
            return "-1";
        }
        return modelElement.getUniqueName().getID().ToString();
    }

    /// <summary>
    /// The id string normally comes from GetTypeReferencedElement. A non-numeric string leaves the
    /// id at -1, so the result is false.
    /// </summary>
    public static bool CanSetTypeReferencedElement( SciType sciType, string type )
    {
        bool success = false;
        int elementId = -1;
        try
        {
            elementId = Convert.ToInt32( type );
        }
        catch ( FormatException )
        {
        }
        if ( elementId >= 0 )
        {
            Element dataType = ModelAccess.getInstance().findElement( elementId );
            if ( dataType != null )
            {
                SciElement sciType2 = FindCodeElement( dataType );
                if ( sciType2 != null )
                {
                    success = sciType.CanSetReferencedElement( sciType2 );
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Same id parsing as CanSetTypeReferencedElement. The reference is set without asking
    /// CanSetReferencedElement first.
    /// </summary>
    public static bool SetTypeReferencedElement( SciType sciType, string type )
    {
        bool success = false;
        int elementId = -1;
        try
        {
            elementId = Convert.ToInt32( type );
        }
        catch ( FormatException )
        {
        }
        if ( elementId >= 0 )
        {
            Element dataType = ModelAccess.getInstance().findElement( elementId );
            if ( dataType != null )
            {
                SciElement sciType2 = FindCodeElement( dataType );
                if ( sciType2 != null )
                {
                    sciType.ReferencedElement = sciType2;

                    success = true;
                }
            }
        }
        return success;
    }

    /// <summary>
    /// Returns the class for a class or class-part scope, and null for null. Any other scope throws
    /// ArgumentException.
    /// </summary>
    static public SciClass getSciClass( SciScope scope )
    {
        if ( scope == null )
            return null ;
        if ( ( scope is SciClass ) || ( scope is SciClassPart ) )
        {
            return ( scope is SciClass ) ? ( SciClass )scope : ( ( SciClassPart )scope ).CorrespondingClass;
        }
        throw new ArgumentException( "Can has SciClass or SciClassPart?" );
    }

    /// <summary>
    /// A whole class maps to its first part. A scope that is neither a class nor a class part
    /// throws ArgumentException.
    /// </summary>
    static public SciClassPart getSciClassPart( SciScope scope )
    {
        if ( scope == null )
            return null ;
        if ( scope is SciClassPart )
            return ( SciClassPart )scope;
        if ( scope is SciClass )
            return ( ( SciClass )scope ).Parts[0];
        throw new ArgumentException( "Can has SciClass or SciClassPart?" );
    }
    #endregion

    #region Path Map

    public const string DEPENDENCYLINK_TAGNAME = "link";

    public const string DEPENDENCYLINK_TAGVALUE = "dependency";

    public const string HYPERLINK_TAGVALUE = "Hyperlink";

    public const string HYPERLINK_TAGNAME = "shapeType";

    public const string SHAPETYPE_TAGNAME = "ShapeType";

    /// <summary>
    /// Prefix that marks the old names of association link tags, as in "link_clientRole".
    /// </summary>
    public const string ASSOCIATIONLINK_PROPPREFIX = "link_";

    internal abstract class AssociationLink
    {
        protected AssociationLink()
        {
        }

        /// <summary>
        /// Both design and sc association registration classes map to the sc one. Any other class
        /// passes through, and only childregClass affects the result.
        /// </summary>
        public static string AdjustRegistrationClass( Entity source, Entity destination, string childregClass )
        {
            string result = childregClass;
            switch ( childregClass )
            {
                case "rc:design:AssociationLink":
                case "rc:sc:AssociationLink":
                    result = "rc:sc:AssociationLink";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only members can be link sources. Any other element gives null.
        /// </summary>
        public static SciElement getLinkSource( SciElement linkElement )
        {
            SciElement result = null;
            if ( linkElement is SciMember )
            {
                result = linkElement;
            }
            return result;
        }

        /// <summary>
        /// Fields and compound members point at their type's target. Other members give null.
        /// </summary>
        public static SciElement getLinkDestination( SciElement linkElement )
        {
            SciElement result = null;
            if ( linkElement is SciField )
            {
                result = ( ( SciField )linkElement ).Type.ReferencedElement;
            }
            else if ( linkElement is SciCompoundMember )
            {
                result = ( ( SciCompoundMember )linkElement ).Type.ReferencedElement;
            }
            return result;
        }

    }

    internal abstract class InheritanceLink
    {
        protected InheritanceLink()
        {
        }

        /// <summary>
        /// The link element's code inheritance gives the inheriting class. Anything else gives
        /// null.
        /// </summary>
        public static SciElement getLinkSource( Element element )
        {
            SciElement result = null;
            SciInheritance scie = SciHelper.FindSciElement( element ) as SciInheritance;
            if ( scie != null )
            {
                result = scie.Inheritor;
            }
            return result;
        }

        public static SciElement getLinkDestination( Element element )
        {
            SciElement result = null;
            SciInheritance scie = SciHelper.FindSciElement( element ) as SciInheritance;
            if ( scie != null )
            {
                result = scie.ReferencedElement;
            }
            return result;
        }

        /// <summary>
        /// Template suppliers are shown with their parameter text instead of the plain qualified
        /// name.
        /// </summary>
        public static string getSupplierQualifiedName( Element link )
        {
            string result = null;
            SciElement sciDestination = getLinkDestination( link );
            if (sciDestination != null)
            {
                result = Generics.isTemplateClass(sciDestination) ? Generics.getPresentableQualifiedName(sciDestination) : sciDestination.QualifiedName;
            }
            return result;
        }

        /// <summary>
        /// Design-side generalization and implementation classes map to their sc forms. Others pass
        /// through unchanged.
        /// </summary>
        public static string AdjustRegistrationClass( Entity source, Entity destination, string childregClass )
        {
            string result = childregClass;
            switch ( childregClass )
            {
                case "rc:design:GeneralizationLink":
                    result = "rc:sc:GeneralizationLink";
                    break;
                case "rc:design:ImplementationLink":
                    result = "rc:sc:ImplementationLink";
                    break;
            }
            return result;
        }
    }

    #endregion

    #region TemplateInfo
    public static class Generics
    {
        /// <summary>
        /// Appends one adapter per constraint item of each constrained parameter, then one adapter
        /// with no constraint for each parameter that has no constraint entry.
        /// </summary>
        public static void retrieveGenericParameters(SciTemplate template, ArrayList buffer)
        {
            ArrayList sciParameters = new ArrayList();

            // First add all constrained parameters
            if (template.Constraints != null)
            {
                foreach (SciTemplateParameterConstraint currConstraints in template.Constraints.Constraints)
                {
                    SciTemplateNonSpecializedParameter currParam = currConstraints.TemplateParameter;
                    sciParameters.Add(currParam.Name);
                    foreach (SciTemplateConstraintItem constraintItem in currConstraints.ConstraintItems)
                    {
                        if (currParam != null)
                        {
                            buffer.Add(new GenericParameterPropertyAdapter(currParam, constraintItem));
                        }
                    }
                }
            }

            // Second add all non-constrained parameters
            foreach (SciTemplateNonSpecializedParameter currParam in template.TemplateParameterList.Parameters)
            {
                if (!sciParameters.Contains(currParam.Name))
                {
                    buffer.Add(new GenericParameterPropertyAdapter(currParam, null));
                }
            }
        }

        /// <summary>
        /// Returns the parameter whose name matches exactly, or null.
        /// </summary>
        private static SciElement findTemplateParameter( SciTemplate template, string parameterName )
        {
            foreach ( SciTemplateNonSpecializedParameter parameter in template.TemplateParameterList.Parameters )
            {
                if ( parameter.Name == parameterName )
                {
                    return parameter;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Builds the instantiation of target with parsed type arguments. The factory comes from
        /// the target's project, or from the source's project when the target has none.
        /// </summary>
        internal static SciTemplateInstantiation instantiateTemplate(SciTemplate target, SciElement source, string[] types)
        {
            SciGenericFactory genfactory = target.Project.GetGenericFactory();
            if (genfactory == null)
            {
                genfactory = source.Project.GetGenericFactory();
            }
            List<SciType> typeArguments = new List<SciType>();
            // A null list means one System.Object argument per template parameter.
            if (types == null)
            {
                foreach (var param in target.TemplateParameterList.Parameters)
                {
                    SciType objectType = genfactory.NewType("System.Object");
                    typeArguments.Add(objectType);
                }
            } else
            {
                foreach (string type in types)
                {
                    if (type != string.Empty)
                    {
                        try
                        {
                            // Entries that fail to parse are dropped without notice, so the
                            // argument list can be shorter than the input.
                            SciType parsedType = genfactory.NewType(type);
                            typeArguments.Add(parsedType);
                        }
                        catch (Exception)
                        {

                        }
                    } else
                    {
                        // An empty entry ends the list and adds one System.Object per template
                        // parameter. Example: splitting an empty string gives [""], so a
                        // two-parameter template gets two System.Object arguments.
                        foreach (var param in target.TemplateParameterList.Parameters)
                        {
                            SciType objectType = genfactory.NewType("System.Object");
                            typeArguments.Add(objectType);
                        }
                        break;
                    }
                }
            }
            return ((SciTemplateEx)target).getInstantiation(null, typeArguments);
        }

        /// <summary>
        /// Resolves the non-specialized name through the anchor's project and instantiates it only
        /// when it is a template with parameters. Parameter text is split on commas; an empty or
        /// missing text uses System.Object for every parameter.
        /// </summary>
        internal static SciTemplateInstantiation instantiateTemplate(string templateQualifiedName, SciElement anchor)
        {
            SciTemplateInstantiation ret = null;
            string parameters;
            string qualifiedName = UniqueNameUtil.getNonspecializedQualifiedName(templateQualifiedName, out parameters);
            SciTemplate template = anchor.Project.FindKnownClass(qualifiedName) as SciTemplate;
            if (isTemplateClass(template) && template != null)
            {
                if (parameters != null && parameters.Length > 0)
                {
                    ret = instantiateTemplate(template, anchor, parameters.Split(new char[] { ',' }));
                }
                else
                {
                    ret = instantiateTemplate(template, anchor, null);
                }
            }
            return ret;
        }

        public static void collectGenericSpecializationParameters(SciTemplateInstantiation templateInstance, ArrayList buffer)
        {
            if (templateInstance != null)
            {
                foreach (SciTemplateSpecializedParameter parameter in templateInstance.SpecializedParameters)
                {
                    buffer.Add(new GenericSpecializedParameterPropertyAdapter(parameter));
                }
            }
        }

        /// <summary>
        /// Only a SciTemplate with at least one template parameter counts as a template class.
        /// </summary>
        public static bool isTemplateClass(SciElement ssalc)
        {
            return ssalc != null && ssalc is SciTemplate && ((SciTemplate)ssalc).TemplateParameterList.Parameters.GetEnumerator().MoveNext();
        }

        public static string getPresentableQualifiedName(SciElement element)
        {
            String qfn = element.QualifiedName;
            String ret = qfn;
            if (element is SciTemplate)
            {
                String pars = ((SciTemplate) element).TemplateParameterList.Text;
                if (pars != null && !Object.ReferenceEquals(pars, String.Empty))
                {
                    // Replaces a run of digits between '<' and '>' with the parameter list text.
                    // Example: "A.List<1>" with parameter text "T" becomes "A.List<T>".
                    ret = Regex.Replace(qfn, @"(?<=\<)(\d+)(?=\>)", pars);
                }
            } else
            {
                ret = element.QualifiedName;
            }
            return ret;
        }

        private delegate SciTemplateInstantiation Lambda(SciClass sciTemplate, Lambda f);
    }

    private struct LanguageHelperConstants
    {
        public const string ADD_FIELD = "addfield";
    }
    #endregion
  }
}
