/*
 * Captures an exception as plain strings when it is constructed, so later reads show its state at
 * that moment, and AsText joins those strings into a CRLF-separated report.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class ExceptionItemInfo
    {
        public string m_sTime;
        public string m_sSender;
        public string m_sCategory;
        public string m_sMessage;
        public string m_sSource;
        public string m_sStack;

        public ExceptionItemInfo(object objSender, Exception objException)
        {
            m_sTime = DateTime.Now.ToLongTimeString();
            // A null sender is recorded as "static"; otherwise the sender's own ToString text is
            // kept.
            m_sSender = objSender == null ? "static" : objSender.ToString();
            m_sCategory = "EXCEPTION";
            m_sMessage = objException.Message;
            m_sSource = objException.Source;
            m_sStack = objException.StackTrace;
        }

        public string AsText
        {
            get
            {
                string sText = "";
                sText += "EXCEPTION\r\n";
                sText += "Time: " + m_sTime + "\r\n";
                sText += "From: " + m_sSender + "\r\n";
                sText += "Message: " + m_sMessage + "\r\n";
                // Source and stack each start on their own line, with a blank line between them.
                sText += "Source: \r\n" + m_sSource + "\r\n\r\n";
                sText += "Stack: \r\n" + m_sStack;
                return sText;
            }
        }
    }
}
