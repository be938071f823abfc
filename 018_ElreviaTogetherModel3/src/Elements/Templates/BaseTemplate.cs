/*
 * A detached element that only carries property values. String properties and object properties
 * are kept in two hashtables, filled on construction from another template or from a live element.
 * Reads and writes of single values go to those tables. The other Element and PropertyMap members
 * return null or false, or do nothing. Subclasses add the entity or reference shape and the Clone
 * implementation.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Model3.Elements.Templates {

    abstract class BaseTemplate : Element, PropertyMap, ICloneable {
        public abstract object Clone();

        /// <summary>
        /// A null element leaves both tables empty. Another template has its two tables
        /// shallow-cloned. Any other element is read through its property enumeration and its
        /// object properties; this path casts it to PropertyMap and ElementImpl, so an element that
        /// is neither throws InvalidCastException.
        /// </summary>
        public BaseTemplate(Element element) {
            if (element != null) {
                if (element is BaseTemplate) {
                    myProperties = ((BaseTemplate)element).myProperties.Clone() as Hashtable;
                    myObjectProperties = ((BaseTemplate)element).myObjectProperties.Clone() as Hashtable;
                } else {
                    PropertyEnumeration propEnum = ((PropertyMap)element).properties();
                    while (propEnum.hasMoreElements()) {
                        Property prop = propEnum.next();
                        // Assigning through the indexer means that when a name repeats, the last
                        // value wins.
                        myProperties[prop.getName()] = prop.getValue();
                    }

                    IDictionaryEnumerator objPropEnum = (((ElementImpl)element).getObjectProperties()).GetEnumerator();
                    while (objPropEnum.MoveNext()) {
                        // Going through setObjectPropertyValue means that a key which is not a
                        // string turns into a null name and is skipped.
                        setObjectPropertyValue(objPropEnum.Key as string, objPropEnum.Value);
                    }
                }
            }
        }

        #region	implements Element
        public bool isDeleted() {
            return false;
        }
		
        public Entity getParent() {
            return null;
        }

        public virtual MetaInfo getMetaInfo() {
            return null;
        }
        #endregion

        #region implements ObjectPropertyMap
        /// <summary>
        /// Any value is accepted; only a null name is refused.
        /// </summary>
        public bool canSetObjectPropertyValue(string propertyName, object propertyValue) {
            return (propertyName != null);
        }
		
        public object getObjectPropertyValue(string propertyName) {
            // A name that was never set reads as null.
            return myObjectProperties[propertyName];
        }
		
        /// <summary>
        /// A rejected call has no effect and does not signal an error.
        /// </summary>
        public void setObjectPropertyValue(string propertyName, object propertyValue) {
            if (canSetObjectPropertyValue(propertyName, propertyValue)) {
                myObjectProperties[propertyName] = propertyValue;
            }
        }

        public UniqueName getUniqueName() {
            return null;
        }

        public Enumeration objectPropertyValues(string propertyName) {
            return null;
        }
        #endregion

        #region	implements Property
        public bool canDelete() {
            return false;
        }
		
        public void delete() {
        }
        #endregion

        #region	implements PropertyMap
        public Property addProperty(string propertyName, string propertyValue) {
            return null;
        }
		
        public PropertyEnumeration properties(string propertyName) {
            return null;
        }
		
        public bool canDelete(PropertyMap propertyMap) {
            return false;
        }
		
        public void delete(PropertyMap propertyMap) {
        }
		
        public PropertyEnumeration properties() {
            return null;
        }
		
        public System.Collections.ICollection	propertyNames() {
            return null;
        }

        public bool hasPropertyValue(string propertyName, string propertyValue) {
            return false;
        }

        public Property getProperty(string propertyName) {
            return null;
        }

        public bool IsCut() {
            return false;
        }

        public Model getModel() {
            return null;
        }

        public bool canAddProperty(string propertyName, string propertyValue) {
            return false;
        }

        public string getPropertyValue(string propertyName) {
            // A stored value that is not a string reads as null.
            return myProperties[propertyName] as String;
        }
		
        public bool canSetPropertyValue(string propertyName, string propertyValue, Element template) {
            return (propertyName != null);
        }
		
        public bool canSetPropertyValue(string propertyName, string propertyValue) {
            return canSetPropertyValue(propertyName, propertyValue, null);
        }
		
        /// <summary>
        /// The value is stored when the name is not null, but the method always returns null, and
        /// the template argument plays no part.
        /// </summary>
        public Property setPropertyValue(string propertyName, string propertyValue, Element template) {
            if (canSetPropertyValue(propertyName, propertyValue)) {
                myProperties[propertyName] = propertyValue;
            }
            return null;
        }

        public Property setPropertyValue(string propertyName, string propertyValue) {
            return setPropertyValue(propertyName, propertyValue, null);
        }

        public bool hasProperty(string propertyName) {
            // A name stored with a null value counts as absent.
            return (myProperties[propertyName] != null);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Protected so that subclass Clone methods can replace them with cloned tables.
        /// </summary>
        protected Hashtable myProperties = new Hashtable();
        protected Hashtable myObjectProperties = new Hashtable();
        #endregion

        #region Methods
        /// <summary>
        /// The hash comes from the table instance itself and equality is by reference, so two
        /// templates with equal contents are still different keys.
        /// </summary>
        public override int GetHashCode() {
            return myProperties.GetHashCode();
        }
	
        public override bool Equals(object obj) {
            return Object.ReferenceEquals(this, obj);
        }
        #endregion
    }
}
