using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.ModelBasics.DesignPerformers;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>ReferencedPropertyPerformer</code> is a base class of model performers for the
/// referenced properties.<br/>
/// This model performer gets and sets the referenced value from and to design diagram
/// model and reference type.
/// </summary>
public class ReferencedPropertyPerformer : AdvancedPropertyPerformer
{
    /// <summary>
    /// Built lazily on first use and then reused for every element.
    /// </summary>
    private ArrayList myInternalPropertyNames;
    private string myDsRefTypePropName;
    private string myRefTypePropName;
    private string myLinkMetaclass;

    /// <summary>
    /// Constructor which sets a property name and name of the property in design diagram
    /// model.
    /// </summary>
    /// <param name="propName">the public property name</param>
    /// <param name="dsPropName">the property name in design diagram model</param>
    /// <param name="refTypePropName">the name of the reference type property</param>
    /// <param name="dsRefTypePropertyName">the name of the reference type property in the design diagram model</param>
    /// <param name="linkMetaclass">the name of the metaclass for the possible link, e.g. the name of the metaclass for the possible
    /// extends links</param>
    public ReferencedPropertyPerformer(string propName, string dsPropName, string refTypePropName,
                                       string dsRefTypePropertyName, string linkMetaclass) : base(propName, dsPropName)
    {
        myDsRefTypePropName = dsRefTypePropertyName;
        myRefTypePropName = refTypePropName;
        myLinkMetaclass = linkMetaclass;
    }

    /// <summary>
    /// Obtains a value of a requested property.
    /// </summary>
    /// <param name="element">the element to be processed</param>
    /// <param name="propName">the name of the requested property</param>
    /// <returns>the value of the requested property if it exists, otherwise -
    /// <code>null</code>.</returns>
    protected override string GetValue(Element element, string propName)
    {
        var entity = element as Entity;

        if (entity is null)
        {
            return null;
        }

        var dsEntity = DMPerformerUtil.FindDSElement(entity);

        if (dsEntity is null)
        {
            return null;
        }

        string value = null;
        // The stored reference holds a unique name; it is resolved on each read so that renames of
        // the target show up.
        var dsRefTypeValue = dsEntity.getProperty(myDsRefTypePropName);
        var referencedEntity = ModelAccess.getInstance().findElement(dsRefTypeValue) as Entity;

        if (referencedEntity != null)
        {
            var qname = ((PropertyMap)referencedEntity).getPropertyValue("$qualified_name");
            // Refreshes the stored qualified name as a side effect of reading, so it follows the
            // target's current name.
            dsEntity.setProperty(InnerPropertyName, qname);
            CacheDependencies(entity, referencedEntity);
        }

        if (propName == PropertyName)
        {
            if (referencedEntity != null)
            {
                value = GetElementName(entity, referencedEntity);
            }
            else
            {
                // When the target cannot be resolved, the text last stored is shown, which keeps
                // unresolved type names visible.
                value = dsEntity.getProperty(InnerPropertyName);
            }
        }
        else if (propName == RefTypePropName)
        {
            if (referencedEntity != null)
            {
                value = referencedEntity.getUniqueName().getID().ToString();
            }
            else
            {
                // "-1" marks a missing target in the id form of the property.
                value = "-1";
            }
        }

        return value;
    }

    /// <summary>
    /// For more information, see <see cref="AdvancedPropertyPerformer.SetValue"/>
    /// </summary>
    protected override Property SetValue(Element element, string propName, string propValue, Element template)
    {
        var entity = element as Entity;

        if (entity is null)
        {
            return null;
        }

        var dsEntity = DMPerformerUtil.FindDSElement(entity);

        if (dsEntity is null)
        {
            return null;
        }

        // The old dependency is removed before the new target is resolved, so the dependency cache
        // never keeps a link to a target that was replaced.
        var dsRefTypeValue = dsEntity.getProperty(DSRefTypePropName);
        if (dsRefTypeValue != null && ModelAccess.getInstance().findElement(dsRefTypeValue) is Entity refEntity)
        {
            ClearDependencies(entity, refEntity);
        }

        string innerPropValue = null;
        string refTypeValue = null;
        // A null, empty or blank value clears both stored properties.
        if (propValue != null && propValue.Trim().Length > 0)
        {
            propValue = propValue.Trim();
            var package = ModelSearchHelper.FindParentPackage(entity);
            Entity referencedEntity = null;
            if (propName == PropertyName)
            {
                referencedEntity = FindEntityByQName(propValue, package, entity);
            }
            else if (propName == RefTypePropName)
            {
                var refTypeID = -1;
                try
                {
                    // A value that is not a number leaves the id at -1, which is then looked up
                    // like any other id and is expected to resolve to no entity.
                    refTypeID = Convert.ToInt32(propValue);
                }
                catch (Exception)
                {
                }

                referencedEntity = ModelAccess.getInstance().findElement(refTypeID) as Entity;
            }

            // Unresolved text is kept as typed (trimmed), and the reference type stays null.
            innerPropValue = propValue.Trim();
            if (referencedEntity != null)
            {
                refTypeValue = referencedEntity.getUniqueName().getUin();
                innerPropValue = ((PropertyMap)referencedEntity).getPropertyValue("$qualified_name");
                CacheDependencies(entity, referencedEntity);
            }
        }

        // Both stored properties are written in every case, so the name and the reference can
        // never disagree.
        dsEntity.setProperty(DSRefTypePropName, refTypeValue);
        dsEntity.setProperty(InnerPropertyName, innerPropValue);

        // The paired public property is derived from the same stored data, so its cache is dropped
        // to force a fresh read.
        if (propName == PropertyName && RefTypePropName != null)
        {
            ((PropertyCache)element).ClearPropertyCache(RefTypePropName, true);
        }

        if (propName == RefTypePropName && PropertyName != null)
        {
            ((PropertyCache)element).ClearPropertyCache(PropertyName, true);
        }

        // The parent is marked changed so the diagram is saved and redrawn.
        DSUtils.PutElementToChanged(dsEntity.Parent);

        return new PropertyAdapter(propName, propValue, element);
    }

