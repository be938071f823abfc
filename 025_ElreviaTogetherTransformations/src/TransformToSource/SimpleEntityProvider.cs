/*
 * Creates one target (SCI) entity for a design entity under the parent the creator resolves,
 * seeded with template properties and optionally the design entity's name corrected for the target
 * language. The result is a table from the design entity to the new entity, empty when nothing was
 * created. Before creating, it looks for a same-named child of the same registration class. The
 * base class then reports the match and creates nothing. The subclass can instead reuse the match
 * or skip the check entirely.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Transformations.TransformToSource
{
    internal class SimpleEntityProvider : IEntityProvider
    {
        protected string myCreationType;

        /// <summary>
        /// When false, no $name is set and existing children are never detected as matches.
        /// </summary>
        protected bool myCopyName; 

        public SimpleEntityProvider(string creationType, bool copyName) 
            : this (creationType, null, null, copyName) 
        {
        }

        /// <summary>
        /// Property name to value; a null value means "take it from the design entity" at creation
        /// time via processPropertyValue.
        /// </summary>
        private Hashtable myTemplateProperties;
        public SimpleEntityProvider(
            string creationType, 
            Hashtable templateProperties,
            bool copyName)
        {        
            myCreationType = creationType;
            myCopyName = copyName;
            // The caller's table is copied, so later changes to it do not affect this provider.
            myTemplateProperties = new Hashtable(templateProperties);
        }

        public SimpleEntityProvider(
            string creationType, 
            string propertyName, 
            string propertyValue,
            bool copyName) 
        {
            myCreationType = creationType;
            myCopyName = copyName;
            myTemplateProperties = new Hashtable();
            if (propertyName != null) 
            {
                myTemplateProperties[propertyName] = propertyValue;
            }
        }

        /// <summary>
        /// An entity that already exists is not included, so callers get an empty table both for
        /// failure and for a match.
        /// </summary>
        public virtual Hashtable createEntity(Entity designEntity, ISCICreator creator)
        {
            Hashtable result = new Hashtable();
            Entity sciEntity = createSingleEntity(designEntity, creator);
            
            if (sciEntity != null) 
            {
                result.Add( designEntity, sciEntity);
                return result;
            }
            else
            {
                return result;
            }
        }

        protected virtual string processPropertyValue(Entity designEntity, string propertyName)
        {
            return designEntity.getPropertyValue(propertyName);
        }

        protected virtual Entity checkExistance(Entity designEntity, Entity sciParent, ISCICreator creator) 
        {
            EntityEnumeration sciChildren = sciParent.childEntities();

            while (sciChildren.hasMoreElements()) 
            {
                Entity entity = sciChildren.next(); 
                string designName = designEntity.getPropertyValue("$name");
                // Matching accepts either the raw design name or its language-corrected form. For
                // example, a design name that correctName alters still matches a child carrying
                // either spelling.
                string designCorrectedName = 
                        Utils.correctName(designEntity, designName, false, creator.getTargetLanguage());
                string scoCorrectedName = entity.getPropertyValue("$name");

                if (myCopyName) 
                {
                    if (designName.Equals(scoCorrectedName) || designCorrectedName.Equals(scoCorrectedName))
                    {
                        // The type comes from getCreationType, so subclasses overriding it change
                        // which children count as matches but not what is created.
                        if (entity.getPropertyValue("$registrationClass").Equals(getCreationType(designEntity)))
                        {
                            return entity;
                        }
                    }
                }
            }
            return null;
        }

        protected virtual Entity createSingleEntity(Entity designEntity, ISCICreator creator)
        {            
            Entity sciParent = creator.getSCIParent(designEntity);
            if (sciParent != null)
            {
                Entity existed = checkExistance(designEntity, sciParent, creator);
                if (existed != null)
                {
                    Diagnostic.Instance.printMessageEntityExists(designEntity, myCreationType, sciParent);
                    GlobalLog.Instance.Trace(5, "Info", MessageId.Log_Subsystem, this, "Entity exists", null);
                    // Returning null makes createEntity return an empty table, so the existing
                    // entity is not mapped to the design entity.
                    return null;
                }
                Hashtable templateProperties = new Hashtable();
                IDictionaryEnumerator  proportiesEnum = myTemplateProperties.GetEnumerator();
                while (proportiesEnum.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry)proportiesEnum.Current;
                    // Built per call so values read from this design entity are not stored back
                    // into the shared template table.
                    templateProperties[entry.Key] = entry.Value != null ? entry.Value : 
                        processPropertyValue(designEntity, entry.Key as string);
                }

                if (myCopyName) 
                {
                    // Set after the template values, so a copied name overrides any $name given in
                    // the template.
                    templateProperties["$name"] = Utils.correctName(
                        designEntity, 
                        designEntity.getPropertyValue("$name"), 
                        false,
                        creator.getTargetLanguage()
                    );
                }

                return creator.createSCIChildEntity(
                    myCreationType,
                    sciParent,
                    templateProperties,
                    templateProperties["$name"] as string
                );
            }
            GlobalLog.Instance.Trace(5, "Info", MessageId.Log_Subsystem, this, "Parent was not created.", null);
            return null;
        }

        protected virtual string getCreationType(Entity designEntity)
        {
            return myCreationType;
        }
    }

    /// <summary>
    /// Variant that always copies names and, instead of skipping existing targets, returns the
    /// matching child so it is mapped like a new one. With forceCreateNewEntity the existence check
    /// is bypassed and a new entity is always created. printDiagnostics only controls the "exists"
    /// message.
    /// </summary>
    internal class IgnoreExistanceEntityProvider : SimpleEntityProvider
    {
        private bool myPrintDiagnostics;
        private bool myForceCreateNewEntity;
        public IgnoreExistanceEntityProvider(string creationType, bool forceCreateNewEntity, bool printDiagnostics) : base(creationType, true) 
        {
            myPrintDiagnostics = printDiagnostics;
            myForceCreateNewEntity = forceCreateNewEntity;
        }

        protected override Entity createSingleEntity(Entity designEntity, ISCICreator creator)
        {            
            Entity sciParent = creator.getSCIParent(designEntity);
            if (sciParent != null)
            {
                if (!myForceCreateNewEntity) 
                {
                    Entity existed = checkExistance(designEntity,sciParent, creator);
                    if (existed != null && myPrintDiagnostics) 
                    {
                        Diagnostic.Instance.printMessageEntityExists(designEntity, myCreationType, sciParent);
                    }
                    if (existed == null) 
                    {
                        // The base method checks existence again; that second check also finds
                        // nothing here, so it goes on to create.
                        return base.createSingleEntity(designEntity,creator);
                    } 
                    else 
                    {
                        return existed;
                    }
                }
                else 
                {
                    return base.createSingleEntity(designEntity, creator);
                }
            }
            // Unlike the base class, a missing parent returns null without writing the log line.
            return null;
        }

        /// <summary>
        /// Also makes the base createSingleEntity skip its own check when new entities are forced.
        /// </summary>
        protected override Entity checkExistance(Entity designEntity, Entity sciParent, ISCICreator creator) 
        {
            if (myForceCreateNewEntity)
            {
                return null;
            }
            return base.checkExistance(designEntity,sciParent, creator);
        }
    }
}
