/*
 * Property performer for element names, "$name" by default, that trims values before checking or
 * storing them and applies the design model's naming rules. CanSetValue asks the base class first
 * and then validateDesignElementName. SetValue clears cached property values around the base
 * write. Adding properties is refused.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using UinHelper = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class NamePropertyPerformer : PropertyPerformer
    {
        public NamePropertyPerformer( string propName ) : base( propName ) { }
        public NamePropertyPerformer() : this( "$name" ) { }

        /// <summary>
        /// The cache entry for propName is cleared before the write. When the property is "$name",
        /// a second call with null in place of a property name follows the write.
        /// </summary>
        protected override Property SetValue( Element element, string propName, string propValue, Element template )
        {
            if(propValue != null)
                propValue = propValue.Trim();

            ( ( PropertyCache )element ).ClearPropertyCache( propName, false );
            Property result = base.SetValue( element, propName, propValue, template );
            switch (propName)
            {
                case "$name":
                    ( ( PropertyCache )element ).ClearPropertyCache( null, false );
                    break;
            }

            return result;
        }

        /// <summary>
        /// Validation uses the trimmed value, matching what SetValue will store, so " Foo " is
        /// checked as "Foo".
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            if(propValue != null)
                propValue = propValue.Trim();
                
            bool okToSet = base.CanSetValue( element, propName, propValue, template );
            if ( okToSet ) // general rules ok
            {
                var dsElem = DMPerformerUtil.FindDSElement( element );
                okToSet = validateDesignElementName( propValue, dsElem );
            }
            return okToSet;
        }

        /// <summary>
        /// Names can only be set, never added.
        /// </summary>
        protected override bool CanAddProperty( Element element, string propName, string propValue )
        {
            return false;
        }

        protected override Property AddProperty( Element element, string propName, string propValue )
        {
            return null;
        }


        private bool CheckNewDSElementName(string propName, Element element)
        {
            bool bFind = false;
            var dsElem = DMPerformerUtil.FindDSElement(element);
            if (dsElem != null)
            {
                if (dsElem is IDSDiagram)
                {
                    bFind = FindDSDiagramByName(propName, element.getUniqueName().getMetaclass());
                }
                else
                {
                    IDSDiagram dsDiagram = DSUtils.getDiagram(dsElem);
                    foreach (IDSDiagramElement objDSDiagramElement in dsDiagram.GetChildElements())
                    {
                        bFind = FindDSElementByName(objDSDiagramElement, propName, element.getUniqueName().getMetaclass());
                        if (bFind) break;
                    }
                }
            }
            return !bFind;
        }

        private bool FindDSElementByName(IDSDiagramElement objDSDiagramElement, string propName, string sShapetype)
        {
            bool bFind = false;
            if (objDSDiagramElement.IsReference)
            {
                return false;
            }

            string sType = objDSDiagramElement.getProperty("$metaclass");
            if (sType.Equals(sShapetype))
            {
                bFind = propName.Equals(objDSDiagramElement.getProperty("$name"));
            }

            if (!bFind)
            {
                foreach(IDSDiagramElement objChild in objDSDiagramElement.GetChildElements())
                {
                    bFind = FindDSElementByName(objChild, propName, sShapetype);
                    if (bFind) break;
                }
            }
            return bFind;
        }

        private bool FindDSDiagramByName(string propName, string sShapetype)
        {
            bool bFind = false;
            string sType;
            string strName;

            foreach (IDSDiagram diag in DesignModelAccess.Model.GetAllDiagrams())
            {
                sType = diag.getProperty("$metaclass");
                if (sType.Equals(sShapetype))
                {
                    strName = diag.getProperty("$name");
                    bFind = propName.Equals(strName);
                    if (bFind)
                        break;
                }
            }
            return bFind;
        }

        private bool validateDesignElementName(string name, IDSElement dsElement)
        {
            bool result;

            if ( dsElement is IDSDiagram )
            {
                result = name != null && name.Trim().Length > 0 && ( Char.IsLetterOrDigit( name, 0 ) || name[ 0 ] == '@' );
                result &= ( ( IDSDiagram )dsElement ).CanSetName( name );
            }
            else
            {
                result = name != null && ( name.Trim().Length == 0 || ( Char.IsLetterOrDigit( name, 0 ) ) );
            }

            return result;
        }
    }
}
