/*
 * Creates an interface-typed object through the base object-creation action, and offers it only
 * outside C++ projects.
 */
using System;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions;


namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class ObjectCreateInterfaceAction : BaseObjectCreateAction
	{
		
		public ObjectCreateInterfaceAction(AbstractAction.ActionInitializer initializer) : base(initializer, "rc:Interface")
		{
		}
		
		// in C++, it's no need to show for this action to do the job
		public override bool IsApplicable(IActionContext context)
		{
			bool result = false;
			if (base.IsApplicable(context))
			{
				Entity element = GetRealSubject(context);
				// The action is hidden when no enclosing Project is found or its $language is cpp.
				// Any other language, null included, enables it.
				Entity prj = ModelSearchHelper.FindParentByMetaclass(element, new System.String[]{"Project"});
				if (prj != null)
				{
					System.String prjLang = prj.getPropertyValue("$language");
					result = !"cpp".Equals(prjLang);
				}
			}
			return result;
		}
	}
}
