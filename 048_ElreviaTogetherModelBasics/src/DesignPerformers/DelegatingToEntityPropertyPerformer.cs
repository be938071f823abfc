/*
 * Supplies the design-model performers that the model layer calls for property access, deletion,
 * naming and paste. DelegatingToEntityPropertyPerformer forwards property reads and writes from an
 * element to the entity it resolves to. DMDeletePerformer and its subclass remove the backing
 * design-model element. DesignUniqueNameDescriptorAdapter identifies a design element by its Uid
 * and re-finds the live element on demand. DMPasteNodePerformer copies an entity, then its child
 * references, then its remaining child entities. During that copy the clipboard buffer maps source
 * IDs to created IDs, and a shared table of processed IDs keeps any child from being copied twice.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    /// <summary>
    /// Reads and writes go to the entity that ModelSearchHelper.GetEntity resolves from the
    /// element, so a reference edits its entity's properties. The performer lists no names,
    /// enumerates no sub-properties and refuses to add properties.
    /// </summary>
    public class DelegatingToEntityPropertyPerformer : BasicPropertyPerformer
    {
        /// <summary>
        /// This list is private and is not filled anywhere in the class, so PropertyNames returns
        /// the same empty collection for every element.
        /// </summary>
        private static System.Collections.ArrayList myPropNameList = new System.Collections.ArrayList();
        private static DelegatingToEntityPropertyPerformer ourInstance = null;


        /// <summary>
        /// Created on the first read and reused by every later caller; the private constructor
        /// leaves this getter as the only way to get an instance.
        /// </summary>
        public static DelegatingToEntityPropertyPerformer Instance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new DelegatingToEntityPropertyPerformer();
                }
                return ourInstance;
            }
        }

        private DelegatingToEntityPropertyPerformer()
        {
        }


        protected override string GetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName)
        {
            // The resolved entity is cast to PropertyMap, and the value is read from the entity
            // rather than from the element passed in.
            return ((PropertyMap)ModelSearchHelper.GetEntity(element)).getPropertyValue(propName);
        }

        protected override PropertyEnumeration Properties(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName)
        {
            return EmptyEnumeration.getPropertyEnumeration();
        }

        protected override System.Collections.ICollection PropertyNames(Elrevia.Together.OpenAPI3.Model.Elements.Element element)
        {
            return myPropNameList;
        }

        protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            // The check and SetValue below resolve the same entity, so the check describes what
            // SetValue will act on; the template is passed through unchanged.
            return ((Element)ModelSearchHelper.GetEntity(element)).canSetPropertyValue(propName, propValue, template);
        }

        protected override Property SetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            return ((Element)ModelSearchHelper.GetEntity(element)).setPropertyValue(propName, propValue, template);
        }

        protected override bool CanAddProperty(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue)
        {
            // Adding properties is always refused, and AddProperty below matches this by returning
            // null.
            return false;
        }

        protected override Property AddProperty(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue)
        {
            return null;
        }
    }

    #region DMDeletePerformer

    /// <summary>
    /// Deletes the design-model element behind a model entity. It returns false when no element is
    /// found or when the found element's Id differs from the entity's unique-name ID, and otherwise
    /// returns what the element's own Delete reports.
    /// </summary>
    public class DMDeletePerformer : BasicDeletePerformer
    {
        protected override bool Delete(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {

            bool result = false;
            Elrevia.Together.DesignModel.DSModel.IDSElement element = DMPerformerUtil.FindDSElement(entity);
            // The Id comparison keeps this performer from deleting a design element that does not
            // belong to this entity.
            if (element != null && element.Id == entity.getUniqueName().getID())
            {
                // the links ending at it or at an element under it (a package's classes) and the diagrams showing them, in every package, are read first: the model deletes only the links and references it has read (018 TransactionHelper.DoEntityDeleted, DeltaHelper.FindReferencesOnAllDiagrams),
                // but not where it goes with its whole project (a Reload, an import): the project's code elements are disposed by then;
                // nor for a diagram (a unit's, which the Undo of Rename namespace... deletes): no link ends at a diagram
                Entity project = ModelSearchHelper.FindParentByMetaclass(entity, "Project");
                if ((project == null || !((Element)project).isDeleted()) && !(element is Elrevia.Together.DesignModel.DSModel.IDSDiagram))
                {
                    Read(entity);
                }
                // Delete runs whether or not Read ran; the condition above decides only whether
                // links and references are loaded first.
                result = element.Delete();

            }
            return result;
        }

        /// <summary>
        /// Both lookups discard their results and are made only for what they cause the model to
        /// read. The method recurses over the whole subtree, so a package's classes are covered as
        /// well as the package itself.
        /// </summary>
        private static void Read(Entity entity)
        {
            LinkHelper.FindLinksWithParticipant(ModelAccess.getInstance(), entity.getUniqueName().getUin(), null);
            ModelSearchHelper.GetReferencesByOrigin(entity);
            // Depth-first: every child is read together with all of its own descendants before the
            // loop moves on to the next child.
            for (EntityEnumeration children = entity.children(); children.hasMoreElements(); )
                Read(children.next());
        }
    }

    #endregion // DMDeletePerformer

    #region DeleteRefCollectionPerformer

    /// <summary>
    /// Treats the entity as a diagram, looks it up by its unique-name ID and deletes it if found.
    /// The base Delete is not called, so no links are read first.
    /// </summary>
    public class DeleteRefCollectionPerformer : DMDeletePerformer
    {
        protected override bool Delete(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {
            Elrevia.Together.DesignModel.DSModel.IDSDiagram diagram = Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindById(entity.getUniqueName().getID()) as Elrevia.Together.DesignModel.DSModel.IDSDiagram;
            if (diagram != null)
            {
                diagram.Delete();
            }
            // True is returned even when no diagram was found and nothing was deleted.
            return true;
        }

    }

    #endregion // DeleteRefCollectionPerformer

    #region DesignUniqueNameDescriptorAdapter

    /// <summary>
    /// Identity rests on the stored Uid, and the live design element is looked up again whenever it
    /// is needed. Name, metaclass, element kind and hash therefore follow the element's current
    /// state, and they fall back to null or base values once the element is gone.
    /// </summary>
    public class DesignUniqueNameDescriptorAdapter : UniqueNameDescriptorAdapter
    {
        /// <summary>
        /// Stays -1 until setAutoSourceId is called; nothing else in the class changes it.
        /// </summary>
        private int myAutoSourceId = -1;

        /// <summary>
        /// This is the element's Uid, or "ref:" followed by a uid derived from the origin's uin
        /// when the descriptor-copy constructor is used.
        /// </summary>
        private string myUid;

        /// <summary>
        /// Caches the computed uin for non-package elements; ClearUinCache resets it.
        /// </summary>
        private string myUin = null;

        private string myParentUin;

        /// <summary>
        /// A weak reference, so the adapter does not keep the design element alive; getDSElement
        /// re-resolves it once it has been collected.
        /// </summary>
        private System.WeakReference myDSElementReference = null;

        /// <summary>
        /// Holds the metaclass from the most recent getMetaclass call; it is overwritten on every
        /// call and cleared by ClearUinCache.
        /// </summary>
        private string myMetaclass = null;

        /// <summary>
        /// Caches the result of getLanguage; it is preset to "msil" for library packages, which
        /// makes getLanguage skip its lookup for them.
        /// </summary>
        private string myLanguage = null;

        #region Constructors

        /// <summary>
        /// A null metaclass or name in the base call falls back to the element's own "$metaclass"
        /// or "$name".
        /// </summary>
        public DesignUniqueNameDescriptorAdapter(Elrevia.Together.DesignModel.DSModel.IDSElement element,
                String metaclass, String name, String parentUin)
            : base((metaclass == null) ? element.getProperty("$metaclass") : metaclass, (name == null) ? element.getProperty("$name") : name)
        {

            this.myUid = element.Uid;
            this.myParentUin = parentUin;
            if ((element is Elrevia.Together.DesignModel.DSModel.IDSPackage)
                && (((Elrevia.Together.DesignModel.DSModel.IDSPackage)element).IsLibrary))
            {

                this.myLanguage = "msil";

            }
            // When a non-null metaclass differs from the element's, it is written into the
            // element. The element then agrees with getMetaclass, which reads from the element
            // rather than from the base.
            if (metaclass != null && !metaclass.Equals(element.getProperty("$metaclass")))
            {
                element.setProperty("$metaclass", metaclass);
            }
        }

        /// <summary>
        /// Takes the name from the element and passes a null parent uin, so getParentUin returns
        /// null and getLanguage finds no container for diagrams.
        /// </summary>
        public DesignUniqueNameDescriptorAdapter(Elrevia.Together.DesignModel.DSModel.IDSElement element, String metaclass)
            : this(element, metaclass, element.getProperty("$name"), null)
        {

        }

        public DesignUniqueNameDescriptorAdapter(Elrevia.Together.DesignModel.DSModel.IDSElement element)
            : this(element, element.getProperty("$metaclass"), element.getProperty("$name"), null)
        {

        }

        /// <summary>
        /// This is the only constructor that leaves myParentUin null without going through the main
        /// one, and the stored uid is rebuilt from the origin's uin with a "ref:" prefix.
        /// </summary>
        public DesignUniqueNameDescriptorAdapter(UniqueNameDescriptor origin)
            : base(origin)
        {
            this.myUid = "ref:" + Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getUid(origin.getUin());

        }

        #endregion // Constructors

        /// <summary>
        /// Returns null, not the base name, when the design element can no longer be found.
        /// </summary>
        public override string getName()
        {

            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            if (element == null)
            {
                return null;
            }
            return element.getProperty("$name");
        }


        /// <summary>
        /// Re-reads the metaclass on every call and caches it; once the element is gone it falls
        /// back to the metaclass given to the base constructor.
        /// </summary>
        public override string getMetaclass()
        {

            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            this.myMetaclass = (element != null) ? element.getProperty("$metaclass") : base.getMetaclass();
            return this.myMetaclass;
        }


        /// <summary>
        /// Both caches are cleared, so the next getUin and getMetaclass recompute their values from
        /// the element.
        /// </summary>
        public override void ClearUinCache()
        {

            base.ClearUinCache();
            this.myUin = null;
            this.myMetaclass = null;
        }


        public override object getIdentityObject()
        {

            return getDSElement();
        }


        /// <summary>
        /// A package answers with its live Uid and nothing is cached. Any other element, including
        /// one that can no longer be found, gets its uin computed once from myUid and reused until
        /// ClearUinCache.
        /// </summary>
        public override string getUin()
        {

            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            if (element is Elrevia.Together.DesignModel.DSModel.IDSPackage)
            {
                return element.Uid;
            }
            if (this.myUin == null)
            {
                this.myUin = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getUin(this.myUid);
            }
            return myUin;
        }

        public override string getParentUin()
        {

            return myParentUin;
        }


        /// <summary>
        /// Diagrams report "refcol" and everything else reports "entity", including the case where
        /// the element is gone.
        /// </summary>
        public override string getElementKind()
        {

            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            if (element is Elrevia.Together.DesignModel.DSModel.IDSDiagram)
            {
                return "refcol";
            }
            return "entity";
        }

        /// <summary>
        /// Follows the same package rule as getUin: a package gives its live Uid and everything
        /// else gives the stored one. Equals and ToString rely on this value.
        /// </summary>
        protected string getUid()
        {
            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            if (element is Elrevia.Together.DesignModel.DSModel.IDSPackage)
            {
                return element.Uid;
            }
            else
            {
                return myUid;
            }
        }

        public override int getAutoSourceId()
        {
            return this.myAutoSourceId;
        }


        /// <summary>
        /// Hashes the live element when it is found, so two adapters over one element hash alike;
        /// otherwise the base hash is used.
        /// </summary>
        public override int GetHashCode()
        {
            Elrevia.Together.DesignModel.DSModel.IDSElement element = getDSElement();
            if (element != null)
            {
                return getDSElement().GetHashCode();
            }
            else
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Equal only when both uids match and are non-null and the hash codes also match. Two
        /// adapters with the same uid are therefore unequal when one of them resolves the live
        /// element and the other does not, if the element hash and base hash differ.
        /// </summary>
        public override bool Equals(object obj)
        {

            bool result = false;
            if (obj is DesignUniqueNameDescriptorAdapter)
            {
                result = (this.getUid() != null) && (this.getUid().Equals(((DesignUniqueNameDescriptorAdapter)obj).getUid()));
                if (result)
                {
                    result &= (obj.GetHashCode() == GetHashCode());
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the other descriptor is not equal to this one under Equals above.
        /// </summary>
        public override bool isCompatibleWith(UniqueNameDescriptor parallelDescriptor)
        {

            return !Equals(parallelDescriptor);
        }


        /// <summary>
        /// Computed once and cached. Project and Package take the IDE project's language; Class and
        /// Package Diagrams take the "$language" of the entity under the parent uin; every other
        /// metaclass gets "design". If the diagram's container is not found, the value stays null
        /// and the lookup runs again on the next call.
        /// </summary>
        public override String getLanguage()
        {

            if (this.myLanguage == null)
            {
                String metaclass = getMetaclass();
                if (metaclass == "Project"
                        || metaclass == "Package")
                {

                    this.myLanguage = getOwnzerLanguage();

                }
                else if (metaclass == "Class Diagram"
                         || metaclass == "Package Diagram")
                {
                    Element container = ModelAccess.getInstance().findElement(myParentUin);
                    if (container != null)
                    {
                        Entity entity = ModelSearchHelper.GetEntity(container);
                        this.myLanguage = entity.getPropertyValue("$language");
                    }
                }
                else
                {
                    this.myLanguage = "design";
                }
            }
            return this.myLanguage;
        }


        /// <summary>
        /// Reached only for Project and Package metaclasses, whose elements are cast to IDSPackage
        /// here. The result is "design" when the element is gone or when the IDE has no project
        /// with the element's project name.
        /// </summary>
        private String getOwnzerLanguage()
        {

            String language = "design";
            Elrevia.Together.DesignModel.DSModel.IDSPackage dsElement = (Elrevia.Together.DesignModel.DSModel.IDSPackage)getDSElement();
            if (dsElement != null)
            {
                String project = dsElement.Project;
                Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProject ideProject = Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.SupportedGroup.GetProject(project);
                if (ideProject != null)
                {
                    language = ((VFS.PlatformProject)ideProject).Language;
                }
            }
            return language;
        }

        public void setAutoSourceId(int autoSourceId)
        {

            this.myAutoSourceId = autoSourceId;
        }


        /// <summary>
        /// Returns the same fixed priority for every design descriptor.
        /// </summary>
        public override int getPriority()
        {



            return 50;
        }


        /// <summary>
        /// For example, a uid of "abc" gives "Design[abc]".
        /// </summary>
        public override string ToString()
        {

            System.Text.StringBuilder buffer = new System.Text.StringBuilder().AppendFormat("Design[{0}]", getUid());
            return buffer.ToString();
        }

        /// <summary>
        /// Looks the element up again when there is no reference yet or when its target has been
        /// collected. If FindByUid finds nothing, the stored reference is never alive, so the
        /// lookup repeats on every call and each call returns null.
        /// </summary>
        protected Elrevia.Together.DesignModel.DSModel.IDSElement getDSElement()
        {
            if ((this.myDSElementReference == null) || (!this.myDSElementReference.IsAlive))
            {
                this.myDSElementReference = new System.WeakReference(Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid(this.myUid), false);
            }
            return (Elrevia.Together.DesignModel.DSModel.IDSElement)this.myDSElementReference.Target;
        }
    }

    #endregion // DesignUniqueNameDescriptorAdapter

    #region DMPasteNodePerformer

    /// <summary>
    /// Subclasses tune the paste through the virtual members below. Copy creates the new entity,
    /// records it in the buffer and attaches it under the template's ParentReference. PasteChildren
    /// then copies child references before child entities.
    /// </summary>
    public class DMPasteNodePerformer : BasicPasteNodePerformer
    {
        /// <summary>
        /// Passed to DMPerformerUtil.CopyMainProperies as the list of main properties to skip; it
        /// is null here.
        /// </summary>
        protected virtual String[] MainPropertyNamesToSkip
        {
            get { return null; }
        }

        /// <summary>
        /// Passed as the skip list when design properties are copied onto the new reference; it is
        /// null here.
        /// </summary>
        protected virtual String[] DesignPropertyNamesToSkip
        {
            get { return null; }
        }

        /// <summary>
        /// When a subclass returns false, Copy creates only the entity and its reference and does
        /// not call PasteChildren.
        /// </summary>
        protected virtual bool ProcessChildrenImmediately
        {
            get { return true; }
        }

        /// <summary>
        /// When a subclass returns false, Copy leaves main properties uncopied.
        /// </summary>
        protected virtual bool ProcessMainPropertiesImmediately
        {
            get { return true; }
        }

        /// <summary>
        /// Consulted only for children that are nodes, since non-node children pass the filter
        /// anyway; returning false keeps node children out of the paste.
        /// </summary>
        protected virtual bool ProcessChildNodes(Entity objParent, Entity objChild)
        {
            return true;
        }

        /// <summary>
        /// Consulted only for children that are links; returning false keeps link children out of
        /// the paste.
        /// </summary>
        protected virtual bool ProcessChildLinks(Entity objParent, Entity objChild)
        {
            return true;
        }

        /// <summary>
        /// Returns the new reference when one was added, otherwise the new entity. It returns null
        /// when the element resolves to no entity or when createChildEntity yields null.
        /// </summary>
        protected override Element Copy(Element element, Entity refContainer, Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, Entity template)
        {

            Element copyElement = null;
            Entity copyEntity = null;
            Entity entity = ModelSearchHelper.GetEntity(element);
            Reference reference = element as Reference;
            // The parent reference comes from the template, which PasteChildren sets for each
            // level, so nested copies hang under the copied parent's reference.
            Reference copyParentReference = (template == null) ? null : template.getObjectPropertyValue("ParentReference") as Reference;
            // When the target is a reference collection, the new entity is created in that
            // collection's parent entity.
            Entity container = (refContainer is ReferenceCollection) ? ((ReferenceCollection)refContainer).getParent() : refContainer;

            if (entity != null)
            {
                String registrationClass = entity.getPropertyValue("$registrationClass");
                copyEntity = ((Container)container).createChildEntity(registrationClass, GetTemplate(element, template));
                if (copyEntity != null)
                {
                    // The source-to-copy ID mapping is stored before any children are pasted.
                    // PasteChildReferences relies on it to reuse copies that already exist, and
                    // PasteChildEntities relies on it to skip them.
                    buffer.setCreatedId(entity.getUniqueName().getID(), copyEntity.getUniqueName().getID());
                    if (ProcessMainPropertiesImmediately)
                    {
                        CopyMainProperties(copyEntity, entity);
                    }
                    Reference copyReference = null;
                    if (copyParentReference != null)
                    {
                        // A vetoed reference leaves copyReference null, so the paste goes on with
                        // the bare entity.
                        try
                        {
                            copyReference = AddReference(copyParentReference, copyEntity, null);
                        }
                        catch (VetoException)
                        {
                        }
                        if (copyReference != null)
                        {
                            DMPerformerUtil.CopyDesignProperies(copyReference, reference, DesignPropertyNamesToSkip);
                            // An imported reference is registered in the buffer as a shortcut.
                            if (bool.TrueString.Equals(copyReference.getPropertyValue("$imported")))
                            {
                                buffer.addShortcut(copyReference.getUniqueName().getID());
                            }
                        }
                    }
                    copyElement = (copyReference == null) ? (Element)copyEntity : (Element)copyReference;
                    if (ProcessChildrenImmediately)
                    {
                        PasteChildren(entity, copyEntity, reference, copyReference, buffer, template);
                    }
                }
            }

            return copyElement;

        }

        protected virtual Entity GetTemplate(Element element, Entity template)
        {
            return ModelAccess.getInstance().createEntityTemplate(template);
        }

        /// <summary>
        /// Stores the source entity's name under "$name" in the template's ElementProperties table,
        /// creating and attaching the table first when it is missing. The template variable itself
        /// is not reassigned.
        /// </summary>
        protected void SaveNameInTemplate(Element element, ref Entity template)
        {
            Hashtable elemProps = ((Element)template).getObjectPropertyValue("ElementProperties") as Hashtable;
            if (elemProps == null)
            {
                elemProps = new Hashtable();
                ((Element)template).setObjectPropertyValue("ElementProperties", elemProps);
            }
            Entity entity = ModelSearchHelper.GetEntity(element);
            if (entity != null)
            {
                elemProps["$name"] = entity.getPropertyValue("$name");
            }
        }

        protected virtual void CopyMainProperties(Entity newEntity, Entity oldEntity)
        {

            DMPerformerUtil.CopyMainProperies(newEntity, oldEntity, MainPropertyNamesToSkip);

        }



        /// <summary>
        /// References are pasted before entities, and both passes share processedEntities, so an
        /// entity copied through its reference is not copied a second time as a plain child.
        /// </summary>
        protected virtual void PasteChildren(Entity oldParentEntity, Entity newParentEntity,
                                                Reference oldParentReference, Reference newParentReference,
                                                Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, Entity template)
        {

            Entity copyTemplate = ModelAccess.getInstance().createEntityTemplate(template);
            Hashtable processedEntities = new Hashtable();

            if (newParentReference != null)
            {
                // Children copied through this template attach under the new parent reference.
                copyTemplate.setObjectPropertyValue("ParentReference", newParentReference);
                if (oldParentReference != null)
                {
                    PasteChildReferences(newParentEntity, oldParentReference, processedEntities, buffer, copyTemplate);
                }
            }
            else
            {
                // The parent reference is cleared explicitly, because the template was created
                // from the caller's template and could otherwise carry an outer ParentReference
                // into the children's Copy.
                copyTemplate.setObjectPropertyValue("ParentReference", null);
            }
            PasteChildEntities(newParentEntity, oldParentEntity, processedEntities, buffer, copyTemplate);
        }

        /// <summary>
        /// The caller's container is replaced with the parent entity when a reference collection
        /// was given, and the caller sees that change through ref.
        /// </summary>
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {

            Entity entity = ModelSearchHelper.GetEntity(element);
            if (container is ReferenceCollection)
            {
                container = container.getParent();
            }
            return DMPerformerUtil.MoveElement(entity, container, template);
        }

        /// <summary>
        /// True only when the entity's meta info reports the category "Category_Node"; a null
        /// entity or missing meta info gives false.
        /// </summary>
        protected bool IsNode(Entity entity)
        {

            bool result = false;
            if (entity != null)
            {
                MetaInfo metainfo = ModelAccess.getInstance().getMetaInfo(entity);
                if (metainfo != null)
                {
                    result = metainfo.TheMetaCategory == "Category_Node";
                }
            }
            return result;
        }

        protected void PasteChildReferences(Entity newParent, Reference oldReference, Hashtable processedEntities,
                                            Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, Entity template)
        {

            if (oldReference != null)
            {
                ReferenceEnumeration enumeration = oldReference.references();
                while (enumeration.hasMoreElements())
                {
                    Reference reference = enumeration.next();
                    Entity child = reference.getEntity();
                    Entity parent = oldReference.getEntity();
                    // A child whose ID the buffer knows as a created copy, meaning its origin ID
                    // is above -1, is left alone so the copies made during this paste are not
                    // copied again.
                    if (buffer.getOriginId(child.getUniqueName().getID()) <= -1)
                    {
                        // Non-node children always pass this test, and node children pass only
                        // when ProcessChildNodes allows them; the link test below works the same
                        // way.
                        if (ProcessChildNodes(parent, child) || !IsNode(child))
                        {
                            if (ProcessChildLinks(parent, child) || !LinkHelper.IsLink(child))
                            {
                                if (LinkHelper.IsLink(child))
                                {
                                    buffer.addOutgoingLink(child.getUniqueName().getID());
                                }
                                if (bool.TrueString.Equals(reference.getPropertyValue("$imported")))
                                {
                                    // Imported references are not copied; the new parent receives
                                    // a shortcut to the same child entity.
                                    Reference shortcut = DMPerformerUtil.AddShortcut(newParent as ReferenceCollection, child);
                                    if (shortcut != null)
                                    {
                                        DMPerformerUtil.CopyShortcutProperies(shortcut, reference, true);
                                        buffer.addShortcut(shortcut.getUniqueName().getID());
                                    }
                                }
                                else
                                {
                                    int childId = reference.getEntity().getUniqueName().getID();
                                    // A value above -1 means this child was already copied, so
                                    // only a reference to the existing copy is added and its
                                    // design properties are copied over recursively.
                                    int copyId = buffer.getCreatedId(childId);
                                    if (copyId > -1)
                                    {
                                        Entity copyEntity = ModelAccess.getInstance().findElement(copyId) as Entity;
                                        if (newParent is ReferenceCollection && copyEntity != null)
                                        {
                                            try
                                            {
                                                Reference copyReference = AddReference((ReferenceCollection)newParent, copyEntity, null);
                                                if (copyReference != null)
                                                {
                                                    DMPerformerUtil.CopyDesignProperiesRecursively(copyReference, reference, buffer);
                                                }
                                            }
                                            catch (VetoException)
                                            {
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Marks the child so that PasteChildEntities skips it
                                        // after CopyHelper has copied it here.
                                        processedEntities[childId] = childId;
                                        try
                                        {
                                            ModelAccess.getInstance().getCopyHelper().CopyTo(reference, newParent, buffer, template);
                                        }
                                        catch (VetoException)
                                        {
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Copies each child entity of the source that was not already handled. It skips children
        /// marked in processedEntities, children with a created copy and children that are
        /// themselves created copies, then applies the same node and link filters as
        /// PasteChildReferences.
        /// </summary>
        protected void PasteChildEntities(Entity newParent, Entity entity, Hashtable processedEntities,
                                          Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard.IClipboardBuffer buffer, Entity template)
        {

            EntityEnumeration enumeration = ((Container)entity).childEntities();
            while (enumeration.hasMoreElements())
            {
                Entity child = enumeration.next();
                if (!processedEntities.ContainsKey(child.getUniqueName().getID()))
                {
                    if (buffer.getCreatedId(child.getUniqueName().getID()) <= -1)
                    {
                        if (buffer.getOriginId(child.getUniqueName().getID()) <= -1)
                        {
                            if (ProcessChildNodes(entity, child) || !IsNode(child))
                            {
                                if (ProcessChildLinks(entity, child) || !LinkHelper.IsLink(child))
                                {
                                    if (LinkHelper.IsLink(child))
                                    {
                                        buffer.addOutgoingLink(child.getUniqueName().getID());
                                    }
                                    try
                                    {
                                        ModelAccess.getInstance().getCopyHelper().CopyTo(child, newParent, buffer, template);
                                    }
                                    catch (VetoException)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns the first reference to the origin in the parent's collection whose parent
        /// reference has the same ID as the given parent, or null when there is none.
        /// </summary>
        private Reference GetReference(Reference parent, Entity origin)
        {
            Reference result = null;
            ReferenceEnumeration enumeration = parent.getReferenceCollection().FindReferencesForOrigin(origin, null);
            while (enumeration.hasMoreElements())
            {
                Reference current = enumeration.next();
                if ((current.getParentReference() != null) && (current.getParentReference().getUniqueName().getID() == parent.getUniqueName().getID()))
                {
                    result = current;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reuses an existing reference to the origin under this parent, so repeated pastes do not
        /// add duplicates.
        /// </summary>
        protected Reference AddReference(Reference parent, Entity origin, Reference template)
        {
            Reference result = GetReference(parent, origin);
            if (result == null)
            {
                result = parent.addReference(origin, template);
            }
            return result;
        }

        /// <summary>
        /// When the base check passes and either side lies in a design project, the move is allowed
        /// only if the element and the container belong to the same Project entity. Moves between
        /// non-design projects are allowed once the base check passes.
        /// </summary>
        protected override bool CanMove(Element element, Entity container, Entity template)
        {

            bool result = false;
            if (container is ReferenceCollection)
            {
                container = container.getParent();
            }
            if (base.CanMove(element, container, template))
            {
                if ((Elrevia.Together.InternalAPI.Util.ProjectUtils.IsDesignProject(element))
                        || (Elrevia.Together.InternalAPI.Util.ProjectUtils.IsDesignProject(container)))
                {

                    Entity elemProject = ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(element), "Project", true);
                    Entity containerProject = ModelSearchHelper.FindParentByMetaclass(container, "Project", true);
                    result = containerProject.Equals(elemProject);
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
    }

    #endregion // DMPasteNodePerformer

}
