/*
 * Builds a source-code model (SCI) for one target language from a design model, using entity and
 * property providers looked up per language in a providers pool. SCICreatorImpl is the creator
 * that providers call back into. createSCIEntity asks a provider to create SCI entities, records
 * each design→SCI pair in a shared map, then runs property providers on every created pair.
 * Providers reach parents through getSCIParent, which converts ancestors on demand through the
 * same map. Reference collections are queued during creation and filled only when createReferences
 * runs, which must come after the referenced entities have been converted, because it resolves
 * them through the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
using PropertyEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration;
using ReferenceEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration;
using ReferenceCollectionEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.ReferenceCollectionEnumeration;
using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
using BaseElement = Elrevia.Together.OpenAPI3.Model.Elements.Element;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using Link = Elrevia.Together.OpenAPI3.Model.Elements.Link;
using ModelAccess = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess;
using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
using Property = Elrevia.Together.OpenAPI3.Model.Elements.Property;
using ReferenceCollection = Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
using Reference = Elrevia.Together.OpenAPI3.Model.Elements.Reference;
using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;
using TemplateHelper = Elrevia.Together.OpenAPI3.Model.Utils.TemplateHelper;
using LinkedHashtable = Elrevia.Together.InternalAPI.Util.LinkedHashtable;
using InplaceParser = Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils.InplaceParser;
using GlobalLog = Elrevia.Together.InternalAPI.Diagnostics.GlobalLog;
using VetoException = Elrevia.Together.OpenAPI3.Model.Elements.VetoException;

namespace Elrevia.Together.Transformations.TransformToSource
{
  /// <summary>
  /// Converts design entities on demand and caches each result, so one design entity yields at most
  /// one SCI entity per creator instance. Creation helpers turn VetoException or a null result into
  /// a null return.
  /// </summary>
  internal class SCICreatorImpl : ISCICreator
  {
    /// <summary>
    /// Root of the SCI model; getSCIParent returns it for design entities that have no parent.
    /// </summary>
    private Entity mySCIRoot;
    private Entity myDesignRoot;
    /// <summary>
    /// Supplies entity providers looked up by language and design entity, and property providers
    /// looked up by language, design entity and property name.
    /// </summary>
    private IProvidersPool myProvidersPool;
    private string myLanguage;
    /// <summary>
    /// Property names that getPropertiesNames always yields first, even when the design entity
    /// lacks them, so their property providers still get a chance to run.
    /// </summary>
    private string[] myAdditionalProperties = new string[] { "$name" };
    /// <summary>
    /// Design reference collections queued by addDesignReferenceCollection; only the keys matter
    /// (values are null) and createReferences walks them in insertion order.
    /// </summary>
    private LinkedHashtable myDesignReferenceCollections = new LinkedHashtable();
    /// <summary>
    /// Design entity to SCI entity map filled by createSCIEntity; it is both the conversion cache
    /// and the lookup used when references are rebuilt.
    /// </summary>
    private Hashtable myDesignToSCI = new Hashtable();

    public SCICreatorImpl(string language, Entity sciRoot, IProvidersPool providersPool, Entity designRoot)
	{
      mySCIRoot = sciRoot;
      myProvidersPool = providersPool;
      myDesignRoot = designRoot;
      myLanguage = language;
	}

    /* (non-Javadoc)
     * @see ISCICreator.getTargetLanguage()
     */
    public string getTargetLanguage()
    {
      return myLanguage;
    }

    /* (non-Javadoc)
     * @see ISCICreator.generateUniqueName(string, Entity)
     */
    public string generateUniqueName(string prefix, Entity entity)
    {
      // The suffix starts at 1 and grows until a free name is found: prefix "arg" gives "arg1", or
      // "arg2" if "arg1" already has a value. Only a null property value counts as free.
      int index = 1;
      while (true)
      {
        string name = prefix + string.Format("{0}", index);
        if (entity.getPropertyValue(name) == null) 
        {
          return name;
        }
        index++;
      };
    }

    /* (non-Javadoc)
     * @see ISCICreator.setProperty(Entity, string, string)
     */
    public Property setProperty(Entity entity, string propertyName, string propertyValue)
    {
      // A vetoed value is swallowed, so callers detect rejection by the null return.
      Property property = null;
      try 
      {
        property = entity.setPropertyValue(propertyName, propertyValue);
      } 
      catch (VetoException e) 
      {
        // Property not set, null value will be returned
      }
      return property;
    }

    /* (non-Javadoc)
     * @see ISCICreator.setMultiProperty(Entity, string, ICollection)
     */
    public Property setMultiProperty(Entity entity, string propertyName, ICollection propertyValues)
    {
      // Remove old values
      PropertyEnumeration penum = entity.properties(propertyName);
      // Every existing value with this name is set to null first; a veto on one value leaves it in
      // place and the loop moves on.
      while (penum.hasMoreElements())
      {
        try 
        {
          penum.next().setValue(null);
        } 
        catch (VetoException e) 
        {
          // do nothing
        }
      }
      // Set new values
      foreach (object value in propertyValues) 
      {
        try 
        {
          // Each element is cast to string, so the collection must hold strings; a vetoed value is
          // skipped and the rest are still added.
          entity.addProperty(propertyName, (string)value);
        } 
        catch (VetoException e) 
        {
          // do nothing - continue with another value
        }
      }
      return entity.getProperty(propertyName);
    }

    /* (non-Javadoc)
     * @see ISCICreator.createSCIChildEntity(string, Entity, Entity, string)
     */
    public Entity createSCIChildEntity(string registrationClass, Entity sciParent, Entity template, string futureName)
    {
      Entity entity = null;
      try 
      {
        // A veto leaves entity null, as does a null return from createChildEntity; both cases
        // reach the diagnostic below.
        entity = sciParent.createChildEntity(registrationClass, template);
      } 
      catch (VetoException e) 
      {
        // printing messages about not created elements userfriendly
      }
      if (entity == null)
      {
        // futureName is used only in this message, because the entity was never created and has no
        // name of its own.
        Diagnostic.Instance.printMessageCantCreate(registrationClass, futureName, sciParent);
      }
      return entity;
    }

    /* (non-Javadoc)
     * @see ISCICreator.createSCIChildReferenceCollection(string, Entity, Entity, string)
     */
    public Entity createSCIChildReferenceCollection(string registrationClass, Entity sciParent, Entity template, string futureName)
    {
      ReferenceCollection entity = null;
      try 
      {
        // Same veto and diagnostic handling as createSCIChildEntity, but creates a child reference
        // collection.
        entity = sciParent.createChildReferenceCollection(registrationClass, template);
      } 
      catch (VetoException e) 
      {
        // printing messages about not created elements userfriendly
      }
      if (entity == null)
      {
        Diagnostic.Instance.printMessageCantCreate(registrationClass, futureName, sciParent);
      }
      return entity;
    }

    /* (non-Javadoc)
     * @see ISCICreator.createSCIChildEntity(string, Entity, Hashtable, string)
     */
    public Entity createSCIChildEntity(string entityType, Entity sciParent, Hashtable templateProperties, string futureName)
    {
      // Wraps the property table in a fresh template under "ElementProperties" and delegates to
      // the template overload, so veto and diagnostic handling are shared.
      Entity template = ModelAccess.getInstance().createEntityTemplate();
      template.setObjectPropertyValue("ElementProperties", templateProperties);
      return createSCIChildEntity(entityType, sciParent, template, futureName);
    }

    /**
     * Returns true if there is an EntityProvider registered for the given (design)
     * entity.
     */
    private bool supports(Entity designEntity)
    {
      // getSCIParent uses this to skip design parents that the current language has no provider
      // for.
      IEntityProvider provider = myProvidersPool.getEntityProvider(myLanguage, designEntity);
      return provider != null;
    }

    /* (non-Javadoc)
     * @see ISCICreator.createSCIEntity(Entity)
     */
    public Entity createSCIEntity(Entity designEntity)
    {
      if (designEntity == null) return null;

      // Cache hit: repeated requests, such as from getSCIParent for several children of one
      // parent, get the same SCI entity back.
      if (myDesignToSCI.Contains(designEntity))  // this element has been already created
      {
        return (Entity)myDesignToSCI[designEntity];
      }

      IEntityProvider provider = myProvidersPool.getEntityProvider(myLanguage, designEntity);
      if (provider == null) return null;

      // A provider may create several SCI entities in one call; the table maps each design entity
      // to its SCI entity. Passing this creator lets the provider convert parents and related
      // entities recursively.
      Hashtable createdEntities = provider.createEntity(designEntity, this);
      Entity entityToReturn = null;

      if (createdEntities != null)
      {
        // Only the entry for designEntity itself is returned; other entries are mapped and get
        // their properties copied. The result is null if the provider produced no entry for it.
        entityToReturn = createdEntities[designEntity] as Entity;

        IDictionaryEnumerator enumerator = createdEntities.GetEnumerator();
        while (enumerator.MoveNext())
        {
          Entity designEnt = enumerator.Key as Entity;
          Entity sciEnt = enumerator.Value as Entity;
          // Add to map
          this.myDesignToSCI.Add(designEnt, sciEnt);

          // The map entry is added before properties are copied, so a property provider that calls
          // createSCIEntity for the same design entity gets the cached SCI entity.
          foreach (string propName in getPropertiesNames(designEnt))
          {
            // Each property name is resolved to its own provider; names with no provider are not
            // copied, and "$name" is tried even when the design entity lacks it.
            IPropertyProvider propProvider = myProvidersPool.getPropertyProvider(myLanguage, designEnt, propName);
            if (propProvider != null)
              propProvider.copyProperty(designEnt, sciEnt, propName, this);
          }
        }
      }

      return entityToReturn;
    }

    /**
	 * Returns designEntity property names + additonal properties (which are
	 * returned even if they are not present in designEntity - if present they
	 * must be listed before other elements returned by property enumeration,
	 * yet if present, they must not be returned two times).
	 */
    private ICollection getPropertiesNames(Entity entity)
    {
      // Example: with additional names {"$name"} and design properties "@visibility", "$name", the
      // result is "$name", "@visibility"; the Contains check drops the second "$name".
      ArrayList list = new ArrayList();
      for (int i = 0; i < myAdditionalProperties.Length; i++)
      {
        list.Add(myAdditionalProperties[i]);
      }

      PropertyEnumeration penum = entity.properties();
      while (penum.hasMoreElements())
      {
        Property prop = penum.next();
        if (!list.Contains(prop.getName()))
        {
          list.Add(prop.getName());
        }
      }

      return list;
    }

    /* (non-Javadoc)
     * @see ISCICreator.getSCIParent(Entity)
     */
    public Entity getSCIParent(Entity designEntity)
    {
      // Walks up the design tree: no parent gives the SCI root, an unsupported parent is skipped
      // in favour of its own parent, and the first supported ancestor is converted or taken from
      // the cache.
      Entity designParent = designEntity.getParent();
      if (designParent == null) return mySCIRoot;

      if (!supports(designParent))
      {
        return getSCIParent(designParent);
      }

      return createSCIEntity(designParent);
    }

    /// <summary>
    /// Null-tolerant string equality: two nulls are equal, and a null compared with a non-null
    /// string gives false. ParametrizedEntityProvider.checkExistance uses it.
    /// </summary>
    public static bool EqualStrings(string s1, string s2)
    {
      if (s1 == null && s2 == null) return true;
      if (s1 != null) return s1.Equals(s2);
      return s2.Equals(s1);
    }

    /**
     * Adds reference collection in given design model directed for final creation of references.
     *
     * Parameter <code>refCol</code> can be null, in this case method does nothing.
     */
    public void addDesignReferenceCollection(ReferenceCollection refCol)
    {
      if (refCol == null) return;
      // The null value only fills the table slot; the keys form the ordered work list for
      // createReferences.
      this.myDesignReferenceCollections.Add(refCol, null);
    }

    /** 
	 * Search for a SCI element corresponding to a given design reference.
	 */
    private Reference findSciReference(Reference designReference)
    {
      // Recursion ends at a reference collection, which is looked up directly in the map. For a
      // nested reference, the parent's SCI reference is resolved first, then its children are
      // scanned for the first one pointing at the SCI entity mapped from this reference's entity;
      // null if none matches.
      if (designReference is ReferenceCollection)
      {
        return this.myDesignToSCI[designReference] as ReferenceCollection;
      }

      Reference parentSciReference = findSciReference(designReference.getParentReference());
      Entity sciEntity = this.myDesignToSCI[designReference.getEntity()] as Entity;
      ReferenceEnumeration sciReferenceEnum = parentSciReference.references();
      while (sciReferenceEnum.hasMoreElements())
      {
        Reference sciReference = sciReferenceEnum.next();
        if (sciReference.getEntity().Equals(sciEntity))
        {
          return sciReference;
        }
      }
      return null;
    }

    /// <summary>
    /// Call after entity conversion: each queued design collection is paired with its mapped SCI
    /// collection, and references are resolved through myDesignToSCI, so unconverted entities get
    /// no reference.
    /// </summary>
    public void createReferences()
    {
      Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection sciRefCol;

      foreach (Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection designRefCol in this.myDesignReferenceCollections.Keys) 
      {
        sciRefCol = myDesignToSCI[designRefCol] as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;

        createChildReferences(designRefCol, sciRefCol);
      }
    }

    /// <summary>
    /// Mirrors the design reference tree under sourceRef. A null sourceRef ends the branch, so when
    /// a reference cannot be found or created, its whole subtree is skipped.
    /// </summary>
    private void createChildReferences(Reference designRef, Reference sourceRef) 
    {
      if (sourceRef == null)
        return;
      ReferenceEnumeration childs = designRef.references();
      while (childs.hasMoreElements()) 
      {
        Reference designChild = childs.next();
        Reference refResult = null;

        Entity sciEnt = myDesignToSCI[designChild.getEntity()] as Entity;

        // A child whose entity was never converted gets no SCI reference; refResult stays null and
        // its subtree is skipped by the recursive call.
        if (sciEnt != null) 
        {
          // An existing SCI reference to the same entity is reused rather than adding a second
          // one.
          refResult = findSciReference(designChild);

          if (refResult == null)
          {
            try 
            {
              refResult = sourceRef.addReference(sciEnt, null);
            } 
            catch (VetoException e) 
            {
              // Not created, prepared result will be null
            }
          }
          if (refResult != null)
          {
            // All properties of the design reference are copied by name, on both reused and new
            // references; vetoed values are skipped.
            PropertyEnumeration penum = designChild.properties();
            while (penum.hasMoreElements())
            {
              Property prop = penum.next();
              try 
              {
                refResult.setPropertyValue(prop.getName(), prop.getValue());
              } catch (VetoException e) 
              {
                // do nothing
              }
            }
          }
        }
        createChildReferences(designChild, refResult);
      }
    }
  }

  /// <summary>
  /// Copies a design visibility onto the SCI entity after mapping it to a target-language keyword
  /// that depends on whether the owner is a class.
  /// </summary>
  internal class VisibilityPropertyProvider : IPropertyProvider
  {
    public void copyProperty(Entity designEntity, Entity sciEntity, string propertyName, ISCICreator creator)
    {
      BaseElement parent = designEntity.getParent();
      // Only a parent whose metatype is a design Class or AssociationClass counts as a class.
      bool isParentClass = 
        parent != null && 
        ("mt:design:Class".Equals(parent.getMetaInfo().TheMetaType) ||
        "mt:design:AssociationClass".Equals(parent.getMetaInfo().TheMetaType));

      string visibility = null;
      string oldVisibility = designEntity.getPropertyValue(propertyName);

      // Mapping: public stays public; protected stays protected in a class, otherwise public;
      // package becomes internal; private stays private in a class, otherwise internal. Example: a
      // private member of a non-class parent becomes internal. Null or unknown values leave
      // visibility null.
      if (oldVisibility != null)
      {
        switch (oldVisibility)
        {
          case "public": 
            visibility = "public";
            break;
          case "protected": 
            visibility = isParentClass ? "protected" : "public";
            break;
          case "package": 
            visibility = "internal";
            break;
          case "private": 
            visibility = isParentClass ? "private" : "internal";
            break;
        }
      }

      // A null visibility is still passed on, so the SCI entity is set to null rather than left
      // unchanged.
      creator.setProperty(sciEntity, propertyName, visibility);
    }
  }

  /// <summary>
  /// Handles elements with a "$UmlTextParams" parameter string: it rewrites that string into a
  /// comma-joined "name:type" form and reuses an existing SCI entity only when the parameters
  /// match.
  /// </summary>
  internal class ParametrizedEntityProvider : SimpleEntityProvider
  {
    public ParametrizedEntityProvider(string creationType, bool copyName)
      : base(creationType, null, null, copyName)
    {
    }
    public ParametrizedEntityProvider(string creationType, Hashtable templateProperties, bool copyName)
      : base(creationType, templateProperties, copyName)
    {
    }
    public ParametrizedEntityProvider(string creationType, string propertyName, string propertyValue, bool copyName)
      : base(creationType, propertyName, propertyValue, copyName)
    {
    }

    protected override Entity checkExistance(Entity designEntity, Entity sciParent, ISCICreator creator)
    {
      // Beyond the base match, the existing entity's parameter string must equal the processed
      // design parameters; otherwise null is returned and the existing entity is not reused.
      Entity sciEntity = base.checkExistance(designEntity, sciParent, creator);
      if (sciEntity == null) return null;

      string processedParameters = this.processParameters(designEntity, designEntity.getPropertyValue("$UmlTextParams"));
      return SCICreatorImpl.EqualStrings(sciEntity.getPropertyValue("$UmlTextParams"), processedParameters) ? sciEntity : null;
    }

    protected override string processPropertyValue(Entity designEntity, string propertyName)
    {
      switch (propertyName)
      {
        case "$UmlTextParams":
          return this.processParameters(designEntity, designEntity.getPropertyValue(propertyName));
      }
      return base.processPropertyValue(designEntity, propertyName);
    }

    protected virtual string processParameters(Entity entity, string parameters)
    {
      // Example: parsed parameters "a" of type " int " and "b" with no type give
      // "a:int,b:Object_", plus a localized message about b. Names and types are trimmed and
      // joined without spaces.
      InplaceParser.IParameter[] arrParams = InplaceParser.ParseParameterString(parameters);
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      for (int i = 0; i < arrParams.Length; ++i)
      {
        if (sb.Length > 0) sb.Append(",");
        sb.Append(arrParams[i].ParamName.Trim());
        sb.Append(":");
        string typeString = arrParams[i].ParamType;
        if (typeString == null)
        {
          typeString = "Object_";
          Diagnostic.Instance.printLocalizedMessage("Transformations.absentParamType", new object[] { arrParams[i].ParamName });
        }
        sb.Append(typeString.Trim());
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// VB constructors are created as "rc:Constructor"; the written parameter string comes from
  /// Utils.correctParamStringToVB, while checkExistance still compares using the inherited
  /// processParameters.
  /// </summary>
  internal class VBConstructorEntityProvider : ParametrizedEntityProvider
  {
    public VBConstructorEntityProvider()
      : base("rc:Constructor", "$UmlTextParams", null, false)
    {
    }
    protected override string processPropertyValue(Entity designEntity, string propertyName)
    {
      switch (propertyName)
      {
        case "$UmlTextParams":
          return Utils.correctParamStringToVB(designEntity, designEntity.getPropertyValue(propertyName));
      }
      return base.processPropertyValue(designEntity, propertyName);
    }
  }

  /// <summary>
  /// C++ constructors are created as "rc:Constructor"; the written parameter string comes from
  /// Utils.correctParamStringToCpp, while checkExistance still uses the inherited
  /// processParameters.
  /// </summary>
  internal class CppConstructorEntityProvider : ParametrizedEntityProvider
  {
    public CppConstructorEntityProvider()
      : base("rc:Constructor", "$UmlTextParams", null, false)
    {
    }
    protected override string processPropertyValue(Entity designEntity, string propertyName)
    {
      switch (propertyName)
      {
        case "$UmlTextParams":
          return Utils.correctParamStringToCpp(designEntity, designEntity.getPropertyValue(propertyName));
      }
      return base.processPropertyValue(designEntity, propertyName);
    }
  }

  /// <summary>
  /// VB operations: processParameters is overridden, so both the existence check and the written
  /// "$UmlTextParams" use the VB parameter conversion.
  /// </summary>
  internal class VBMethodEntityProvider : ParametrizedEntityProvider
  {
    public VBMethodEntityProvider()
      : base("rc:Operation", getTemplateProperties(), true)
    {
    }
    protected override string processParameters(Entity entity, string parameters)
    {
      return Utils.correctParamStringToVB(entity, parameters);
    }
    protected override string processPropertyValue(Entity designEntity, string propertyName)
    {
      switch (propertyName)
      {
        // Example: a "$ReturnTypeName" that is null, blank or "Void" in any case gives "True";
        // "int" gives "False".
        case "$issubroutine":
          // if the return value is void, add true
          string retType = designEntity.getPropertyValue("$ReturnTypeName");
          if (retType == null || retType.Trim().Length <= 0 || "void".Equals(retType.ToLower()))
          {
            return bool.TrueString;
          }
          return bool.FalseString;
        case "$UmlTextParams":
          return processParameters(designEntity, designEntity.getPropertyValue(propertyName));
      }
      return base.processPropertyValue(designEntity, propertyName);
    }

    /// <summary>
    /// Names the two properties that processPropertyValue computes, with null values.
    /// </summary>
    private static Hashtable getTemplateProperties()
    {
      Hashtable templateProperties = new Hashtable();
      templateProperties["$issubroutine"] = null;
      templateProperties["$UmlTextParams"] = null;
      return templateProperties;
    }
  }

  /// <summary>
  /// C++ operations use the C++ parameter conversion for both the existence check and the written
  /// parameters; "$issubroutine" has no case here and falls through to the base class.
  /// </summary>
  internal class CppMethodEntityProvider : ParametrizedEntityProvider
  {
    public CppMethodEntityProvider():base("rc:Operation", getTemplateProperties(), true)
    {
    }
    protected override string processParameters(Entity entity, string parameters)
    {
      return Utils.correctParamStringToCpp(entity, parameters);
    }
    protected override string processPropertyValue(Entity designEntity, string propertyName)
    {
      switch (propertyName)
      {
        case "$UmlTextParams":
          return processParameters(designEntity, designEntity.getPropertyValue(propertyName));
      }
      return base.processPropertyValue(designEntity, propertyName);
    }

    private static Hashtable getTemplateProperties()
    {
      Hashtable templateProperties = new Hashtable();
      templateProperties["$issubroutine"] = null;
      templateProperties["$UmlTextParams"] = null;
      return templateProperties;
    }
  }

  /// <summary>
  /// Ignores the design entity's own properties and creates a fixed protected "Finalize" override,
  /// marked as a subroutine, under the design entity's SCI parent; null if there is no parent.
  /// </summary>
  internal class VBDestructorEntityProvider : SimpleEntityProvider
  {
    public VBDestructorEntityProvider()
      : base("rc:Operation", null, null, false)
    {
    }
    protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
    {
      Entity scParent = creator.getSCIParent(designEntity);
      if (scParent != null)
      {
        Hashtable templateProps = new Hashtable();
        templateProps["$name"] = "Finalize";
        templateProps["$issubroutine"] = bool.TrueString;
        templateProps["@visibility"] = "protected";
        templateProps["$overloads"] = bool.TrueString;
        templateProps["$Override"] = bool.TrueString;

        // "Finalize" also serves as the name in a cannot-create diagnostic.
        return creator.createSCIChildEntity(myCreationType, scParent, templateProps, templateProps["$name"] as string);
      }

      return null;
    }
  }

  /// <summary>
  /// A return type is written only when "$issubroutine" is exactly "False" and the value is not
  /// "void" in any case, e.g. "int" is converted by Utils.correctTypeToVB; subroutines get null.
  /// </summary>
  internal class VBMethodReturnTypeProvider : CopyPropertyProvider
  {
    protected override string processValue(Entity designEntity, Entity sciEntity, string propertyName, string oldValue)
    {
      string isSubroutine = sciEntity.getPropertyValue("$issubroutine");
      return bool.FalseString.Equals(isSubroutine) && oldValue != null && oldValue.ToLower() != "void" ? Utils.correctTypeToVB(designEntity, oldValue) : null;
    }
  }

  internal class AssociationEndLinkEntityProvider : SimpleEntityProvider
  {
    public AssociationEndLinkEntityProvider()
      : base(null, true)
    {
    }
    protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
    {
      Entity target = null;
      Entity association = null;
      Link link = designEntity;
      // The link's direction depends on the source's registration class: if the source is an
      // association-class link aspect, the association class is named by the source's
      // "@associationAsClass" and the target is the destination; otherwise the roles are swapped.
      // Both ends go through createSCIEntity, so cached conversions are reused.
      if (link.Source.getPropertyValue("$registrationClass").Equals("rc:design:AssociationClassLinkAspect") ||
          link.Source.getPropertyValue("$registrationClass").Equals("rc:design:AssociationClassLinkAspect20"))
      {
        association = creator.createSCIEntity(ModelAccess.getInstance().findElement(link.Source.getPropertyValue("@associationAsClass")) as Entity);
        target = creator.createSCIEntity(link.Destination as Entity);
      }
      else
      {
        target = creator.createSCIEntity(link.Source as Entity);
        association = creator.createSCIEntity(ModelAccess.getInstance().findElement(link.Destination.getPropertyValue("@associationAsClass")) as Entity);
      }
      // Both ends must have converted; otherwise no association end is created.
      if (target == null || association == null) return null;

      Entity connector = null;
      // The connector is the destination of the first child whose metaclass is
      // "AssociationClassConnectorAspect".
      EntityEnumeration associationConnectors = association.childEntities();
      while (associationConnectors.hasMoreElements())
      {
        Entity child = associationConnectors.next();
        if (child.getUniqueName().getMetaclass().Equals("AssociationClassConnectorAspect"))
        {
          connector = child.Destination as Entity;
          break;
        }
      }
      if (connector == null) return null;

      // The template carries multiplicity, qualifier and role from the design end;
      // FillTemplateForLink receives the connector and the target, and the end is created as a
      // child of the connector.
      Entity template = ModelAccess.getInstance().createEntityTemplate();
      Hashtable templateProperties = new Hashtable();
      template.setObjectPropertyValue("ElementProperties", templateProperties);
      templateProperties["@multiplicity"] = designEntity.getPropertyValue("@multiplicity");
      templateProperties["@qualifier"] = designEntity.getPropertyValue("@qualifier");
      templateProperties["@role"] = designEntity.getPropertyValue("@role");

      TemplateHelper.FillTemplateForLink(template, connector, target);
      return creator.createSCIChildEntity("rc:association_end", connector, template, designEntity.getPropertyValue("$name"));
    }
  }

  internal class NoteEntityProvider : SimpleEntityProvider
  {
    public NoteEntityProvider()
      : base("Note", true)
    {
    }
    /// <summary>
    /// After the base creation, a non-null note is also added as a reference to every reference
    /// collection of the SCI parent whose "$defaultDiagram" is "True"; vetoes are ignored.
    /// </summary>
    protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
    {
      Entity result = base.createSingleEntity(designEntity, creator);
      if (result != null)
      {
        // getSCIParent repeats the parent lookup; already converted ancestors come back from the
        // creator's cache.
        Entity scParent = creator.getSCIParent(designEntity);
        ReferenceCollectionEnumeration colEnum = scParent.childReferenceCollections();
        while (colEnum.hasMoreElements())
        {
          ReferenceCollection refCol = colEnum.next();
          if (bool.TrueString.Equals(refCol.getPropertyValue("$defaultDiagram")))
          {
            try
            {
              refCol.addReference(result, null);
            }
            catch (VetoException e)
            {
              // do nothing
            }
          }
        }
      }
      return result;
    }
  }

  internal class DefaultDiagramEntityProvider : SimpleEntityProvider
  {
    public DefaultDiagramEntityProvider()
      : base(null, true)
    {
    }
    /// <summary>
    /// Nothing new is created: the design diagram maps to the first "$defaultDiagram" collection of
    /// the SCI parent, and the design collection is queued so createReferences later copies its
    /// references into it. Null if the parent has none.
    /// </summary>
    protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
    {
      Entity parent = creator.getSCIParent(designEntity);

      if (parent != null)
      {
        ReferenceCollectionEnumeration colEnum = parent.childReferenceCollections();
        while (colEnum.hasMoreElements())
        {
          ReferenceCollection refCol = colEnum.next();
          if (bool.TrueString.Equals(refCol.getPropertyValue("$defaultDiagram")))
          {
            // A design entity that is not a ReferenceCollection becomes null here, which
            // addDesignReferenceCollection ignores.
            creator.addDesignReferenceCollection(designEntity as ReferenceCollection);
            return refCol;
          }
        }
        return null;
      }
      else
      {
        // No parent means no default diagram to map to; only a trace entry is written.
        GlobalLog.Instance.Trace(5, "Info", "TransformToCode", this, "Parent was not created", null);
        return null;
      }
    }
  }
}
