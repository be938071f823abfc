/*
 * Static helpers that sort Together model elements by meta type, metaclass, registration class or
 * meta category, and turn operation parameters and typed properties into TypedElement descriptors
 * for the XML export. getParameters picks the child-entity path or the property-list path based on
 * ModelExporter's language. Each parameter then passes through fillTypedElement, which uses
 * getType, getSCModifiers, findEntity and getContainingPackage to choose between a primitive type,
 * a library system type and an ID reference. IDs written by getID(Element) carry an "ID=" prefix
 * that getEntityByID strips before looking the entity up again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMLExport.Schema;
using Elrevia.Together.XMLExport.Schema.BaseTypes;

namespace Elrevia.Together.XMLExport
{
  public class ModelUtil
  {
    public static string metaclass(Element element)
    {
      return element.getUniqueName().getMetaclass();
    }

    public static string regClass(Element element)
    {
      return ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass");
    }

    public static string metatype(Element element)
    {
      // Reads the meta type from the model's meta info for the entity behind the element, not from
      // a property of the element.
      return ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element)).TheMetaType;
    }

    public static bool isConstructor(Element element)
    {
      string metatype = ModelUtil.metatype(element);
      // Because && binds tighter than ||, this is true for any mt:Constructor, or for a
      // "constructor" stereotype, but only in the design language.
      return "mt:Constructor".Equals(metatype) || element.hasPropertyValue("@stereotype", "constructor") && "design".Equals(ModelExporter.getLanguage());
    }

    public static bool isClassifier(Element element)
    {
      if (element == null)
        return false;
      string metatype = ModelUtil.metatype(element);
      return "mt:Class".Equals(metatype) || "mt:Interface".Equals(metatype) || "mt:Struct".Equals(metatype) || "mt:Enum".Equals(metatype) || "mt:Module".Equals(metatype) || "mt:Delegate".Equals(metatype) || "mt:design:Interface".Equals(metatype) || "mt:design:Class".Equals(metatype) || "mt:design:AssociationClass".Equals(metatype) || "mt:Typedef".Equals(metatype) || "mt:Union".Equals(metatype);
    }

    public static bool isPackage(Element element)
    {
      string metatype = ModelUtil.metatype(element);
      return "mt:Namespace".Equals(metatype) || "mt:design:Namespace".Equals(metatype);
    }

    public static bool isMethod(Element element)
    {
      string metatype = ModelUtil.metatype(element);
      // The parent-classifier check applies only to mt:design:Operation; the other meta types
      // count as methods wherever they sit.
      return "mt:Operator".Equals(metatype) || "mt:Operation".Equals(metatype) || "mt:Destructor".Equals(metatype) || "mt:Constructor".Equals(metatype) || "mt:Indexer".Equals(metatype) || "mt:design:Operation".Equals(metatype) && isClassifier(element.getParent());
    }

    public static bool isDelegate(Element element)
    {
      string regClass = ModelUtil.regClass(element);
      return "rc:Delegate".Equals(regClass);
    }

    public static bool isAttribute(Element element)
    {
      string metatype = ModelUtil.metatype(element);
      // Elements without a meta type fall back to their metaclass, so UML 2.0 parts, ports and
      // collaboration occurrences count as attributes only when a classifier owns them.
      if (metatype != null)
      {
        if ("mt:Attribute".Equals(metatype) || "mt:Property".Equals(metatype) || "mt:Event".Equals(metatype) || "mt:EnumValue".Equals(metatype))
          return true;
        if ("mt:design:Attribute".Equals(metatype) && isClassifier(element.getParent()))
          return true;
      }
      else
      {
        metatype = metaclass(element);
        if ("Part20".Equals(metatype) || "Port20".Equals(metatype) || "CollaborationOccurrence20".Equals(metatype))
        {
          if (isClassifier(element.getParent()))
            return true;
        }
      }

      return false;
    }

    public static bool isEnumValue(Element element)
    {
      return "mt:EnumValue".Equals(metatype(element)) || "EnumerationLiteral".Equals(metaclass(element));
    }

    public static bool isProperty(Element element)
    {
      return "mt:Property".Equals(metatype(element));
    }

    public static bool isEvent(Element element)
    {
      return "mt:Event".Equals(metatype(element));
    }

    public static bool isIndexer(Element element)
    {
      return "mt:Indexer".Equals(metatype(element));
    }

    public static bool isOperator(Element element)
    {
      return "mt:Operator".Equals(metatype(element));
    }

    public static bool isSubroutine(Element element)
    {
      // The flag comparison ignores case, so "True" and "TRUE" both count.
      return element.hasProperty("$issubroutine") && "true".Equals(element.getPropertyValue("$issubroutine").ToLower());
    }

    public static string getTemplateparamsText(Element element)
    {
      string names = "";
      ArrayList arrayList = new ArrayList();
      PropertyEnumeration enumeration = element.properties("$generic_parameters");
      if (enumeration == null)
        return names;
      // Joins distinct parameter names in order of first appearance; names T, U, T give "T,U"; an
      // absent property gives "".
      while (enumeration.hasMoreElements())
      {
        PropertyMap subproperties = enumeration.next().getSubproperties();
        string paramName = subproperties.getPropertyValue("$g$name");
        if (!arrayList.Contains(paramName))
        {
          arrayList.Add(paramName);
          if (names.Length != 0)
            names += ",";
          names += paramName;
        }
      }
      return names;
    }

    public static string name(Element element)
    {
      return element.getPropertyValue(XMLPropertySet.NAME);
    }

    public static void setName(Element element, string name)
    {
      try
      {
        // A vetoed rename is ignored, and the element keeps its old name.
        element.setPropertyValue(XMLPropertySet.NAME, name);
      }
      catch (VetoException)
      {
      }
    }

    public static bool isProject(Element element)
    {
      return "Project".Equals(metaclass(element));
    }

    internal static TypedElement[] getParameters(Entity operation)
    {
      // The design language reads Parameter child entities; every other language reads the
      // parameters property's subproperty maps.
      if ("design".Equals(ModelExporter.getLanguage()))
        return getParametersDesign(operation);
      return getParametersSc(operation);
    }

    internal static TypedElement[] getParametersDesign(Entity operation)
    {
      ArrayList arrayList = new ArrayList();
      try
      {
        EntityEnumeration childEntities = operation.childEntities();
        while (childEntities.hasMoreElements())
        {
          Entity entity = childEntities.next();
          if ("Parameter".Equals(metaclass(entity)))
          {
            TypedElement typedElement = fillTypedElement(operation.getModel(), entity, XMLPropertySet.TYPE, null, "Parameter", operation);
            arrayList.Add(typedElement);
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure gives null instead of a partial array; an operation with no parameters gives
        // an empty array.
        Tracer.error("Problem with parameters " + ex.Message + "\n" + ex.StackTrace, null);
        return null;
      }
      // Copies into a typed array while keeping the order in which the parameters were listed.
      TypedElement[] typedElementArray = new TypedElement[arrayList.Count];
      for (int index = 0; index < typedElementArray.Length; ++index)
        typedElementArray[index] = arrayList[index] as TypedElement;
      return typedElementArray;
    }

    internal static TypedElement[] getParametersSc(Entity operation)
    {
      ArrayList arrayList = new ArrayList();
      try
      {
        PropertyEnumeration enumeration = operation.properties(XMLPropertySet.PARAMETERS);
        while (enumeration != null && enumeration.hasMoreElements())
        {
          PropertyMap subproperties = enumeration.next().getSubproperties();
          TypedElement typedElement = fillTypedElement(operation.getModel(), subproperties, XMLPropertySet.TYPE, null, "Parameter", operation);
          arrayList.Add(typedElement);
        }
      }
      catch (Exception ex)
      {
        Tracer.error("Problem with parameters " + ex.Message + " \n" + ex.StackTrace, null);
        return null;
      }
      TypedElement[] typedElementArray = new TypedElement[arrayList.Count];
      for (int index = 0; index < typedElementArray.Length; ++index)
        typedElementArray[index] = arrayList[index] as TypedElement;
      return typedElementArray;
    }

    public static string getType(PropertyMap element)
    {
      string typeName = null;
      // Tries short type name, then return type, then type, then the second type property; an
      // empty value counts as missing, and null means none was found.
      if (element.hasProperty(XMLPropertySet.SHORT_TYPENAME))
        typeName = element.getPropertyValue(XMLPropertySet.SHORT_TYPENAME);
      if ((typeName == null || typeName.Length <= 0) && element.hasProperty(XMLPropertySet.RETURN_TYPE))
        typeName = element.getPropertyValue(XMLPropertySet.RETURN_TYPE);
      if ((typeName == null || typeName.Length <= 0) && element.hasProperty(XMLPropertySet.TYPE))
        typeName = element.getPropertyValue(XMLPropertySet.TYPE);
      if ((typeName == null || typeName.Length <= 0) && element.hasProperty(XMLPropertySet.TYPE2))
        typeName = element.getPropertyValue(XMLPropertySet.TYPE2);
      return typeName;
    }

    private static string getSCModifiers(PropertyMap propertyMap)
    {
      string modifiers = "";
      if (propertyMap.getPropertyValue("param_in") != null)
        modifiers += "in/";
      if (propertyMap.getPropertyValue("param_out") != null)
        modifiers += "out/";
      // Ref excludes byval, while in and out are added independently; in plus ref gives "in/ref/".
      // VB.NET parameters with no modifier default to "byval/".
      if (propertyMap.getPropertyValue("param_ref") != null)
        modifiers += "ref/";
      else if (propertyMap.getPropertyValue("param_byval") != null)
        modifiers += "byval/";
      if (modifiers.Length == 0 && "vbnet".Equals(ModelExporter.getLanguage()))
        modifiers = "byval/";
      return modifiers;
    }

    internal static TypedElement fillTypedElement(Elrevia.Together.OpenAPI3.Model.Elements.Model model, PropertyMap propertyMap, string typeProperty, TypedElement typedElement, string elementName, Element operation)
    {
      if (typedElement == null)
        typedElement = new TypedElement(elementName);
      string nameValue = propertyMap.getPropertyValue(XMLPropertySet.NAME);
      // Return types never take a name from the map; typeProperty is used only in this test and
      // the one that picks the return-type reference.
      if (nameValue != null && nameValue.Length > 0 && !XMLPropertySet.RETURN_TYPE.Equals(typeProperty))
        typedElement.setElementName(new XSString(nameValue));
      if (propertyMap != null)
        typedElement.setId(new XSString(getID(propertyMap, operation)));
      string type = getType(propertyMap);
      string typeReferencedElement = propertyMap.getPropertyValue(XMLPropertySet.TYPE_REFERENCED_ELEMENT);
      if (typeReferencedElement == null || typeReferencedElement.Length <= 0)
      {
        if (XMLPropertySet.RETURN_TYPE.Equals(typeProperty))
          typeReferencedElement = propertyMap.getPropertyValue(XMLPropertySet.RETURN_TYPE_REFERENCED_ELEMENT);
      }
      if (propertyMap.hasProperty(XMLPropertySet.PARAM_MULTIPLICITY))
      {
        string multiplicity = propertyMap.getPropertyValue(XMLPropertySet.PARAM_MULTIPLICITY);
        if (multiplicity != null)
          typedElement.setMultiplicity(new XSString(multiplicity));
      }
      string scModifiers = getSCModifiers(propertyMap);
      if (scModifiers.Length > 0)
        typedElement.setModifiers(new XSString(scModifiers));
      if (propertyMap.hasProperty(XMLPropertySet.PARAM_DIRECTION))
      {
        string direction = propertyMap.getPropertyValue(XMLPropertySet.PARAM_DIRECTION);
        if (direction != null && !"undefined".Equals(direction))
          typedElement.setDirection(new XSString(direction));
      }
      if (propertyMap.hasProperty(XMLPropertySet.PARAM_DEFAULTVALUE))
      {
        string defaultValue = propertyMap.getPropertyValue(XMLPropertySet.PARAM_DEFAULTVALUE);
        if (defaultValue != null)
          typedElement.setDefaultValue(new XSString(defaultValue));
      }
      // The initial value is written after the default value, so when both exist the initial value
      // wins.
      if (propertyMap.hasProperty(XMLPropertySet.INITIAL_VALUE))
      {
        string initialValue = propertyMap.getPropertyValue(XMLPropertySet.INITIAL_VALUE);
        if (initialValue != null)
          typedElement.setDefaultValue(new XSString(initialValue));
      }
      if (propertyMap.hasProperty(XMLPropertySet.ATTR_IS_ORDERED))
      {
        string isOrdered = propertyMap.getPropertyValue(XMLPropertySet.ATTR_IS_ORDERED);
        // Any non-null ordered value, even "false", marks the element ordered.
        if (isOrdered != null)
          typedElement.setIsOrdered(new XSBoolean("true"));
      }
      // A void type returns before any type, array or primitive field is set.
      if ("void".Equals(type))
        return typedElement;
      // Array types lose their suffix; "int[]" sets isArray and leaves "int".
      if (type != null && type.EndsWith("[]"))
      {
        typedElement.setIsArray(new XSBoolean(true));
        type = type.Substring(0, type.Length - 2);
      }
      Entity entityById = typeReferencedElement == null ? null : findEntity(typeReferencedElement);
      // An unresolved reference is treated as a primitive holding the raw type text.
      if (entityById == null)
      {
        typedElement.setType(new XSString(type));
        typedElement.setIsPrimitive(new XSBoolean(true));
      }
      else if (getContainingPackage(entityById).getPropertyValue(XMLPropertySet.LIBRARY_PACKAGE) != null)
      {
        string fullName = entityById.getPropertyValue(XMLPropertySet.FULL_NAME);
        if (fullName != null && fullName.Length != 0)
          typedElement.setType(new XSString(fullName));
        else
          typedElement.setType(new XSString(type));
        if ("string".Equals(type.ToLower()) || "object".Equals(type.ToLower()))
        {
          typedElement.setIsPrimitive(new XSBoolean(true));
        }
        else
        {
          typedElement.setSystemType(new XSString(name(entityById)));
          typedElement.setIsPrimitive(new XSBoolean(false));
        }
      }
      else
      {
        // Model types are linked through their "ID=" identifier so the export can refer to the
        // type element.
        typedElement.setTyperef(new XSString(getID(entityById)));
        typedElement.setType(new XSString(type));
        typedElement.setIsPrimitive(new XSBoolean(false));
      }

      return typedElement;
    }

    public static string getID(Element element)
    {
      // getEntityByID can turn this "ID=" form back into an entity.
      return "ID=" + element.getUniqueName().getID();
    }

    public static string getID(PropertyMap element, Element parent)
    {
      // Plain property maps have no model ID, so a hash-based ID is made: "ID3=" with the parent,
      // "ID2=" without. Neither starts with "ID=", so getEntityByID gives null for them.
      if (!(element is Element))
      {
        if (element != null)
        {
          if (parent != null)
            return "ID3=" + parent.GetHashCode().ToString() + "_" + element.GetHashCode().ToString();
          return "ID2=" + element.GetHashCode().ToString();
        }
        return null;
      }
      return getID(element as Element);
    }

    /// <summary>
    /// Reads the enumeration to its end while collecting distinct specs, so the caller can't reuse
    /// it afterwards.
    /// </summary>
    public static string getID(PropertyEnumeration element, Element parent)
    {
      if (element != null && parent != null)
      {
        string specs = "";
        List<string> list = new List<string>();
        while (element.hasMoreElements())
        {
          string spec = element.next().getSubproperties().getPropertyValue("$g$spec");
          if (!list.Contains(spec))
          {
            list.Add(spec);
            if (specs.Length != 0)
              specs += ",";
            specs += spec;
          }
        }
        // Specs "A", "B", "A" are joined as "A,B" and only that string's hash is used, so the same
        // spec list under the same parent gives the same ID.
        return "ID4=" + parent.GetHashCode().ToString() + "_" + specs.GetHashCode().ToString();
      }
      return null;
    }

    public static Entity getEntityByID(string ID)
    {
      if (ID != null && ID.StartsWith("ID="))
      {
        // Drops the three-character "ID=" prefix and looks up what remains.
        string id = ID.Substring(3);
        return findEntity(id);
      }
      return null;
    }

    public static bool isDiagram(Element element)
    {
      MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
      if (metaInfo == null)
        return false;
      // String == compares values in C#, so this is a content match on the meta category.
      return "Category_Diagram" == metaInfo.TheMetaCategory;
    }

    public static bool isDesignElement(Element element)
    {
      // True only for elements without a $isSourceCode property that are not classifiers,
      // diagrams, links or packages.
      return !element.hasProperty("$isSourceCode") && !ModelUtil.isClassifier(element) && (!ModelUtil.isDiagram(element) && !ModelUtil.isLink(element)) && !ModelUtil.isPackage(element);
    }

    public static bool isLink(Element element)
    {
      MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
      if (metaInfo == null)
        return false;
      return "Category_Link" == metaInfo.TheMetaCategory;
    }

    public static Entity getContainingPackage(Entity modelEntity)
    {
      if (modelEntity == null)
        return null;
      Entity parent;
      // Starts from the parent, so a package never counts as its own container; the walk stops at
      // the first Package or Project and gives null if neither exists.
      for (parent = modelEntity.getParent(); parent != null && !"Package".Equals(metaclass(parent)) && !"Project".Equals(metaclass(parent)); parent = parent.getParent())
        ;
      return parent;
    }

    public static Entity findEntity(string id)
    {
      Entity entity = null;
      try
      {
        if (id != null)
        {
          // Looks up by string first, then by integer; a non-numeric id with no string match makes
          // int.Parse throw, which is logged and gives null.
          entity = (Entity)ModelAccess.getInstance().findElement(id);
          if (entity == null)
            entity = (Entity)ModelAccess.getInstance().findElement(int.Parse(id));
          return entity;
        }
      }
      catch (Exception ex)
      {
        Tracer.error(ex, null);
        return null;
      }
      return null;
    }

    public static bool isAncestor(Entity ancestorEntity, Entity descendantEntity)
    {
      if (ancestorEntity == null || descendantEntity == null)
        return false;
      // The loop starts at the descendant itself, so an entity is its own ancestor; matching is by
      // unique name, not by reference.
      for (Entity parent = descendantEntity; parent != null; parent = parent.getParent())
      {
        if (parent.getUniqueName().Equals(ancestorEntity.getUniqueName()))
          return true;
      }
      return false;
    }

    public static bool isActivation(Element item)
    {
      return "Activation" == metaclass(item);
    }

    public static bool isSpecial(Element item)
    {
      // A null item counts as special and is handled the same way as the listed registration
      // classes.
      if (item == null)
        return true;
      string regClass = ModelUtil.regClass(item);
      if (regClass != null)
      {
        if ("rc:design:AssociationClassLinkAspect".Equals(regClass) || "rc:design:AssociationClassConnectorAspect".Equals(regClass) || "rc:design:AssociationClassConnectorAspect20".Equals(regClass) || "rc:design:AssociationClassLinkAspect20".Equals(regClass) || "rc:AssociationClassLinkAspect".Equals(regClass) || "rc:sc:AssociationClassConnectorAspect".Equals(regClass) || ("Interaction Container".Equals(regClass) || "Interaction Container Link".Equals(regClass) || ("SequenceDiagram20_LinkToInteraction".Equals(regClass) || "ValueSpecification".Equals(regClass) || "CollaborationOccurrenceOwningClassifierLink20".Equals(regClass))) || "UML20:Collaborations:CollaborationOccurrence:+type".Equals(regClass))
          return true;
      }
      return false;
    }

    public static string getFilename(ReferenceCollection refcol)
    {
      string filePath = refcol.getPropertyValue("$file");
      // Keeps the text after the last \ or / (the whole path if neither is present) and replaces
      // spaces with underscores; "dir/My Diagram.df" gives "My_Diagram.df.html".
      return filePath.Substring(filePath.LastIndexOfAny(new char[] {'\\', '/'}) + 1).Replace(' ', '_') + ".html";
    }

    public static bool isInstantiation(Entity element)
    {
      if (element == null)
        return false;
      PropertyEnumeration enumeration = element.properties("$generic_parameters");
      if (enumeration == null)
        return false;
      // True as soon as any generic parameter has a non-blank spec; specs made only of whitespace
      // don't count.
      while (enumeration.hasMoreElements())
      {
        string spec = enumeration.next().getSubproperties().getPropertyValue("$g$spec");
        if (spec != null && spec.Trim().Length > 0)
          return true;
      }
      return false;
    }
  }
}
