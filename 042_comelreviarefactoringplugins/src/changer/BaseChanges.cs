using System;
using System.Collections;
using System.Text;
using SciFile = Elrevia.SCI.SciFile;
using SciObject = Elrevia.SCI.SciObject;
using SciTextPositions = Elrevia.SCI.SciTextPositions;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.diagnostic;
using com.elrevia.refactoring.plugins.util;

namespace com.elrevia.refactoring.plugins.changer
{
	/// <summary>  Minimal source part changes</summary>
	public abstract class BaseChanges
	{
		
		protected internal virtual int BaseOffset
		{
			get
			{
				return baseOffset;
			}
			
		}
		protected internal virtual System.String OldText
		{
			get
			{
				return oldText;
			}
			
		}
		protected internal abstract System.Text.StringBuilder NewText { set; }
		protected internal abstract SciObject Base { get; }
		private System.Collections.IList changes = new System.Collections.ArrayList();
		private System.String oldText;
		private int baseOffset;
		private bool containsHighPriorityChange;
		
		protected internal abstract System.String createOldText();
		protected internal abstract int calculateBaseOffset();
		protected internal abstract void dumpBaseElement();
		
		/// <summary>  Calculates the base offset and remembers the old text.</summary>
		protected internal void init()
		{
			// The base offset must be computed first; changes store offsets relative to it and
			// index into the old text captured next.
			baseOffset = calculateBaseOffset();
			oldText = createOldText();
		}
		
		/// <summary>  Change the object <CODE>objToReplace</CODE> by new text.</summary>
		/// <param name="objToReplace">object that will be replced by new text
		/// </param>
		/// <param name="newText">new text that will replace <CODE>objToReplace</CODE> object
		/// </param>
		public virtual Elrevia.SCI.SciTextPositions addChange(SciObject objToReplace, System.String newText)
		{
			// Offsets are made relative to the base element, for example a start of 120 with a
			// base of 100 gives 20.
			int rm_base_offset = BaseOffset;
		    
			SciTextPositions pos = objToReplace.Positions;
			int start = pos.StartOffset;
			int end = pos.EndOffset;
			
			// Negative positions, or a zero-to-zero range, are treated as unknown; these are
			// logged and return NULL without a change being recorded.
			if (start < 0 || end < 0 || (start == 0 && end == 0))
			{
				reportBadPositions(pos);
				return SciTextPositions.NULL;
			}
			
			TextualChange change = new TextualChange(BaseOffset, start - rm_base_offset, end - rm_base_offset, newText);
			changes.Add(change);
			return new Elrevia.SCI.SciTextPositions(change.StartOffset, change.EndOffset);
		}
		
		/// <summary>  Change the old text of a file replacing the text in positions <CODE>pos</CODE> by <CODE>newText</CODE></summary>
		/// <param name="pos">text positons to be replaced with new text
		/// </param>
		/// <param name="newText">new text that will replace object in the position <CODE>pos</CODE>
		/// </param>
		public virtual Elrevia.SCI.SciTextPositions addChange(SciTextPositions pos, System.String newText)
		{
		    int rm_base_offset = BaseOffset;
		    
			int start = pos.StartOffset;
			int end = pos.EndOffset;
			
			if (start < 0 || end < 0 || (start == 0 && end == 0))
			{
				reportBadPositions(pos);
				return SciTextPositions.NULL;
			}
			
			TextualChange change = new TextualChange(BaseOffset, start - rm_base_offset, end - rm_base_offset, newText);
			changes.Add(change);
			return new SciTextPositions(change.StartOffset, change.EndOffset);
		}

