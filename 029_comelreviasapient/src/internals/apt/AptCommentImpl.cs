using System;
using System.Text;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.util;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * This is the actual implementation of the AptParseTreeComment interface.
    */
    public class AptCommentImpl : AptObjectWithCachedPosition, AptComment
    {
        private bool isDoc;
        private String text;


        /*
        * Returns the text of the comment
        */
        override public String Text
        {
            get
            {
                return text;
            }

        }

        /*
        * Returns the contents of the comment, without any of the comment characters
        */
        public String Content
        {
            get
            {
                if (text.StartsWith("//"))
                {
                    return text.Substring(2);
                }
                else if (text.Equals("/**/"))
                {
                    return "";
                }
                else if (text.StartsWith("/**"))
                {
                    if (text.Length > 5)
                    {
                        return text.Substring(3, text.Length - 2 - 3);
                    }
                    else
                    {
                        return "";
                    }
                }
                else if (text.StartsWith("/*"))
                {
                    if (text.Length > 4)
                    {
                        return text.Substring(2, text.Length - 2 - 2);
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    // Text with none of the recognised prefixes is returned unchanged.
                    return text;
                }
            }

        }

        /*
        * Indicates if this is a documentation type comment.
        */
        public bool Documentation
        {
            get
            {
                return isDoc;
            }

        }

        /*
        * Returns the tags within this comment
        * Only javadoc comments are parsed for tags
        */
        public AptCommentTag[] Tags
        {
            get
            {
                // Only Java comments are scanned; every other language gets the shared empty
                // array.
                if (Language == AptObject_Fields.JAVA_LANGUAGE)
                    return createJavadocTags(Content);
                return NO_TAGS;
            }

        }

        static readonly AptCommentTag[] NO_TAGS = new AptCommentTag[0];

        public AptCommentImpl(object ast, String text)
            : base(511, ast)
        {
            this.text = new System.Text.StringBuilder(text).ToString();
            // Language is read here from the base object, so the prefix test depends on the
            // language being known at construction.
            String javaDocPrefix = Language == AptObject_Fields.JAVA_LANGUAGE ? "/**" : "///";
            isDoc = text.StartsWith(javaDocPrefix);
        }

        public AptCommentImpl(object ast, String text, bool isDoc)
            : this(ast, text)
        {
            // Runs after the chained constructor, so the explicit flag replaces the one derived
            // from the prefix.
            this.isDoc = isDoc;
        }

        /// <summary>
        /// Walks the content one character at a time and tracks whether only whitespace and '*'
        /// have appeared since the last line break. An '@' starts a tag only when it is first on
        /// its line or directly follows '{'.
        /// </summary>
        AptCommentTag[] createJavadocTags(String str)
        {
            SafeArrayList tags = new SafeArrayList();
            int length = str.Length;
            bool first_on_the_line = true;
            int i = 0;
            AptPosition position = Position;
            int prefix_length = text.StartsWith("/**") ? 3 : (text.StartsWith("//") || text.StartsWith("/*") ? 2 : 0);
            while (i < length)
            { // next character
                char c = str[i];
                if (c == '\n' || c == '\r')
                { // new line
                    // A "\r\n" pair counts as a single line break.
                    if (c == '\r' && i + 1 < length && str[i + 1] == '\n')
                        i++;
                    i++;
                    first_on_the_line = true;
                }
                else
                {
                    if (c == '@')
                    { // possible tag mark
                        // The tag name runs from '@' up to the first whitespace, for example
                        // "@param" in "@param x y".
                        int tag_end = i + 1;
                        while (tag_end < length && !Char.IsWhiteSpace(str[tag_end]))
                            tag_end++;
                        String tag_name = null;
                        if (first_on_the_line)
                            tag_name = str.Substring(i, tag_end - i); // start of line
                        else if (i - 1 >= 0 && str[i - 1] == '{')
                            tag_name = str.Substring(i, tag_end - i); // inline tag
                        if (tag_name != null)
                        { // found possible tag_name
                            // determine first text after the tag
                            while (tag_end < length && Char.IsWhiteSpace(str[tag_end]))
                            {
                                // Stops at a line break, so a block tag with nothing after it on
                                // its line gets empty text instead of taking the next line's text.
                                if (str[tag_end] == '\n' || str[tag_end] == '\r')
                                    break;
                                tag_end++;
                            }
                            // Block tags take their text up to the end of the line. Inline tags
                            // take only a run of letters and dots, for example "{@link a.B}" gives
                            // the text "a.B".
                            int text_start = tag_end;
                            // find text that ends the tag
                            if (first_on_the_line)
                            {
                                // up to the next end of the line
                                while (tag_end < length && str[tag_end] != '\n' && str[tag_end] != '\r')
                                    tag_end++;
                            }
                            else
                            {
                                // up to the closing brace or to the next white-space
                                while (tag_end < length && (Char.IsLetter(str[tag_end]) || str[tag_end] == '.'))
                                    tag_end++;
                            }
                            // Only the five listed names get a nonzero code; any other name,
                            // inline ones included, keeps 0.
                            int tag = 0;
                            if ("@author".Equals(tag_name))
                                tag = 4;
                            else if ("@version".Equals(tag_name))
                                tag = 5;
                            else if ("@return".Equals(tag_name))
                                tag = 1;
                            else if ("@throws".Equals(tag_name))
                                tag = 2;
                            else if ("@param".Equals(tag_name))
                                tag = 3;
                            // The subposition starts at the '@' and spans both the name and the
                            // text.
                            AptCommentTag javadocTag = new AptCommentTagImpl(tag, tag_name, str.Substring(text_start, tag_end - text_start), position.getSubposition(prefix_length + i, tag_end - i));
                            tags.add(javadocTag);
                            // After a block tag this lands on the line break or at the end, so the
                            // line-start flag is reset by the next pass.
                            i = tag_end;
                            // i already points past the tag, so the increment below is skipped
                            // and the character at i is processed normally.
                            continue; // suppress skip after loop
                        }
                    }
                    // Skipping '*' lets "  * @param x" on a continued doc line still count as
                    // first on the line.
                    if (!Char.IsWhiteSpace(c) && c != '*')
                        first_on_the_line = false;
                    i++;
                }
            }
            // Tags are returned in the order they were found; the array is empty when none
            // matched.
            return (AptCommentTag[])tags.toArray(new AptCommentTag[tags.size()]);
        }
    }

}
