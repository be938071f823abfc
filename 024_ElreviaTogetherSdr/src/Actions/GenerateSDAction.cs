/*
 * Provides the pop-up menu action that builds a sequence diagram from a selected routine.
 * BaseAction supplies GetSelection, which turns the current selection into a list of entities, and
 * a check that accepts only Delphi. GenerateSDAction builds on these. IsApplicable and CanApply
 * decide whether the command is offered, and Apply only returns true. PostApply passes the
 * selected entities to GenerateSDScript and opens the diagram collection it returns.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.Sdr.Gsd;
using Elrevia.Together.Sdr.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Sdr.Actions
{
    public abstract class BaseAction : AbstractAction
    {
        protected BaseAction(ActionInitializer objInitializer)
            : base(objInitializer)
        {
        } 

		/// <summary>
		/// Builds the list of selected entities. A selected Reference is replaced by the entity it
		/// points to, and any other element is dropped. With no selection manager selection, the
		/// list is empty.
		/// </summary>
		protected ArrayList GetSelection()
		{
			ArrayList result = new ArrayList();

			ISelection selection = SelectionManagerAccess.Manager.Selection;
			if (selection == null)
			{
				return result;
			}

			IIdCollection selectedIds = selection.SelectedElementIds;
			IIdEnumerator iter = selectedIds.IdEnumerator;
			while (iter.MoveNext())
			{
				int id = iter.CurrentId;
				Element selectedElement = ModelAccess.getInstance().findElement(id);
				
				Entity entity = null;
				if (selectedElement is Entity)
				{
					entity = selectedElement as Entity;
				}
				else if (selectedElement is Reference)
				{
					entity = ((Reference)selectedElement).getEntity();
				}
				
				if (entity != null)
				{
					String metaType = entity.getUniqueName().getMetaclass();
					result.Add(entity);
				}
			}

			return result;
		}

        /// <summary>
        /// Checks if the language of the object is Delphi
        /// </summary>
        /// <param name="lang"></param>
        public bool isSuitableLanguage(String lang)
        {
            return SciCsDefs.LANGUAGE_DELPHI.Equals(lang);
        }
    }

    /// <summary>Action that generates the simple SequenceDiagram.
    /// </summary>
    public class GenerateSDAction : BaseAction
    {
        public GenerateSDAction(ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override Boolean Apply(IActionContext context)
        {
            return true;
        }

        public override Boolean CanApply(IActionContext objContext)
        {
            // The command needs the "Interaction Diagram" license and exactly one subject.
            // base.CanApply is evaluated last, so it runs only when both of those hold.
            return Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsDiagramAllowed("Interaction Diagram") && 1 == objContext.SubjectCount && base.CanApply(objContext);
        }
        
        /// <summary>
        /// The diagram is built here rather than in Apply. An exception thrown while generating or
        /// opening the diagram is caught and discarded, so the action then ends without opening
        /// anything.
        /// </summary>
        public override void PostApply(IActionContext context)
        {
            ReferenceCollection sdRefCol = null;

            try
            {
                GenerateSDScript generateSD = new GenerateSDScript();
                ArrayList list = GetSelection();
                sdRefCol = generateSD.run(list);

                // A null result from the script opens no diagram.
                if (sdRefCol != null)
                {
                    // explicit layout
                    sdRefCol.setObjectPropertyValue("enforceLayout", true);

                    DiagramManagerAccess.Manager.openDiagram(sdRefCol);
                }
            }
            catch
            {
            }
        }

        public override bool IsApplicable(IActionContext objContext)
        {
            // Zero or one subject passes this test, while CanApply needs exactly one. A Reference
            // subject is first resolved to its entity. The action is then offered only when the
            // entity's parent is not an Interface and its converted SciElement reports Delphi as
            // its language.
            if (1 >= objContext.SubjectCount)
            {
                Element element = objContext.Subject;

                if (element is Reference)
                {
                    element = ((Reference)element).getEntity();
                }

                if (element is Entity)
                {
                    Entity parent = element.getParent();
                    if ("Interface" != parent.getUniqueName().getMetaclass())
                    {
                        SciElement sciElement = ModelUtils.convertToSciElement(element as Entity);

                        if (sciElement != null)
                        {
							return isSuitableLanguage(sciElement.Language);
                        }
                    }
                }
            }
            
            return false;
		}

	}
}
