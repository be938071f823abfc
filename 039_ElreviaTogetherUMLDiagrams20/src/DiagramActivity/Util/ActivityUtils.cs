using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Util
{
    /// <summary>
    /// Helpers of the activity diagram: the partitions (swimlanes) an activity node belongs to and
    /// the highlighting of their names. A node names its partitions in "@inPartition", a
    /// comma-separated list of the partitions' unique ids.
    /// </summary>
    internal static class ActivityUtils
    {
        internal const string ACTIVITY = "Activity20";
        internal const string PARTITION = "ActivityPartition";
        internal const string IN_PARTITION = "@inPartition";

        internal static readonly ActivityModelUtil Model = new ActivityModelUtil();
        internal static readonly ActivityDiagramUtil Diagram = new ActivityDiagramUtil();
    }

    /// <summary>Partition membership in the model.</summary>
    internal class ActivityModelUtil
    {
        /// <summary>The nearest reference up the tree whose element is an activity, or null.</summary>
        public Reference GetParentActivityReference(Reference reference)
        {
            for (Reference r = reference == null ? null : reference.getParentReference(); r != null; r = r.getParentReference())
            {
                Entity entity = r.getEntity();
                if (entity != null && ActivityUtils.ACTIVITY == entity.getPropertyValue("$registrationClass"))
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>The partitions the node names in "@inPartition" that exist in the model.</summary>
        public Entity[] FindAssociatedPartitions(Entity node)
        {
            List<Entity> result = new List<Entity>();
            string ids = node == null ? null : node.getPropertyValue(ActivityUtils.IN_PARTITION);
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (string uin in ids.Split(','))
                {
                    Entity partition = ModelAccess.getInstance().findElement(uin.Trim()) as Entity;
                    if (partition != null)
                    {
                        result.Add(partition);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>The reference of the partition among the (nested) references under the activity reference.</summary>
        public Reference GetPartitionReference(Entity partition, Reference activityReference)
        {
            if (partition == null || activityReference == null)
            {
                return null;
            }
            ReferenceEnumeration children = activityReference.references();
            while (children != null && children.hasMoreElements())
            {
                Reference child = children.next();
                if (partition.Equals(child.getEntity()))
                {
                    return child;
                }
                Reference nested = GetPartitionReference(partition, child);
                if (nested != null)
                {
                    return nested;
                }
            }
            return null;
        }

        /// <summary>The references, on the node's diagram, of the partitions the node belongs to.</summary>
        public Reference[] FindAssociatedPartitionsReferences(Reference nodeReference)
        {
            List<Reference> result = new List<Reference>();
            Reference activity = GetParentActivityReference(nodeReference);
            foreach (Entity partition in FindAssociatedPartitions(nodeReference == null ? null : nodeReference.getEntity()))
            {
                Reference partitionReference = GetPartitionReference(partition, activity);
                if (partitionReference != null)
                {
                    result.Add(partitionReference);
                }
            }
            return result.ToArray();
        }

        /// <summary>Adds the partitions (by unique id) to the node's "@inPartition".</summary>
        public void AddToPartitions(Entity node, IEnumerable partitionUins)
        {
            List<string> ids = new List<string>();
            string current = node.getPropertyValue(ActivityUtils.IN_PARTITION);
            if (!string.IsNullOrEmpty(current))
            {
                ids.AddRange(current.Split(','));
            }
            foreach (object uin in partitionUins)
            {
                if (uin != null && !ids.Contains(uin.ToString()))
                {
                    ids.Add(uin.ToString());
                }
            }
            node.setPropertyValue(ActivityUtils.IN_PARTITION, ids.Count == 0 ? null : string.Join(",", ids.ToArray()));
        }
    }

    /// <summary>Partition names on the diagram.</summary>
    internal class ActivityDiagramUtil
    {
        /// <summary>"(Partition1, Partition2)" for a node shown outside its partitions, or "".</summary>
        public string BuildAssociatedPartitionsText(IDiagramElement shape)
        {
            StringBuilder text = new StringBuilder();
            foreach (Entity partition in ActivityUtils.Model.FindAssociatedPartitions(shape.ElementEntity))
            {
                text.Append(text.Length == 0 ? "(" : ", ").Append(partition.getPropertyValue("$name"));
            }
            return text.Length == 0 ? "" : text.Append(")").ToString();
        }

        /// <summary>Highlights the partitions' shapes; returns their ids for the removal.</summary>
        public List<int> AddPartitionNameHighlighting(Reference[] partitions, IDiagramDrawing diagram)
        {
            List<int> ids = new List<int>();
            foreach (Reference partition in partitions)
            {
                IDiagramElement shape = diagram.getDiagramElement(partition.getUniqueName().getID());
                if (shape != null)
                {
                    HighlightUtil.addHighlight(null, shape);
                    ids.Add(shape.ElementReference == null ? partition.getUniqueName().getID() : ((Element)shape.ElementReference).getUniqueName().getID());
                }
            }
            return ids;
        }

        public void RemovePartitionNameHighlighting(List<int> ids, IDiagramDrawing diagram)
        {
            if (ids == null)
            {
                return;
            }
            foreach (int id in ids)
            {
                HighlightUtil.removeHighlight(null, diagram.getDiagramElement(id));
            }
        }
    }

    /// <summary>
    /// Highlighting of the partitions a new activity node will belong to while it is placed: the
    /// partitions under the pointer, and with the arrow keys or Space the next (previous) one of
    /// the activity.
    /// </summary>
    internal class ActivityHighlightUtil
    {
        private readonly IDiagramView myView;
        private readonly List<IDiagramElement> myHighlighted = new List<IDiagramElement>();
        private IDiagramElement myActivity;

        public ActivityHighlightUtil(IDiagramView view)
        {
            myView = view;
        }

        /// <summary>Starts with the given partition shapes highlighted (none for null).</summary>
        public void init(IList partitions)
        {
            removeHighlighting(false);
            if (partitions != null)
            {
                foreach (IDiagramElement partition in partitions)
                {
                    Highlight(partition);
                }
            }
        }

        /// <summary>Highlights the partitions of the activity shape that hold the point; none when there is no activity.</summary>
        public void highlightOnParentFound(int x, int y, IDiagramElement activity)
        {
            removeHighlighting(false);
            myActivity = activity;
            if (activity != null)
            {
                foreach (IDiagramElement partition in Partitions(activity))
                {
                    if (partition.DisplayBox.Contains(x, y))
                    {
                        Highlight(partition);
                    }
                }
            }
            Repaint();
        }

        /// <summary>Moves the highlight to the next (or previous) partition of the activity.</summary>
        public void highlightNextDestination(bool forward)
        {
            List<IDiagramElement> partitions = myActivity == null ? new List<IDiagramElement>() : Partitions(myActivity);
            if (partitions.Count == 0)
            {
                return;
            }
            int current = myHighlighted.Count == 0 ? -1 : partitions.IndexOf(myHighlighted[myHighlighted.Count - 1]);
            int next = current < 0 ? (forward ? 0 : partitions.Count - 1) : (current + (forward ? 1 : partitions.Count - 1)) % partitions.Count;
            removeHighlighting(false);
            Highlight(partitions[next]);
            Repaint();
        }

        /// <summary>The unique ids of the highlighted partitions' elements.</summary>
        public IList getHighlightedIds()
        {
            ArrayList ids = new ArrayList();
            foreach (IDiagramElement partition in myHighlighted)
            {
                if (partition.ElementEntity != null)
                {
                    ids.Add(partition.ElementEntity.getUniqueName().getUin());
                }
            }
            return ids;
        }

        public void removeHighlighting(bool repaint)
        {
            foreach (IDiagramElement partition in myHighlighted)
            {
                HighlightUtil.removeHighlight(null, partition);
            }
            myHighlighted.Clear();
            if (repaint)
            {
                Repaint();
            }
        }

        private void Highlight(IDiagramElement partition)
        {
            HighlightUtil.addHighlight(null, partition);
            myHighlighted.Add(partition);
        }

        private void Repaint()
        {
            if (myView != null)
            {
                myView.repaintImmediately();
            }
        }

        /// <summary>The partition shapes under the activity shape, nested ones included, in reference order.</summary>
        private static List<IDiagramElement> Partitions(IDiagramElement activity)
        {
            List<IDiagramElement> result = new List<IDiagramElement>();
            if (activity.ElementReference != null)
            {
                Collect(activity.ElementReference, activity.Diagram, result);
            }
            return result;
        }

        private static void Collect(Reference parent, IDiagramDrawing diagram, List<IDiagramElement> result)
        {
            ReferenceEnumeration children = parent.references();
            while (children != null && children.hasMoreElements())
            {
                Reference child = children.next();
                Entity entity = child.getEntity();
                if (entity != null && ActivityUtils.PARTITION == entity.getPropertyValue("$registrationClass"))
                {
                    IDiagramElement shape = diagram.getDiagramElement(child.getUniqueName().getID());
                    if (shape != null)
                    {
                        result.Add(shape);
                    }
                    Collect(child, diagram, result);
                }
            }
        }
    }
}