	    /// <summary>  Change the old text of a file by inserting new text before or after the object <CODE>anchor</CODE></summary>
	    /// <param name="anchor">object near which the new text is inserted
	    /// </param>
	    /// <param name="newText">new text to insert
	    /// </param>
	    /// <param name="before">TRUE to insert before the anchor, FALSE to insert after it
	    /// </param>
	    public virtual Elrevia.SCI.SciTextPositions addInsert(SciObject anchor, System.String newText, bool before)
        {
            
            SciTextPositions  anchorPositions = anchor.Positions;
            int anchorBegin = anchorPositions.StartOffset;
            int anchorEnd = anchorPositions.EndOffset;
            
            if (anchorBegin < 0 || anchorEnd < 0 || (anchorBegin == 0 && anchorEnd == 0))
            {
                reportBadPositions(anchorPositions);
                return SciTextPositions.NULL;
            }
            
            int rmBaseOffset = BaseOffset;
            // Insertion after the anchor goes at its end offset; the start and end being
            // equal makes this a pure insertion.
            int start = before?anchorBegin:anchorEnd;

            TextualChange change = new TextualChange(BaseOffset, start - rmBaseOffset, start - rmBaseOffset, newText);
            changes.Add(change);
            return new SciTextPositions(change.StartOffset, change.EndOffset);
        }
		
		
		/// <summary>  Change the old text of a file by inserting new text in a specified position</summary>
		/// <param name="start">new text offsets
		/// </param>
		/// <param name="newText">new text that will be inserted at position start
		/// </param>
	    public virtual Elrevia.SCI.SciTextPositions addInsert(int start, System.String newText, bool high_priority)
		{
		    // An offset of zero is rejected like a negative one, and nothing is logged.
		    if (start < 0 || start == 0)
		    {
		        return SciTextPositions.NULL;
		    }
		    
		    int rmBaseOffset = BaseOffset;
		    
		    TextualChange change;
		    if (high_priority)
		    {
		        // Only one high-priority insertion is accepted per base element; later ones are
		        // dropped and return NULL.
		        if (containsHighPriorityChange)
		        {
		            return SciTextPositions.NULL;
		        }
		        containsHighPriorityChange = true;
		        change = new HighPriorityTextualChange(BaseOffset, start - rmBaseOffset, start - rmBaseOffset, newText);
		    }
		    else
		    {
                change = new TextualChange(BaseOffset, start - rmBaseOffset, start - rmBaseOffset, newText);
		    }

		    changes.Add(change);
            return new SciTextPositions(change.StartOffset, change.EndOffset);
        }
		
		private void  reportBadPositions(SciTextPositions pos)
		{
			System.String texts = pos.StartOffset < 0 || pos.EndOffset < 0?"null":"" + pos.StartOffset + '-' + pos.EndOffset;
			Logger.getLogger().severe(new System.Exception("Incorrect positions " + texts));
		}
		
		public virtual void  performChanges()
		{
			if (0 == changes.Count)
				return ;
		    
			// Changes must be sorted and deduplicated before slicing, since each gap runs from the
			// previous end to the next start; overlapping ranges would give negative lengths.
			sortChanges();
			// offsets relaitve to the beginning of the file (The first step. Sorted.)
			int change_size = changes.Count;
			// For n changes there are n+1 unchanged parts: before the first, between each pair,
			// and after the last.
			System.String[] parts = new System.String[change_size + 1];
			parts[0] = oldText.Substring(0, (getChange(0).OldStart) - (0)) + "";
			for (int i = 1; i < change_size; i++)
			{
				parts[i] = oldText.Substring(getChange(i - 1).OldEnd, (getChange(i).OldStart) - (getChange(i - 1).OldEnd)) + "";
			}
			parts[change_size] = oldText.Substring(getChange(change_size - 1).OldEnd) + "";
		    
			System.Text.StringBuilder new_text = new System.Text.StringBuilder(2 * oldText.Length);
			new_text = new_text.Append(parts[0]);
			for (int i = 0; i < change_size; i++)
			{
				TextualChange curr = getChange(i);
				// Records where each replacement lands in the new text, so the positions returned
				// earlier become valid only after this runs.
				curr.NewStartOffsetRelativeToFile = new_text.Length;
				System.String newPart = curr.NewText;
				if (newPart != null && 0 != newPart.Length)
				{
					new_text.Append(newPart);
				}
				new_text.Append(parts[i + 1]);
			}
			
			// Setting NewText hands the result to the subclass, which applies it to the model.
			NewText =  new_text;
			return ;
		}
		
		
		private TextualChange getChange(int i)
		{
			return (TextualChange) changes[i];
		}
		
		
		private void  sortChanges()
		{
			com.elrevia.refactoring.plugins.util.SupportClass.CollectionsSupport.Sort(changes, new ChangeComparator());
			removeDups();
		}
		
