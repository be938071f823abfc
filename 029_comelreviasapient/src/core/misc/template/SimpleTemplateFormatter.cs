namespace com.elrevia.sapient.core.misc.template
{
	using System;
	using System.IO;
	using System.Text;
	using StreamTokenizerSupport=com.elrevia.sapient.util.SupportClass.StreamTokenizerSupport;
	using ErrorLog=com.elrevia.sapient.util.ErrorLog;
	
	/// <summary>
	/// Fills %-codes in a template from an argument array.
	/// </summary>
	public class SimpleTemplateFormatter:ITemplateFormatter
	{
		private const char ORDINARY_CHAR = '%';
		
		/// <summary> Adds specified parameters to the template to generate a complete message.
		/// For each char 'c' , there MUST be a corresponding 'format(boolean,c, v)'
		/// method defined where argument 'v' holds the only runtime parameter to
		/// the template.
		/// 
		/// </summary>
		/// <param name="template">a message template to subsitute parameters
		/// </param>
		/// <param name="values">parameters to substitute in the template
		/// </param>
		/// <returns> a string
		/// 
		/// </returns>
		public virtual System.String format(System.String template, System.Object[] values)
		{
			return substValues(template, values);
		}
		
		/// <summary>
		/// Formats one value for a code: h hex of a long, i and s via ToString, a comma-joined
		/// array; unknown codes return null and print nothing.
		/// </summary>
		public virtual System.String format(bool isQualified, char key, System.Object printObject)
		{
			switch (key)
			{
				
				case 'h' :
					return "0x" + System.Convert.ToString((long) ((System.Int64) printObject), 16);
				
				case 'i' : 
				case 's' :
					return printObject.ToString();
				
				case 'a' :
					System.Object[] objArray = (System.Object[]) printObject;
					System.Text.StringBuilder accum = new System.Text.StringBuilder();
					for (int i = 0; i < objArray.Length; i++)
					{
						if (i > 0)
						{
							accum.Append(", ");
						}
						accum.Append(objArray[i]);
					}
					return accum.ToString();
				
			}
			return null;
		}
		
		/// <summary> Return the template assigning value held in 'values[index]' if
		/// assigned otherwise, return the unchanged template.
		/// 
		/// </summary>
		/// <param name="template">a message template to subsitute parameters
		/// </param>
		/// <param name="values">parameters for all subscript indexes. 1-relative
		/// </param>
		protected internal string substValues(string template, object[] values)
		{
			// A null value array leaves the template unchanged, % codes included.
			if (values == null)
			{
				return template;
			}
			System.IO.StringReader sreader = new System.IO.StringReader(template);
			StreamTokenizerSupport st = new StreamTokenizerSupport(sreader);
			System.Text.StringBuilder messR = new System.Text.StringBuilder();
			st.ResetSyntax();
			// Every char is a word char except '%', so text between percent signs comes back as
			// single word tokens.
			st.WordChars(0, 255);
			st.OrdinaryChar(ORDINARY_CHAR);
			int nt;
			int i = 0;

			try
			{
				while ((nt = st.NextToken()) != StreamTokenizerSupport.TT_EOF)
				{
					if (nt == ORDINARY_CHAR)
					{
						// continue indexing sequence, but reset index if special token
						nt = st.NextToken();
						if (nt == StreamTokenizerSupport.TT_EOF)
						{
							break;
						}
						// A word after '%' is a code; no word means '%' was followed by another
						// '%' and prints literally.
						if (st.sval != null)
						{
							// token consists of: {[0-9]+}{char}[{char}][*]
							int charPos = 0;
							int index = - 1;
							char ch = st.sval[charPos];
							// Leading digits give an explicit 1-based index; "%2s" uses values[1].
							while (ch >= '0' && ch <= '9')
							{
								if (++charPos >= st.sval.Length)
								{
									break;
								}
								ch = st.sval[charPos];
							}
							if (charPos > 0)
							{
								try
								{
									index = System.Int32.Parse(st.sval.Substring(0, (charPos) - (0)));
								}
								catch (System.FormatException e)
								{
									// untypical usage of '%' symbol
								}
							}
                            if (charPos < st.sval.Length)
                            {
                                char specChar = st.sval[charPos];
                                bool appendQualifier = false;
                                int actIndex = i;
                                // Only codes with no index advance the running counter; "%s %1s
                                // %s" uses values 0, 0, 1.
                                if (index > 0)
                                {
                                    actIndex = index - 1;
                                }
                                else
                                {
                                    i++;
                                }
                                // Qualified?
                                if (specChar == 'q' && charPos + 1 < st.sval.Length)
                                {
                                    appendQualifier = true;
                                    specChar = st.sval[++charPos];
                                }
                                // An index out of range or a null value prints nothing for the
                                // code but keeps the trailing text.
                                if (actIndex >= 0 && actIndex < values.Length && values[actIndex] != null)
                                {
                                    try
                                    {
                                        string formatString = format(appendQualifier, specChar, values[actIndex]);
                                        if (formatString != null)
                                        {
                                            messR.Append(formatString);
                                        }
                                    }
                                    catch (System.InvalidCastException e)
                                    {
                                        if (ErrorLog.debug)
                                        {
                                            string msg = "ClassCastException in template " + template + " char " + specChar + " from object " + values[actIndex];
                                            ErrorLog.log(ErrorLog.ERROR, msg);
                                        }
                                    }
                                }
                            }
                            // append trailing non-specification chars
                            if (charPos + 1 < st.sval.Length)
                            {
                                messR.Append(st.sval.Substring(charPos + 1));
                            }
						}
						else
						{
							// just a plain '%'
							messR.Append(ORDINARY_CHAR);
						}
					}
					else
					{
						messR.Append(st.sval);
					}
				}
			}
			catch (System.IO.IOException ioe)
			{
				string msg = "I/O Error: " + ioe.Message;
				ErrorLog.log(ErrorLog.ERROR, msg);
			}
			return messR.ToString();
		}
	}
}
