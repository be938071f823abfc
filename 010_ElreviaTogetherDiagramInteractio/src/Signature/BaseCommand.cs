using System;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.DiagramInteraction.Signature
{
    /// <summary>
    /// Undoable command on a message link: its undo context is the diagram holding the link.
    /// </summary>
    abstract class BaseCommand : IUndoableCommand
    {
        private IUndoContext[] myUndoContexts;

        protected BaseCommand(Entity link)
        {
            ReferenceCollection rc = link is Reference ? ((Reference) link).getReferenceCollection() : null;
            myUndoContexts = rc != null ? new IUndoContext[] { UndoContext.CreateContextForDiagram(rc) } : new IUndoContext[0];
        }

        public abstract String Description { get; }

        public abstract void Execute();

        public IUndoContext[] GetUndoContexts()
        {
            return myUndoContexts;
        }
    }
}
