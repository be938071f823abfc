/*
 * Runs commands while IDE window modality is disabled. Plain commands go through the model
 * transaction helper as a batch process, and undoable commands go to an undo service that is
 * looked up on first use. Both paths trace any exception and swallow it, and they re-enable
 * modality in a finally block.
 */
using System;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.Core.Commands
{
    class CommandProcessor : ICommandProcessor
    {
        #region -------------- Instance variables ---------------

        private IUndoService myUndoService = null;

        #endregion
        #region ----------- ICommandsProcessor implementation -----------

        public void ExecuteCommand(ICommand command)
        {
            // This is paired with DisableWindowsModal(false) in the finally block, so modality is
            // restored even if the command throws.
            IdeService.Instance.DisableWindowsModal(true);
            try
            {
                // The command is passed as the batch's only data item and reaches the private
                // ExecuteCommand overload as data[0].
                ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(
                        new ModelBatch(ExecuteCommand), command);
            } catch (System.Exception e)
            {
                DebugMonitor.TraceException(this, e);
            }
            finally
            {
                IdeService.Instance.DisableWindowsModal(false);
            }

        }

        public void ExecuteUndoableCommand(IUndoableCommand command)
        {
            IdeService.Instance.DisableWindowsModal(true);
            try
            {
                UndoService.ExecuteUndoableCommand(command);
            }
            catch (System.Exception e)
            {
                DebugMonitor.TraceException(this, e);
            }
            finally
            {
                IdeService.Instance.DisableWindowsModal(false);
            }

        }

        // Execute the command

        private object ExecuteCommand(params object[] data)
        {
            // If the item is not an ICommand, nothing runs. The batch result is always null.
            ICommand command = data[0] as ICommand;
            if (command != null)
            {
                command.Execute();
            }
            return null;
        }
        #endregion
        #region --------------- Getters and Setters --------------

        /// <summary>
        /// The service is resolved lazily and cached. If the lookup returns null, it is retried on
        /// the next access, and the null call in ExecuteUndoableCommand throws an exception that is
        /// then traced.
        /// </summary>
        protected IUndoService UndoService
        {
            get
            {
                if (myUndoService == null)
                {
                    myUndoService = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
                }
                return myUndoService;
            }
        }
        #endregion
    }
}
