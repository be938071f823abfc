/*
 * Exposes a package's properties through the model element of its default diagram, so reading,
 * setting, adding and listing a package property all act on that diagram. getDefaultDiagram finds
 * the design package and picks the first child diagram that carries $defaultDiagram. It then looks
 * up that diagram's model element by id, or by uin when the id is -1. Without a default diagram,
 * reads and adds return null and the Can checks return false.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using System.Collections;

    using Elrevia.Together.DesignModel.DSModel;

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

    /// <summary>
    /// Performer for operations with properties. 
    /// This performer operates on properties only of IDesignElement and subinterfaces of IDesignElement.
    /// </summary>
    public class GenericPackagePropertyPerformer : PropertiesPerformer
    {
        #region PropertiesPerformer Members

        /// <summary>
        /// Returns null when the package has no default diagram element.
        /// </summary>
        protected override Property AddProperty(Element element, string propName, string propValue)
        {
            //continue via it using any inheritance hierarchy
            Element nElement = this.getDefaultDiagram(element);
            if (nElement != null)
            {
                return base.AddProperty(nElement, propName, propValue);
            }
            return null;
        }

        protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            Element nElement = this.getDefaultDiagram(element);
            // Adding is refused when the diagram element has a $ReadOnly property value.
            return nElement != null && nElement.getPropertyValue("$ReadOnly") == null;
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            Element nElement = this.getDefaultDiagram(element);
            return nElement != null && base.CanSetValue(nElement, propName, propValue, template);
        }

        /// <summary>
        /// Returns null when the package has no default diagram element.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            Element nElement = this.getDefaultDiagram(element);
            if (nElement != null)
            {
                return base.GetValue(nElement, propName);
            }
            return null;
        }

        protected override Property SetValue(Element element, string propName, string propValue,
                                             Element template)
        {
            //continue via it using any inheritance hierarchy
            Element nElement = this.getDefaultDiagram(element);
            return base.SetValue(nElement, propName, propValue, template);
        }

        protected override PropertyEnumeration Properties(Element element, string propName)
        {
            ArrayList nResult = new ArrayList();

            Element nElement = this.getDefaultDiagram(element);
            PropertyEnumeration nEnumeration = base.Properties(nElement, propName);
            while (nEnumeration.hasMoreElements())
            {
                Property nProp = nEnumeration.next();
                // The diagram's identity and flag properties are hidden, so the package does not
                // list the diagram's name, metaclass, default or read-only properties as its own.
                switch (nProp.getName())
                {
                    case "$name":
                    case "$metaclass":
                    case "$default":
                    case "$read_only":
                        {
                            continue;
                        }
                }
                nResult.Add(nProp);
            }

            return EnumerationConverter.CreatePropertyEnumeration(nResult);
        }

        #endregion

        private Element getDefaultDiagram(Element package)
        {
            // For entities, childEntities is called before the design element lookup; its return
            // value is discarded.
            if (package is Entity)
            {
                ((Entity) package).childEntities();
            }

            IDSPackage nPackage = DMPerformerUtil.FindDSElement(package) as IDSPackage;
            IDSDiagram nElement = null;
            Element nResult = null;
            if (nPackage != null)
            {
                foreach (IDSElement it in nPackage.GetChildElements())
                {
                    IDSDiagram nDiagram = it as IDSDiagram;
                    if (nDiagram != null && it.getProperty("$defaultDiagram") != null)
                    {
                        nElement = nDiagram;
                        break;
                    }
                }
            }
            if (nElement != null)
            {
                // When the diagram's id is -1, the lookup falls back to the diagram's uin.
                if (nElement.Id != -1)
                {
                    nResult = ModelAccess.getInstance().findElement(nElement.Id);
                }
                else
                {
                    nResult = ModelAccess.getInstance().findElement(DSUtils.UinHelper.getUin(nElement));
                }
            }

            return nResult;
        }
    }
}
