/*
 * Undo manager with nothing to undo: both Can queries report false, every undo and redo call does
 * nothing, and each unit query returns a new empty array. ChartDocument keeps one in its undo
 * field.
 */
using Elrevia.Together.InternalAPI.Undo;

namespace Elrevia.Together.QAui.MetricView
{
    class EmptyUndo : IUndoManager
    {
        public bool CanUndo()
        {
            return false;
        }
        public bool CanRedo()
        {
            return false;
        }
        public void Undo()
        {
        }
        public void Undo(int count)
        {
        }
        public void Redo()
        {
        }
        public void Redo(int count)
        {
        }
        public IUndoUnit[] GetUndoUnits()
        {
            return new IUndoUnit[0];
        }
        public IUndoUnit[] GetRedoUnits()
        {
            return new IUndoUnit[0];
        }
        public void Dispose()
        {
        }
    }
}
