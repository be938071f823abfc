// Stand-in for the host IDE's refactoring list (Elrevia.Studio.Refactoring): the registrar records the
// refactorings a plug-in registers, per personality, in the order given; the host program shows those of
// the active project's personality in its Refactor menu and invokes them.
using System;
using System.Collections.Generic;

namespace Elrevia.Studio.Refactoring
{
    public class RefactoringRegistrar : IRefactoringRegistrar
    {
        private readonly List<KeyValuePair<string, IRefactoringItem>> items = new List<KeyValuePair<string, IRefactoringItem>>();

        /// <summary>Raised when a plug-in says its list changed.</summary>
        public event EventHandler Changed;

        public void RegisterRefactoring(IRefactoringItem item, string personality)
        {
            lock (items)
                items.Add(new KeyValuePair<string, IRefactoringItem>(personality, item));
        }

        public void OnRefactoringListChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>The items registered for a personality.</summary>
        public IList<IRefactoringItem> GetItems(string personality)
        {
            List<IRefactoringItem> result = new List<IRefactoringItem>();
            lock (items)
                foreach (KeyValuePair<string, IRefactoringItem> entry in items)
                    if (entry.Key == personality)
                        result.Add(entry.Value);
            return result;
        }
    }
}
