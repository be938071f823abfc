using System;
using System.Collections;
using System.Text;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.Core.Undo 

{

	/// <summary>
	/// Undo step over a set of file histories, applied inside one model transaction. Each call to
	/// Do flips direction: the first undoes, the next redoes, moving the unit between the undo and
	/// redo stacks.
	/// </summary>
	internal class UndoUnit : IUndoUnit
	{
		//flag used to notify the Redo method that we want to redo the actions instead of 
		// undoing them
		private bool myRedoFlag = false;
		// The undo unit contexts
		private Hashset myContexts = new Hashset();
		// Storage for this unit FileStates
		private LinkedHashtable myFileStates = new LinkedHashtable();
		// The description shown in the "state history"
		private string myDescription = null;
		// link to the stack that contains this UndoUnit
		private UndoService myUndoService = null;
		// for debugging purposes
		private int id = -1;
		private static int counter = 1;
		
		//comparer vhat puts undo unit whinh saves to .h files first
		private class HFirstComparer : System.Collections.IComparer 
		{
			public int Compare(Object x, Object y) 
			{
				// GetExtension returns an empty string for a path without an extension, so such
				// files sort last.
				string exX = System.IO.Path.GetExtension(((IFileState) x).History.FilePath);
				string exY = System.IO.Path.GetExtension(((IFileState) y).History.FilePath);
				
				// Negated ordinal-culture compare gives descending extension order, e.g. ".h"
				// before ".cpp" because "h" sorts after "c".
				return - string.Compare(exX, exY);
			}
		}
		
		public UndoUnit (UndoService undoService , OpenAPI3.Undo.IUndoContext [] contexts, IFileState [] fileStates, string description)
		{
			myContexts.AddRange(contexts);
			// File states are kept as keys of the linked table; GetFileStates reads them back from
			// Keys.
			myFileStates.AddRange(fileStates);
			this.myDescription = description;
			myUndoService = undoService;
			// The counter is static and not synchronized, so ids are only unique when units are
			// created on one thread.
			id = counter++;
		}
		
	
		/**
		*	Return the UndoContexts where is applicable this UndoUnit
		* @param none
		* @return UndoContext [] with the locations where the Undo unit is applicable
		*/
		public OpenAPI3.Undo.IUndoContext [] GetApplicableContexts() 
		{
			OpenAPI3.Undo.IUndoContext [] r = new OpenAPI3.Undo.IUndoContext [myContexts.Count];
			myContexts.CopyTo(r,0);
			return r;
		}

		public void Do() {

			// Running through the transaction helper makes all history moves one model batch.
			OpenAPI3.Model.Elements.ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new OpenAPI3.Model.Utils.Batch.ModelBatch(batchDo));				
						
		}
		

		/**
		*	Test if a give UndoContext is applicable to this UndoUnit
		* @param UndoContext to be Applicable
		* @return true if the UndoContext is applicable to this UndoUnit
		*/
		public bool IsApplicable (OpenAPI3.Undo.IUndoContext context) 
		{
			return myContexts.Contains(context);
		}
			
		/**
		*	Returns the description of the UndoUnit
		* @param none
		* @return a string with the description of the UndoUnit
		*/
		public string Description 
		{
			get {
				if( myDescription != null )
					return myDescription;
				// Never returns null, so callers can display or concatenate it directly.
				return "";
			}
		}
		
		
		/**
		*	Test if the UndoUnit is able to undo or redo
		* @param none
		* @return true if the UndoUnit is able to undo or redo
		*/
		public bool CanDo() 
		{
			// all files should have a next/previous state
			bool result = true;
			// Redo needs every history to sit exactly one state before the recorded index; undo
			// needs it to sit on the recorded index. Any mismatch, such as a later edit, disables
			// the unit.
			if( myRedoFlag ) {
				foreach ( IFileState state in GetFileStates() )
					if( state.Index != state.History.CurrentStateIndex + 1)
					{
						result = false;
						break;
					}
			} else {
				foreach ( IFileState state in GetFileStates() )
					if( state.Index != state.History.CurrentStateIndex)
					{
						result = false;
						break;
					}
			}
			return result;
		}

		
		private object batchDo( params object [] data )
		{
			try {
				// Paired with FireUndoFinished in the finally block, so listeners always get both
				// events, even on failure.
				myUndoService.FireUndoStarting();
				foreach ( IFileState state in GetFileStates() )
					((FileHistory)state.History).Proxy.PrepareForUndo( );

				// this is to avoid a certain problem when undoing e.g. adding an include
				// on a header:
				// we can easily restore history for h/hpp but for the cpp may 
				// complicate things because when the cpp header file comments _add,"tmp/header.h":include
				// (or something like this) we will remove this ah/hpp/whatever state and 
				// activate the next (where the cpp doesn't have that include). for the unaffected cpp nothing changes 
				// because it has no change events in the next states but the affected 
				// cpp which has the _add,"tmp/header.h":include because we move to the
				// state after it will have the _ remove,"tmp/header.h":include which doesn't
				// do anything since there are no more states.
				// a possible solution would be to grab the active state in the 0x state and when
				// moving to the 1x state to check for the same timestamps. the problem with 
				// this solution is that all history states would have to be inspected for this condition
				// until a match is found.
				if( myRedoFlag )
				{
					ArrayList l = new ArrayList();

					// States that do not exist are activated first and the existing ones second,
					// so a file is never restored before the states it depends on.
					foreach ( IFileState state in GetFileStates() )
					{
						if( !state.Exists)
							state.History.CurrentStateIndex = state.Index;
						else
							l.Add(state);
					}
						
					foreach(IFileState state in l)
						state.History.CurrentStateIndex = state.Index;

					// After redo the unit returns to the undo stack and the flag resets, so the
					// next Do undoes again.
					myUndoService.RedoStack.Remove(this);
					myUndoService.UndoStack.Add(this);
					myRedoFlag = false;
				}
				else
				{
					ArrayList l = new ArrayList();
						
					foreach ( IFileState state in GetFileStates() )
					{
						// Undo steps back one state, so the recorded index must be at least 1 for
						// GetState to have a previous state.
						IFileState newState = state.History.GetState(state.Index - 1);
						if( !newState.Exists )
							state.History.CurrentStateIndex = state.Index - 1;
						else
							l.Add(state);
																		
					}
					foreach ( IFileState state in l)
					{
						state.History.CurrentStateIndex = state.Index - 1;
					}
					
					myUndoService.UndoStack.Remove(this);
					myUndoService.RedoStack.Add(this);
					// The flag is set only after a successful pass; an exception leaves the unit
					// on its current stack with its direction unchanged.
					myRedoFlag = true;
				}
			}
			catch(Exception e) 
			{
				// Failures are only traced, never rethrown, and Do reports nothing to the caller.
				Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, e);
			}
			finally
			{
				myUndoService.FireUndoFinished();
			}
			return null;
		}	
		
		override public string ToString() 
		{
			StringBuilder buff = new StringBuilder();

			buff.Append("UndoUnit ");
			buff.Append(id.ToString());
			buff.Append(":");
			buff.Append(this.Description);
			buff.Append("\n");
			buff.Append("File states:\n");
			
			buff.Append('+', 80);
			buff.Append("\n");
			int cnt = 1,
				size = myFileStates.Count;


			// The cast to FileState fails if a state of another IFileState type was stored.
			foreach ( FileState fstate in GetFileStates())
			{
				buff.Append("\t");
				buff.Append("FilePath:");
				buff.Append(fstate.History.FilePath);
				buff.Append(",");
				buff.Append(fstate.ToString());
				buff.Append("\n");
				// The separator goes between entries, not after the last one.
				if( cnt ++ != size)
				{
					buff.Append('+', 80);
					buff.Append("\n");
				}
			} 

			buff.Append("\n");
			return buff.ToString();
		}

		/**
		 *	Returns all FileStates for this unit
		*/
		internal ICollection GetFileStates()
		{

			ArrayList l = new ArrayList(myFileStates.Keys);
			// A fresh sorted copy on every call, with header files first, so callers may enumerate
			// it while the stacks change.
			l.Sort(new HFirstComparer());

			return l;
		}

		internal bool IsDeleted()
		{
			// With no file states this returns true.
			bool result = true;
	
			foreach ( FileState fileState in GetFileStates() )
				if( ! fileState.IsDeleted )
				{
					result = false;	
					break;
				}
			
			return result;
		}

	}
}
