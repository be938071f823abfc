/*
 * Tree node pairing a model entity with an ordered list of child nodes. addChild wraps the child
 * in a new node, appends it and returns it, so callers can build deeper levels by adding to the
 * returned node.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.util
{
    public class EntityNode
    {

        private ArrayList ourChildren;
        private Entity ourEntity;

        internal EntityNode(Entity entity)
        {
            ourEntity = entity;
            ourChildren = new ArrayList(10);
        }

        internal virtual EntityNode addChild(Entity child)
        {
            EntityNode node = new EntityNode(child);
            ourChildren.Add(node);
            return node;
        }

        internal virtual IEnumerator getChilds()
        {
            return ourChildren.GetEnumerator();
        }

        internal virtual Entity getEntity()
        {
            return ourEntity;
        }

    }
}
