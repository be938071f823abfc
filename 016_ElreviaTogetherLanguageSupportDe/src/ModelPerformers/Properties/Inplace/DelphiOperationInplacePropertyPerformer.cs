using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Properties.Inplace;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Properties.Inplace {
    public class DelphiOperationInplacePropertyPerformer : OperationInplacePropertyPerformer {

        /// <summary>
        /// The placeholders are filled by the base class; NAME detail keeps only {4} and {1}.
        /// </summary>
        protected override string getLanguageFormatString(DiagramDetail detail) {
            string ret = null;
            switch (detail) {
                case DiagramDetail.RETURN_TYPE:
                    ret = "{4}{0} {1}{5}{6}";
                    break;
                case DiagramDetail.ALL:
                    ret = "{4}{0} {1}{5}({2}){6}";
                    break;
                case DiagramDetail.NAME:
                    ret = "{4}{1}";
                    break;
            }
            return ret;      
        }

        /// <summary> Creates a test member from the inplace text, so that the text can be validated.
        /// </summary> 
        /// <returns> The created member, or null if the text is not valid.</returns> 
        /// <param name="scope"> The SciClassPart that holds the member.</param> 
        /// <param name="text"> Text with the new property value.</param> 
        /// <param name="func"> The edited operation.</param> 
        /// <param name="changeParams"> True if the text holds a parameter list.</param>  
        /// <param name="changeReturn"> True if the text holds a return type.</param>  
        protected virtual SciElement CreateTestMember(SciClassPart scope, String text, Entity func,
		                                       out bool changeParams, out bool changeReturn)
                                            {
            text = text.Trim(); // remove spaces
            changeParams = true;
            bool isSubR = Boolean.TrueString == func.getPropertyValue("$issubroutine");
            bool isAbstract = SciInplaceUtils.IsAbstract(func);

            int indexOp = text.LastIndexOf(")");

            if (indexOp == -1) {
                indexOp = 0;
            }

            // Look for the return type after the parameter list.
            int returnTypeIndex = text.IndexOf(":", indexOp);
            // Subroutines never take a return type from the text; otherwise a colon after the last
            // ")" counts as one, unless it is at index 0.
            changeReturn = (isSubR)?false:returnTypeIndex > 0;
            // Make the text to be into a valid type.
            string nameAndParams;
            if (returnTypeIndex > 0) {
                nameAndParams = text.Substring(0, returnTypeIndex).Trim();
                string retType = text.Substring(returnTypeIndex).Trim();
                if (!nameAndParams.EndsWith(")")) {
                    // A missing parameter list is filled with "()" so the factory can parse the
                    // text, and changeParams is cleared so the existing parameters stay as they
                    // are.
                    text = nameAndParams + "()" + retType;
                    changeParams = false;
                }
            }
            else {
                changeReturn = false;

                // No parameter list - adds an empty parameter list '()' to the text.
                if (!text.EndsWith(")")) {
                    text += "()";
                    changeParams = false;
                }
            }

            // Find the the element name in text: the plain text that begins the text variable and finishes with an underscore, a whitespace or a parethesis.
            text += ";";
            int colonIndex = text.IndexOf(":");	// e.g. x:integer
            int nameEnd = text.IndexOf("("); // e.g. x(integer)
            int minIndex;

            if (colonIndex == -1 && nameEnd == -1) {
                minIndex = text.Length;
            } else if (colonIndex == -1) {
                minIndex = nameEnd;
            } else if (nameEnd == -1) {
                minIndex = colonIndex;
            } else {
                minIndex = Math.Min(colonIndex, nameEnd);
            }
            // Anything before the last space in the name part is kept as a leading prefix; for
            // example, "class foo(a:integer)" splits into "class" and " foo(...)".
            int rtIndex = text.Substring(0, minIndex).LastIndexOf(" ");
            if (rtIndex == -1) { // No RT -> functions, constructors and destructors.
                rtIndex = 0;
            }
            string name = text.Substring(0, rtIndex);
            string rt = text.Substring(rtIndex);
            if (isSubR) {
                text = name + " procedure " + rt;
            } else {
                text = name + " function " + rt;
            }

            // Create a test element (the visibility is assigned with the Test Element).
            SciElement copiedElement = null;
            SciGenericFactory scigf = scope.Project.GetGenericFactory();
            try {
                copiedElement = scigf.NewMember(text, scope.CorrespondingClass);
            } catch (SciGenericFactoryException) {
                // the text is not valid in either case ! 
            }

            // control return parameter for subroutines!
            if (copiedElement != null) {
                // Whatever the text says, a result that parses as a procedure never changes the
                // return type.
                if (copiedElement.Kind == SciElementKind.PROCEDURE || copiedElement.Kind == SciElementKind.PROCEDURE_METHOD) {
                    changeReturn = false;
                }
            }

            return copiedElement;
        }


        /// <summary>
        /// Modified for Delphi (ie. returns null if there is no proper return type)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        protected override string GetReturnType(string str) {

            String returnType = null;
            int idx = str.LastIndexOf(':');

            int idx2 = str.LastIndexOf(')');
            // Do not accept ":" found in the parameter list.
            if (idx > idx2) {
                // idx is at most Length-1, so this branch never runs; for a trailing colon,
                // Substring returns the empty string.
                if (idx == str.Length) {
                    returnType = String.Empty;
                }
                else {
                    returnType = str.Substring(idx + 1);
                }
            }
            return returnType;
        }

    }
}
