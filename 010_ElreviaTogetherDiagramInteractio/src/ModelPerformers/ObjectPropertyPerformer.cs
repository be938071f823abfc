/*
 * Backs an object's "$Instantiates" and "$InstantiatesId" properties with a dependency link child
 * whose supplier is the instantiated class. GetValue reports the supplier's qualified name with
 * generic parameter text spliced in. CanSetValue resolves and checks the supplier and caches it on
 * the template under DEP_LINK_SUPPLIER, where FindSupplier picks it up again during SetValue.
 * SetValue deletes the link on an empty value, retargets an existing link, or creates a new one
 * when the supplier differs from the class now instantiated. Other properties go to the base
 * performer.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    internal class ObjectPropertyPerformer : PropertiesPerformer
    {
        /// <summary>
        /// Template object-property key: CanSetValue stores the resolved supplier here so the
        /// following SetValue with the same template reuses it instead of searching by name again.
        /// </summary>
        internal static string DEP_LINK_SUPPLIER = "OPP_DependencyLinkSupplier";
        /// <summary>
        /// Set to true on the template of each link built by CreateDependencyLink.
        /// </summary>
        internal static string DONT_SET_INSTANTIATE = "OPP_DontSetInstantiate";

        #region Get
        protected override string GetValue(Element element, string propName)
        {
            string value = "";
			switch(propName)
			{
                case "$Instantiates":
                {
                    Entity instEntity,supplier;
                    // supplier is the instantiated class; instEntity is the second entity the
                    // helper hands back and supplies the generic parameter text.
                    supplier = ActionUtil.GetInstantiatedClass(element as Entity, out instEntity);
                    if (supplier != null)
                    {
                        // A supplier registered as "rc:Module" is named by its parent's qualified
                        // name instead of its own.
                        value = (supplier.getMetaInfo().TheRegistrationClass == "rc:Module") ? supplier.getParent().getPropertyValue("$qualified_name") :
                                    supplier.getPropertyValue("$qualified_name");
                        if (value != null)
                        {
                            int idx1 = value.IndexOf('<');
                            int idx2 = value.LastIndexOf('>');
                            // Only a name with a '<' before its last '>' gets its parameters
                            // replaced; otherwise it is returned unchanged. Example: "Pkg.List<T>"
                            // with parameter text "int" gives "Pkg.List<" + "int" + ">" =
                            // "Pkg.List<int>".
                            if (idx1 != -1 && idx2 != -1 && idx2 > idx1)
                            {
                                string generic_params = instEntity.getPropertyValue("$generic_parameters_text");
                                // Null or empty parameter text keeps the name's own parameters.
                                if (generic_params != null && generic_params.Length>0)
                                {
                                    string suplier = value.Substring(0, idx1 + 1) + generic_params + value.Substring(idx2);
                                    value = suplier;
                                }
                            }
                        }
                    }
                }
                    break;
                default:
                    value=base.GetValue(element, propName);
                    break;
			}
            return value;
        }
        #endregion //Get

        #region Set
        protected override bool CanSetValue(Element element, string sPropertyName, string propValue, Element template)
        {
            bool delete = false;
			switch(sPropertyName)
			{
				case "$name":
				{
					// The returned flag, though named delete, is the permission result: a name is
					// accepted only when it contains no ':'.
					delete = (propValue.IndexOf(':') == -1);
				}
					break;
				case "$Instantiates":
				{
                    // A null or blank value is allowed; SetValue treats it as removing the link.
                    if (propValue == null || propValue.Trim().Length < 1)
                    {
                        delete = true;
                        break;
                    }

                    string generic_params;
                    Entity supplier = FindSupplier(propValue, element, template, out generic_params);
                    // Cached for FindSupplier when SetValue later runs with the same template.
                    if (supplier != null && template != null)
                    {
                        template.setObjectPropertyValue(DEP_LINK_SUPPLIER, supplier);
                    }
                    // Allowed only when a supplier was found and
                    // ActionUtil.CanBeInstantiateByObject accepts it.
                    delete = IsElementValid(supplier);
                    break;
				}
				// The id form is always accepted here; it is resolved only in SetValue.
				case "$InstantiatesId":
					return true;
				default:
					delete = base.CanSetValue(element, sPropertyName, propValue, template);
					break;
			}
			return delete;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            bool ret = false;
            bool baseSet = false;
            Property pp = null;
            switch (propName)
            {
                case "$Instantiates":
                case "$InstantiatesId":
                    {
                        // A blank value removes the object's first live instantiates link.
                        if (propValue == null || propValue.Trim().Length < 1)
                        {
                            DeleteDependencyLink(element as Entity);
                            ret = true;
                            break;
                        }

                        string generic_params = null;
                        Entity supplier = null;
                        if (propName == "$InstantiatesId")
                        {
                            int id = -1;
                            try
                            {
                                // A value that does not parse leaves id at -1 before the lookup.
                                id = Int32.Parse(propValue);
                            }
                            catch { }
                            supplier = ModelAccess.getInstance().findElement(id) as Entity;
                            string name = null;
                            if (supplier != null)
                                UniqueNameUtil.getNonspecializedQualifiedName(supplier.getPropertyValue("$qualified_name"), out name);
                            // name is the out value of getNonspecializedQualifiedName on the
                            // supplier's qualified name, the same split FindSupplier uses for
                            // names, and becomes the generic parameter text.
                            generic_params = name;
                        }
                        else
                        {
                            supplier = FindSupplier(propValue, element, template, out generic_params);                            
                        }
                        // The class the object instantiates now, compared with the new supplier to
                        // decide whether a new link is needed.
                        Entity instClass = ActionUtil.GetInstantiatedClass(element);

                        Entity oLink = GetDependencyLink(element as Entity);
                        // An existing link is retargeted in place, keeping its source; a null
                        // supplier leaves it untouched.
                        if (oLink != null)
                        {
                            if (supplier != null)
                                oLink.setParticipants(oLink.Source as Entity, supplier);
                        }
                        else if (NeedCreateDependencyLink(supplier, instClass))
                        {
                            // Re-read so the generic parameter text below lands on the newly
                            // created link.
                            ret = CreateDependencyLink(supplier, element as Entity);
                            oLink = GetDependencyLink(element as Entity);
                        }
                        // Null or empty parameter text leaves the link's
                        // "$generic_parameters_text" unchanged.
                        if (generic_params != null && generic_params != string.Empty)
                        {
                            oLink.setPropertyValue("$generic_parameters_text", generic_params);
                        }
                        ret = true;
                    }
                    break;
                default:
                    pp = base.SetValue(element, propName, propValue, template);
                    ret = true;
                    baseSet = true;
                    break;
            }
            if (!ret)
                return null;
            else if (baseSet)            
                return pp;
            
            // Instantiation properties are reported through a PropertyAdapter carrying the raw
            // name and value.
            return new PropertyAdapter(propName, propValue, element);
        }
        #endregion //Set
        
        /// <summary>
        /// A null supplier is not valid; otherwise ActionUtil.CanBeInstantiateByObject decides.
        /// </summary>
        private bool IsElementValid(Entity supplier)
        {
            bool result = false;
            if (supplier != null)
            {
                result = ActionUtil.CanBeInstantiateByObject(supplier);
            }
            return result;
        }
        
        /// <summary>
        /// A supplier cached on the template wins; only without one is the name stripped of its
        /// generic part and searched, so genericParams stays null on the cached path.
        /// </summary>
        private Entity FindSupplier(string fqName, Element element, Element template, out string genericParams)
        {
            genericParams = null;
            Entity supplier = null;
            if (template != null)
            {
                supplier = (Entity)template.getObjectPropertyValue(DEP_LINK_SUPPLIER);
            }
            if (supplier == null)
            {
                supplier = ProjectUtils.FindEntityByQName(UniqueNameUtil.getNonspecializedQualifiedName(fqName, out genericParams), element, true);
            }
            
            return supplier;
        }
        
        /// <summary>
        /// Creates a "rc:design:DependencyLink" child of the object from a link template pointing
        /// at the supplier, flagged with DONT_SET_INSTANTIATE; returns false for a null supplier or
        /// when creation yields null.
        /// </summary>
        private bool CreateDependencyLink(Entity newSupplier, Entity parent)
        {
            bool ret = false;
            if (newSupplier != null)
            {
                Entity dependencyTemplate = TemplateHelper.CreateTemplateForLink(parent, newSupplier);
                dependencyTemplate.setObjectPropertyValue(DONT_SET_INSTANTIATE, true);
                Entity newDependencyLink = parent.createChildEntity("rc:design:DependencyLink", dependencyTemplate);
                ret = (newDependencyLink != null);
            }
            return ret;
        }
        
        /// <summary>
        /// Deletes only the first live child that ActionUtil.CheckInstantiatesLink accepts, then
        /// stops; a null entity does nothing.
        /// </summary>
        private void DeleteDependencyLink(Entity entity)
        {
            if (entity != null)
            {
                EntityEnumeration children = entity.children();
                while (children.hasMoreElements())
                {
                    Entity child = children.next();
                    if (child.isDeleted())
                        continue;
                    if (ActionUtil.CheckInstantiatesLink(child))
                    {
                        child.delete();
                        return;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the first live child accepted by ActionUtil.CheckInstantiatesLink, or null when
        /// the entity is null or has none.
        /// </summary>
        private Entity GetDependencyLink(Entity entity)
        {
            Entity ret = null;
            if (entity != null)
            {
                EntityEnumeration children = entity.children();
                while (children.hasMoreElements())
                {
                    Entity child = children.next();
                    if (child.isDeleted())
                        continue;
                    if (ActionUtil.CheckInstantiatesLink(child))
                    {
                        ret = child;
                        break;
                    }
                }
            }
            return ret;
        }
        
        /// <summary>
        /// True when there is a new supplier and either no old one or a different qualified name:
        /// "A.B" to "A.C" gives true, "A.B" to "A.B" false, and a null new name false.
        /// </summary>
        private bool NeedCreateDependencyLink(Entity newSupplier, Entity oldSupplier)
        {
            bool ret = false;
            if (newSupplier != null && oldSupplier != null)
            {
                string oldQn = oldSupplier.getPropertyValue("$qualified_name");
                string newQn = newSupplier.getPropertyValue("$qualified_name");
                if (newQn != null && !newQn.Equals(oldQn))
                {
                    ret = true;
                }
            }
            else if (newSupplier != null && oldSupplier == null)
            {
                ret = true;
            }
            
            return ret;
        }
    }
}
