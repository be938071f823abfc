/// <summary>
/// Supplies small collection and parsing helpers: a list-backed set that rejects duplicates, a
/// delimiter-based string tokenizer that can also be walked as an enumerator, and a pop helper that
/// treats the end of an ArrayList as the top of a stack. The set's Add checks Contains before
/// appending, so each insertion scans the whole list.
/// </summary>
public class SupportClass
{
	[System.Serializable]
	public class HashSetSupport : System.Collections.ArrayList, SetSupport
	{
		public HashSetSupport() : base()
		{
		}

		public HashSetSupport(System.Collections.ICollection c) : base()
		{
			AddAll(c);
		}

		public HashSetSupport(int capacity) : base(capacity)
		{
		}

		/// <summary>
		/// Returns true only when the object was not already present. For example, adding "a" twice
		/// returns true and then false, and the list keeps one "a".
		/// </summary>
		public virtual bool Add(object obj)
		{
			bool result;
			if (!(result = Contains(obj)))
			{
				base.Add(obj);
			}
			return !result;
		}

		public bool AddAll(System.Collections.ICollection c)
		{
			// Copies the source before enumerating, so AddAll(this) reads a separate list instead
			// of the one being added to. The constructor that takes a collection relies on this
			// method, so duplicates in its input are dropped.
			System.Collections.IEnumerator iter = new System.Collections.ArrayList(c).GetEnumerator();
			bool changed = false;
			while (iter.MoveNext())
			{
				if (Add(iter.Current))
				{
					changed = true;
				}
			}
			return changed;
		}

		public override object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	public class Tokenizer : System.Collections.IEnumerator
	{
		public Tokenizer(System.String source)
		{
			chars = source.ToCharArray();
		}

		public Tokenizer(System.String source, System.String delimiters) : this(source)
		{
			this.delimiters = delimiters;
		}

		public Tokenizer(System.String source, System.String delimiters, bool includeDelims) : this(source, delimiters)
		{
			this.includeDelims = includeDelims;
		}

		private long currentPos;
		private bool includeDelims;
		private System.Char[] chars;
		/// <summary>
		/// The default delimiters are space, tab, newline, carriage return and form feed. The
		/// two-argument constructor replaces them.
		/// </summary>
		private System.String delimiters = " \t\n\r\f";

		public System.String NextToken()
		{
			return NextToken(this.delimiters);
		}

		/// <summary>
		/// The passed delimiters apply to this call only, while HasMoreTokens still checks the
		/// stored set. With includeDelims on, a delimiter at the current position comes back as its
		/// own one-character token.
		/// </summary>
		public System.String NextToken(System.String delimiters)
		{
			if (currentPos >= chars.Length)
				throw new System.ArgumentOutOfRangeException();
			else if (includeDelims && delimiters.IndexOf(chars[currentPos]) != -1)
				return new System.String(chars[currentPos++], 1);
			else
				return internalNextToken(delimiters);
		}

		private System.String internalNextToken(System.String delimiters)
		{
			System.String token = "";
			long pos = currentPos;
			// Skips leading delimiters. If the input ends while skipping, the position is restored
			// and the exception is thrown, so trailing delimiters never yield an empty token.
			while (currentPos < chars.Length && delimiters.IndexOf(chars[currentPos]) != -1)
			{
				if ((++currentPos) == chars.Length)
				{
					currentPos = pos;
					throw new System.ArgumentOutOfRangeException();
				}
			}

			// Stops on the next delimiter without consuming it. For example, "ab,c" with ","
			// returns "ab" and leaves currentPos at 2.
			while (currentPos < chars.Length && delimiters.IndexOf(chars[currentPos]) == -1)
			{
				token += chars[currentPos];
				if ((currentPos++) == chars.Length)
					break;
			}
			return token;
		}

		public bool HasMoreTokens()
		{
			// Looks ahead without moving currentPos.
			long aux = this.currentPos;
			for (; aux < chars.Length; aux++)
				if (delimiters.IndexOf(chars[aux]) == -1)
					break;
			if (aux >= chars.Length)
				return false;
			else
				return true;
		}

		public int Count
		{
			get
			{
				// Consumes tokens until NextToken throws, then restores currentPos, so counting
				// leaves the tokenizer where it was.
				long prevPos = currentPos;
				int count = 0;
				try
				{
					while (true)
					{
						NextToken();
						count++;
					}
				}
				catch (System.ArgumentOutOfRangeException)
				{
					currentPos = prevPos;
					return count;
				}
			}
		}

		public object Current
		{
			get
			{
				// Each read advances the tokenizer, so reading Current twice gives two different
				// tokens.
				return NextToken();
			}
		}

		public bool MoveNext()
		{
			return HasMoreTokens();
		}

		public void Reset()
		{
		}
	}

	public class StackSupport
	{
		public static object Pop(System.Collections.ArrayList stack)
		{
			// An empty list makes this indexer throw ArgumentOutOfRangeException.
			object obj = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			return obj;
		}
	}
	public interface SetSupport : System.Collections.IList
	{
		bool Add(object obj);
		bool AddAll(System.Collections.ICollection c);
	}
}
