using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Globalization;
using System.Threading;
using Elrevia.Together.DesignPatterns.Gate;


namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
public class ExtendedProperties : Hashtable
{
	/// <summary>
	/// Shared by every instance and filled on the first getXmlChar call. It maps entity names,
	/// without '&amp;' and ';', to character codes.
	/// </summary>
	private static Hashtable m_htXmlChar = null;
	/// <summary>
	/// Set at the very start of Load, so a missing file or a failed read is never retried; later
	/// lookups then see only what was stored before the failure.
	/// </summary>
	private bool m_bIsLoad;

	public ExtendedProperties(string sFileName)
	{
		// Doubled backslashes become single ones, the same replacement FindFile applies to the
		// home folder before cutting that prefix off this name.
		m_sFileName = sFileName.Replace("\\\\", "\\");
	}

	/// <summary>
	/// Returns the full path of the file to read, or null after tracing a warning. For example,
	/// with home `C:\P`, file name `C:\P\x\y` and culture language `de`, it tries
	/// `C:\P\nl\de\x\y.properties` and then `C:\P\x\y.properties`.
	/// </summary>
	private string FindFile()
	{
		CultureInfo ci = Thread.CurrentThread.CurrentCulture;
		string isoLanguage = ci.TwoLetterISOLanguageName;

		string sPropertiesFile = m_sFileName + ".properties";
        string sPatternApplicationHome = FolderGate.GetInstance().GetPatternApplicationHome().Replace("\\\\", "\\");
        // Substring assumes the file name begins with the home path. A shorter name throws here,
        // and the catch in Load turns that into a false result.
        string sNewPropertiesFile = sPatternApplicationHome + @"\nl\" + isoLanguage + m_sFileName.Substring(sPatternApplicationHome.Length) + ".properties";

		if(File.Exists(sNewPropertiesFile))
		{
			return sNewPropertiesFile;
		}

		if(File.Exists(sPropertiesFile))
		{
			return sPropertiesFile;
		}

		if(Tracer.Debug && (Tracer.MIN_LEVEL>=Tracer.WARNING))
			Tracer.Trace(Tracer.WARNING,"Cannot find properties", sPropertiesFile);
		return null;
	}

	public override bool ContainsValue(object value)
	{
		if(!m_bIsLoad)
			Load();
		return base.ContainsValue(value);
	}

	public override bool Contains(object key)
	{
		if(!m_bIsLoad)
			Load();
		return base.Contains(key);
	}

	public override bool ContainsKey(object key)
	{
		if(!m_bIsLoad)
			Load();
		return base.ContainsKey(key);
	}

	/// <summary>
	/// Reading through the indexer triggers the lazy load. Setting does not.
	/// </summary>
	public override object this[object key]
	{
		get
		{
			if(!m_bIsLoad)
				Load();
			return base[key];
		}
		set
		{
			// Load stores its entries through this setter, so loading never recurses. A value set
			// before the first read is overwritten by a file entry with the same key.
			base[key] = value;
		}
	}

    private string m_sFileName;

	private bool Load()
	{
		m_bIsLoad = true;
		try
		{
			string sPropFile = FindFile();
			if(sPropFile == null)
				return false;
			StreamReader inFile = new StreamReader(sPropFile);

			string strLine = null;
			while((strLine = inFile.ReadLine()) != null)
			{
				int separatorIndex = strLine.IndexOf("=");
				// Lines with no '=' or with '=' as the first character are skipped. A repeated key
				// keeps its last value.
				if(separatorIndex > 0) 
				{
					string key = strLine.Substring(0, separatorIndex).Trim();
					string value = strLine.Substring(separatorIndex + 1).Trim();

					if(key.Equals("$description"))
					{
						// An empty `$description`, or one opening with `<html` but not closing it,
						// absorbs the following lines, joined by newlines, until a line ends with
						// `</html>` or the file ends.
						if((value.StartsWith("<html", StringComparison.InvariantCultureIgnoreCase) && !value.EndsWith("</html>", StringComparison.InvariantCultureIgnoreCase)) || value.Equals(""))
						{
							string secondStrLine;
							do 
							{
								secondStrLine = inFile.ReadLine();
								if(secondStrLine == null)
									break;
								value = value + "\n" + secondStrLine;
							} 
								while(!secondStrLine.TrimEnd(new char[0]).EndsWith("</html>", StringComparison.InvariantCultureIgnoreCase));
						}
					}
						
					
					// A trailing backslash is removed and the next line, with its trailing
					// whitespace trimmed, is appended. This repeats while the joined value still
					// ends in a backslash.
					if(value.EndsWith("\\"))
					{
						do 
						{
							strLine = inFile.ReadLine();
							if(strLine==null)
								break;
							value = value.Substring(0, value.Length-1) + strLine.TrimEnd(new char[0]);
						} while(value.EndsWith("\\"));
					}

					value = Convert(value);

					this[key] = value;
				}
			}
			inFile.Close();
		}
		catch(Exception ex)
		{
			if(Tracer.Debug && (Tracer.MIN_LEVEL>=Tracer.ERROR))
				Tracer.Trace(Tracer.ERROR, ex);
			return false;
		}

		return true;
	}

