/*
 * Answers editor queries about the IDE's current module: its file name, the start of the selection
 * or the caret as a zero-based character offset, and the name of the project that owns it. That
 * name is found by matching the module's project against the project group's wrapped projects.
 */
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;

namespace Elrevia.Studio.Together.Impl
{
    public class QUAVABEXIdeSourceCodeEditor : IIdeSourceCodeEditor
    {
        #region IIdeSourceCodeGroupEditor Members

        /// <summary>
        /// The current editor's file is used first because it can differ from the module's own file
        /// name; the module's file is the fallback when no editor is current.
        /// </summary>
        public string GetActiveDocumentFullName()
        {
            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            IOTAEditor editor = module.CurrentEditor;
            if (editor != null)
            {
                return editor.FileName;
            }
            return module.FileName;
        }

        public int GetActiveDocumentSelectionAbsoluteCharOffset()
        {
            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            IOTAEditor editor = module.CurrentEditor;
            // A non-source editor, such as a form designer, has no edit view to read, so -1 is
            // returned for it.
            IOTASourceEditor sourceEditor = editor as IOTASourceEditor;
            if (sourceEditor == null)
            {
                return -1;
            }
            IOTAEditView view = sourceEditor.GetEditView(0);
            OTACharPos currentPositionCharPos;

            IOTAEditBlock block = view.Block;
            if (block.IsValid)
            {
                // A valid block means text is selected, so the offset is taken from the
                // selection's start rather than the caret. The column is narrowed to short to fit
                // OTACharPos.
                currentPositionCharPos = new OTACharPos((short)block.StartingColumn, block.StartingRow);
            }
            else
            {
                IOTAEditPosition position = view.Position;
                currentPositionCharPos = new OTACharPos((short)position.Column, position.Row);
            }

            // The position is shifted down by one, so a CharPosToPos value of 1 becomes offset 0.
            return view.CharPosToPos(currentPositionCharPos) - 1;
        }

        public string GetActiveDocumentProject()
        {
            IOTAModule module = ElreviaIDE.ModuleServices.CurrentModule;
            // Climbs through the first owner of each module until it reaches a project or a module
            // with no owners.
            while (module != null && !(module is IOTAProject) && module.OwnerModuleCount > 0)
            {
                module = module.GetOwnerModule(0);
            }

            // The cast gives null when the climb did not end on a project, and the loop then
            // compares each NativeProject against null.
            IOTAProject project = module as IOTAProject;
            foreach (IIdeProject prj in ProjectManagerAccess.Instance.IdeGroup.Projects)
            {
                if (prj.NativeProject == project)
                {
                    return prj.Name;
                }
            }
            return null;
        }

        #endregion
    }
}
