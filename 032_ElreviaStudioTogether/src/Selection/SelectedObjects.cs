/*
 * Takes a snapshot of a selection, mapping each element id to its property values, and later tells
 * whether a new selection differs from it. The constructor drains an id enumerator and reads every
 * element's properties through the property manager. IsDiffrent drains another enumerator, then
 * compares first the count of ids and then each id's freshly read properties against the stored
 * ones.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Studio.Together.Selection {
    public class SelectedObjects {

        //dictionary of instance(Id) -> dictionary of propertyKey(DispalyName + Category) -> value
        private IDictionary _selectedProperties = new Hashtable();

        public SelectedObjects(IIdEnumerator e) {
            while( e.MoveNext() ) {
                int id = e.CurrentId;
                _selectedProperties[id] = fillProperties(id);
            }
        }

        /// <summary>
        /// An element with no inspectable object yields an empty table. Properties in the
        /// "$property.category.custom" category are left out, and when two properties share a key
        /// only the first value is kept.
        /// </summary>
        private IDictionary fillProperties(int id) {
            IInspectableObject inspObject = PropertyManagerAccess.PropertyManager.GetInspectableObject(id);
            if (inspObject == null) {
                return new Hashtable();
            }
            IProperty[] properties = inspObject.GetProperties();
            IDictionary propeties = new Hashtable();
            foreach( IProperty property in properties ) {
                if( property.Category != null && "$property.category.custom" == property.Category.Id ) {
                    continue;
                }
                object key = getKey(property);
                if( !propeties.Contains(key) ) {
                    propeties.Add(key, property.Value);
                }
            }
            return propeties;
        }
        /// <summary>
        /// A null enumerator counts as different. Example: with an old snapshot of {3, 7}, new ids
        /// {3, 7, 9} differ by count, while new ids {3, 8} pass the count test but 8 has no stored
        /// entry, so they differ.
        /// </summary>
        public bool IsDiffrent(IIdEnumerator newSelection) {
            if (newSelection == null) {
                return true;
            }
            IList newIDs = new ArrayList();
            while( newSelection.MoveNext() ) {
                int newID = newSelection.CurrentId;
                newIDs.Add(newID);
            }
            if (isLengthDifferent(newIDs)) {
                return true;
            }
            if (isPropetySetDifferent(newIDs)) {
                return true;
            }
            
            return false;
        }

        private bool isLengthDifferent(IList newIDs) {
            return newIDs.Count != _selectedProperties.Keys.Count;            
        }

        private bool isPropetySetDifferent(IList newIDs) {
            foreach( int id in newIDs ) {
                if (isPropertiesDifferent(id)) {
                    return true;
                }
            }
            return false;
        }

        private bool isPropertiesDifferent(int id) {
            IDictionary sourceProperties = (Hashtable)_selectedProperties[id];
            if( sourceProperties == null ) {
                return true; // no such id in old selection, can happen after synch with corresponding tree, when some item was unselected and selected again.
            }
            IDictionary currentProperties = fillProperties(id);
            // Only keys stored in the old snapshot are compared; a property that appears only in
            // the current read is not looked at.
            foreach( object propKey in sourceProperties.Keys ) {
                if( sourceProperties[propKey] != currentProperties[propKey] ) {
                    return true;
                }
            }
            return false;
        }

        private object getKey(IProperty property) {
            return (property.Category == null ? string.Empty : property.Category.Id) + "##" + property.DisplayName;
        }
    }
}
