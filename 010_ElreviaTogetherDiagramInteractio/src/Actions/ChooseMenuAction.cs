/*
 * A menu entry made by ChooseClassDynamicAction for one candidate class. Applying it sets the
 * subject's $Instantiates property to that class's qualified name, then calls
 * ActionUtil.RebindMessages so the subject's messages follow the new class. A veto of the change
 * is swallowed, and Apply still returns true.
 */
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.DiagramClass.Util;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.DiagramInteraction.Actions
{
    class ChooseMenuAction : BaseDiagramAction
    {
        /// <summary>
        /// The class this entry stands for, fixed at construction.
        /// </summary>
        private Entity myClass;

        public ChooseMenuAction(AbstractAction.ActionInitializer initializer, Entity clazz)
            : base(initializer)
        {
            myClass = clazz;
        }

        public override bool CanApply(IActionContext context)
        {
            return context.Subject != null;
        }

        public override bool Apply(IActionContext context)
        {
            Element curSubject = context.Subject;
            if (curSubject == null)
            {
                return false;
            }
            Entity subject = GetRealSubject(context);
            try
            {
                subject.setPropertyValue("$Instantiates", 
                                        (myClass.getPropertyValue("$qualified_name")));

                // Runs only after the property was set; a VetoException from setPropertyValue
                // skips it.
                ActionUtil.RebindMessages(subject, myClass);//set the new binded operation ref
            }
            catch (VetoException){}
            return true;
        }
    }
}
