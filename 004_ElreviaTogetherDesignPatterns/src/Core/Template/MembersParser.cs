/*
 * Splits a source text into top-level members. A member is either a statement that ends in a
 * semicolon outside braces or a declaration that runs through its matching closing brace, and the
 * leading whitespace of each piece is dropped.
 */
using System.Collections;
using System.Text;

namespace Elrevia.Together.DesignPatterns.Core.Template
{
	public class MembersParser
	{
		private const int BEG	   = 0;
		private const int MEMBER   = 1;

		private string m_sText;

		public MembersParser(string text)
		{
			m_sText = text;
		}

		public string[] Members
		{
			get
			{
				// The text is parsed again on every access.
				return split();
			}
		}

		/// <summary>
		/// Tracing "int a; void f() { if(x){} }" yields "int a;" and "void f() { if(x){} }": the
		/// inner pair of braces only raises and lowers the depth, and a semicolon inside braces
		/// does not split the member. Any text after the last terminator becomes a final element.
		/// </summary>
		private string[] split()
		{
			ArrayList list = new ArrayList();
			StringBuilder currentMember = new StringBuilder();

			int state = BEG;
			// Brace depth while inside a member body; the member closes only when the depth
			// returns to 0.
			int in_block = 0;

			for (int i = 0; i < m_sText.Length; ++i)
			{
				char c = m_sText[i];

				if (state == BEG)
				{
					if (c == '{')
					{
						state = MEMBER;
						in_block = 1;
					}
					else
						if (c == ';')
						{
							currentMember.Append (c);
							list.Add (currentMember.ToString ());
							currentMember.Length = 0;
							continue;
						}
				}
				else
				{
					if (state == MEMBER)
					{
						if (c == '{')
							++in_block;
						else
							if (c == '}')
							{
								--in_block;

								if (in_block == 0)
								{
									currentMember.Append (c);
									list.Add (currentMember.ToString ());
									currentMember.Length = 0;
									state = BEG;
									continue;
								}
							}
					}
				}

				// skip some characters like before the start of new block
				if (currentMember.Length == 0)
				{
					if (c != ' '  &&
						c != '\t' &&
						c != '\n' &&
						c != '\r')
						currentMember.Append (c);
				}
				else
					currentMember.Append (c);
			}

			if (currentMember.Length > 0)
				list.Add (currentMember.ToString ());

			string[] res = new string[list.Count];

			for (int i = 0; i < list.Count; ++i)
				res[i] = list[i] as string;

			return res;
		}
	}
}
