/*
 * Clipboard, selection and history commands an in-place editor exposes. Read-only Can properties
 * cover Copy, Cut, Paste, Delete, Undo and Redo, but SelectAll has no matching query.
 */
namespace Elrevia.Together.DrawingSurface.InplaceEditor
{
    public interface IEditMenuAction
    {
        bool CanCopy
        {
            get;
        }

        bool CanCut
        {
            get;
        }

        bool CanPaste
        {
            get;
        }
        
        bool CanDelete
        {
            get;
        }

        bool CanUndo
        {
            get;
        }

        bool CanRedo
        {
            get;
        }


        void Copy();
        void Cut();
        void Paste();
        void Delete();
        void SelectAll();
        void Undo();
        void Redo();
    }
}
