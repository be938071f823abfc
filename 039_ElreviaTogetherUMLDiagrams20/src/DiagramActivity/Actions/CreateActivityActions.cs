using System.Collections;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Actions
{
    /// <summary>
    /// Creates an activity node. A node belongs to its activity, not to a partition: picked on a
    /// partition, it is created in the partition's activity and joins that partition; placed with
    /// the activity's create tool, it joins the partitions the tool highlighted
    /// ("partition_references_ids").
    /// </summary>
    internal class CreateActivityChildNodeAction : BaseCreateNodeAction
    {
        public CreateActivityChildNodeAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string linkActionId)
            : base(initializer, metaclassToCreate, null, linkActionId)
        {
        }

        public CreateActivityChildNodeAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate)
            : this(initializer, metaclassToCreate, null)
        {
        }

        protected override Entity GetRealParent(IActionContext context)
        {
            Entity parent = base.GetRealParent(context);
            while (parent != null && ActivityUtils.PARTITION == parent.getPropertyValue("$registrationClass"))
            {
                parent = parent.getParent();
            }
            return parent;
        }

        protected override Entity CreateEntity(Entity parent, string metaclass, Entity template, IActionContext context)
        {
            Entity created = base.CreateEntity(parent, metaclass, template, context);
            if (created != null)
            {
                ArrayList partitions = new ArrayList();
                Entity subject = base.GetRealParent(context);
                if (subject != null && ActivityUtils.PARTITION == subject.getPropertyValue("$registrationClass"))
                {
                    partitions.Add(subject.getUniqueName().getUin());
                }
                if (context.HasParameter("partition_references_ids") && context.GetParameter("partition_references_ids") is IList chosen)
                {
                    partitions.AddRange(chosen);
                }
                if (partitions.Count > 0)
                {
                    ActivityUtils.Model.AddToPartitions(created, partitions);
                }
            }
            return created;
        }
    }

    /// <summary>Creates a partition (swimlane) of the given orientation ("$orientation").</summary>
    internal class CreateActivityPartitionAction : BaseCreateNodeAction
    {
        public const string HORIZONTAL_SUB_SUFFIX = "horizontal";
        public const string VERTICAL_SUB_SUFFIX = "vertical";

        private readonly string myOrientation;

        public CreateActivityPartitionAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string orientation)
            : base(initializer, metaclassToCreate)
        {
            myOrientation = orientation;
        }

        public override bool Apply(IActionContext context)
        {
            AddElementPropertyToContext(context, "$orientation", myOrientation);
            return base.Apply(context);
        }
    }
}