	private string Convert(string text)
	{
		char[] ch = text.ToCharArray();
		StringBuilder sb = new StringBuilder();

		for(int i = 0; i < ch.Length; )
		{
			char c = ch[i];
			i++;
			// The check needs the 'u' and four more characters after the backslash, so an escape
			// too close to the end is left as literal text.
			if('\\'.Equals(c) && i + 4 < ch.Length)
			{
				char possibleUChar = ch[i], char1 = ch[i + 1], char2 = ch[i + 2], char3 = ch[i + 3], char4 = ch[i + 4];
				if('u'.Equals(possibleUChar) && isHex(char1) && isHex(char2) && isHex(char3) && isHex(char4))
				{
					string hexStr = text.Substring(i + 1, 4);
					int hexCode = int.Parse(hexStr,System.Globalization.NumberStyles.HexNumber);
					sb.Append((char)hexCode);
					i += 5;
					continue;
				}

					
				}
				
			if('&'.Equals(c))
			{
				int end = 0;
				// The terminating ';' must come within five characters after '&', so "&quot;"
				// matches but longer names do not.
				for (int j = i; j < ch.Length && j - i < 5; j++)
				{
					if(';'.Equals(ch[j]))
					{
						end = j;
						break;
					}
				}
				
				if(end > 0)
				{
					//Ok. It's &XXX;
					string sOriginal = text.Substring(i, end - i);
					int xmlChar = getXmlChar(sOriginal);
					if(xmlChar >= 0)
					{
						//if XML symbol
						sb.Append((char)xmlChar);
						i = end + 1;
						continue;
					}
				}
				
				}
				

			sb.Append(c);
		}

		return sb.ToString();
		}

	/// <summary>
	/// Accepts decimal digits and only the lower-case letters a to f.
	/// </summary>
	private bool isHex(char c)
	{
		if(!char.IsDigit(c) 
			&& !'a'.Equals(c) 
			&& !'b'.Equals(c) 
			&& !'c'.Equals(c) 
			&& !'d'.Equals(c) 
			&& !'e'.Equals(c) 
			&& !'f'.Equals(c))
			return false;
		return true;
	}

	/// <summary>
	/// Returns the character code for a known entity name, or -1 so that Convert keeps the '&amp;'
	/// as written.
	/// </summary>
	private int getXmlChar(string key)
	{
		if(m_htXmlChar == null)
		{
			m_htXmlChar = new Hashtable();
			m_htXmlChar["#x0"] = 0;
			m_htXmlChar["#x1"] = 1;
			m_htXmlChar["#x2"] = 2;
			m_htXmlChar["#x3"] = 3;
			m_htXmlChar["#x4"] = 4;
			m_htXmlChar["#x5"] = 5;
			m_htXmlChar["#x6"] = 6;
			m_htXmlChar["#x7"] = 7;
			m_htXmlChar["#x8"] = 8;
			m_htXmlChar["#xA"] = 10;
			m_htXmlChar["#xB"] = 11;
			m_htXmlChar["#xC"] = 12;
			m_htXmlChar["#xD"] = 13;
			m_htXmlChar["#xE"] = 14;
			m_htXmlChar["#xF"] = 15;
			m_htXmlChar["#x11"] = 17;
			m_htXmlChar["#x12"] = 18;
			m_htXmlChar["#x13"] = 19;
			m_htXmlChar["#x14"] = 20;
			m_htXmlChar["#x15"] = 21;
			m_htXmlChar["#x16"] = 22;
			m_htXmlChar["#x17"] = 23;
			m_htXmlChar["#x18"] = 24;
			m_htXmlChar["#x19"] = 25;
			m_htXmlChar["#x1A"] = 26;
			m_htXmlChar["#x1B"] = 27;
			m_htXmlChar["#x1C"] = 28;
			m_htXmlChar["#x1D"] = 29;
			m_htXmlChar["#x1E"] = 30;
			m_htXmlChar["#x1F"] = 31;

			m_htXmlChar["lt"] = 60;
			m_htXmlChar["gt"] = 62;
			m_htXmlChar["quot"] = 34;
			m_htXmlChar["amp"] = 38;
		}
		if(m_htXmlChar.ContainsKey(key))
			return (int)m_htXmlChar[key];
		return -1;
	}
}
}
