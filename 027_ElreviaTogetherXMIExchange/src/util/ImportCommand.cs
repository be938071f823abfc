/*
 * Runs an XMI import as an IDE command, with the file, log name and encoding fixed at construction
 * and user messages turned on. Import errors and thread interruption are reported through
 * Diagnostic instead of propagating, and an interruption is reported as a cancel message.
 */
namespace Elrevia.Together.XMIExchange.util {
    using System;
    using System.IO;
    using System.Threading;
    
    using Elrevia.Together.OpenAPI3.Commands;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    
    using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
    /**
    * Command wrapper class for importing instruments.
    * Perform import command. 
    */
    public class ImportCommand : ICommand {

        private FileInfo input;

        private String logFile;

        private String encoding;

        /**
        * Constructor.
        * @param xmiFile importing file instance
        * @param logName log filename
        * @param enc file encoding
        */
        public ImportCommand(FileInfo xmiFile, String logName, String enc) {
            input = xmiFile;
            logFile = logName;
            encoding = enc;
        }

        /**
        * Command interface implementation.
        */
        public virtual void Execute() {
                try {
                    bool showMessages = true;
                    XMI11Import.doImport(input, logFile, encoding, showMessages);
                } catch (XMIException exc) {
                    Diagnostic.printError(exc);
                } catch (ThreadInterruptedException) {
                    Diagnostic.printError(XMIInterchangeMessages.getString("CancelImport"), null, null);
                } finally {
                    XMIProgressIndicator.getProgress().stop();
                    Diagnostic.finish();
                }
        }
    }
}