		private void  removeDups()
		{
            // Restarts the scan after each removal; only adjacent equal pairs are found, so this
            // relies on the sort placing identical changes next to each other.
            bool removed = true;
            while (removed)
            {
                removed = false;
                for (int i = 1; i < changes.Count; i++) {
                    TextualChange fst = (TextualChange) changes[i - 1];
                    TextualChange snd = (TextualChange) changes[i];
                    if (fst.OldStart == snd.OldStart && fst.OldEnd == snd.OldEnd && fst.NewText.Equals(snd.NewText)) {
                        changes.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }
		}
		
		public virtual void  dump(System.String title)
		{
		}
		
		/// <summary>  Orders changes by their old offsets; a high priority change goes first.</summary>
		private class ChangeComparator : System.Collections.IComparer
		{
			public virtual int Compare(System.Object o1, System.Object o2)
			{
				if (o1 is TextualChange && o2 is TextualChange)
				{
					TextualChange first = (TextualChange) o1;
					TextualChange second = (TextualChange) o2;
					int diff = first.OldStart - second.OldStart;
					// At the same start, a high-priority change goes first; otherwise the shorter
					// range does.
					if (diff == 0)
					{
						if (o1 is HighPriorityTextualChange)
							return -1;
						if (o2 is HighPriorityTextualChange)
							return 1;
						diff = first.OldEnd - second.OldEnd;
					}
					return diff;
				}
				// Non-TextualChange items compare equal.
				return 0;
			}
		}
		
		public class TextualChange
		{
			public virtual int OldStart
			{
				get
				{
					return start;
				}
				
			}
			public virtual int OldEnd
			{
				get
				{
					return end;
				}
				
			}
			public virtual System.String NewText
			{
				get
				{
					return newText;
				}
				
			}
			/// <summary> Gets begin of the object to replace in a new file text</summary>
			public virtual int StartOffset
			{
				get
				{
					// Before performChanges runs, this is still the old relative start, set in the
					// constructor.
					return baseOffset + newStartOffsetRelativeToFile;
				}
				
			}
			/// <summary> Gets end of the object to replace in a new file text</summary>
			public virtual int EndOffset
			{
				get
				{
					// The end is derived from the new text length, so a null new text makes this
					// throw.
					return baseOffset + newStartOffsetRelativeToFile + newText.Length;
				}
				
			}
			// For Lazy calculation
			internal virtual int NewStartOffsetRelativeToFile
			{
				set
				{
					this.newStartOffsetRelativeToFile = value;
				}
				
			}
			protected internal string newText;
			private int start;
			private int end;
			private int newStartOffsetRelativeToFile;
			private int baseOffset;
			
			internal TextualChange(int baseOffset, int start,  int end,  System.String newText)
			{
				this.baseOffset = baseOffset;
				this.start = this.newStartOffsetRelativeToFile = start;
			    this.end = end;
				this.newText = newText;
				dump("TextualChange.ctor ");
			}
			
			public virtual void  dump(System.String title)
			{
			}
		}

        private class HighPriorityTextualChange : TextualChange
        {
            internal HighPriorityTextualChange(int baseOffset, int start, int end, System.String newText) : base(baseOffset, start, end, newText)
            {
            }
        }
	}
}
