/*
 * For each property name given to the constructor, finds or creates one property-reference design
 * element for the parent reference and returns name descriptors for those not yet bound to the
 * model. The search covers the children of the parent's design element and the children of the
 * diagram. A proxy matches when its origin uid equals either form of the property-reference PUIN.
 * A resolved property-reference of the same entity and property is also taken over, and its origin
 * uid is rewritten. A new proxy is made only when the parent has a non-empty value for that
 * property.
 */
using System.Collections;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelBasics.DesignPerformers.PropertyReference
{
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;

    public class ChildPropertyReferencesPerformer : ChildReferencesPerformer
    {
        /// <summary>
        /// Property names handled on each getChildReferences call, in constructor order; one proxy
        /// is looked up or created per name.
        /// </summary>
        private string[] myPropertyNames;

        public ChildPropertyReferencesPerformer(params string[] delegatedPropertyNames)
        {
            myPropertyNames = delegatedPropertyNames;
        }

        protected override ICollection getChildReferences(Reference parent, ReferenceCollection refCollection, ChildType type)
        {
            // Only property-reference or all-children requests are served; any other child type
            // gets an empty list, not null.
            if (type != ChildType.PropertyReference && type != ChildType.All)
            {
                return new ArrayList();
            }

            ArrayList ret = new ArrayList();

            IDSElement parentElement = DMPerformerUtil.FindDSElement(parent);
            if (parentElement == null)
            {
                // Null, unlike the empty list above, means the parent has no design element at
                // all.
                return null;
            }

            //get design model diagram or storage
            IDSDiagram dsdiagram = DMPerformerUtil.FindDSElement(refCollection) as IDSDiagram;
            if (dsdiagram != null)
            {
                // When the collection has no design diagram this loop is skipped and the empty
                // list is returned.
                foreach (string changeProperty in myPropertyNames)
                {
                    IDSDiagramElement propertyProxy = null;
                    // Both PUIN forms, built with false and with true, count as a match below; a
                    // new proxy is created with the false form.
                    string propertyProxyUinAsFolder = UniqueNameUtil.buildPropertyReferencePUIN(changeProperty, parent.getEntity().getUniqueName().getUin(), false);
                    string propertyProxyUinAsClass = UniqueNameUtil.buildPropertyReferencePUIN(changeProperty, parent.getEntity().getUniqueName().getUin(), true);
                    var diagramRefs = dsdiagram.GetChildElements();
                    var structureDiagramRefs = parentElement.GetChildElements();
                    // The parent's own children come first in the joined list, so a match among
                    // them wins over one among the diagram's children.
                    ArrayList joinedList = new ArrayList(structureDiagramRefs);
                    joinedList.AddRange(diagramRefs);
                    foreach (IDSDiagramElement existingPropertyProxy in joinedList)
                    {
                        if (existingPropertyProxy.IsReference && (existingPropertyProxy.OriginUid == propertyProxyUinAsFolder || existingPropertyProxy.OriginUid == propertyProxyUinAsClass))
                        {
                            propertyProxy = existingPropertyProxy;
                            break;
                        }

                        // In EE, you cannot rename a referential object.                               //
                        // So for property-references we will find those that are             		    //
                        // already resolved and refers to an object with the same $name                 //
                        // as the wanted one.                                                           //
                        // After that we will just change the UIN of this reference.		            //
                        if (existingPropertyProxy.IsReference && DSUtils.IsResolved(existingPropertyProxy) && existingPropertyProxy.getReferencedEntityType() == "property-reference")
                        {
                            Reference r = ModelAccess.getInstance().findElement(existingPropertyProxy.Id) as Reference;
                            Entity entity = r.getEntity();
                            if (entity == parent.getEntity())
                            {
                                string prop = existingPropertyProxy.getProperty("referenced_property");
                                if (prop == changeProperty)
                                {
                                    // The taken-over proxy gets the false-form PUIN as its origin
                                    // uid, the same form as propertyProxyUinAsFolder, so the first
                                    // check in this loop matches it directly next time.
                                    string UinAsClass = UniqueNameUtil.buildPropertyReferencePUIN(prop, entity.getUniqueName().getUin(), false);
                                    existingPropertyProxy.OriginUid = UinAsClass;
                                    propertyProxy = existingPropertyProxy;
                                    break;
                                }
                            }
                        }
                    }

                    string s = parent.getPropertyValue(changeProperty);
                    // A missing proxy is created only when the parent has a non-empty value for
                    // the property; a null or empty value leaves the diagram unchanged.
                    if (propertyProxy == null && s != null && s!= "")
                    {
                        propertyProxy = dsdiagram.CreateReference(parentElement, null, propertyProxyUinAsFolder, "property-reference");
                        propertyProxy.setProperty("referenced_property", changeProperty);
                    } 
                    else if(propertyProxy != null && propertyProxy.getProperty("referenced_property") != changeProperty)
                    {
                        // A reused proxy whose stored property name differs is pointed at the
                        // current name.
                        propertyProxy.setProperty("referenced_property", changeProperty);
                    }

                    // Resolved state is set after commit, and we don't want to add UinDescriptors if nothing has to be created.
                    if (propertyProxy != null && s != null && propertyProxy.Id == -1)
                    {
                        // Id -1 marks a proxy not yet bound to a model element, such as one just
                        // created; only those get a descriptor, which carries the parent entity's
                        // uin as origin.
                        UniqueNameDescriptor propertyProxyDescriptor = new PropertyReferenceUinDescriptorAdapter(propertyProxy, changeProperty, parent.getEntity().getUniqueName().getUin());
                        ret.Add(propertyProxyDescriptor);
                    }
                }
            }
            return ret;
        }

        protected override void BeforeCommit(Reference newReference, Reference template)
        {
            // Binds the new reference to the model and does nothing more; no template properties
            // are copied here.
            DMPerformerUtil.BindWithModel(newReference);
        }
    }
}
