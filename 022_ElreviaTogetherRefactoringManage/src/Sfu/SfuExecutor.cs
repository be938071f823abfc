/*
 * Turns a selection into a usage search. Both Search overloads collect SciObjects and call doIt,
 * which builds SfuParameters from the first object, shows SfuDialog modally and, after OK, runs
 * SfuEngine with a progress indicator. Results appear in an SfuPane unless the search was
 * cancelled and the user declines partial results. The dialog edits the same SfuParameters object
 * that the engine later reads, and class elements can switch on extra options after the dialog
 * closes.
 */
using System.Windows.Forms;
using SciElement = Elrevia.SCI.SciElement;
using SciObject = Elrevia.SCI.SciObject;
using SciProject = Elrevia.SCI.SciProject;
using SciElementKind = Elrevia.SCI.SciElementKind;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.SCI;
using form=com.elrevia.refactoring.api;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    public class SfuExecutor
    {
        public void Search( SciObject obj )
        {
            // A null object is ignored; otherwise it is searched with the current invocation
            // context, whose file doIt prefers over the object's own containing file.
            if (obj == null)
                return;

            form.RefactoringInvocationContext context = Actions.ActionUtils.getRefactoringInvocationContext();

            SciObject[] objs = new SciObject[] {obj};
            doIt(objs, context);
        }

        /**
         * "Search for usages" for the elements of the current invocation context.
         */
        internal void Search()
        {
            form.RefactoringInvocationContext context = Actions.ActionUtils.getRefactoringInvocationContext();
            SciObject[] objs = com.elrevia.refactoring.plugins.util.RefactoringUtils.getSciObjectsFromContext(context);

            if (objs == null || objs.Length == 0)
                return;

            doIt(objs, context);
        }

        private void doIt(SciObject[] objs, form.RefactoringInvocationContext context)
        {
            SfuParameters sfuParameters = new SfuParameters();

            // Only the first object is examined: a SciElement is added and the loop breaks, and
            // anything else returns without showing the dialog.
            foreach (SciObject obj in objs)
            {
                if (obj is SciElement)
                {
                    // The file comes from the invocation context if present, else from the
                    // element's containing file. With neither, FakeFile.Instance is used, the
                    // scope is set to the whole solution and ScopeEnabled is cleared.
                    SciFile sciFile = context != null ? context.File : null;
                    if (sciFile == null)
                    {
                        sciFile = Util.SfuUtil.GetContainingFile(obj);
                        if (sciFile == null)
                        {
                            sciFile = FakeFile.Instance; //some types lacks containing files - project, for example
                            sfuParameters.setScope(SfuParameters.Scope.SOLUTION);
                            sfuParameters.ScopeEnabled = false;
                        }
                    }

                    SciProject sciProject = null;
                    string activeProjectName = Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.GetActiveDocumentProjectName();
                    // The project comes from the active document, falling back to the element's
                    // own project name when none is active; if no SCI project matches, nothing is
                    // shown.
                    if (string.IsNullOrEmpty(activeProjectName))
                    {
                        activeProjectName = obj.Project.Name;
                    }
                    sciProject = SciHelperAccess.SciHelper.FindSciProject(activeProjectName, false);
                    if (sciProject == null)
                    {
                        return;
                    }

                    SciModel model = SciModelAccess.Model;
                    sfuParameters.addElement(( SciElement ) obj, sciFile, sciProject, model);
                    break;
                }
                return;
            }

            SfuDialog dialog = new SfuDialog();
            dialog.setParameters(sfuParameters);
            dialog.StartPosition = FormStartPosition.CenterScreen;

            IWin32Window ideWindowService = Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.MainIDEWindow;
            // The dialog is owned by the IDE main window when one is available, else shown without
            // an owner.
            DialogResult dialogResult = (ideWindowService != null) ? dialog.ShowDialog(ideWindowService) : dialog.ShowDialog();
            // saveOldParameters runs whether the dialog was confirmed or cancelled; only OK
            // continues to the search.
            dialog.saveOldParameters();
            if (dialogResult != DialogResult.OK)
                return;

            // With the derived option on, any class among the elements switches on the members,
            // usages and full-inheritance options; other element kinds leave them unchanged.
            if (sfuParameters.getOptionDerived())
            {
                foreach (SciElement element in sfuParameters.Elements)
                    if (element != null && element.Kind == SciElementKind.Class)
                    {
                        sfuParameters.setOptionMembers(true);
                        sfuParameters.setOptionUsages(true);
                        sfuParameters.setOptionFullInheritance(true);
                    }
            }


            SfuEngine engine = SfuEngine.getInstance();
            {
                // A null engine skips the search silently.
                if (engine != null)
                {
                    // The "progress" indicator
                    ProgressIndicator progress = UiFactoryAccess.Factory.createProgressIndicator(
                        I18n.getInstance().loadString("sfu.progress.message"));

                    // Search for usages
                    SfuResultSet results = engine.search(sfuParameters, progress);
                    // Uncancelled results are always shown; cancelled ones are shown only when
                    // showNevertheless agrees.
                    if (!results.Cancelled || showNevertheless(results))
                        this.ShowResults(results);
                }
            }
        }

        private void ShowResults(SfuResultSet results)
        {
            SfuPane pane = new SfuPane(results);
            pane.show();
        }

        /**
         * If there are some results to show, return whether the user chooses to
         * show them anyway.
         */
        private bool showNevertheless(SfuResultSet results)
        {
            // Short-circuit evaluation asks the user only when at least one reference result
            // exists; with none, or with Cancel, false is returned and nothing is shown.
            return results.ReferenceSearchResults.GetEnumerator().MoveNext() // any
                && System.Windows.Forms.MessageBox.Show(null, I18n.getInstance().loadString("show.cancelled.message"),
                    I18n.getInstance().loadString("show.cancelled.title"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK;
        }
    }
}
