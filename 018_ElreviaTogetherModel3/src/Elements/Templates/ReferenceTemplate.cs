/*
 * A reference-shaped template. It keeps the property values copied by BaseTemplate. Every
 * Reference and Link member returns null or false: it is never initialized, is not a property
 * reference and has no entity, parent, children or participants.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Model3.Elements.Templates {
    class ReferenceTemplate : BaseTemplate, Reference {
        public ReferenceTemplate(Reference reference) : base(reference) {}

        #region implements Reference
        public bool IsInitialized {
            get {
                return false;
            }
        }
	
        public Entity getEntity() {
            return null;
        }

        public bool IsPropertyReference {
            get {
                return false;
            }
        }
	
        public Reference getParentReference() {
            return null;
        }
	
        public ReferenceEnumeration references() {
            return null;
        }
	
        public ReferenceEnumeration propertyReferences() {
            return null;
        }

        public Reference addReference(Entity element, Reference template) {
            return null;
        }

        public bool canAddReference(Entity element, Reference template) {
            return false;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void initializeReferences() {
        }
	
        public ReferenceCollection getReferenceCollection() {
            return null;
        }

        #endregion

        public override MetaInfo getMetaInfo() {
            return null;
        }

        #region	implements Link
        public Element Source {
            get {
                return null;
            }
        }

        public bool setParticipants(Entity source, Entity dest) {
            return false;
        }

        public Element Destination {
            get {
                return null;
            }
        }

        public bool canSetParticipants(Entity source, Entity dest) {
            return false;
        }
        #endregion

        public override object Clone() {
            // As in EntityTemplate.Clone, the copy starts empty and then gets shallow clones of
            // both property tables.
            ReferenceTemplate clone = new ReferenceTemplate(null);
            clone.myProperties = (Hashtable)myProperties.Clone();
            clone.myObjectProperties = (Hashtable)myObjectProperties.Clone();
            return clone;
        }
    }
}
