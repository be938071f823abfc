/*
 * Base for source decorators that rewrite a text by queuing edits and applying them in one pass.
 * Subclasses load the text into source and length, queue edits through Replace or
 * NoduplicatedReplace using offsets into that text, then call ApplyModifications.
 * ApplyModifications splices the queued edits in start order and empties the queue. SetModified
 * records changed areas, and when such an area reaches the leading or trailing blank run of the
 * text, that run is trimmed from the result. Init clears those areas, so it must be called before
 * a new round of SetModified calls.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	public abstract class CodeDecoratorImpl : CodeDecorator
	{
		/// <summary>
		/// A queued edit that replaces the characters from start up to, but not including, end with
		/// text. Sorting orders edits by start offset only.
		/// </summary>
		protected class Modification : IComparable
		{
			internal readonly int start;
			internal readonly int end;
			internal readonly string text;

			internal Modification(int start, int end, string text)
			{
				this.start = start;
				this.end = end;
				this.text = text;
			}
			int IComparable.CompareTo(object obj)
			{ 
				Modification m = (Modification)obj;
				return start - m.start;
			} 
		}
		private ArrayList modifications = new ArrayList();

		protected char [] source;
		protected int length;

		public abstract string Decorate(string text, bool deepformat);

		protected bool isSpace(int pos)
		{ 
			return source[pos] == '\t' || source[pos] == '\u000B' 
				|| source[pos] == '\u000C'
				|| Char.GetUnicodeCategory(source[pos])
				== System.Globalization.UnicodeCategory.SpaceSeparator;
		} 
  
		/// <summary>
		/// A position outside 0..length-1 gives false, so callers can probe pos-1 or pos+1 without
		/// a bounds check. A CR counts as a terminator whether it stands alone or precedes an LF.
		/// </summary>
		protected bool isTerminator(int pos) 
		{ 
			if (pos < 0 || pos >= length) 
				return false; 
			char c = source[pos]; 
			if (c == '\r' && pos < length - 1 && source[pos + 1] == '\n') 
				return true; 
			return c == '\r' || c == '\n' || c == '\u0085' || c == '\u2028' || c == '\u2029'; 
		} 
  
		/// <summary>
		/// Each line break is written as CR LF, so a count of 3 yields six characters. A count of
		/// zero or less yields an empty string.
		/// </summary>
		protected string GenerateNewLines(int count) 
		{ 
			if (count <= 0) 
				return String.Empty; 
			char [] chars = new char[count * 2]; 
			for (int i = 0;i < count;i++) 
			{ 
				chars[i * 2] = '\r'; 
				chars[i * 2 + 1] = '\n'; 
			} 
			return new string(chars); 
		} 
  
		protected void Replace (int start, int end, string text) 
		{ 
			modifications.Add (new Modification (start, end, text)); 
		}
		// Keep track of codebloc changed for avoiding EOF confusion.
		// If no user formating,prevent for having empty line at codebloc start
		// If no user formating,prevent for having empty line at codebloc end
		protected ArrayList changed_areas
			= new ArrayList();
		protected class Dirty
		{
			public Dirty(int start,int end)
			{
				this.start=start;
				this.end=end;
			}
			public int start;
			public int end;
		}

		static char [] SPACES_AND_TERMINATORS = new char [] {'\t','\u000B','\u000C',' ','\r','\n','\u0085','\u2028','\u2029'};
		protected string ApplyModifications (string text) 
		{ 
			if (modifications.Count == 0) 
				return text; 
			modifications.Sort (); // Overlapping modification is not a sign of a catastrophic bug, but it should not happen 
			StringBuilder sb = new StringBuilder (); 
			int pos = 0; 

			int len1 = text.Length;
			int first_useful_character=pos;
			while (first_useful_character<len1)
			{
					if(! IsSpaceOrTerminator(text[first_useful_character]))
						break;
					++first_useful_character;
			}

			int last_useful_character=len1;
			while (last_useful_character>0)
			{
                                if (!IsSpaceOrTerminator(text[last_useful_character-1]))
						break;
					--last_useful_character;
			}

			bool clip_beggining=false;
			bool clip_end=false;
			// A changed area that starts at or before the first non-blank character sets
			// clip_beggining. One that ends at or after the last non-blank character sets
			// clip_end. Example: for "  ab  " the non-blank range is 2..4, so Dirty(0,2) clips the
			// start and Dirty(3,3) clips the end.
			foreach (Dirty dirt in changed_areas)
			{
				if(dirt.start<=first_useful_character)
					clip_beggining=true;
				if(dirt.end>=last_useful_character-1)
					clip_end=true;
			}


			//First the modifications
			foreach (Modification m in modifications)
			{ 
				// Text between edits is copied unchanged, and pos jumps to each edit's end.
				// Example: "abcdef" with the edit (1,3,"X") appends "a", then "X", then "def",
				// giving "aXdef".
				if (m.start > pos) 
				{ 
					sb.Append (text.Substring (pos, m.start - pos)); 
				} 

				pos = m.end; 
				sb.Append (m.text); 
			}
			sb.Append (text.Substring (pos));

			//then the cosmetics

			string result=sb.ToString();

			if(clip_beggining==true)
				result=result.TrimStart(SPACES_AND_TERMINATORS);
			// After the end is trimmed, exactly one CR LF is appended.
			if(clip_end==true)
				result=result.TrimEnd(SPACES_AND_TERMINATORS)+"\r\n";

			// The queue is emptied so the next round starts fresh. changed_areas is kept until
			// Init clears it.
			modifications.Clear(); 

			return result; 
		}

		/// <summary>
		/// The first queued edit at a given start wins. Later edits with the same start are
		/// dropped, whatever their end or text.
		/// </summary>
		protected void NoduplicatedReplace (int start, int end, string text) 
		{ 
			foreach (Modification m in modifications) 
				if (m.start == start) 
					return; 
			modifications.Add (new Modification (start, end, text)); 
		}

		/// <summary>
		/// For debugging
		/// </summary>
		/// <returns></returns>
		protected string GetModifications() 
		{ 
			StringBuilder sb = new StringBuilder (); 
			int i = 0; 
			foreach (Modification m in modifications) 
				sb.Append ("modification[" + i++ + "]: start=" + m.start + " end=" + m.end + " new_text=<" + m.text + ">\r\n"); 
			return sb.ToString (); 
		}

		private static bool IsSpaceOrTerminator(char ch)
		{
			return Array.IndexOf(SPACES_AND_TERMINATORS,ch)!=-1;
		}

		public void SetModified(int start,int end)
		{
			this.changed_areas.Add(new Dirty(start,end));
		}

		public virtual void Init(SourceProject proj)
		{
			this.changed_areas.Clear();
		}
	}
}
