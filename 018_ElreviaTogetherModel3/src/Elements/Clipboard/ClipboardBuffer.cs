/*
 * Records what a clipboard copy produces. It keeps the ids of outgoing links and of shortcuts in
 * the order they were added, plus a two-way mapping between each copied source element's id and
 * the id of its new copy. Lookups return -1 for an out-of-range index or an unknown id instead of
 * throwing.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.Model3.Elements.Clipboard
{
	internal class ClipboardBuffer : IClipboardBuffer
	{
		#region Constructors

		public ClipboardBuffer()
		{
		}    
        		    
		#endregion Constructors

		#region IClipboardBuffer members

		public void addOutgoingLink(int id)
		{
			myOutgoing.Add(id);
		}

		public int OutgoingLinkCount
		{
			get { return myOutgoing.Count; }
		}

		public int getOutgoingLinkAt(int index)
		{
            if (0 <= index && index < OutgoingLinkCount)
            {
                return (int)myOutgoing[index];
            }
            return -1;
		}
	 
		/// <summary>
		/// Both tables are written here, so getCreatedId and getOriginId act as inverse lookups.
		/// Calling again with the same oldId overwrites its entry rather than throwing as
		/// Hashtable.Add would on a duplicate key.
		/// </summary>
		public void setCreatedId(int oldId, int newId) 
		{
            if (myCreated.ContainsKey(oldId))
            {
                myCreated[oldId] = newId;
            }
            else
            {
                myCreated.Add(oldId, newId);
            }
            if(myCreated2Origin.ContainsKey(newId))
            {
                myCreated2Origin[newId] = oldId;
            }
            else
            {
                myCreated2Origin.Add(newId, oldId);
            }
		}

		public int getCreatedId(int oldId)
		{
            if (myCreated.ContainsKey(oldId))
            {
                return (int)myCreated[oldId];
            }
            return -1;
		}

		public int getOriginId(int newId)
		{
            if (myCreated2Origin.ContainsKey(newId))
            {
                return (int)myCreated2Origin[newId];
            }
            return -1;
		}
		        
		public int ShortcutCount
		{
			get { return myShortcuts.Count; }
		}
		        
		public int getShortcutAt(int index)
		{
            if (0 <= index && index < ShortcutCount)
            {
                return (int)myShortcuts[index];
            }
            return -1;
		}

		public void addShortcut(int id) 
		{
			myShortcuts.Add(id); 
		}
		  
		#endregion IClipboardBuffer members

		#region Fields

		/// <summary>
		/// The lists keep duplicates, so adding the same id twice makes it count twice.
		/// </summary>
		private ArrayList myOutgoing = new ArrayList();
		private ArrayList myShortcuts = new ArrayList();
        /// <summary>
        /// Keys are original ids mapped to created ids, and myCreated2Origin holds the reverse.
        /// </summary>
        private Hashtable myCreated = new System.Collections.Hashtable();
        private Hashtable myCreated2Origin = new System.Collections.Hashtable();
		#endregion Fields
	}
}
