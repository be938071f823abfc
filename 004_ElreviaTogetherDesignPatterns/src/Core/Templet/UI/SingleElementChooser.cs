/*
 * Restricts an element chooser to the elements a validation string allows. Class-like registration
 * classes are accepted when the string names ClassName, ClassifierName or Element; interfaces when
 * it names InterfaceName, ClassifierName or Element; and enums and structs when it names
 * ClassifierName or Element. For other elements, an "Element<-" rule asks the anchor container's
 * meta info whether the element can be linked; otherwise any occurrence of Element admits it.
 */
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    internal class SingleElementChooser : ElementChooser
    {
        public SingleElementChooser(string metaclasses, string sTitle,int helpKeyword, int anchor) : base(sTitle, helpKeyword)
        {
            m_sMetaclasses = metaclasses;
            // A zero anchor means no preselection and no container, which turns off the link check
            // below.
            if(anchor != 0) {
                this.SetSelection(anchor);
                m_objContainer = ModelAccess.getInstance().findElement(anchor) as Entity;
            }
        }

        protected override bool CanSelectElement(Element element) {
            // Without a validation string or an element, the base chooser decides.
            if(m_sMetaclasses == null || element == null){
                return base.CanSelectElement(element);
            }

            string meta = element.getPropertyValue("$registrationClass");
            if ("rc:Class".Equals(meta) || "rc:AssociationClass".Equals(meta) ||
                "rc:design:Class".Equals(meta) || "rc:design:AssociationClass".Equals(meta) ||
                "rc:design:Class20".Equals(meta) || "rc:design:AssociationClass20".Equals(meta)) {
                return (m_sMetaclasses.IndexOf("ClassName") >= 0 || m_sMetaclasses.IndexOf("ClassifierName") >= 0 ||
                        m_sMetaclasses.IndexOf("Element") >=0 );
            }
            if ("rc:Interface".Equals(meta) || "rc:design:Interface".Equals(meta) || "rc:design:Interface20".Equals(meta)) {
                return (m_sMetaclasses.IndexOf("InterfaceName") >= 0 || m_sMetaclasses.IndexOf("ClassifierName") >= 0 ||
                        m_sMetaclasses.IndexOf("Element") >=0 );
            }
            if("rc:Enum".Equals(meta) || "rc:Struct".Equals(meta)) {
                return (m_sMetaclasses.IndexOf("ClassifierName") >= 0 ||
                        m_sMetaclasses.IndexOf("Element") >=0 );
            }
            if(m_sMetaclasses.IndexOf("Element<-") >= 0 && m_objContainer != null) {
                // Takes the text after the first nine characters, assuming the string starts with
                // "Element<-"; for example, "Element<-Attribute" gives "Attribute".
                string metaname = m_sMetaclasses.Substring("Element".Length + 2);
                return m_objContainer.getMetaInfo().canBeLinked(metaname, meta) ;
            }
            return (m_sMetaclasses.IndexOf("Element") >= 0);
        }

        private Entity m_objContainer;

        private string m_sMetaclasses;
    }
}