    /// <summary>
    /// For more information, see <see cref="AdvancedPropertyPerformer.CanAddProperty"/>
    /// </summary>
    protected override bool CanAddProperty(Element element, string propName, string propValue)
    {
        return false;
    }

    /// <summary>
    /// For more information, see <see cref="AdvancedPropertyPerformer.AddProperty"/>
    /// </summary>
    protected override Property AddProperty(Element element, string propName, string propValue)
    {
        return null;
    }

    /// <summary>
    /// Searches for entity with given qualified name within a package.
    /// </summary>
    /// <param name="gname">the qualified name of entity to be found</param>
    /// <param name="package">the package within caller entity to be searched</param>
    /// <returns>the entity which has qualified name specified or <code>null</code> if it is not found</returns>
    protected virtual Entity FindEntityByQName(string gname, Entity package, Entity subject)
    {
        // The search is limited to the metaclasses the subject may link to through the link
        // metaclass.
        return ProjectUtils.FindEntityByQName(gname, package,
                                              new Elrevia.Together.InternalAPI.Util.Hashset(MetaInfoUtils
                                                  .GetMetaInfo(subject).getLinkDestinations(LinkMetaclass)));
    }

    /// <summary>
    /// Overrides CanSetValue and delegates the check to the base implementation.
    /// </summary>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
    {
        return base.CanSetValue(element, propName, propValue, template);
    }

    /// <summary>
    /// Caches dependant element based on dependencies.
    /// </summary>
    protected virtual void CacheDependencies(Entity entity, Entity referencedEntity)
    {
        // Records that the entity depends on the referenced entity, so renaming the target
        // refreshes this entity.
        DependencyCache.Instance.Put(referencedEntity.getUniqueName().getID(), entity.getUniqueName().getID());
    }

    /// <summary>
    /// Removes cached dependant element based on dependencies.
    /// </summary>
    protected virtual void ClearDependencies(Entity entity, Entity referencedEntity)
    {
        DependencyCache.Instance.Remove(referencedEntity.getUniqueName().getID(), entity.getUniqueName().getID());
    }

    /// <summary>
    /// Gets a name of the element to be displayed in a View.
    /// </summary>
    /// <param name="entity">the parent element for a link</param>
    /// <param name="referencedType">the target link element</param>
    /// <returns>the name of the element which has been set</returns>
    protected virtual string GetElementName(Entity entity, Entity referencedType)
    {
        return ClassUtils.GetClassName(entity, referencedType);
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    protected override System.Collections.ICollection GetInternalPropertyNames(Element element)
    {
        if (myInternalPropertyNames is null)
        {
            myInternalPropertyNames = new ArrayList();
            // Stored properties with the same name as the public property are not hidden.
            if (PropertyName != InnerPropertyName && InnerPropertyName != null)
            {
                myInternalPropertyNames.Add(InnerPropertyName);
            }

            if (DSRefTypePropName != null && DSRefTypePropName != PropertyName)
            {
                myInternalPropertyNames.Add(DSRefTypePropName);
            }
        }

        return myInternalPropertyNames;
    }

    /// <summary>
    /// For more information, see <see cref="AdvancedPropertyPerformer.Properties"/>
    /// </summary>
    protected override PropertyEnumeration Properties(Element element, string propName)
    {
        var dsElement = DMPerformerUtil.FindDSElement(element);
        var props = new ArrayList();
        if (InnerPropertyName != null && (propName == PropertyName || propName is null))
        {
            var dsPropEn = DSUtils.GenerateDSProperties(InnerPropertyName, element, dsElement);
            while (dsPropEn.hasMoreElements())
            {
                var next = dsPropEn.next();
                var property = new DSPropertyAdapter(next, PropertyName);
                props.Add(property);
                // Only the first stored value is exposed for the name property.
                break;
            }
        }

        if (DSRefTypePropName != null && RefTypePropName != null && (propName == RefTypePropName || propName is null))
        {
            var dsPropEn = DSUtils.GenerateDSProperties(DSRefTypePropName, element, dsElement);
            while (dsPropEn.hasMoreElements())
            {
                var next = dsPropEn.next();
                var refTypeEntity = ModelAccess.getInstance().findElement(next.getValue()) as Entity;

                if (refTypeEntity is null)
                {
                    // Stored references that no longer resolve are left out.
                    continue;
                }

                next =
                    new PropertyAdapter(RefTypePropName, refTypeEntity.getUniqueName().getID().ToString(), element);

                props.Add(next);
            }
        }

        return EnumerationConverter.CreatePropertyEnumeration(props);
    }

    /// <summary>
    /// Returns the name of the reference type property in the design diagram model.
    /// </summary>
    protected string DSRefTypePropName => myDsRefTypePropName;

    /// <summary>
    /// Returns the name of the reference type property of this model performer.
    /// </summary>
    protected string RefTypePropName => myRefTypePropName;

    /// <summary>
    /// Returns the name of the metaclass for the possible link, e.g. the name of the
    /// metaclass for the possible extends links.
    /// </summary>
    protected string LinkMetaclass => myLinkMetaclass;
}
