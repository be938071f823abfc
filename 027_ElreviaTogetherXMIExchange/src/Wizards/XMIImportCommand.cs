/*
 * Runs an XMI import when XMIImportCommand.Execute is called, with XMIImportData holding the
 * chosen file name and project. Execute gets the settings, opens a diagnostic pane, records the
 * file name in XMIModule.sessionImportFileName, checks the file's XMI version, works out its
 * encoding and then calls XMI11Import.doImport. The version and the encoding are each found by a
 * separate line-by-line scan of the start of the file. A rejected version raises XMIException and
 * a declined encoding dialog raises ThreadInterruptedException, and Execute catches both. The
 * finally block stops the progress indicator and finishes diagnostics every time, and prints the
 * finish message unless a caught error cleared File.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.XMIExchange.util;
using System.Threading;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.Wizards {
  /// <summary>
  /// getProjectName and getModel dereference m_Project, so setProject must be given a non-null
  /// entity before either is called.
  /// </summary>
  public class XMIImportData {
    private string m_FileName = "";
    private Entity m_Project = null;

    public virtual Entity getProject() {
      return m_Project;
    }

    public virtual void setProject(Entity project) {
      m_Project = project;
    }

    public virtual string getProjectName() {
      return m_Project.getUniqueName().getName();
    }

    public virtual string getFileName() {
      // In a developer environment an unset file name falls back to a fixed test path, which is
      // stored so that later calls return it as well.
      if (Diagnostic.isDeveloperEnvironment() && m_FileName.Length == 0) {
        m_FileName = @"c:\test.xml";
      }
      return m_FileName;
    }

    public virtual void setFileName(string value) {
      m_FileName = value;
    }

    public virtual Model getModel() {
      return m_Project.getModel();
    }
  }

  public class XMIImportCommand : ICommand {
    virtual public void Execute() {
      // File also serves as a success flag: each catch block resets it to null, so the finally
      // block skips the finish message.
      string File = null;
      try {
        XMIImportData data = InterchangeUtils.getImportData();
        if (data == null) return;
        String paneTitle = XMIInterchangeMessages.getString(
          "xmiimport.panetitle");
        Diagnostic.initPane(paneTitle);
        File = data.getFileName();
        // This is recorded before the version check, so it stays set even when the import then
        // fails.
        XMIModule.sessionImportFileName = File;
        FileInfo file = new FileInfo(File);
        bool isProposal = true;
        // Throws XMIException for a rejected version before any import work starts; the returned
        // version is not used here.
        checkFileXMIVersion(file);
        // This may show a dialog, and a cancel there surfaces as ThreadInterruptedException, which
        // is reported below as a cancelled import.
        string enc = getFileEncoding(file);
        XMI11Import.doImport(file,
          @"c:\log.imp", enc, isProposal);
      } catch (XMIException e) {
        Diagnostic.printError(e);
        File = null;
      } catch (System.Threading.ThreadInterruptedException) {
        Diagnostic.printError(XMIInterchangeMessages.getString(
          "CancelImport"), null, null);
        File = null;
      } finally {
        XMIProgressIndicator.getProgress().stop();
        if (File != null) {
          Diagnostic.printMessage("Import_finished", File);
        }
        Diagnostic.finish();
      }
    }

    /// <summary>
    /// When isSupportedVersion rejects the value, a version that was found gives the
    /// unsupported-version message with that version, and null gives the unknown-version message.
    /// </summary>
    private string checkFileXMIVersion(FileInfo file) {
      string fileVersion = readVersion(file);
      if (!XMI11Import.isSupportedVersion(fileVersion)) {
        if (fileVersion != null)
          throw new XMIException("xmi.import.error.xmiversion.unsupported", fileVersion);
        throw new XMIException("xmi.import.error.xmiversion.unknown");
      }
      return fileVersion;
    }

    /**
   * Read the xmi version attribute, in the tag starting <XMI.
   *
   * @return the found version number, or null if none is found.
   **/

    private string readVersion(FileInfo file) {
      // Example: the line <XMI xmi.version='1.1'> sets foundTag, is cut to ='1.1'>, takes the
      // apostrophe as the quote, and yields 1.1.
      string version = null;
      try {
        StreamReader inputFile = new StreamReader(file.FullName);
        string line = null;
        bool foundTag = false;
        bool foundVersion = false;
        while ((line = inputFile.ReadLine()) != null) {
          string lineStr = line.Trim();
          if (lineStr.StartsWith("<XMI") ||
            lineStr.StartsWith("<uml:Model") ||
            lineStr.StartsWith("<xmi:XMI")) {
            // foundTag stays true on later lines, so attributes of a root tag spread over several
            // lines are still searched.
            foundTag = true;
          }

          if (foundTag) {
            int oldstateIndex = lineStr.IndexOf("xmi.version");
            int newstateIndex = lineStr.IndexOf("xmi:version");
            // When both spellings are on one line, whichever comes first is used.
            if (oldstateIndex != -1 && (newstateIndex == -1 || newstateIndex > oldstateIndex)) {
              lineStr = lineStr.Substring(oldstateIndex + "xmi.version".Length);
              foundVersion = true;
            } else if (newstateIndex != -1) {
              lineStr = lineStr.Substring(newstateIndex + "xmi:version".Length);
              foundVersion = true;
            }
          }
          // foundVersion stays true on later lines, so a value whose quotes start on a following
          // line is still picked up.
          if (foundVersion) {
            int quoteIndex = lineStr.IndexOf("'");
            int doubleQuoteIndex = lineStr.IndexOf("\"");
            string validQuote = null;
            // Whichever quote character appears first opens the value, and the same character must
            // close it.
            if (quoteIndex != -1 && (doubleQuoteIndex == -1 || doubleQuoteIndex > quoteIndex)) {
              validQuote = "'";
            } else if (doubleQuoteIndex != -1) {
              validQuote = "\"";
            }

            if (validQuote != null) {
              int quote = lineStr.IndexOf(validQuote);
              version = lineStr.Substring(quote + 1);
              quote = version.IndexOf(validQuote);
              if (quote != -1) {
                version = version.Substring(0, quote);
                break;
              }
            }
          }

          // Stopping at the end of the root start tag means a root tag with no version attribute
          // yields null without reading the rest of the file.
          if (foundTag && lineStr.EndsWith(">")) {
            break;
          }
        }
        if (inputFile != null) inputFile.Close();
      } catch (System.IO.FileNotFoundException) {
      } catch (System.IO.IOException) {
      }
      // A missing or unreadable file also gives null, because both IO exceptions are caught and
      // ignored.
      return version;
    }

    /// <summary>
    /// A standard encoding is mapped through getEncodingForJava; any other encoding goes to the
    /// user, with findStandardEncoding's result offered as the replacement.
    /// </summary>
    private string getFileEncoding(FileInfo file) {
      string encoding = null;
      // A file without an encoding declaration is read as UTF-8, as XML reads it.
      string encFromFile = readEncoding(file) ?? "UTF-8";
      if (!XMIExportData.isStandardEncoding(encFromFile)) {
        string encStandard = XMIExportData.findStandardEncoding(encFromFile);
        String replacedEnc = replaceNonStandardEncoding(encFromFile, encStandard);
        if (replacedEnc != null) {
          encoding = replacedEnc;
        } else {
          // user canceled
          throw new ThreadInterruptedException();
        }
      } else {
        encoding = XMIExportData.getEncodingForJava(encFromFile);
      }
      return encoding;
    }

    private String replaceNonStandardEncoding(String encFromFile, String encStandard) {
      String encoding = null;
      ChangeEncoding ce = new ChangeEncoding(encFromFile, encStandard);

      DialogResult result = ce.ShowDialog();
      // Any result other than OK returns null, which getFileEncoding turns into a cancellation.
      if (result.Equals(DialogResult.OK)) {
        encoding = ce.getEncoding();
        encoding = XMIExportData.getEncodingForJava(encoding);
      }
      return encoding;
    }

    /// <summary>
    /// Uses the same scan as readVersion, but on the &lt;?xml declaration; it matches encoding
    /// case-insensitively and stops at ?&gt;. Example: &lt;?xml version="1.0"
    /// encoding="ISO-8859-1"?&gt; is cut to ="ISO-8859-1"?&gt;, the double quote is chosen, and the
    /// result is ISO-8859-1.
    /// </summary>
    private string readEncoding(FileInfo file) {
      string encoding = null;
      try {
        StreamReader inputFile = new StreamReader(file.FullName);
        string line = null;
        bool foundPI = false;
        bool foundEncoding = false;
        while ((line = inputFile.ReadLine()) != null) {
          string lineStr = line.Trim();
          if (lineStr.StartsWith("<?xml")) {
            foundPI = true;
          }
          if (foundPI) {
            int encodingIndex = lineStr.IndexOf("encoding", StringComparison.InvariantCultureIgnoreCase);
            if (encodingIndex > -1) {
              // found an encoding attribute
              lineStr = lineStr.Substring(encodingIndex + "encoding".Length);
              foundEncoding = true;
            }
          }
          if (foundEncoding) {
            int quoteIndex = lineStr.IndexOf("'");
            int doubleQuoteIndex = lineStr.IndexOf("\"");
            string validQuote = null;
            if (quoteIndex != -1 && (doubleQuoteIndex == -1 || doubleQuoteIndex > quoteIndex)) {
              validQuote = "'";
            } else if (doubleQuoteIndex != -1) {
              validQuote = "\"";
            }

            if (validQuote != null) {
              int quote = lineStr.IndexOf(validQuote);
              encoding = lineStr.Substring(quote + 1);
              quote = encoding.IndexOf(validQuote);
              if (quote != -1) {
                encoding = encoding.Substring(0, quote);
                break;
              }
            }
          }
          // Ending the scan after the declaration means a declaration with no encoding yields
          // null, which getFileEncoding then replaces with UTF-8.
          if (foundPI && lineStr.EndsWith("?>")) {
            break;
          }
        }
        if (inputFile != null) inputFile.Close();
      } catch (System.IO.FileNotFoundException) {
      } catch (System.IO.IOException) {
      }
      return encoding;
    }
  }
}
