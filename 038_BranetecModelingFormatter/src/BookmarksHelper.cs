/*
 * Saves the editor's cursor and its ten numbered bookmarks as character offsets, clears the
 * bookmarks, and can later put them back at the same offsets. saveBookMarks has to run before
 * restoreBookMarks, because restore does nothing unless the last save got all the way to its end.
 * The offsets are kept in the static bookmarkPos array and also in positions, as EditPos entries
 * sorted by offset. Callers can read and replace positions through bookmarksArray. Any exception
 * is swallowed, and state stays as far as it got.
 */
using System;
using System.Timers;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Studio.ToolsAPI;

namespace Branetec.Modeling.Formatter
{
    public class BookmarksHelper
    {
        private bool SAVE_CURSOR = true;

		private const int MAX_BOOKMARKS_COUNT = 10;
		
        /// <summary>
        /// Static, so every instance shares it: slot 0 holds the cursor offset, slots 1..10 hold
        /// bookmarks 0..9, and -1 marks an unset bookmark.
        /// </summary>
        static int[] bookmarkPos = new int[MAX_BOOKMARKS_COUNT+1];	//1 is cursor position
        private System.Collections.ArrayList positions = new System.Collections.ArrayList();
        private bool validBookmarks;
        
        protected class EditPos : IComparable 
		{
			internal int index;
			internal int pos;
			
			internal EditPos(int index, int pos)
			{
				this.index = index;
				this.pos = pos;
			}
			
			int IComparable.CompareTo (object obj)
			{
				EditPos pos1 = (EditPos)obj;
				// Orders entries by ascending offset, so positions.Sort() lists them from the top
				// of the buffer; for example, offsets 40 and 25 give 15, which places 40 after 25.
				return pos - pos1.pos;
			}
		}
        
        public void saveBookMarks(bool extendBlock)
        {
			try
			{
		        // Cleared first, so a skipped or failed save leaves restore disabled.
		        validBookmarks = false;
		        if (extendBlock)
		        	return;
				positions.Clear();
				IOTAModule currentModule = ElreviaIDE.ModuleServices.CurrentModule;
				IOTAEditor currentEditor = currentModule.CurrentEditor;
				
				IOTASourceEditor currentSourceEditor = currentEditor as IOTASourceEditor;
				if (currentSourceEditor.EditViewCount < 1) return;
				IOTAEditView editView = currentSourceEditor.GetEditView(0);
				
				cursorPos = editView.CursorPos;
		        editView.ConvertPos(true, ref cursorPos, ref charPos);
		        // The cursor is converted to a character position and then to one linear offset,
		        // the same form used for the bookmarks.
		        bookmarkPos[0] = editView.CharPosToPos(charPos);
		        positions.Add(new EditPos(0, bookmarkPos[0]));
				int j;
				for (j = 1; j <= MAX_BOOKMARKS_COUNT; j++)
				{
					charPos = editView.GetBookmarkPos(j-1);
					int k = editView.CharPosToPos(charPos);
					// Any non-positive offset counts as an unset bookmark: it is stored as -1 and
					// left out of positions.
					if (k <= 0)
						k = -1;
					bookmarkPos[j] = k;
					if (k > 0)
					    positions.Add(new EditPos(j, k));
				}
				currentSourceEditor = currentEditor as IOTASourceEditor;
				editView = currentSourceEditor.GetEditView(0);			
				// The bookmarks are cleared only after every offset has been captured; restore
				// creates them again with BookmarkToggle.
				editView.ClearAllBookmarks();
		        positions.Sort();
		        
		        validBookmarks = true;
			}
			catch
			{}
		}
		
		public void restoreBookMarks(bool extendBlock)
		{
			try
			{
		        if (extendBlock)
		        	return;
		        if (!validBookmarks)
		        	return;
				IOTAModule currentModule = ElreviaIDE.ModuleServices.CurrentModule;
				IOTAEditor currentEditor = currentModule.CurrentEditor;
				
				IOTASourceEditor currentSourceEditor = currentEditor as IOTASourceEditor;
				if (currentSourceEditor.EditViewCount < 1) return;
				IOTAEditView editView = currentSourceEditor.GetEditView(0);
				editPos = new OTAEditPos();
				
				int j;
				for (j = 1; j <= MAX_BOOKMARKS_COUNT; j++)
				{
					int k = bookmarkPos[j];
					if (k > 0)
					{
						charPos = editView.PosToCharPos(k);
						editView.ConvertPos(false, ref editPos, ref charPos);
						// Each bookmark is placed by moving the cursor to the saved offset and
						// toggling bookmark j-1 there, so the cursor ends up on the last bookmark
						// until the block below moves it back.
						editView.CursorPos = editPos;
						editView.BookmarkToggle(j-1);
					}
				}
		        if (SAVE_CURSOR) 
		        {
					charPos = editView.PosToCharPos(bookmarkPos[0]);
					editView.ConvertPos(false, ref cursorPos, ref charPos);
		        	editView.CursorPos = cursorPos;
		        }
			}
			catch
			{}
		}
		
        OTAEditPos cursorPos;
        OTAEditPos editPos;
        OTACharPos charPos;
        
        public System.Collections.ArrayList bookmarksArray{
            get{
                return positions;
            }
            
            set{
				try
				{
		            // Each entry's offset is copied into bookmarkPos at its index; an index
		            // outside 0..10 throws, and the empty catch leaves the copy part done.
		            positions = value;
		            foreach(EditPos pos in positions)
		   	        {
		   		        bookmarkPos[pos.index] = pos.pos;
		   	        }
				}
				catch
				{}
            }
        }
    }
}
