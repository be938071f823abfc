/*
 * An entity-shaped template. It keeps the property values copied by BaseTemplate and answers every
 * Entity member with null or false, with no participants, children or reference collections. It
 * can be passed wherever an Entity template is expected.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Model3.Elements.Templates {
    class EntityTemplate : BaseTemplate, Entity {
        public EntityTemplate(Entity entity) : base(entity) {}

        #region	implements Entity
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

        public EntityEnumeration childEntities() {
            return null;
        }

        public Entity createChildEntity(string shapeType, Entity template) {
            return null;
        }

        public EntityEnumeration children() {
            return null;
        }

        public bool canCreateChildReferenceCollection(string shapeType, Entity tmplate) {
            return false;
        }

        public ReferenceCollection createChildReferenceCollection(string shapeType, Entity tmplate) {
            return null;
        }

        public ReferenceCollectionEnumeration childReferenceCollections() {
            return null;
        }

        public bool canCreateChildEntity(string shapeType, Entity template) {
            return false;
        }
        #endregion

        public override MetaInfo getMetaInfo() {
            return null;
        }

        public override string ToString() {
            // Always the fixed text, whatever properties the template holds.
            return "Entity template";
        }

        public override object Clone() {
            // A null argument makes the base constructor copy nothing. This instance's tables are
            // then cloned in, a shallow copy, so the key/value entries are copied but the value
            // objects themselves are shared with this template.
            EntityTemplate clone = new EntityTemplate(null);
            clone.myProperties = (Hashtable)myProperties.Clone();
            clone.myObjectProperties = (Hashtable)myObjectProperties.Clone();
            return clone;
        }
    }
}
