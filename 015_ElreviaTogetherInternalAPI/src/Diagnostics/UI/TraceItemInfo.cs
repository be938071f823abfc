/*
 * Records one trace event as strings stamped with the local time at construction, and AsText
 * renders them as a CRLF-separated block headed TRACE EVENT.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    internal class TraceItemInfo
    {
        public string m_sTime;
        public string m_sSender;
        public string m_sCategory;
        public string m_sTitle;
        public string m_sText;

        public TraceItemInfo(object objSender, string sCategory, string sTitle, string sText)
        {
            m_sTime = DateTime.Now.ToLongTimeString();

            // Only the sender's full type name is kept; a null sender leaves the field null, so
            // AsText prints an empty From value.
            if (objSender != null)
                m_sSender = objSender.GetType().FullName;

            m_sCategory = sCategory;
            m_sTitle = sTitle;
            m_sText = sText;
        }

        public string AsText
        {
            get
            {
                string sText = "";
                sText += "TRACE EVENT\r\n";
                sText += "Time: " + m_sTime + "\r\n";
                sText += "From: " + m_sSender + "\r\n";
                sText += "Category: " + m_sCategory + "\r\n";
                sText += "Title: " + m_sTitle + "\r\n";
                // Details is the last line and gets no trailing line break.
                sText += "Details: " + m_sText;
                return sText;
            }
        }
    }
}
