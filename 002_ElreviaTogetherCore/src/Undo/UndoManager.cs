/*
 * Exposes undo and redo for one undo context over the two stacks that a shared UndoService keeps
 * for all contexts. Each query walks a stack from its top and keeps only the units whose
 * IsApplicable accepts this manager's context; other contexts' units in between are skipped. Undo
 * and Redo wrap the chosen units in a private UndoCommand and hand it to the command processor,
 * which calls Do() on each unit in turn. Disposing a manager whose context id names a diagram asks
 * the service to drop that file's history, which also prunes the stacks.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Undo;
using IOpenApiUndoContext = Elrevia.Together.OpenAPI3.Undo.IUndoContext;
using ICommand = Elrevia.Together.OpenAPI3.Commands.ICommand;
using CommandProcessorAccess = Elrevia.Together.OpenAPI3.Commands.CommandProcessorAccess;
using Resources = Elrevia.Together.OpenAPI3.Resources;
using Diagnostics = Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Core.Undo {
	#region Class UndoManager

	internal class UndoManager: IUndoManager
	{
		/// <summary>
		/// Shared with every other manager created by the same service; this class only reads the
		/// service's stacks and never pushes or pops units itself.
		/// </summary>
		private UndoService myUndoService;
		private IOpenApiUndoContext myContext;

		public UndoManager(UndoService undoService, IOpenApiUndoContext context) 
		{
			myUndoService = undoService;
			myContext = context;
		}
		#region IUndoManager Members

		/// <summary>
		/// Only the topmost unit applicable to this context decides, even when units of other
		/// contexts lie above it; with no applicable unit the answer is false.
		/// </summary>
		public bool CanUndo() 
		{
			bool canDo = false;
			UndoUnit unit = GetTopUndoUnit();
			if (unit != null) 
			{
				canDo = unit.CanDo();
			}
			return canDo;
		}

		/// <summary>
		/// Undo and Redo use the same command type; only the stack the unit is taken from differs.
		/// </summary>
		public void Undo() 
		{
			UndoUnit unit = GetTopUndoUnit();
			if (unit != null) 
			{
				UndoCommand cmd = new UndoCommand(unit);
				CommandProcessorAccess.CommandProcessor.ExecuteCommand(cmd);
			}
		}

		public bool CanRedo() 
		{
			bool canDo = false;
			UndoUnit unit = GetTopRedoUnit();
			if (unit != null) 
			{				
				canDo = unit.CanDo();
			}
			return canDo;
		}

		/// <summary>
		/// Returns the units this context can undo in sequence, topmost first, as computed by the
		/// private GetUndoUnits(ArrayList).
		/// </summary>
		public IUndoUnit[] GetUndoUnits()
		{
			return GetUndoUnits(myUndoService.UndoStack);
		}

		public IUndoUnit[] GetRedoUnits()
		{
			return GetUndoUnits(myUndoService.RedoStack);
		}

		public void Redo() 
		{			
			UndoUnit unit = GetTopRedoUnit();
			if (unit != null) 
			{
				UndoCommand cmd = new UndoCommand(unit);
				CommandProcessorAccess.CommandProcessor.ExecuteCommand(cmd);
			}			
		}

		/// <summary>
		/// Nothing runs unless exactly count applicable units exist: for count 3 with two
		/// applicable redo units, GetTopUnits returns null and the call does nothing.
		/// </summary>
		public void Redo(int count)
		{
			UndoUnit[] units = GetTopUnits(myUndoService.RedoStack, count);
			if (units != null)
			{
				UndoCommand cmd = new UndoCommand(units);
				CommandProcessorAccess.CommandProcessor.ExecuteCommand(cmd);
			}
		}


		#endregion

		#region IDisposable Members
		public void Undo(int count)
		{
			UndoUnit[] units = GetTopUnits(myUndoService.UndoStack, count);
			if (units != null)
			{
				UndoCommand cmd = new UndoCommand(units);
				CommandProcessorAccess.CommandProcessor.ExecuteCommand(cmd);
			}
		}

		/// <summary>
		/// A context id such as "diagram:x" yields the history key "x"; any other context leaves
		/// the service untouched.
		/// </summary>
		public void Dispose()
		{
			if ( myContext.ContextId.StartsWith("diagram:") )
			{
				string path = myContext.ContextId.Substring("diagram:".Length);
				myUndoService.DisposeHistory(path);
			}
		}
		#endregion

		#region Helper Methods

		private UndoUnit GetTopUndoUnit() 
		{
			return GetTopUnit(myUndoService.UndoStack);
		}

		private UndoUnit GetTopRedoUnit() 
		{
			return GetTopUnit(myUndoService.RedoStack);
		}

		/// <summary>
		/// Scans from the end of the list, which is the top of the stack, and returns the first
		/// unit applicable to this context, or null if none applies.
		/// </summary>
		private UndoUnit GetTopUnit(ArrayList stack) 
		{
			UndoUnit unit = null;
			for (int i = stack.Count - 1; i >= 0; i--) 
			{
				UndoUnit u = stack[i] as UndoUnit;
				if (u.IsApplicable(myContext)) 
				{
					unit = u;
					break;
				}
			}
			return unit;
		}
		
		/// <summary>
		/// The result is ordered topmost first; it is null when count is below 1 or fewer than
		/// count applicable units exist, so callers never get a partial batch.
		/// </summary>
		private UndoUnit[] GetTopUnits(ArrayList stack, int count) 
		{
			UndoUnit[] units = null;
			if (count < 1) 
			{
				return units;
			}
			ArrayList list = new ArrayList();
			for (int i = stack.Count - 1; i >= 0; i--) 
			{
				UndoUnit u = stack[i] as UndoUnit;
				if (u.IsApplicable(myContext)) 
				{
					list.Add(u);
					if (list.Count == count)
						break;
				}
			}
			if (list.Count == count) 
			{
				units = new UndoUnit[count];
				for (int i=0; i< count; i++)
				{
					units[i] = list[i] as UndoUnit;
				}
			}
			return units;
		}

		/// <summary>
		/// Builds the listing in two phases: units are skipped until the first applicable one,
		/// which must pass CanDo or the result is empty, and its file histories seed a set. Later
		/// applicable units are added and widen that set, while a non-applicable unit touching any
		/// history in the set ends the list, because it changed those same files in between.
		/// </summary>
		private IUndoUnit[] GetUndoUnits(ArrayList stack)
		{
			ArrayList res = new ArrayList();
			Hashset all = new Hashset();
			
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				UndoUnit unit = stack[i] as UndoUnit;
				if (res.Count == 0) // init case - top applicable and can do element
				{
					if (unit.IsApplicable(myContext)) 
					{
						if (!unit.CanDo()) 
						{
							break;
						}
						res.Add(unit);
						Hashset histories = new Hashset();
						foreach (FileState state in unit.GetFileStates()) 
						{
							histories.Add(state.History);
						}
						all.AddRange(histories);
					}
				}
				else
				{
					Hashset histories = new Hashset();
					foreach (FileState state in unit.GetFileStates()) 
					{
						histories.Add(state.History);
					}
					if (unit.IsApplicable(myContext)) 
					{
						all.AddRange(histories);
						res.Add(unit);
					} 
					else if (Hashset.Intersect(all, histories).Count > 0) 
					{
						break;
					}
				}
			}
			return (IUndoUnit[])res.ToArray(typeof(IUndoUnit));
		}

		#endregion
		#region Helper Class

		// helper class providing an operation so that we can use the already available
		// and available command processing infrastructure
		private class UndoCommand: ICommand 
		{
			private UndoUnit[] myUndoUnits;
			/// <summary>
			/// Loaded once from the caller's resources when the type is first used; MESSAGE is a
			/// format string whose first placeholder takes the unit description.
			/// </summary>
			private static string TITLE = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("cannot_undo_title");
			private static string MESSAGE = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("cannot_undo_message");
			
			public UndoCommand(UndoUnit[] units) 
			{
				myUndoUnits = units;
			}

			public UndoCommand(UndoUnit unit) 
			{
				myUndoUnits = new UndoUnit[]{ unit };
			}

			#region ICommand Members
			/// <summary>
			/// Units run in array order; at the first one whose CanDo fails, a message box shows
			/// its description and the rest are skipped, while units already done stay done.
			/// </summary>
			public void Execute() 
			{
				for (int i=0; i < myUndoUnits.Length; i++) 
				{
					if (!myUndoUnits[i].CanDo()) 
					{
						System.Windows.Forms.MessageBox.Show(String.Format(MESSAGE, myUndoUnits[i].Description), TITLE);
						return;
					}
					myUndoUnits[i].Do();
				}
			}
			#endregion
		}
		#endregion

	}

	#endregion

}
