/*
 * Hides every shape of a pattern's participants on the current diagram. Participants are the
 * destinations of the pattern's DesignPatternLink children, and for each one the diagram is asked
 * for the references whose origin is that participant. CanApply enables the command while at least
 * one such reference is still visible, and Apply sets $hidden on all of them.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Convert = System.Convert;

namespace Elrevia.Together.DesignPatterns.Actions
{
    class HideParticipantsAction
		: BasePatternAction
    {
        #region Constructors

        public HideParticipantsAction()
        {
            AbstractAction.ActionInitializer initializer = CreateInitializer();
            Initialize(initializer);
        }

        #endregion

        #region IAction overridden methods

        /// <summary>
        /// Verified action state for item menu.
        /// </summary>
        public override bool CanApply(IActionContext context)
        {
			bool result = false;
			ReferenceCollection diagram = context.Diagram;
			// Both a resolved pattern and a diagram are required; without either, the command
			// stays disabled.
			Entity pattern = GetRealSubject(context);
			if (pattern != null && diagram != null) 
			{
				EntityEnumeration enumeration = pattern.childEntities();
				while (enumeration.hasMoreElements()) 
				{
					Entity par = enumeration.next();
					if ("DesignPatternLink".Equals(par.getPropertyValue("$registrationClass")))
					{
						// The "as" cast turns a destination that is not an entity into null, so it
						// is skipped.
						Entity part = ((Link)par).Destination as Entity;
						if (part != null) 
						{
							ReferenceEnumeration refs = diagram.FindReferencesForOrigin(part, diagram.AcceptEntityReferences);
							while (refs.hasMoreElements())
							{
								Reference reference = refs.next();
								// A missing $hidden value converts to false, so that reference
								// counts as visible.
								bool hidden = Convert.ToBoolean(reference.getPropertyValue("$hidden"));
								if (!hidden)
								{
									result = true;
									// This break leaves only the reference loop, so the check
									// below is what also ends the participant loop once a visible
									// shape is found.
									break;
								}
							}
						}
						if (result)
						{
							break;
						}
					}
				}
			}
			return result;
        }

		/// <summary>
		/// Process action for item menu.
		/// </summary>
		/// <param name="context">context of execution</param>
		public override bool Apply(IActionContext context)
		{
			ReferenceCollection diagram = context.Diagram;
			Entity pattern = GetRealSubject(context);
			if (pattern != null && diagram != null) 
			{
				EntityEnumeration enumeration = pattern.childEntities();
				while (enumeration.hasMoreElements()) 
				{
					Entity par = enumeration.next();
					if ("DesignPatternLink".Equals(par.getPropertyValue("$registrationClass")))
					{
						Entity part = ((Link)par).Destination as Entity;
						if (part != null) 
						{
							ReferenceEnumeration refs = diagram.FindReferencesForOrigin(part, diagram.AcceptEntityReferences);
							while (refs.hasMoreElements())
							{
								Reference reference = refs.next();
								// Each reference is set separately, so a veto on one does not stop
								// the rest. The value bool.TrueString is read back as true by
								// CanApply.
								try 
								{
									reference.setPropertyValue("$hidden", bool.TrueString);
								}
								catch (VetoException)
								{
									//continue to hide others.
								}
							}
						}
					}
				}
			}
			// Returns true even when no reference was hidden.
			return true;
		}

        #endregion

        #region Private methods

        private AbstractAction.ActionInitializer CreateInitializer()
        {
            // initializer for action
            AbstractAction.ActionInitializer initializer = new AbstractAction.ActionInitializer();

            //описание действия в пункте контекстного меню
            ActionUIDescriptor descriptor = new ActionUIDescriptor("$patterns", 31);
            descriptor.SetUIResourceText(ActionUIResource.Name, "text_hide_participants", ResProvider);
            descriptor.SetUIResourceText(ActionUIResource.Description, "action_description_hide_participants", ResProvider);
            
            initializer.UIDescriptor = descriptor;
            initializer.Id = "$hide_participants";
            initializer.Kind = ActionKind.ActiveProperty;
            // Unlike the other pattern actions, only the contextual menu area is registered.
            initializer.UseAreas.Add(ActionUseArea.ContextualMenu);
        
            initializer.Subjects.Add("Pattern");

            return initializer;
        }

        #endregion
    }
}
