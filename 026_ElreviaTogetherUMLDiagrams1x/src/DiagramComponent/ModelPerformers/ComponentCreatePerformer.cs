/*
 * Create performer for Components and for Objects under a Component. It refuses to create anything
 * under a parent stereotyped "interface", and it names new interface components from a localized
 * resource string instead of from the shape type.
 */
using System;
using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class ComponentCreatePerformer : DMCreateNodePerformer 
    {
        protected override bool CanCreate(Entity parent,String childMetaclass,Entity template)
        {
            bool canCreate = base.CanCreate(parent, childMetaclass, template);
            // ReferenceCollection parents skip the stereotype check. For other parents, a null
            // stereotype or any value other than "interface" allows creation.
            if (canCreate && !(parent is ReferenceCollection))
            {
                string lParentStereotypeValue = ((PropertyMap)parent).getPropertyValue( "@stereotype" );
                canCreate = (null == lParentStereotypeValue) || (!lParentStereotypeValue.Equals("interface"));
            }
            return canCreate;
        }

        protected override string generateNewElementName( IDSElement dsElement , string sShapetype , 
                                                          Entity template )
        {
            string shapeType = sShapetype;
            String stereotypeValue = getTemplateElementProperty(template, "@stereotype");
            if (null != stereotypeValue && ("interface" == stereotypeValue))
            {
                // Only when the template's stereotype is "interface" is the shape type replaced by
                // the resource string for DEFAULT_NAME before the base builds the name.
                shapeType = ResourcesAccess.ResManager.CallerResourceProvider().GetString(DEFAULT_NAME); 
            }
            return base.generateNewElementName( dsElement , shapeType , template );
        }
        /// <summary>
        /// Resource key looked up through the caller's resource provider.
        /// </summary>
        private static String DEFAULT_NAME = "default_name_interface";
    }

}
