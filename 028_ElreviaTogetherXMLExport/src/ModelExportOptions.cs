/*
 * Decides which model entities an export includes by checking two things: a visibility filter and
 * a scope rooted at one entity. isSatisfy combines the two checks. isSatisfyScope records each
 * entity it accepts in a list that persists across calls, so a later check of the same entity
 * returns true at once. The per-visibility flags all start as true and can be changed through the
 * setter pairs at any time before or between checks.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMLExport.Schema.Types;

namespace Elrevia.Together.XMLExport
{
  public class ModelExportOptions
  {
    /// <summary>
    /// Holds every entity accepted by isSatisfyScope; a hit here skips all the ancestry and diagram
    /// checks.
    /// </summary>
    private ArrayList myInScopeElements;
    private Entity myScopeEntity;
    private bool myIsExportPrivateMembers;
    private bool myIsExportProtectedMembers;
    private bool myIsExportPublicMembers;
    private bool myIsExportPackageLocalMembers;
    private bool myIsExportInternalMembers;
    private bool myIsExportSubpackages;
    private bool myIsExportProtectedInternalMembers;

    /// <summary>
    /// Every visibility flag and the subpackage flag start as true, so with no setter calls only
    /// the scope limits the export.
    /// </summary>
    public ModelExportOptions(Entity scopeEntity)
    {
      myScopeEntity = scopeEntity;
      myIsExportPrivateMembers = true;
      myIsExportInternalMembers = true;
      myIsExportProtectedInternalMembers = true;
      myIsExportProtectedMembers = true;
      myIsExportPublicMembers = true;
      myIsExportPackageLocalMembers = true;
      myIsExportSubpackages = true;
      myInScopeElements = new ArrayList();
    }

    public bool getExportPrivateMembers()
    {
      return myIsExportPrivateMembers;
    }

    public void setExportPrivateMembers(bool export)
    {
      myIsExportPrivateMembers = export;
    }

    public bool getExportProtectedMembers()
    {
      return myIsExportProtectedMembers;
    }

    public void setExportProtectedMembers(bool export)
    {
      myIsExportProtectedMembers = export;
    }

    public bool getExportPublicMembers()
    {
      return myIsExportPublicMembers;
    }

    public void setExportPublicMembers(bool export)
    {
      myIsExportPublicMembers = export;
    }

    public bool getExportInternalMembers()
    {
      return myIsExportInternalMembers;
    }

    public void setExportInternalMembers(bool export)
    {
      myIsExportInternalMembers = export;
    }
  
    public bool getExportProtectedInternalMembers()
    {
      return myIsExportProtectedInternalMembers;
    }

    public void setExportProtectedInternalMembers(bool export)
    {
      myIsExportProtectedInternalMembers = export;
    }
  
    public bool getExportPackageLocalMembers()
    {
      return myIsExportPackageLocalMembers;
    }

    public void setExportPackageLocalMembers(bool export)
    {
      myIsExportPackageLocalMembers = export;
    }

    public bool getExportSubpackages()
    {
      return myIsExportSubpackages;
    }

    public void setExportSubpackages(bool export)
    {
      myIsExportSubpackages = export;
    }

    public bool isSatisfy(Entity entity)
    {
      // The non-short-circuit & always runs isSatisfyScope, so an entity filtered out by
      // visibility can still be added to the in-scope list.
      return isSatisfyOptions(entity) & isSatisfyScope(entity);
    }

    public bool isSatisfyOptions(Entity entity)
    {
      if (entity == null)
        return false;
      string visibility = Visibility.getBaseValue(entity.getPropertyValue(XMLPropertySet.VISIBILTY));
      // Enums count as public whatever visibility they store; if reading the meta info throws, the
      // stored visibility is kept.
      try
      {
        string theMetaType = entity.getMetaInfo().TheMetaType;
        if (theMetaType != null && theMetaType == "mt:Enum")
          visibility = Visibility.PUBLIC;
      }
      catch
      {
      }
      if (Visibility.PRIVATE.Equals(visibility))
        return getExportPrivateMembers();
      if (Visibility.PROTECTED.Equals(visibility))
        return getExportProtectedMembers();
      // Both internal and package visibility are decided by the internal flag here; a visibility
      // matching none of these tests is accepted.
      if (Visibility.INTERNAL.Equals(visibility) || Visibility.PACKAGE.Equals(visibility))
        return getExportInternalMembers();
      if (Visibility.PUBLIC.Equals(visibility))
        return getExportPublicMembers();
      if (Visibility.PROTECTED_INTERNAL.Equals(visibility))
        return getExportProtectedInternalMembers();
      if (Visibility.PACKAGE.Equals(visibility))
        return getExportPackageLocalMembers();
      return true;
    }

    public bool isSatisfyScope(Entity modelEntity)
    {
      if (modelEntity == null)
        return false;
      string metaclass = ModelUtil.metaclass(modelEntity);
      // Cached entities bypass the subpackage rule below, even if that flag was turned off after
      // they were cached.
      if (myInScopeElements.Contains(modelEntity))
        return true;
      // Rejects only a Package strictly below the scope when subpackages are off; isAncestor
      // counts the scope itself, hence the identity test.
      if ("Package".Equals(ModelUtil.metaclass(modelEntity)) &&
          ModelUtil.isAncestor(myScopeEntity, modelEntity) &&
          (object)modelEntity != (object)myScopeEntity &&
          !getExportSubpackages())
        return false;
      // Entities inside the scope are accepted, including the scope entity itself.
      if (ModelUtil.isAncestor(myScopeEntity, modelEntity))
      {
        addInScopeElement(modelEntity);
        return true;
      }
      // Entities enclosing the scope are also accepted, so the export keeps the containers above
      // it.
      if (ModelUtil.isAncestor(modelEntity, myScopeEntity))
      {
        addInScopeElement(modelEntity);
        return true;
      }
      // With a diagram as scope, a non-diagram entity qualifies if the diagram references it, or
      // through its owning Object or SD20_Lifeline; a missing owner gives isSatisfy(null), which
      // is false.
      if (ModelUtil.isDiagram(myScopeEntity) && !ModelUtil.isDiagram(modelEntity))
      {
        ReferenceCollection refcol = (ReferenceCollection)myScopeEntity;
        if (refcol.FindReferenceForOrigin(modelEntity) != null)
        {
          addInScopeElement(modelEntity);
          return true;
        }
        if ("Activation".Equals(metaclass) && isSatisfy(ModelSearchHelper.FindParentByMetaclass(modelEntity, new string[] { "Object" })))
        {
          addInScopeElement(modelEntity);
          return true;
        }
        if (("SD20_ExecutionSpecification".Equals(metaclass) || "SD20_Int_InvocationSpecification".Equals(metaclass)) &&
            isSatisfy(ModelSearchHelper.FindParentByMetaclass(modelEntity, new string[] { "SD20_Lifeline" })))
        {
          addInScopeElement(modelEntity);
          return true;
        }
      }
      return false;
    }

    protected void addInScopeElement(Entity modelEntity)
    {
      if (modelEntity != null && !myInScopeElements.Contains(modelEntity))
        myInScopeElements.Add(modelEntity);
    }

    /// <summary>
    /// Returns the live list itself, so later isSatisfyScope calls keep adding to what the caller
    /// holds.
    /// </summary>
    public ArrayList getInScopeElements()
    {
      return myInScopeElements;
    }
  }
}
