namespace Elrevia.Together.DesignPatterns.UI
{
    /// <summary>
    /// Used for language combo in create from existing - pattern selection panel.
    /// </summary>
    internal class LanguageItem
    {
        private string m_sText;
        private string m_sLanguage;
        internal LanguageItem(string text, string language)
        {
            m_sText = text;
            m_sLanguage = language;
        }
        /// <summary>
        /// The combo box displays ToString, so it shows the readable text, and Language keeps the
        /// raw language key for the selection.
        /// </summary>
        public override string ToString()
        {
            return m_sText;
        }

        internal string Language
        {
            get
            {
                return m_sLanguage;
            }
        }
    }
}
