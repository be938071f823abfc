using System.IO;

namespace com.elrevia.sapient.core.plugin.audit
{
    /**
     * This interface represents an auto fix.
     */

    public interface AutoFix
    {
		/// <summary>
		/// The name shown for this fix.
		/// </summary>
		string Name { get; }
		/**
		 * This method to be implemented by an auto fix.
		 * @param input The stream from which the original file is read.
		 * @param output The stream in which the file with the autofix is written.
		 * @return Returns "true" if the fix allows the audit rule to be auto fixed or
		 * "false"if the fix does not allow the audit rule to be auto fixed.
		 */ 
		bool fix(Stream input, Stream output);

        /**  Fixes the violetion in place IE directly the original file  
         * 
         */

        bool fix();

    }
}
