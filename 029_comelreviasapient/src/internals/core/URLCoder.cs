/*
 * Converts between text and percent-escaped URL form and between local files and file URLs. encode
 * leaves characters in safeCharacters as they are and writes every other character as one %XX
 * escape per byte of its encoded form. decode turns '+' into a space and each %XX back into a
 * byte, then reads the bytes as text. fileToURL builds a slash-separated path and passes it
 * through encode; URLtoFile reverses this with decode and UTF-8.
 */
using System;
using com.elrevia.sapient.util;
namespace com.elrevia.sapient.internals.core
{
	public class URLCoder
	{
		/// <summary>
		/// Filled once by the static constructor with ASCII letters, digits and - _ . * /; encode
		/// reads it and nothing here changes it later.
		/// </summary>
		protected internal static BitSet safeCharacters;
		protected internal static readonly char[] hexadecimal = {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
		
		private URLCoder()
		{
		}
		
		public static System.String decode(System.String str)
		{
			return decode(str, null);
		}
		
		public static System.String decode(System.String str, System.String enc)
		{
			if (str == null)
				return null;
			sbyte[] strBytes;
			// Without an encoding, the string goes through SupportClass conversion; the same
			// conversion is the fallback if GetBytes throws IOException.
			if (enc == null)
				strBytes = SupportClass.ToSByteArray(SupportClass.ToByteArray(str));
			else
			{
				try
				{
					strBytes = SupportClass.ToSByteArray(System.Text.Encoding.GetEncoding(enc).GetBytes(str));
				}
				catch (System.IO.IOException)
				{
					strBytes = SupportClass.ToSByteArray(SupportClass.ToByteArray(str));
				}
			}
			return decode(strBytes, enc);
		}
		
		/// <summary>
		/// Decodes in place: k never passes j, so each write lands on a byte already read, and the
		/// caller's array is changed. For example, "a%41+" becomes "aA " with k = 3.
		/// </summary>
		public static System.String decode(sbyte[] bytes, System.String enc)
		{
			if (bytes == null)
				return null;
			int i = bytes.Length;
			int j = 0;
			int k = 0;
			while (j < i)
			{
				sbyte b = bytes[j++];
				if (b == '+')
				{
					b = (sbyte) ' ';
				}
				else if (b == '%')
				{
					// Consumes two more bytes: "%41" gives (4 << 4) + 1 = 65.
					b = (sbyte) ((convertHexDigit(bytes[j++]) << 4) + convertHexDigit(bytes[j++]));
				}
				bytes[k++] = b;
			}
			if (enc != null)
			{
				try
				{
					return System.Text.Encoding.GetEncoding(enc).GetString(SupportClass.ToByteArray(bytes), 0, k);
				}
				catch (System.Exception e)
				{
					SupportClass.WriteStackTrace(e, System.Console.Error);
				}
			}
			// Reached when enc is null or decoding with it failed, which is reported on the error
			// stream.
			return new System.String(SupportClass.ToCharArray(bytes), 0, k);
		}
		
		/// <summary>
		/// Any byte that is not a hex digit counts as 0.
		/// </summary>
		private static sbyte convertHexDigit(sbyte b)
		{
			if ((b >= '0') && (b <= '9'))
				return (sbyte) (b - '0');
			if ((b >= 'a') && (b <= 'f'))
				return (sbyte) (b - 'a' + 10);
			if ((b >= 'A') && (b <= 'F'))
				return (sbyte) (b - 'A' + 10);
			return (sbyte) (0);
		}
		
		public static System.String encode(System.String path, System.String enc)
		{
			int MAX_BYTES_PER_CHAR = 10;
			System.Text.StringBuilder buffer = new System.Text.StringBuilder(path.Length); // lower estimate, chars usually stay the same
			
			System.IO.MemoryStream baos = new System.IO.MemoryStream(MAX_BYTES_PER_CHAR);
			System.IO.StreamWriter writer = null;
			
			// The bytes come from enc, or from the system default encoding when enc is null.
			writer = new System.IO.StreamWriter(baos, enc == null ? System.Text.Encoding.Default : System.Text.Encoding.GetEncoding(enc));
			writer.Flush();
			baos.SetLength(0);
			
			for (int i = 0; i < path.Length; i++)
			{
				int c = (int) path[i];
				if (safeCharacters.Get(c))
				{
					buffer.Append((char) c);
				}
				else
				{
					//convert to external encoding before hex conversion
					try
					{
						writer.Write((char) c);
						writer.Flush();
					}
					catch (System.IO.IOException)
					{
						// A character the writer cannot take is dropped from the output.
						continue;
					}
					// The stream is cleared after each character so that it holds only the bytes
					// of the next one.
					sbyte[] ba = SupportClass.ToSByteArray(baos.ToArray());
					baos.SetLength(0);
					for (int j = 0; j < ba.Length; j++)
					{
						sbyte toEncode = ba[j];
						buffer.Append('%');
						// Masking splits the byte into nibbles even when the sbyte is negative:
						// UTF-8 "é" is 0xC3 0xA9 and comes out as "%C3%A9".
						int ch = toEncode & 0xF;
						int c2 = (toEncode & 0xF0) >> 4;
						buffer.Append(hexadecimal[c2]);
						buffer.Append(hexadecimal[ch]);
					}
				}
			}
			return buffer.ToString();
		}
		
		public static System.Uri fileToURL(System.IO.FileInfo file)
		{
			System.String name = file.FullName;
			if (!System.IO.Path.DirectorySeparatorChar.Equals('/'))
			{
				name = name.Replace(System.IO.Path.DirectorySeparatorChar, '/');
			}
			if (!name.StartsWith("/"))
			{
				name = "/" + name;
			}
			if (!name.EndsWith("/") && System.IO.Directory.Exists(file.FullName))
			{
				name += "/";
			}
			// A drive path such as "/C:/a b" keeps "/C:" as it is, because ':' is not safe and
			// would otherwise become %3A; the rest encodes to "/a%20b".
			if (name.Length > 3 && name[2] == ':' && name[3] == '/')
			{
				UriBuilder url = new UriBuilder("file", "");
				url.Path = name.Substring(0, (3) - (0)) + encode(name.Substring(3), "UTF-8");
				return url.Uri;
			}
			else
			{
				UriBuilder url = new UriBuilder("file", "");
				url.Path = encode(name, "UTF-8");
				return url.Uri;
			}
		}
		
		public static System.IO.FileInfo URLtoFile(System.Uri url)
		{
			System.String fileName = url.Host + url.PathAndQuery;
			// Drops the leading slash before a drive letter, so "/C:/x" becomes "C:/x".
			if (fileName.IndexOf(":") > 0 && (fileName.StartsWith("\\") || fileName.StartsWith("/")))
			{
				fileName = fileName.Substring(1);
			}
			return new System.IO.FileInfo(decode(fileName, "UTF-8"));
		}
		static URLCoder()
		{
			{
				safeCharacters = new BitSet(256);
				int i;
				for (i = 'a'; i <= 'z'; i++)
				{
					safeCharacters.Set(i);
				}
				for (i = 'A'; i <= 'Z'; i++)
				{
					safeCharacters.Set(i);
				}
				for (i = '0'; i <= '9'; i++)
				{
					safeCharacters.Set(i);
				}
				safeCharacters.Set('-');
				safeCharacters.Set('_');
				safeCharacters.Set('.');
				safeCharacters.Set('*');
				safeCharacters.Set('/');
			}
		}
	}
}
