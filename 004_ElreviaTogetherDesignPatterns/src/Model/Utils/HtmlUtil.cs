using System;
using System.Windows.Forms;
using System.Drawing;
using System.Web;

namespace Elrevia.Together.DesignPatterns.Model.Utils {
	public class HtmlUtil {

		/// <summary>
		/// Keeps only the text between &lt;html&gt; and &lt;/html&gt;; a missing tag means the
		/// start or end of the string is used.
		/// </summary>
		static string cutHtml(string html) {
			int start = html.ToUpper().IndexOf("<HTML>");
			int end = html.ToUpper().IndexOf("</HTML>");

			if (start < 0) {
				start = 0;
			} else {
				// Skips past the 6 characters of the opening tag, for example "<html>abc" gives
				// index 6.
				start = start + 6; // length of "<html>"
			}

			if (end < 0) {
				end = html.Length;
			}

			html = html.Substring(start, end - start);
			// Replaces the literal two characters backslash and n, not a real newline, with a
			// paragraph tag.
			html = html.Replace("\\n", "<p> "); // for new lines  
			return html;

		}

		/**
		 * converts html text and assigns it to the textbox specified as a parameter
		 */
		public static void convertHtmlText2Rtf(string html, RichTextBox box) {
			// RichTextBox box set as readOnly in Designer, but we should have a posibility
			//         to fill it with some text
			bool readOnly = box.ReadOnly;
			// The catch below falls back to plain text, and in both cases ReadOnly is put back
			// afterwards.
			try {
				box.ReadOnly = false;
				html = cutHtml(html);
				//cutting html tags <html>, </html>
				html = HttpUtility.HtmlDecode(html);
				// to decode some not readable html symbols  
				//       i.e.&#959; = http://www.fileformat.info/info/unicode/char/3bf/index.htm


				Font defFont = Control.DefaultFont;   // font same as  default for RichTextBox 		

				box.SelectionFont = defFont; // sets default font family/size
				// Each piece after a split on '<' is "tag>text"; the first piece is text before
				// any tag.
				string[] tags = html.Split(new char[] {'<'});
				for (int i = 0; i < tags.Length; i++) {
					String cur = tags[i];

					int ind = cur.IndexOf(">");
					string tagName = null;
					string text = cur.Trim();
					// A piece that starts with '>' (ind == 0) gets no tag, so it is appended as
					// plain text.
					if (ind > 0) {
						tagName = cur.Substring(0, ind).Trim().ToLower();
						// to trim all additional html attributes;
						//      i.e. <h2 class="heading2Docs">  =>  h2
						tagName = tagName.Split(new char[] {' '})[0]; // split by space
						text = cur.Substring(ind + 1).Trim();
					}

					if (tagName != null) {
						bool closingTag = false;
						if (tagName.StartsWith("/")) {
							closingTag = true;
							tagName = tagName.Substring(1);
						}

						if ("h2".Equals(tagName) || "h3".Equals(tagName) || "h4".Equals(tagName)) {
							// i > 1 prevents a blank line before a heading that comes right at the
							// start.
							if (i > 1) {
								box.AppendText("\n");
								// each header should start with new line
							}
							float fsize = 0;
							FontStyle fstyle = FontStyle.Regular;
							if (!closingTag) {
								fstyle = FontStyle.Bold;
								// Heading size grows by 2/level points: h2 adds 1, h3 adds about
								// 0.67, h4 adds 0.5.
								fsize = (float)2 / (int.Parse(tagName.Substring(1)));
							}
							box.SelectionFont = new Font(defFont.FontFamily, defFont.Size + fsize, fstyle);
						} else if (tagName.Equals("p")) {
							if (closingTag) {
								// Prevents a third newline when a closing paragraph follows text
								// that already ends with a blank line.
								if (!box.Text.EndsWith("\n\n")) {
									box.AppendText("\n");
									// each paragraph should end with new line but not two
								}
							} else {
								box.AppendText("\n");
								// each paragraph should start with new line
							}
							box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Regular);
						} else if (tagName.Equals("ul")) {
							box.AppendText("\n");
							// to indent the bulleted text (<ul> <li> item </li></ul>)
							if (closingTag) {
								box.SelectionIndent = 0;
							} else {
								// Bulleted items are indented by 20 pixels until the closing
								// </ul>.
								box.SelectionIndent = 20;
							}
						} else if (tagName.Equals("li")) {
							// bullets
							if (closingTag) {
								box.AppendText("\n");
								// text of item in from new line
								box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Regular);
							}
							// Bullets stay on for text after <li> and go off after </li>.
							box.SelectionBullet = !closingTag;
						} else if (tagName.Equals("i")) {
							bool italic = !closingTag;
							//  same as ("<i>") and ("</i>")
							if (italic) {
								box.AppendText(" "); // to have gaps between different types of text
								box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Italic);
							} else {
								box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Regular);
								//	to solve the problem with trailing spaces
								//		(e.x. not to have such a text		" some english menaing "   -double space)
								//					" text somewhere in russian text 	ТestThis  "
								if (!text.StartsWith(".")) {
									// the probem was fount while converting a text from russioan doc (editorial) 
									//	i.e.
									//	 ... in English this combination can be usedNothing else it can be used
									//									^---this was trailing space we wanted to have
									box.AppendText("  ");
								}
							}
						} else if (tagName.Equals("b")) {
							bool bold = !closingTag;
							//  same as ("<b>") and ("</b>")
							if (bold) {
								box.AppendText(" "); // to have gaps between different types of text (e.x.. </b><i>)
								box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Bold);
							} else {
								box.SelectionFont = new Font(defFont.FontFamily, defFont.Size, FontStyle.Regular);
								//	to solve the problem with trailing spaces
								//		(e.x. not to have such a text		" some english menaing "   -double space)
								//					" text somewhere in russian text 	ТestThis  "
								if (!text.StartsWith(".")) {
									// the probem was fount while converting a text from russioan doc (editorial) 
									//	sometime it was such 							AboutToProfiler
									//									^---this was trailing space we wanted to have
									box.AppendText("  ");
								}
							}
						}

					}
					// Text after every tag, even an unknown one, is appended in the font currently
					// selected.
					box.AppendText(text);
				}
			} catch (Exception) {
				//trying for invalid html as it is
				box.Text = html;
			}
			// Restores the ReadOnly value the caller set, so the box can be filled here and still
			// stay read-only.
			box.ReadOnly = readOnly;
		}
	}
}
