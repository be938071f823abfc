/*
 * Resolves the association-class link aspect from its UIN. FindElement extracts the
 * association-class UIN and requires that the entity found there has registration class
 * rc:AssociationClass and maps to a SciClass. It then builds a descriptor from that class and the
 * UIN of the entity's parent. Lookup by fully qualified name is not supported and returns null.
 * Binding records the entity's unique name as the linked descriptor of its code element, which
 * requires SciHelperAccess.SciHelper to be a SciHelperEx.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers {

    public class FindSciAssociationClassLinkAspectPerformer : BasicFindElementPerformer {
        
        protected override UniqueNameDescriptor FindElement(string uin) {
            UniqueNameDescriptor result = null;
            // Every failed step leaves result null, from a null extraction through a missing
            // entity or wrong registration class to a code element that is not a class.
            string clazzUin = UniqueNameUtil.extractAssociationClassUin(uin);
            if (clazzUin != null) {
                Entity entity = ModelAccess.getInstance().findElement(clazzUin) as Entity;
                if (entity != null && MetaInfoUtils.GetMetaInfo(entity).TheRegistrationClass == "rc:AssociationClass") {
                    SciClass clazz = SciUtils.FindCodeElement(entity) as SciClass;
                    if (clazz != null) {
                        result = SciUinDescriptorAdapter.CreateAssociationClassLinkAspectUNDescriptor(clazz, entity.getParent().getUniqueName().getUin());
                    }
                }
            }
            return result;
        }

        protected override UniqueNameDescriptor FindElementByFqn(string fqn, Element[] scopes) {
            return null;
        }

        protected override void bindModelElement(Entity entity)
        {
            SciElement sciElement = SciUtils.FindCodeElement(entity);
            if (sciElement != null)
            {
                ((SciHelperEx)(SciHelperAccess.SciHelper)).setLinkedDescriptor(sciElement, entity.getUniqueName());
            }
        }
    }
}
