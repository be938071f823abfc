/*
 * Exception carrying its message plus the source text involved and an offset into it, both fixed
 * at construction.
 */
namespace Elrevia.SCI {
    using System;

    public class SciGenericFactoryException : Exception {

        private int offset;
        private string sourceText;

        public SciGenericFactoryException(string sourceText, int offset, string message) : base(message) {
            this.sourceText = sourceText;
            this.offset = offset;
        }

        public string SourceText {
            get {
                return sourceText;
            }
        }

        public int Offset {
            get {
                return offset;
            }
        }

        /// <summary>
        /// Drops the base format and its stack trace: message "bad", text "x y" and offset 2 give
        /// three lines, the last " at offset 2".
        /// </summary>
        public override String ToString() {
            return "SciGenericFactoryException: " + this.Message + "\n" + sourceText + "\n at offset " + offset;
        }
    }
}
