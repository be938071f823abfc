/*
 * Handles a Windows Forms help request by asking the IDE service to show the help topic for the
 * keyword given at construction.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
    class HelperListener
    {
        private String kwrd;
        public HelperListener(String keyword)
        {
            kwrd = keyword;
        }

        public void HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Exceptions from the IDE call are swallowed, so they do not reach the code that
            // raised the event.
            try
            {
                Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.ShowHelpTopicFromKeyword(kwrd);
            }
            catch (Exception)
            { 
            }
        }
    }
}
