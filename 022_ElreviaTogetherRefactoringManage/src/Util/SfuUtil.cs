using System;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Elrevia.Together.Refactoring.Manager.Util
{
	public class SfuUtil
	{
		/// <summary>
		/// This class is to convert the position from char to UTF-8
		/// </summary>
		private class ChartoUTF8PosConverter
		{
			private char[] chars;
			private UTF8Encoding encoding = new UTF8Encoding();

			public ChartoUTF8PosConverter(string text)
			{
				// The text is copied once into a char array so that start and end can both be
				// converted from the same snapshot.
				this.chars = text.ToCharArray();
			}

			/// <summary>
			/// Turns a char index into the UTF-8 byte count of the text before it. For "aé" and pos
			/// 2 the result is 3, because é takes two bytes. -1 is passed through unchanged as a
			/// marker, and pos must not exceed the text length.
			/// </summary>
			public void Convert(ref int pos)
			{
				if (pos == -1)
					return;

				pos = encoding.GetByteCount(chars, 0, pos);
			}
		}

		/// <summary>
		/// find the input for the UI dialog from the input SciObject
		/// </summary>
		/// <param name="obj">the input object</param>
		/// <returns>the found file, return null if nothing find</returns>
        internal static SciFile GetContainingFile(SciObject obj)
        {
            SciFile file = null;
            // A namespace can be declared in many files. The first declaration that has a file is
            // used, and any exception while walking them leaves the result as it stood.
            if (obj is SciNamespace)
            {
                try
                {
					SciNamespace nameSpace = (obj as SciNamespace);
                    foreach (SciNamespaceDeclaration declare in nameSpace.NamespaceDeclarations)
                    {
                        file = declare.ContainingFile;
                        if (file != null)
                            break;
                    }
                }
                catch
                {
                    ;
                }
            }
            else
                file = obj.ContainingFile;

            return file;
        }

        /// <summary>
        /// build the text for printing in UI window
        /// </summary>
        /// <param name="part">teh input class part</param>
        /// <returns>the printing out text</returns>
        internal static string buildTextForClassPart(SciClassPart part)
		{
			SciClass cls = part.CorrespondingClass;
			StringBuilder builder = new StringBuilder();
            // Solution projects show the qualified name. Other projects show the short name
            // followed by the containing file in parentheses.
            if (cls.Project.Kind == SciProjectKind.psI_PROJECT_KIND_VS_SOLUTION)
            {
                builder.Append(cls.QualifiedName);
            }
            else
            {
                builder.Append(cls.Name);
                builder.Append("  (").Append(part.ContainingFile.Name).Append(')');
            }
            
            return builder.ToString();
		}

        /// <summary>
        /// build the text for printing in UI window
        /// </summary>
        /// <param name="element">teh input element</param>
        /// <returns>the printing out text</returns>
        internal static string buildTextForElement(SciElement element)
        {
            StringBuilder builder = new StringBuilder(element.Name);

            // Only properties and functions get extra text. Any other kind is shown by its name
            // alone.
            switch (element.Kind)
            {
                case SciElementKind.psI_PROPERTY:
                    // A property is cast to SciFunction to read its return type, giving text such
                    // as "property Name : string".
                    builder.Insert(0, "property ").Append(" : ").Append((
                        (SciFunction)element).ReturnType.GetText());
                    break;

                case SciElementKind.psI_FUNCTION:
                    builder.Append('(');

                    bool isFirst = true;

                    SciFunction function = (SciFunction)element;
                    foreach (SciParameter param in function.ParameterList.Parameters)
                    {
                        if (isFirst)
                            isFirst = false;
                        else
                            builder.Append(", ");

                        builder.Append(param.DeclarationText);
                    }

                    builder.Append(')');
                    break;
            }
            return builder.ToString();
        }

        /// <summary>
        /// selects the given range of the file in the editor
        /// </summary>
        public static void Open(SciFile file, int start, int end)
        {
            // A null or deleted file ends the call quietly and nothing is selected.
            if (file == null || file.IsDeleted)
                return;

            // The editor selection is given in UTF-8 byte offsets, but start and end arrive as
            // char positions, so both are converted against the file's current text.
            ChartoUTF8PosConverter posConverter = new ChartoUTF8PosConverter(file.GetText());
            posConverter.Convert(ref start);
            posConverter.Convert(ref end);

            Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.SelectElement(file, start, end);
        }
	}
}
