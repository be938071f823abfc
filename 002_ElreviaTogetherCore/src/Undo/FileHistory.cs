/*
 * Keeps the linear undo history of one file as a list of FileState snapshots with a current
 * position. Adding a state drops every state after the current one. Moving the position writes the
 * chosen snapshot through the file proxy, creating or deleting the file as its existence flag
 * says. A reverse map from state to index lets FileState.Index answer without a scan.
 */
using System;
using System.Text;
using System.Collections;
using Elrevia.Together.InternalAPI.Undo;

namespace Elrevia.Together.Core.Undo
{
	internal class FileHistory : IFileHistory
	{
		private ArrayList myStates=new ArrayList();
		private Hashtable myStates2Index=new Hashtable();
		private IFileProxy myFileProxy;
		/// <summary>
		/// The value is -1 until the first AddState.
		/// </summary>
		private int myCurrentStateIndex=-1;
		private bool myDeletedFlag;
		private UndoService myUndoService;
		
		public FileHistory( IFileProxy fileProxy, UndoService undoService )
		{
			myFileProxy=fileProxy;
			myUndoService=undoService;
		}
		
		public int Count => myStates.Count;

		public int CurrentStateIndex
		{
			set
			{
				if(myCurrentStateIndex==value)
				{
					return;
				}
				IFileState newState=GetState(value);
				IFileState oldState=GetState(myCurrentStateIndex);
				// A snapshot of a missing file deletes it. A snapshot of an existing file
				// recreates the file first when the old state had none.
				if(newState.Exists)
				{
					if(!oldState.Exists)
					{
						myFileProxy.Create();
					}
					myFileProxy.SetContent(newState.FileContent);
				}
				else
				{
					myFileProxy.Delete();
				}
				myCurrentStateIndex=value;
			}
			get => myCurrentStateIndex;
		}
		
		public IFileState GetState( int index)
		{
			if(index>=0 && index<myStates.Count)
			{
				return myStates[index] as IFileState;
			}
			throw new IndexOutOfRangeException();
		}
		
		public string FilePath => myFileProxy.FilePath;

		public IFileState AddState( bool exists, string fileContent)
		{
			// With 5 states and index 2, the states at 3 and 4 are removed from both the map and
			// the list, and the new state gets index 3.
			if(myCurrentStateIndex<myStates.Count-1)
			{
				for ( int i = myCurrentStateIndex + 1; i < myStates.Count; i++ )
				{
					myStates2Index.Remove(myStates[i] as FileState);
				}
				myStates.RemoveRange(myCurrentStateIndex+1, myStates.Count-myCurrentStateIndex-1);
			}
			FileState state=new FileState(this, exists, fileContent,myUndoService);
			myStates.Add(state);
			int newIndex=myStates.Count-1;
			myStates2Index[state]=newIndex;
			myCurrentStateIndex=newIndex;
			return state;
		}

		internal int IndexOf( IFileState state)
		{
			int index=-1;
			if(myStates2Index.Contains(state))
			{
				index=(int)myStates2Index[state];
			}
			return index;
		}

		public void Delete()
		{
			myDeletedFlag=true;
			foreach (FileState state in myStates)
			{
				state.Delete();
			}
		}

		internal bool IsDeleted => myDeletedFlag;
		
		public override string ToString()
		{
			StringBuilder sb=new StringBuilder();
			sb.Append("FileHistory ");
			sb.Append(FilePath);
			sb.Append("\n");
			sb.Append('=', 80);
			sb.Append("\n");
			for ( int i = 0; i < myStates.Count; i++ )
			{
				sb.Append("\t\t");
				sb.Append(myStates[i]);
				sb.Append("\n");
				if(i!=myStates.Count-1)
				{
					sb.Append('=', 80);
					sb.Append("\n");
				}
			}
			return sb.ToString();
		}

		internal IFileProxy Proxy => myFileProxy;
	}
}
