/*
 * Writes transformation messages to an IDE output pane, through one lazily created shared
 * instance. Messages are resource strings looked up by MessageId key and formatted with localized
 * metaclass names and entity names. The "entity exists" message is printed at most once per design
 * entity until reset clears that record along with the pane. Any exception from the IDE output
 * calls is swallowed, so a missing pane silences printing rather than failing a transformation.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.Transformations;

namespace Elrevia.Together.Transformations.TransformToSource
{
    class Diagnostic
    {
        public enum MessageType 
        {
            EntityExists,
            CantCreateEntity
        }

        /// <summary>
        /// Created on the first read of Instance and kept for the rest of the process.
        /// </summary>
        private static Diagnostic ourInstance;

        /// <summary>
        /// If adding the pane throws, myOutput stays null and every later print does nothing.
        /// </summary>
        protected Diagnostic(string display)
        {
            try 
            {
                myOutput = IdeCoreAccess.IdeOutput.Add(display);
			    if (myOutput != null)
                {
                    myOutput.Activate();
                }
            } 
            catch (Exception) 
            {
            }
        }

        public static string getLocalizedEntityType(Entity entity)
        {
            return ResourcesAccess.ResManager.GetStringResource("MetaclassName", new object[] { entity.getMetaInfo().TheRegistrationClass});
        }

        public static string getLocalizedEntityType(string registrationClass)
        {
            object res = ResourcesAccess.ResManager.GetStringResource("MetaclassName", new object[] {registrationClass});
            // A missing resource yields an empty string; a non-string result becomes null through
            // the as cast.
            if (res == null) 
            {
                return "";
            } 
            else 
            {
                return res as string;
            }
        }

        public static Diagnostic Instance
        {
            get 
            {
                if (ourInstance == null) 
                {
                    ourInstance = new Diagnostic(
                        ResourcesAccess.ResManager.CallerResourceProvider().GetString(MessageId.PaneCaption)
                    );
                }
                return ourInstance;
            }
        }

        /// <summary>
        /// Used as a set: keys are design entities, values are always null.
        /// </summary>
        private Hashtable myExistingEntities = new Hashtable();

        private IIdeOutputPane myOutput;

        public void printMessageEntityExists(
            Entity designEntity, string creationRegClass, Entity parentEntity
        ) 
        {
            // Repeated calls for the same design entity stay silent until reset clears the set.
            if (!myExistingEntities.ContainsKey(designEntity))
            {
                myExistingEntities.Add(designEntity, null);
                printLocalizedMessage(
                    MessageId.Info_EntityExists,
                    new object[] {
                        getLocalizedEntityType(creationRegClass),
                        designEntity.getPropertyValue("$qualified_name"),
                        getLocalizedEntityType(parentEntity.getPropertyValue("$registrationClass")),
                        parentEntity.getPropertyValue("$name")
                    }
                );
            }
        }

        public void printMessageCantCreate(
            string registrationClass, string futureName, Entity parentEntity
        ) 
        {
            // A null name is replaced by the localized default-name text so the message still has
            // four arguments.
            if (futureName == null) 
            {
                futureName = ResourcesAccess.ResManager.CallerResourceProvider().GetString(MessageId.Value_DefaultName);
            }
            printLocalizedMessage(
                MessageId.Info_CantCreateEntity,
                new object[] {
                     getLocalizedEntityType(registrationClass),
                     futureName,
                     getLocalizedEntityType(parentEntity.getPropertyValue("$registrationClass")),
                     parentEntity.getPropertyValue("$name")                    
                }   
            );
        }

        public void printLocalizedMessage(string messageId, object[] parameters)
        {
            // The resource text is the format pattern, so its placeholders must match the count of
            // parameters or string.Format throws.
            string messageText = string.Format(
                ResourcesAccess.ResManager.CallerResourceProvider().GetString(messageId), parameters
            );
            print(messageText);
        }

        public void printLocalizedMessage(string messageId)
        {
            string messageText = ResourcesAccess.ResManager.CallerResourceProvider().GetString(messageId);
            print(messageText);
        }

        public virtual void print(string text)
        {
            try 
            {
                if (myOutput != null) 
                {
					myOutput.OutputText(text, false);
                    // The output window is made visible on every printed line, in case the user
                    // has hidden it.
                    IdeCoreAccess.IdeOutput.Visible = true;
                }
            } 
            catch (Exception) 
            {}
        }

        /// <summary>
        /// Clears the pane as well as the duplicate record, so a later message for an entity
        /// already reported is printed again.
        /// </summary>
        public void reset()
        {
            try 
            {
                myExistingEntities.Clear();
                if (myOutput != null) 
                {
                    myOutput.Clear();
                }
            } 
            catch (Exception) 
            {}
        }
    }
}
