/*
 * Classifies model elements for the documentation generator using the MetaInfo that ModelAccess
 * holds for each element's entity. The category tests compare TheMetaCategory. isMember and
 * isClassifier compare TheMetaType against fixed "mt:" and "mt:design:" names, and isNamespace
 * compares the metaclass. isSpecial returns true for null, internal and listed registration-class
 * elements.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.GenDoc.Util
{
    public class MetaInfoResolver
    {
        public static bool isNode(Element element)
        {
            // In C#, == on strings compares their values, so these tests act like Equals, and a
            // null category gives false.
            return "Category_Node" == resolveElementMetaCategory(element);
        }

        public static bool isLink(Element element)
        {
            return "Category_Link" == resolveElementMetaCategory(element);
        }

        public static bool isDigram(Element element)
        {
            return "Category_Diagram" == resolveElementMetaCategory(element);
        }
        
        public static bool isProject(Element element)
        {
            return "Category_Project" == resolveElementMetaCategory(element);
        }

        /// <summary>
        /// Source member meta types always count. With no meta type, only Port20, Part20 and
        /// CollaborationOccurrence20 count, and only under a classifier. Design attributes and
        /// operations also need a classifier parent.
        /// </summary>
        public static bool isMember(Element element)
        {
            String mt = metaInfo(element).TheMetaType;
            
            if (mt == null)
            {
                String mc = metaInfo(element).TheMetaclass;

                if ("Port20".Equals(mc) || "Part20".Equals(mc) || "CollaborationOccurrence20".Equals(mc))
                {
                    if (isClassifier(element.getParent()))
                        return true;
                }
            } else {
                if ("mt:Attribute".Equals(mt))
                    return true;

                if ("mt:Operation".Equals(mt))
                    return true;

                if ("mt:Property".Equals(mt))
                    return true;

                if ("mt:Constructor".Equals(mt))
                    return true;

                if ("mt:Destructor".Equals(mt))
                    return true;

                if ("mt:Event".Equals(mt))
                    return true;

                if ("mt:Indexer".Equals(mt))
                    return true;

                if ("mt:Operator".Equals(mt))
                    return true;

                if ("mt:EnumValue".Equals(mt))
                    return true;

                if ("mt:design:Attribute".Equals(mt) || "mt:design:Operation".Equals(mt))
                {
                    if (isClassifier(element.getParent()))
                        return true;
                }
            }

            return false;
        }
        
        private static string resolveElementMetaCategory(Element element)
        {
            return metaInfo(element).TheMetaCategory;
        }

        public static string regClass(Element element)
        {
            return ModelSearchHelper.GetEntity(element).getPropertyValue("$registrationClass");
        }

        /// <summary>
        /// The element is first mapped to its entity by ModelSearchHelper.GetEntity, so regClass
        /// and the category tests all read the entity's data.
        /// </summary>
        public static MetaInfo metaInfo(Element element)
        {            
            return ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
        }

        public static bool isSpecial(Element item)
        {
            if (item == null)
                return true;

            // This check reads the element's own MetaInfo rather than the entity lookup used by
            // metaInfo.
            MetaInfo info = item.getMetaInfo();
            
            if ((info != null) && (info.IsInternal))
                return true;

            string registrationClass = regClass(item);
            
            // Only the listed registration classes count, compared exactly, for example
            // "Parameter" or "Interaction Container"; a null registration class gives false.
            if (registrationClass != null)
                if ((("rc:design:AssociationClassLinkAspect".Equals(registrationClass) || "rc:design:AssociationClassConnectorAspect".Equals(registrationClass)) 
                    || ("rc:design:AssociationClassLinkAspect20".Equals(registrationClass) || "rc:design:AssociationClassConnectorAspect20".Equals(registrationClass)))
                    || "rc:AssociationClassLinkAspect".Equals(registrationClass) 
                    || ("rc:sc:AssociationClassConnectorAspect".Equals(registrationClass) || "Interaction Container".Equals(registrationClass) || "Interaction Container Link".Equals(registrationClass))
                    || ("ValueSpecification".Equals(registrationClass) || "SD20_Int_CommunicationLink".Equals(registrationClass) || "Parameter".Equals(registrationClass))
                    || ("CollaborationOccurrenceOwningClassifierLink20".Equals(registrationClass) || "UML20:Collaborations:CollaborationOccurrence:+type".Equals(registrationClass)))
                {
                    return true;   
                }

            return false;
        }

        public static bool isActivation(Element item)
        {
            return "Activation" == item.getUniqueName().getMetaclass();
        }

        /// <summary>
        /// Returns false when the item, its meta info or its meta type is null; otherwise it is
        /// true only for the source and design type kinds listed.
        /// </summary>
        public static bool isClassifier(Element item)
        {
            if (item == null)
                return false;

            MetaInfo info = metaInfo(item);

            if (info == null)
                return false;

            string metaType = info.TheMetaType;

            if (metaType == null) return false;

            return "mt:Class".Equals(metaType)
                || "mt:Interface".Equals(metaType) 
                || "mt:Struct".Equals(metaType)
                || "mt:Enum".Equals(metaType)
                || "mt:Union".Equals(metaType)
                || "mt:Typedef".Equals(metaType)
                || "mt:Module".Equals(metaType)
                || "mt:Delegate".Equals(metaType)
                || "mt:design:Interface".Equals(metaType)
                || "mt:design:Class".Equals(metaType)
                || "mt:design:AssociationClass".Equals(metaType);
        }

        /// <summary>
        /// Only Package and Project count. The item must not be null, because getUniqueName is
        /// called on it directly.
        /// </summary>
        public static bool isNamespace(Element item)         
        {
            String mc = item.getUniqueName().getMetaclass();
            return ("Package".Equals(mc) || "Project".Equals(mc));
        }
    }
}
