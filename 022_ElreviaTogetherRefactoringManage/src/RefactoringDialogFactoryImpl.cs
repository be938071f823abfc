using System.Reflection;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.changesign;
using com.elrevia.refactoring.plugins.delete;
using com.elrevia.refactoring.plugins.extractMethod;
using com.elrevia.refactoring.plugins.inline;
using com.elrevia.refactoring.plugins.introduce;
using com.elrevia.refactoring.plugins.move;
using com.elrevia.refactoring.plugins.movemem;
using com.elrevia.refactoring.plugins.rename;
using Elrevia.Together.Refactoring.Platform;

namespace Elrevia.Together.Refactoring.Manager
{
    /// <summary>
    /// Makes the platform's PluginRegistrator the refactoring manager and dialog factory, with
    /// the refactorings in menu order and the dialog of each one's parameters.
    /// </summary>
    internal class RefactoringDialogFactoryImpl
    {
        private const string DIALOGS = "Elrevia.Together.Refactoring.Plugins.UI.";

        internal static void init()
        {
            PluginRegistrator registrator = PluginRegistrator.getInstance();
            RefactoringManager.Instance = registrator;

            registrator.Register(new Rename(), "1");
            registrator.Register(new IntroduceVariable(), "2");
            registrator.Register(new InlineVariable(), "3");
            registrator.Register(new SafeDelete(), "4");
            registrator.Register(new IntroduceAttribute(), "5");
            registrator.Register(new ExtractInterface(), "6");
            registrator.Register(new ExtractSuperclass(), "7");
            registrator.Register(new PullUp(), "8");
            registrator.Register(new PushDown(), "9");
            registrator.Register(new Move(), "91");
            registrator.Register(new ChangeParameters(), "92");
            registrator.Register(new ExtractMethod(), "93");

            Assembly dialogs = typeof(Elrevia.Together.Refactoring.Plugins.UI.InlineVariableDialog).Assembly;
            registrator.Register(typeof(RenameParameters), dialogs, dialogs.GetType(DIALOGS + "RenameDialog"));
            registrator.Register(typeof(RenameMemberParameters), dialogs, dialogs.GetType(DIALOGS + "RenameMemberDialog"));
            registrator.Register(typeof(RenameOperationParameters), dialogs, dialogs.GetType(DIALOGS + "RenameOperationDialog"));
            registrator.Register(typeof(IntroduceVariableParameters), dialogs, dialogs.GetType(DIALOGS + "IntroduceVariableDialog"));
            registrator.Register(typeof(InlineVariableParameters), dialogs, dialogs.GetType(DIALOGS + "InlineVariableDialog"));
            registrator.Register(typeof(DeleteParameters), dialogs, dialogs.GetType(DIALOGS + "SafeDeleteDialog"));
            registrator.Register(typeof(IntroduceAttributeParameters), dialogs, dialogs.GetType(DIALOGS + "IntroduceAttributeDialog"));
            registrator.Register(typeof(ExtractParameters), dialogs, dialogs.GetType(DIALOGS + "ExtractDialog"));
            registrator.Register(typeof(PullUpParameters), dialogs, dialogs.GetType(DIALOGS + "PullUpDialog"));
            registrator.Register(typeof(PushDownParameters), dialogs, dialogs.GetType(DIALOGS + "PushDownDialog"));
            registrator.Register(typeof(MoveMemberParameters), dialogs, dialogs.GetType(DIALOGS + "MoveMemberDialog"));
        }
    }
}
