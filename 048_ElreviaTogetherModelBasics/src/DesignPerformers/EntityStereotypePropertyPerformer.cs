/*
 * Reads, checks and writes a multi-valued stereotype property on the entity that
 * ModelSearchHelper.GetEntity resolves from the given element, rather than on the element itself.
 * All three operations go through InplaceUtils and use one converter taken from the property
 * manager's link stereotype editor. Adding properties is switched off: CanAddProperty returns
 * false, AddProperty returns null, Properties yields an empty enumeration and PropertyNames
 * returns a list that nothing here fills.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class EntityStereotypePropertyPerformer : BasicPropertyPerformer
    {
        protected override string GetValue( Element element, string propName )
        {
            return InplaceUtils.GetMultiPropertyValue( ModelSearchHelper.GetEntity( element ), propName, Converter );
        }

        protected override bool CanSetValue( Element element, string propName, string propValue, Element aTemplate )
        {
            return InplaceUtils.CanSetMultiPropertyValue( ModelSearchHelper.GetEntity( element ), propName, propValue, Converter );
        }

        protected override Property SetValue( Element element, string propName, string propValue, Element template )
        {
            return InplaceUtils.SetMultiPropertyValue( ModelSearchHelper.GetEntity( element ), propName, propValue, Converter );
        }

        /// <summary>
        /// Fetched from the "$editor.link_stereotype" editor on first use, then cached in a static
        /// field shared by all instances.
        /// </summary>
        private static IPropertyValueConverter Converter
        {
            get
            {
                if ( ourConverter == null )
                    ourConverter = PropertyManagerAccess.PropertyManager.GetEditor( "$editor.link_stereotype" ).Converter;

                return ourConverter;
            }
        }

        private static IPropertyValueConverter ourConverter;

        protected override Property AddProperty( Element element, string propName, string propValue )
        {
            return null;
        }

        protected override bool CanAddProperty( Element element, string propName, string propValue )
        {
            return false;
        }

        protected override PropertyEnumeration Properties( Element element, string propName )
        {
            return EmptyEnumeration.getPropertyEnumeration();
        }

        protected override ICollection PropertyNames( Element element )
        {
            return myPropNameList;
        }

        private static ArrayList myPropNameList = new ArrayList();
    }
}
