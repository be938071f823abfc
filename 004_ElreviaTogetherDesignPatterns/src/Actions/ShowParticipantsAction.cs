/*
 * Makes diagram references that originate at a pattern visible again. CanApply and Apply walk the
 * same path. From the real subject they take each child entity registered as "DesignPatternLink",
 * then that link's destination entity, then every diagram reference whose origin is that
 * destination. CanApply enables the action as soon as one of those references has "$hidden" set to
 * true. Apply writes "$hidden" = false on all of them, hidden or not. The constructor builds the
 * action's id, UI texts, kind, use area and subject kind before the action is used.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;


namespace Elrevia.Together.DesignPatterns.Actions
{
///
/// Summary description for ShowParticipantsAction.
///
    internal class ShowParticipantsAction : BasePatternAction
    {
        #region Constructor
        /// <summary>
        /// The initializer is built and applied in the constructor, so id, UI texts and subject
        /// kinds are fixed once per instance.
        /// </summary>
        public ShowParticipantsAction() : base()
        {
            AbstractAction.ActionInitializer initializer = CreateInitializer();
            Initialize(initializer);
        }
        #endregion

        #region IAction
        public override bool CanApply(IActionContext context)
        {
            ReferenceCollection diagram = context.Diagram;
            Entity subject = GetRealSubject(context);
            if (subject != null && diagram != null)
            {
                // The cast assumes the real subject is a Container; any other subject type throws
                // InvalidCastException here.
                EntityEnumeration entities = ((Container)subject).childEntities();
                while (entities.hasMoreElements())
                {
                    Entity entity = entities.next();
                    if ("DesignPatternLink" ==
                         entity.getPropertyValue("$registrationClass"))
                    {
                        // A link whose destination is not an Entity gives null through "as" and is
                        // skipped.
                        Entity pattern = ((Link)entity).Destination as Entity;
                        if (pattern != null)
                        {
                            ReferenceEnumeration links = diagram.FindReferencesForOrigin(pattern, diagram.AcceptEntityReferences);
                            while (links.hasMoreElements())
                            {
                                Reference link = links.next();
                                // Convert.ToBoolean of a string gives false for null, parses
                                // "True"/"False" case-insensitively and throws FormatException for
                                // any other text.
                                Boolean hidden = Convert.ToBoolean(link.getPropertyValue("$hidden"));
                                if (hidden)
                                {
                                    // Stops at the first hidden reference, because one is enough
                                    // to enable the action.
                                    return true;
                                }

                            }

                        }

                    }
                }
            }
            return false;
        }
        public override bool Apply(IActionContext context)
        {
            ReferenceCollection diagram = context.Diagram;
            Entity subject = GetRealSubject(context);
            if (subject != null && diagram != null)
            {
                EntityEnumeration entities = ((Container)subject).childEntities();
                while (entities.hasMoreElements())
                {
                    Entity entity = entities.next();
                    if ("DesignPatternLink" ==
                         entity.getPropertyValue("$registrationClass"))
                    {
                        Entity pattern = ((Link)entity).Destination as Entity;
                        if (pattern != null)
                        {
                            ReferenceEnumeration links = diagram.FindReferencesForOrigin(pattern, diagram.AcceptEntityReferences);
                            while (links.hasMoreElements())
                            {
                                Reference link = links.next();
                                // The try sits inside the loop so that a veto on one reference
                                // does not stop the remaining references from being shown.
                                try
                                {
                                    link.setPropertyValue("$hidden", Boolean.FalseString);
                                }
                                catch (VetoException) { }
                            }

                        }

                    }
                }
            }
            // Reports success even when there is no subject or diagram, or when every write was
            // vetoed.
            return true;
        }
        #endregion

        #region Private Methods
        private AbstractAction.ActionInitializer CreateInitializer()
        {
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();

            ActionUIDescriptor descriptor = new ActionUIDescriptor("$patterns", 31);
            // Menu and status-bar texts are looked up by resource key through ResProvider.
            descriptor.SetUIResourceText(ActionUIResource.Menu, "text_show_participants", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.StatusBar, "action_description_show_participants", ResProvider);


            initializer.UIDescriptor = descriptor;
            initializer.Id = "$show_participants";
            initializer.Kind = ActionKind.ActionReleased;
            initializer.UseAreas.Add(ActionUseArea.Designing);
            // Only subjects of kind "Pattern" are declared for this action.
            initializer.Subjects.Add("Pattern");
            return initializer;
        }
        #endregion

    } // class ShowParticipantsAction
} // namespace Elrevia.Together.DesignPatterns.Actions
