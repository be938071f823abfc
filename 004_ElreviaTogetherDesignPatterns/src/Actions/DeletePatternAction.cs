/*
 * Deletes a pattern element from the model together with its participants. CanApply allows the
 * command only for an entity registered as Pattern that the model reports as deletable, and Apply
 * rechecks this before calling deletePattern. deletePattern walks the pattern's children; for each
 * DesignPatternLink it deletes the element at the far end and then the link, and finally deletes
 * the pattern itself. A veto on any single deletion is swallowed, so the remaining deletions still
 * run.
 */
using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DesignPatterns.Actions
{
    class DeletePatternAction
		: BasePatternAction
    {
        #region Constructors

        public DeletePatternAction()
        {
            AbstractAction.ActionInitializer initializer = CreateInitializer();
            Initialize(initializer);
        }

        #endregion

        #region Private methods   

        private AbstractAction.ActionInitializer CreateInitializer()
        {
            // initializer for action
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();

            //описание действия в пункте контекстного меню
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$patterns", 40);
            descriptor.SetUIResourceText(ActionUIResource.Name, "dcm_delete_pattern", ResProvider);
            descriptor.SetUIResourceImage(ActionUIResource.ImageName, "menu_delete", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_delete_pattern", ResProvider);

            initializer.UIDescriptor = descriptor;
            initializer.Id = "$adelete_pattern";
            initializer.Kind = ActionKind.ActiveProperty;
            initializer.UseAreas.Add(ActionUseArea.ContextualMenu);
            initializer.UseAreas.Add(ActionUseArea.VisualActions);

            // Offered in the contextual menu and visual actions only for elements registered as
            // Pattern.
            initializer.Subjects.Add("Pattern");

            return initializer;
        }

        #endregion

        #region BaseDiagramAction overriden methods

        /// <summary>
        /// Process action for item menu.
        /// </summary>
        /// <param name="context">context of execution</param>
        public override bool Apply(IActionContext context)
        {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "Delete Pattern" + context.Subject);
            }
            // Apply returns false in every case, whether or not anything was deleted.
            if (CanApply(context))
            {
                Entity pattern = ModelSearchHelper.GetEntity(context.Subject);
                if (pattern != null)
                {
                    // Participants are always removed here because the flag is passed as true.
                    deletePattern(pattern, true);
                }

            }
            return false;
        }

        #endregion

        #region Private methods

        private bool hasParticipants(Entity pattern)
        {
            EntityEnumeration enumeration = pattern.childEntities();
            while (enumeration.hasMoreElements())
            {
                Entity ent = enumeration.next();
                if ("DesignPatternLink".Equals(ent.getPropertyValue("$registrationClass")))
                {
                    return true;
                }
            }
            return false;
        }

        private void deletePattern(Entity pattern, bool deleteParticipants)
        {
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "Delete Pattern", "deleteParticipants=" + deleteParticipants);
            }
            // With the flag false, only the pattern is deleted, and its participants and links
            // stay in the model.
            if (deleteParticipants)
            {
                EntityEnumeration enumeration = pattern.childEntities();
                while (enumeration.hasMoreElements())
                {
                    Entity ent = enumeration.next();
                    if ("DesignPatternLink".Equals(ent.getPropertyValue("$registrationClass")))
                    {
                        // Every DesignPatternLink child is cast to Link. Its destination is the
                        // participant, which is deleted before the link itself.
                        Element part = ((Link)ent).Destination;
                        if (part != null)
                        {
                            try
                            {
                                // A VetoException means the model refused this deletion; it is
                                // ignored so that the link and the other participants are still
                                // processed.
                                part.delete();
                            }
                            catch (VetoException)
                            { 
                            }
                        }
                        try
                        {
                            ent.delete();
                        }
                        catch (VetoException)
                        {
                        }
                    }
                }
            }
            try
            {
                // The pattern is deleted last, after its participants and links.
                pattern.delete();
            }
            catch (VetoException)
            {
            }
        }

        #endregion

        #region IAction overridden methods

        /// <summary>
        /// Verified action state for item menu.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
            Entity pattern = ModelSearchHelper.GetEntity(context.Subject);
            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
            {
                Tracer.Trace(Tracer.INFO, "DeletePatternAction.DoCanApply", "DeletePatternAction.DoCanApply Subj=" + context.SubjectRegistrationClass);
            }
            // Only an entity whose registration class is Pattern qualifies; a null entity or any
            // other element makes the command unavailable.
            if (pattern != null && "Pattern".Equals(pattern.getPropertyValue("$registrationClass")))
            {
                try
                {
                    // The model's canDelete decides, and a veto thrown while asking counts as
                    // false.
                    return pattern.canDelete();
                }
                catch (VetoException)
                {
                }
            }
            return false;
        }

        #endregion
    }
}
