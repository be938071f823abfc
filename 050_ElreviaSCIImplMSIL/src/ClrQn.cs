using System;
using System.Text;

namespace Elrevia.SCI.Impl.MSIL
{
	/// <summary>
	/// One <code>ClrQn</code> stores a qualified name of a CLR object or an SCI object 
	/// or both, and allows conversion between them to obtain the other qn
	/// </summary>
	/// <remarks>
	///	<para>
	///	Note that this class is immutable : it can be treated as a String in such context
	///	</para>
	///	</remarks>
	[Serializable]
	class ClrQn
	{
		// Fields

		string sciQn;
		string nativeQn;
		const char REF_SYM_CHAR = '&';
		static string REF_SYM = "&";

		/// <summary>
		/// Constructs the ClrQn
		/// </summary>
		/// <param name="sciQn">SCI QN, or null</param>
		/// <param name="t"><code>Type</code> describing the CLR item, or null if SCI QN specified</param>
		public ClrQn(string sciQn, System.Type t)
		{
			this.sciQn = sciQn != null ? string.Intern(sciQn) : null;
			if (t != null) // If one does not know native name, pass null to not waste space
			{
				string fullName = t.FullName;
				if (fullName != null)
					this.nativeQn = string.Intern(fullName);
			}
		}

		/// <summary>
		/// Get the SCI qualified name
		/// </summary>
		public string SciQn
		{
			get
			{
				// The SCI name is worked out from the native name on first read and cached. The
				// field is written without locking, so a race only repeats the conversion.
				if (sciQn == null)
				{
					string s = ClrToSciQN(nativeQn);
                    sciQn = (s != null ? string.Intern(s) : null);
                }
                return sciQn;
			}
		}

		/// <summary>
		/// Turns '+' into '.' and "`2" into "&lt;2&gt;". For example, "A+B`2" gives "A.B&lt;2&gt;".
		/// A backtick at the end of the name gives "&lt;&gt;".
		/// </summary>
		string ClrToSciQN(string t)
		{
            // This is quite slow if called frequently, comparable to type reading

			if (t == null)
				return null;

			StringBuilder sciQNameBldr = new StringBuilder();
			int state = 0;
			foreach (char c in t)
			{
				switch (state)
				{
					case 0:
						if (c=='+')
							sciQNameBldr.Append('.');
						else if (c=='`')
						{
							sciQNameBldr.Append('<');
							state = 1;
						}
						else
							sciQNameBldr.Append(c);
						break;
					case 1:
						if (Char.IsDigit(c))
							sciQNameBldr.Append(c);
						else
						{
							sciQNameBldr.Append('>');
							sciQNameBldr.Append(c);
							state = 0;
						}
						break;
				}
			}
			if (state == 1)
			{
				// type name ends with backlink'em'bunch'o. -- must be a closing bracket there
				sciQNameBldr.Append('>');
			}

			return sciQNameBldr.ToString();
		}

		/// <summary>
		/// Get the CLR qualified name
		/// </summary>
		public string NativeQn
		{
			get
			{
				return nativeQn;
			}
		}

		/// <summary>
		/// Returns the native qualified name, or the SCI qn converted to CLR qn if that fails.
		/// Useful for debug output.
		/// </summary>
		public string NativeOrSciQn
		{
			get
			{
				if (nativeQn != null)
					return nativeQn;

				bool generic = false;
				StringBuilder nativeNameBldr = new StringBuilder();
				// The reverse of ClrToSciQN: "A.B<2>" gives "A.B`2". Nested '.' is not turned back
				// into '+'. This throws if both names are null.
				foreach (string partOfName in sciQn.Split('<', '>'))
				{
					if (generic)
						nativeNameBldr.Append("`");
					nativeNameBldr.Append(partOfName);
					generic = !generic;
				}
				return nativeNameBldr.ToString();			
			}
		}

		/// <summary>
		/// Fake property that slows if delegates are forming what it returns
		/// <para>
		/// for consumers that can make baseType's qualified name lazy
		/// without knowing of the fact 
		/// </para>
		/// </summary>
		public ClrQn BaseType
		{
			// Returns itself, so a caller can read BaseType without a second lookup.
			get
			{
				return this;
			}
		}
	}
}
