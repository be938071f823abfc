/*
 * Helpers the refactoring actions share to build a RefactoringInvocationContext and to check a
 * refactoring against the license and the language. A context comes either from the text editor
 * position (file, line, column) or from model elements, each mapped to its SCI element. Those
 * elements are taken from the active view's selection or from the subjects an action context
 * passes in. checkContext then checks such a context for a given refactoring and shows an error
 * box when it rejects it, using the caption from getDefaultErrorCaption.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.IDEInterop;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.InternalAPI.License;

namespace Elrevia.Together.Refactoring.Manager.Actions
{
    /// <summary>
    /// Holds only static members, so callers use it without an instance.
    /// </summary>
    class ActionUtils
    {
        /// <summary>
        /// Asks the license manager whether the refactoring feature is allowed. The CanApply checks
        /// of the dynamic, static and hierarchy actions all call it, so a false result disables
        /// each of them.
        /// </summary>
        internal static bool
            checkLicence()
        {
            return LicenseManagerAccess.LicenseManager.IsFeatureAllowed("license.refactorings");
        }

        /// <summary>
        /// Returns false for a null context. With a file, only the file's language is checked.
        /// Otherwise every selected object must share the first object's project and have a
        /// language the refactoring can process. Each rejection shows one error box before
        /// returning false, so callers need not report it themselves.
        /// </summary>
        internal static bool
            checkContext(RefactoringInvocationContext context, IRefactoring refactoring)
        {
            if (context == null) {
                return false;
            }
            SciFile file = context.File;
            if (file != null) {
                if (!refactoring.canProcessLanguage(file.Language)) {
                    displayLanguageNotSupportedMessage(file);
                    return false;
                }

            } else {
                SciObject[] objects = context.SciObjects;
                // A null object array skips the loop and passes as valid, and so does an empty
                // one.
                if (objects != null) {
                    SciProject proj = null;
                    foreach (SciObject obj in objects) {
                        // The first object fixes the project, and a later object from another
                        // project fails the check; objects from projects P, P, Q stop at the third
                        // object.
                        if (proj == null)
                            proj = obj.Project;
                        else if (!proj.Equals(obj.Project)) {
                            UiUtils.messageBox(I18n.getInstance().loadString("err.different.projects"),
                                getDefaultErrorCaption(), MBType.ERROR);
                            return false;
                        }
                        if (!refactoring.canProcessLanguage(obj.Language)) {
                            displayLanguageNotSupportedMessage(obj);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the context from the current IDE state: from the caret position when a text
        /// editor is active, otherwise from the active view's selection. Returns null when the
        /// editor file can't be matched to a file of an SCI project, or when nothing is selected.
        /// </summary>
        internal static RefactoringInvocationContext
            getRefactoringInvocationContext()
        {
            if (IdeService.Instance.IsTextEditorActive()) {
                // Runs before the project and file lookup below, so the file is resolved against
                // the synchronized model.
                Elrevia.SCI.SciModelAccess.Model.SynchronizeSource();
                string fileName;
                int line, column;
                IdeService.Instance.GetTextEditorContext(out fileName, out line, out column);
                if (fileName != null) {
                    String nameOfProject = IdeService.Instance.GetActiveDocumentProjectName();
                    try { // hack
                        // When the IDE reports no project for the active document and the file
                        // ends in ".dpr", the project name is cut from the file name. For a path
                        // ending in "\Demo.dpr", first points just past the last backslash and
                        // last points at ".dpr", which gives "Demo". Any exception here is
                        // swallowed and the name stays null.
                        if ((nameOfProject == null) && fileName.EndsWith(".dpr"))
                        {
                            int first = fileName.LastIndexOf('\\') + 1;
                            int last = fileName.LastIndexOf(".dpr");
                            nameOfProject = fileName.Substring(first, last - first);
                        }
                    }
                    catch {}
                    // The name may still be null here. If no project or no file matches, control
                    // falls through to the final return null.
                    SciProject proj = SciHelperAccess.SciHelper.FindSciProject(nameOfProject, false);
                    if (proj != null) {
                        SciFile file = proj.FindFile(fileName);
                        if (file != null) {
                            return new RefactoringInvocationContext(file, line, column);
                        }
                    }
                }

            } else {
                ISelection selection = SelectionManagerAccess.Manager.ActiveContextSelection;
                Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection selectedElementIds =
                    (selection == null) ? null : selection.SelectedElementIds;
                // An absent or empty selection yields null, which callers treat as having no
                // context.
                if (selectedElementIds == null || selectedElementIds.Count == 0) {
                    return null;
                }

                ArrayList sciObjects = new ArrayList();
                // An element id that doesn't resolve to a model element, an entity or an SCI
                // element is skipped, so one bad id doesn't fail the whole selection.
                foreach (int elementId in (IEnumerable)selectedElementIds) {
                    Element element = ModelAccess.getInstance().findElement(elementId);
                    if (element == null) {
                        continue;
                    }
                    Entity entity = ModelSearchHelper.GetEntity(element);
                    if (entity == null) {
                        continue;
                    }
                    SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(entity);
                    if (sciElement != null) {
                        sciObjects.Add(sciElement);
                    }
                }
                // Even when no element mapped, this still returns a non-null context, with an
                // empty object array.
                return new RefactoringInvocationContext((SciObject[])sciObjects.ToArray(typeof(SciObject)));
            }

            return null;
        }

        /// <summary>
        /// Builds the context from the subjects of an action context instead of from the global
        /// selection, keeping only entities that map to an SCI element. Unlike the parameterless
        /// overload, it returns null when none of them map.
        /// </summary>
        internal static RefactoringInvocationContext
            getRefactoringInvocationContext(IActionContext objContext)
        {
            ArrayList sciObjects = new ArrayList();
            Elrevia.Together.OpenAPI3.Model.Enums.IElementEnumerator elements = objContext.GetSubjects();
            while (elements.MoveNext()) {
                Entity entity = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity(elements.CurrentElement);
                SciElement sciElement = SciHelperAccess.SciHelper.FindSciElement(entity);
                if (sciElement != null) {
                    sciObjects.Add(sciElement);
                }
            }
            if (sciObjects.Count > 0) {
                SciObject[] contextObjects = (SciObject[])sciObjects.ToArray(typeof(SciObject));
                return new RefactoringInvocationContext(contextObjects);
            }
            return null;
        }

        /// <summary>
        /// The localized caption shared by the refactoring error boxes; the hierarchy action uses
        /// its own title instead.
        /// </summary>
        internal static string getDefaultErrorCaption(){
            return I18n.getInstance().loadString("cant.perform.refactoring");
        }

        /// <summary>
        /// Names the language through the project's language helper and falls back to the project's
        /// raw Language string when the helper gives null. The name is then formatted into the
        /// localized message.
        /// </summary>
        private static void displayLanguageNotSupportedMessage(SciObject obj)
		{
            SciProject proj = obj.Project;
            SciLanguageHelper helper = proj.GetLanguageHelper();
            string langName = helper.GetPresentableLangaugeName();
            if (langName == null) {
                langName = obj.Project.Language;
            }
            string msg = String.Format(I18n.getInstance().loadString("lang.not.supported"), langName);
            UiUtils.messageBox(msg,
                getDefaultErrorCaption(), MBType.ERROR);
		}
    }
}
