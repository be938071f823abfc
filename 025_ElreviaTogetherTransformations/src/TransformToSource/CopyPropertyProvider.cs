/*
 * Copies one named property from a design entity onto a target entity through an ISCICreator,
 * optionally under a different destination name. copyProperty counts the property's values and
 * picks a path. With more than one value, it filters each through processValue and stores the
 * survivors with setMultiProperty. Otherwise it stores the single processed value with
 * setProperty. The subclass overrides processValue to drop listed values.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;


namespace Elrevia.Together.Transformations.TransformToSource
{    
    internal class CopyPropertyProvider : IPropertyProvider
    {
        /// <summary>
        /// Null means the property keeps its source name on the target entity.
        /// </summary>
        private string myDestinationName;

        public CopyPropertyProvider()
        {
            myDestinationName = null;
        }

        public CopyPropertyProvider(string destinationName)
        {
            myDestinationName = destinationName;
        }

        /// <summary>
        /// Hook applied to every copied value; a null result removes that value in the multi-value
        /// path, but in the single-value path the null is still passed to setProperty.
        /// </summary>
        protected virtual String processValue(Entity designEntity, Entity sciEntity, string propertyName, string oldValue)
        {
            return oldValue;
        }

        private void copyPropertyInt(Entity designEntity, Entity sciEntity, string propertyName, ISCICreator creator)
        {
            creator.setProperty(
                sciEntity,
                myDestinationName == null ? propertyName : myDestinationName,
                processValue(designEntity, sciEntity, propertyName, designEntity.getPropertyValue(propertyName))
            );
        }

        /// <summary>
        /// Values keep the enumeration's order, and nulls from processValue are skipped, so the
        /// list can come out shorter than the source or empty.
        /// </summary>
        private void copyMultiPropertyInt(Entity designEntity, Entity sciEntity, string propertyName, ISCICreator creator)
        {
            ArrayList newValues = new ArrayList();

            PropertyEnumeration properties = designEntity.properties(propertyName);
            while (properties.hasMoreElements()) 
            { 
                string newValue = 
                    processValue(designEntity, sciEntity, propertyName, properties.next().getValue()); 
                if (newValue != null) 
                {
                    newValues.Add(newValue);
                }
            }
            creator.setMultiProperty(
                sciEntity,
                myDestinationName == null ? propertyName : myDestinationName,
                newValues
            );
        }

        /// <summary>
        /// Exactly one value, or none, takes the single-value path; getPropertyValue then supplies
        /// the value.
        /// </summary>
        public virtual void copyProperty(Entity designEntity, Entity sciEntity, string propertyName, ISCICreator creator)
        {
            //NB: next line may take much time.
            if (designEntity.properties(propertyName).getCount() > 1) 
            {
                copyMultiPropertyInt(designEntity, sciEntity, propertyName, creator);
            } 
            else 
            {
                copyPropertyInt(designEntity, sciEntity, propertyName, creator);
            }
        }
    }

    internal class CopyExceptPropertyProvider : CopyPropertyProvider
    {
        private string[] myNotToCopy;

        public CopyExceptPropertyProvider(string[] itemsNotToCopy) 
        {
            myNotToCopy = itemsNotToCopy;
        }
        
        /// <summary>
        /// Array.IndexOf matches with Equals, so matching is exact and case-sensitive. For example,
        /// with {"static"} excluded and values {"public","static"}, only "public" is written; a
        /// lone "static" is written as null.
        /// </summary>
        protected override string processValue(Entity designEntity, Entity sciEntity, string propertyName, string oldValue)
        {
            if (Array.IndexOf(myNotToCopy, oldValue) != -1) 
            {
                return null;
            } 
            else 
            {
                return oldValue;
            }
        }
    }
}
