using System.Text;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers
{
    /// <summary>
    /// Looks for a direct child of the given registration class; the history and initial create
    /// performers allow one of each per parent.
    /// </summary>
    internal static class StateChartPerformerUtil
    {
        internal static bool HasChild(Entity parent, string regClass)
        {
            EntityEnumeration children = parent == null ? null : parent.childEntities();
            while (children != null && children.hasMoreElements())
            {
                if (regClass == children.next().getPropertyValue("$registrationClass"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A transition ends neither at an initial pseudostate nor starts at a final state or terminate.</summary>
        internal static bool IsTransitionAllowed(Entity source, Entity destination)
        {
            if (source != null)
            {
                string sourceRc = source.getPropertyValue("$registrationClass");
                if (sourceRc == "FinalState20" || sourceRc == "rc:pseudostate:terminate")
                {
                    return false;
                }
            }
            return destination == null || destination.getPropertyValue("$registrationClass") != "rc:pseudostate:initial";
        }
    }

    /// <summary>An initial pseudostate in a region: a region has at most one.</summary>
    internal class InitialStateCreatePerformer : CreatePseudoStatePerformer
    {
        public InitialStateCreatePerformer() : base("initial")
        {
        }

        override protected bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            return !StateChartPerformerUtil.HasChild(parent, "rc:pseudostate:initial") && base.CanCreate(parent, childMetaclass, template);
        }
    }

    /// <summary>A deep history pseudostate: a parent holds at most one.</summary>
    internal class DeepHistoryCreatePerformer : CreatePseudoStatePerformer
    {
        public DeepHistoryCreatePerformer() : base("deepHistory")
        {
        }

        override protected bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            return !StateChartPerformerUtil.HasChild(parent, "rc:pseudostate:deephistory") && base.CanCreate(parent, childMetaclass, template);
        }
    }

    /// <summary>
    /// Creates a connection point reference and marks the kind of point it refers to
    /// ("@referenced_pseudostate_kind"), which the state shape and the registration class read.
    /// </summary>
    internal class ConnectionPointReferenceCreatePerformer : DMCreateNodePerformer
    {
        private readonly string myKind;

        protected ConnectionPointReferenceCreatePerformer(string kind)
        {
            myKind = kind;
        }

        protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template)
        {
            UniqueNameDescriptor descriptor = base.Create(parent, regClass, template);
            IDSElement element = descriptor != null ? descriptor.getIdentityObject() as IDSElement : null;
            if (element != null)
            {
                element.setProperty("@referenced_pseudostate_kind", myKind);
            }
            return descriptor;
        }
    }

    internal class EntryPointReferenceCreatePerformer : ConnectionPointReferenceCreatePerformer
    {
        public EntryPointReferenceCreatePerformer() : base("entryPoint")
        {
        }
    }

    internal class ExitPointReferenceCreatePerformer : ConnectionPointReferenceCreatePerformer
    {
        public ExitPointReferenceCreatePerformer() : base("exitPoint")
        {
        }
    }

    /// <summary>Maps a connection point reference to its registration class by the kind it refers to.</summary>
    internal class ConnectionPointReferenceRegPropertyPerformer : RegistrationClassPropertyPerformer
    {
        override protected string GetRegistrationClassForElement(Element element)
        {
            IDSElement reference = DMPerformerUtil.FindDSElement(element);
            return reference == null ? null : RegClassOf(reference.getProperty("@referenced_pseudostate_kind"));
        }

        override protected string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent)
        {
            return RegClassOf(GetTemplateProperty(template, "@referenced_pseudostate_kind"));
        }

        private static string RegClassOf(string kind)
        {
            switch (kind)
            {
                case "entryPoint":
                    return "rc:cpreference:entryPoint";
                case "exitPoint":
                    return "rc:cpreference:exitPoint";
            }
            return null;
        }
    }

    /// <summary>Creates a transition: it ends at no initial pseudostate and leaves no final state or terminate.</summary>
    internal class CreateTransitionLinkPerformer : DMCreateLinkPerformer
    {
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            return StateChartPerformerUtil.IsTransitionAllowed(source, destination)
                && base.CanCreate(parent, childMetaclass, template, source, destination);
        }
    }

    /// <summary>Moves a transition's ends under the same rule as its creation.</summary>
    internal class TransitionLinkPerformer : DMLinkPerformer
    {
        protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
        {
            return StateChartPerformerUtil.IsTransitionAllowed(newSource, newDest)
                && base.CanSetParticipants(link, newSource, newDest);
        }
    }

    /// <summary>Pastes transitions as design links.</summary>
    internal class TransitionLinkPastePerformer : DMPasteLinkPerformer
    {
    }

    /// <summary>The guard constraint of a transition: a transition has one.</summary>
    internal class ConstraintCreatePerformer : DMCreateNodePerformer
    {
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            return ModelSearchHelper.FindFirstChildEntityByMetaclass(parent, "Constraint") == null
                && base.CanCreate(parent, childMetaclass, template);
        }
    }

    /// <summary>
    /// The transition's label edited in place: "trigger [guard] / effect", read from and written
    /// to the transition's "@__trigger", "@guard" and "@__effect".
    /// </summary>
    internal class TransitionLinkInplacePropertyPerformer : BasicInplacePropertyPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            StringBuilder builder = new StringBuilder(entity.getPropertyValue("@__trigger") ?? "");
            string guard = entity.getPropertyValue("@guard");
            if (!string.IsNullOrEmpty(guard))
            {
                builder.Append(" [").Append(guard).Append("]");
            }
            string effect = entity.getPropertyValue("@__effect");
            if (!string.IsNullOrEmpty(effect))
            {
                builder.Append(" / ").Append(effect);
            }
            return builder.ToString().Trim();
        }

        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            string[] parts = Parse(propValue);
            return entity.canSetPropertyValue("@__trigger", parts[0])
                && entity.canSetPropertyValue("@guard", parts[1])
                && entity.canSetPropertyValue("@__effect", parts[2]);
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);
            string[] parts = Parse(propValue);
            Property trigger = entity.setPropertyValue("@__trigger", parts[0]);
            entity.setPropertyValue("@guard", parts[1]);
            entity.setPropertyValue("@__effect", parts[2]);
            return trigger;
        }

        /// <summary>Splits "trigger [guard] / effect"; a missing part is null.</summary>
        internal static string[] Parse(string text)
        {
            string trigger = text ?? "", guard = null, effect = null;
            int slash = trigger.IndexOf('/');
            if (slash >= 0)
            {
                effect = trigger.Substring(slash + 1).Trim();
                trigger = trigger.Substring(0, slash);
            }
            int open = trigger.IndexOf('[');
            if (open >= 0)
            {
                int close = trigger.IndexOf(']', open);
                guard = (close > open ? trigger.Substring(open + 1, close - open - 1) : trigger.Substring(open + 1)).Trim();
                trigger = trigger.Substring(0, open);
            }
            trigger = trigger.Trim();
            return new string[] { trigger.Length == 0 ? null : trigger, string.IsNullOrEmpty(guard) ? null : guard, string.IsNullOrEmpty(effect) ? null : effect };
        }
    }
}
