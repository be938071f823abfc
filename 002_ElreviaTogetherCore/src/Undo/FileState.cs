/*
 * Holds one snapshot of a file for FileHistory: whether the file existed, and its text. The text
 * is handed to UndoService.WriteText, which reports where it was stored. Stored text is kept only
 * through a weak reference and is read back by offset and length once it has been collected.
 */
using System;
using Elrevia.Together.InternalAPI.Undo;

namespace Elrevia.Together.Core.Undo
{
	internal class FileState : IFileState
	{
		private const string toStringMessage="FileState.ToString(): If you want to see FileContent of UndoState uncomment 3 strings upper";
		
		private WeakReference myWeakContent;
		private string myContent;
		private FileHistory myHistory;
		private bool myExistsFlag;
		private bool myDeletedFlag;
		private int myLength;
		private long myOffset;
		private UndoService myUndoService;

		public FileState(FileHistory history, bool exists, string text,UndoService undoService)
		{
			myHistory=history;
			myExistsFlag=exists;
			myUndoService=undoService;
			// Null or empty text is not written, so myLength stays 0 and FileContent returns null.
			if(text!=null && text.Length>0)
			{
				bool cached=myUndoService.WriteText(text, out myLength, out myOffset);
				if(cached)
				{
					myWeakContent=new WeakReference(text);
				}
				else
				{
					myContent=text;
				}
			}
		}

		public bool Exists => myExistsFlag;

		public int Index => myHistory.IndexOf(this);

		public IFileHistory History => myHistory;

		public string FileContent
		{
			get
			{
				// Text that WriteText did not store is kept strongly and returned directly.
				if(myContent!=null)
				{
					return myContent;
				}
				// Target is read once, so text that has been collected is read back below.
				string target=myWeakContent!=null ? myWeakContent.Target as string : null;
				if(target!=null)
				{
					return target;
				}
				else if(myLength>0)
				{
					string result=myUndoService.ReadText(myOffset, myLength);
					// The text read back is cached weakly again.
					myWeakContent=new WeakReference(result);
					return result;
				}
				return null;
			}
		}

		internal void Delete()
		{
			myDeletedFlag=true;
		}

		internal bool IsDeleted => myDeletedFlag;
		
		public override string ToString()
		{
			return toStringMessage; 
		}
	}
}
