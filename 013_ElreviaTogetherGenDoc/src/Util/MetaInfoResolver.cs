using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.GenDoc.Util
{
    /// <summary>
    /// Static predicates that classify model elements by the meta category, meta type, metaclass or
    /// registration class of their underlying entity.
    /// </summary>
    public class MetaInfoResolver
    {
        public static bool isNode(Element element)
        {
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
        /// An element with no meta type counts as a member only when it is a Port20, Part20 or
        /// CollaborationOccurrence20 whose parent is a classifier. With a meta type, language
        /// members always count, while design attributes and operations count only when their
        /// parent is a classifier.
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

        public static MetaInfo metaInfo(Element element)
        {            
            return ModelAccess.getInstance().getMetaInfo(ModelSearchHelper.GetEntity(element));
        }

        /// <summary>
        /// Returns true for a null item, for an item whose meta info is internal, and for any of
        /// the listed registration classes. A null registration class falls through to false.
        /// </summary>
        public static bool isSpecial(Element item)
        {
            if (item == null)
                return true;

            MetaInfo info1 = item.getMetaInfo();
            
            if ((info1 != null) && (info1.IsInternal))
                return true;

            string str2 = regClass(item);
            
            if (str2 != null)
                if ((("rc:design:AssociationClassLinkAspect".Equals(str2) || "rc:design:AssociationClassConnectorAspect".Equals(str2)) 
                    || ("rc:design:AssociationClassLinkAspect20".Equals(str2) || "rc:design:AssociationClassConnectorAspect20".Equals(str2)))
                    || "rc:AssociationClassLinkAspect".Equals(str2) 
                    || ("rc:sc:AssociationClassConnectorAspect".Equals(str2) || "Interaction Container".Equals(str2) || "Interaction Container Link".Equals(str2))
                    || ("ValueSpecification".Equals(str2) || "SD20_Int_CommunicationLink".Equals(str2) || "Parameter".Equals(str2))
                    || ("CollaborationOccurrenceOwningClassifierLink20".Equals(str2) || "UML20:Collaborations:CollaborationOccurrence:+type".Equals(str2)))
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
        /// Returns false for a null item, for missing meta info and for a missing meta type.
        /// Otherwise only the listed classifier meta types qualify.
        /// </summary>
        public static bool isClassifier(Element item)
        {
            if (item == null)
                return false;

            MetaInfo info = metaInfo(item);

            if (info == null)
                return false;

            string str = info.TheMetaType;

            if (str == null) return false;

            return "mt:Class".Equals(str)
                || "mt:Interface".Equals(str) 
                || "mt:Struct".Equals(str)
                || "mt:Enum".Equals(str)
                || "mt:Union".Equals(str)
                || "mt:Typedef".Equals(str)
                || "mt:Module".Equals(str)
                || "mt:Delegate".Equals(str)
                || "mt:design:Interface".Equals(str)
                || "mt:design:Class".Equals(str)
                || "mt:design:AssociationClass".Equals(str);
        }

        /// <summary>
        /// Both packages and projects count as namespaces, so walks up the parent chain stop at
        /// either one.
        /// </summary>
        public static bool isNamespace(Element item)         
        {
            String mc = item.getUniqueName().getMetaclass();
            return ("Package".Equals(mc) || "Project".Equals(mc));
        }
    }
}
