/*
 * Provides the read-only $defaultdiagram_uin property of a package. Setting the property is always
 * refused. The value is the uin of the design package's default diagram, or null when the element
 * has no design package or the package has no default diagram.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Provides "$defaultdiagram_uin" property value.
    /// </summary>
    public class PackageDefaultDiagramPropertyPerformer : PropertyPerformer
    {
        /// <summary>
        /// Binds this performer to the single property name $defaultdiagram_uin.
        /// </summary>
        internal PackageDefaultDiagramPropertyPerformer() : base("$defaultdiagram_uin")
        {
        }

        #region PropertyPerformer Members

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            return false;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            return null;
        }

        protected override string GetValue(Element element, string propName)
        {
            // The design package is found through the element's own uin.
            IDSPackage nPackage = DesignModelAccess.Model.FindByUid(element.getUniqueName().getUin()) as IDSPackage;
            if (nPackage != null)
            {
                IDSDiagram nDefaultDiagram = nPackage.DefaultDiagram;
                if (nDefaultDiagram != null)
                {
                    return DSUtils.UinHelper.getUin(nDefaultDiagram);
                }
            }
            return null;
        }

        #endregion
    }
}
