/*
 * Configures an action offered in the explorer, structure view and main menu that starts a usage
 * search for Delphi model elements, and decides when it is offered and enabled. IsApplicable
 * filters by language first, then by use area, subject kind and whether the active project is
 * supported. CanApply enables it when a project is open (menu and project areas) or when the
 * selection holds at least one searchable Delphi entity. Apply requests every project's SCI
 * project, synchronizes the model and hands over to SfuExecutor, which reads the selection from
 * the invocation context itself.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.plugins.util;
using Elrevia.SCI;
using System.Reflection;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    /// <summary>
    /// This action launches the "Search For Usages" function of the "Refactoring Manager"
    /// (= "SFU").
    /// </summary>
    public class SfuAction: AbstractAction // extends AbstractAction
    {
        public SfuAction()
        {
            // Initialize receives the id, menu group, text, icon, use areas and subject kinds
            // built by createInitializer.
            Initialize( createInitializer() );
        }

        /// <summary>
        /// Create the <code>Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer</code>.
        /// Specification of the languages to which the "Search For Usages" action should apply.
        /// Specification of the different <code>ActionUseArea</code> to which the
        /// "Search For Usages" action should apply.
        /// </summary>
        /// <returns>the <code>AbstractAction.ActionInitializer</code>.</returns>
        private ActionInitializer createInitializer()
        {
            ActionInitializer actionInitializer = new ActionInitializer();

            ActionUIDescriptor actionUIDescr = new ActionUIDescriptor("$search_for_usages.grp", 20);
            actionUIDescr.SetUIResourceText(ActionUIResource.Default, "dcm_text_search_for_usages", ResProvider);
            actionUIDescr.SetUIResourceImage(ActionUIResource.ContextMenu, "search_for_usages", ResProvider);

            actionInitializer.Id = "$search_for_usages.id";
            actionInitializer.Kind = ActionKind.Normal;
            actionInitializer.UIDescriptor = actionUIDescr;
            actionInitializer.UseAreas.Add(ActionUseArea.Explorer);
            actionInitializer.UseAreas.Add(ActionUseArea.Structure);
            actionInitializer.UseAreas.Add(ActionUseArea.MainMenu);
            // These subject kinds decide where the action is offered. addElement applies its own
            // meta-type list, which also accepts projects, destructors and operators and has no
            // AssociationClass entry, so both lists need editing when a kind is added.
            actionInitializer.Subjects.Add("rc:Class");
            actionInitializer.Subjects.Add("rc:AssociationClass");
            actionInitializer.Subjects.Add("rc:Delegate");
            actionInitializer.Subjects.Add("rc:Enum");
            actionInitializer.Subjects.Add("rc:EnumValue");
            actionInitializer.Subjects.Add("rc:Struct");
            actionInitializer.Subjects.Add("rc:Event");
            actionInitializer.Subjects.Add("rc:Indexer");
            actionInitializer.Subjects.Add("rc:Property");
            actionInitializer.Subjects.Add("rc:Interface");
            actionInitializer.Subjects.Add("rc:Operation");
            actionInitializer.Subjects.Add("rc:Constructor");
            actionInitializer.Subjects.Add("rc:Attribute");
            actionInitializer.Subjects.Add("rc:Module");
            actionInitializer.Subjects.Add("rc:Namespace");
            actionInitializer.Subjects.Add("rc:Typedef");
            actionInitializer.Subjects.Add("rc:Union");

            return actionInitializer;
        }

        /// <summary>
        /// Get the <code>IResProvider</code> object from the <code>ResourcesAccess</code>
        /// object.
        /// </summary>
        /// <see cref="Elrevia.Together.OpenAPI3.Resources.IResProvider"/>
        /// <returns>the provider to manage the resources.</returns>
        protected IResProvider ResProvider
        {
            get
            {
                // GetCallingAssembly yields the assembly of the code invoking this getter, so
                // resources are looked up there; from createInitializer that is the assembly
                // holding this class.
                return ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetCallingAssembly());
            }
        }
        /// <summary>
        /// Is the "Search For Usages" action applicable on the current element?
        /// </summary>
        /// <param name="context">describes the context in which the action is applicable.</param>
        /// <returns><code>true</code> if the action is applicable on the current element, 
        /// else <code>false</code>. </returns>
        public override bool IsApplicable( IActionContext context )
        {
            // Language is checked first for every use area, so a non-Delphi subject or document
            // never gets the action, even from the main menu.
            if (!IsApplicableByLanguage(context))
            {
                return false;
            }

            // Explorer must also pass the base check and then continues to the subject checks.
            // Main menu and project return true at once. Any other area, such as Structure, goes
            // straight to the subject checks.
            switch (context.UseArea)
            {
                case ActionUseArea.Explorer:
                    {
                        if (!base.IsApplicable(context))
                        {
                            return false;
                        }
                        break;
                    }
                case ActionUseArea.MainMenu:
                case ActionUseArea.Project:
                    {
                        return true;
                    }
            }

            // Library elements and SCI elements of kind Vary are rejected; a null subject skips
            // both checks, leaving only the project test below.
            if (context.Subject != null)
            {
                if (IsLibraryElement(context, null))
                {
                    return false;
                }

                SciElement subjectElement = SciHelperAccess.SciHelper.FindSciElement(context.Subject);
                if ((subjectElement != null) && (subjectElement.Kind == SciElementKind.Vary))
                {
                    return false;
                }
            }

            // With no active document project the action stays applicable; otherwise the project
            // manager must support that project.
            String projectName = IdeService.Instance.GetActiveDocumentProjectName();

            if (string.IsNullOrEmpty(projectName))
            {
                return true;
            }
            else
            {
                return ProjectManagerAccess.Instance.IsSupported(projectName);
            }
        }

        /// <summary>
        /// Should the "Search For Usages" action be available on the current element?
        /// </summary>
        /// <param name="context">describes the context in which the action is applicable.</param>
        /// <returns>
        /// <code>true</code> if the "Search For Usages" action is available on the current
        /// element, else <code>false</code>.
        /// </returns>
        public override bool CanApply( IActionContext context )
        {
            bool canApply = base.CanApply(context);

            // Menu and project areas only need an active project; other areas need at least one
            // Delphi entity of a searchable meta type, found with firstOnly so the walk stops at
            // the first match.
            switch (context.UseArea)
            {
                case ActionUseArea.MainMenu:
                case ActionUseArea.Project:
                    {
                        canApply = IsProjectOpened();
                        break;
                    }
                default:
                    {
                        canApply = (GetSelectionList(context, true).Count > 0);
                        break;
                    }
            } // switch

            return canApply;
        }

        /// <summary>
        /// Launch the "Search for usages" function of the "Refactoring Manager"
        /// (= "SFU") for the elements of the current invocation context.
        /// </summary>
        /// <param name="objContext">describes the context in which the action is applied.</param>
        /// <returns>always <code>false</code>.</returns>
        public override bool Apply( IActionContext objContext )
        {
            try
            {
                // The SCI project of each project in the group is requested, with the result
                // discarded, before the model is synchronized and the search starts.
                trySciPlugins();
                SciModelAccess.Model.SynchronizeSource(); //To ensure the model is in sync with source code
                (new SfuExecutor()).Search();
            }
            catch (Exception e)
            {
                // Failures from loading, synchronizing or the search are logged as severe and not
                // rethrown, so the IDE sees a normal return.
                com.elrevia.refactoring.api.Logger.getLogger().severe(new Exception("Apply", e));
            }
            return false;
        }

        private bool IsApplicableByLanguage( IActionContext objContext )
        {
            // When the subject resolves to an SCI element, its language alone decides, even if the
            // active document is Delphi; otherwise the active document's language is used. A null
            // language compares unequal, giving false.
            if (objContext.Subject != null)
            {
                SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(objContext.Subject);
                if (sciElement != null)
                {
                    return "delphi".Equals(sciElement.Language);
                }
            }

            String language = IdeService.Instance.GetActiveDocumentLanguage();
            return "delphi".Equals(language);
        }

        private IIdeProject getActiveProject()
        {
            String activeProjectName = IdeService.Instance.GetActiveDocumentProjectName();
            // Only a null name yields null here; an empty name is still passed to GetProject,
            // whose result then decides IsProjectOpened.
            if (activeProjectName != null)
            {
                return ProjectManagerAccess.Instance.IdeGroup.GetProject(activeProjectName);
            }
            return null;
        }

        private void trySciPlugins()
        {
            foreach (IIdeProject project in ProjectManagerAccess.Instance.IdeGroup.Projects)
            {
                project.GetSciProject(true);
            }
        }


        private bool IsProjectOpened()
        {
            return getActiveProject() != null;
        }

        /// <summary>
        /// The searchable entities among the context's subjects; with firstOnly the walk stops at
        /// the first one found.
        /// </summary>
        private List<Element> GetSelectionList( IActionContext context, bool firstOnly )
        {
            List<Element> list = new List<Element>();
            Elrevia.Together.OpenAPI3.Model.Enums.IElementEnumerator subjects = context.GetSubjects();
            // The loop ends when there is no enumerator, the subjects run out, or firstOnly is set
            // and an entity was already kept. MoveNext is evaluated before the firstOnly test.
            // Example with firstOnly: a non-Delphi class is skipped, a Delphi class is kept, and
            // the next MoveNext call ends the loop.
            while (subjects != null && subjects.MoveNext() && !(firstOnly && list.Count > 0))
            {
                addElement(list, subjects.CurrentElement);
            }
            return list;
        }

        private Entity getEntity( Element element )
        {
            // A selected reference is searched as the entity it points to; any other element gives
            // null and is dropped by addElement.
            if (element is Entity)
                return element as Entity;
            else if (element is Reference)
                return ((Reference)element).getEntity();
            return null;
        }

        private void addElement( List<Element> list, Element element )
        {
            Entity entity = getEntity(element);//use getEntity instead of direct convert
            if (entity == null)
                return;
            // Only entities whose enclosing project has language delphi are considered; their meta
            // type must then be one of the listed searchable kinds.
            if (isSupportedLanguage(entity))
            {
                String mt = ModelAccess.getInstance().getMetaInfo(entity).TheMetaType;

                if ("mt:Project".Equals(mt)
                    || "mt:Module".Equals(mt)
                     || "mt:Namespace".Equals(mt)
                     || "mt:Class".Equals(mt)
                     || "mt:Interface".Equals(mt)
                     || "mt:Struct".Equals(mt)
                     || "mt:Union".Equals(mt)
                     || "mt:Enum".Equals(mt)
                     || "mt:Delegate".Equals(mt)
                     || "mt:Constructor".Equals(mt)
                     || "mt:Destructor".Equals(mt)
                     || "mt:Attribute".Equals(mt)
                     || "mt:Operation".Equals(mt)
                     || "mt:Operator".Equals(mt)
                     || "mt:Property".Equals(mt)
                     || "mt:Indexer".Equals(mt)
                     || "mt:Typedef".Equals(mt)
                     || "mt:Event".Equals(mt)
                     || "mt:EnumValue".Equals(mt)
                   )
                    list.Add(entity);
            }
        }

        private static bool isSupportedLanguage( Object anything )
        {
            String language = getLanguage(anything);
            return "delphi".Equals(language);
        }

        private static String getLanguage( Object uh )
        {
            if (uh == null)
                return null;
            if (uh is Entity)
            {
                // An entity's language is the $language property of the Project found by
                // FindParentByMetaclass; with no such project the result is null.
                Entity prj = ModelSearchHelper.FindParentByMetaclass((Entity)uh, "Project", true);
                if ((prj != null))
                    return prj.getPropertyValue("$language");
                return null;
            }
            else if (uh is IIdeProject)
            {
                // An IDE project is resolved to its SCI project, whose language is then read
                // through the branches below; a null SCI project gives null.
                return getLanguage(((IIdeProject)uh).GetSciProject(true));
            }
            else if (uh is SciObject)
            {
                return ((SciObject)uh).Language;
            }
            else if (uh is SciProject)
            {
                return ((SciProject)uh).Language;
            }
            // Any other object yields null, which isSupportedLanguage treats as not Delphi.
            return null;
        }
    }
}
