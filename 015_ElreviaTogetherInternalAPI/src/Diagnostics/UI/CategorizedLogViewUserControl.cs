/*
 * Sorts trace records into tabs, with one tab for each distinct key string. Each tab holds its own
 * LogUserControl. AddTrace asks the subclass's GetCategory for the key, looks the key up in a
 * dictionary, creates a tab and control for a new key, and then appends the trace to that control.
 * The dictionary and the tab pages must stay in step, so Clear empties both. The three subclasses
 * differ only in which trace field they return as the key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    /// <summary>
    /// Base class for log view usercontrols where the log messages are categorized.
    /// </summary>
    internal abstract class CategorizedLogViewUserControl : UserControl
    {
        private IContainer components;
        protected TabControl m_TabControl;        

        public CategorizedLogViewUserControl()
        {
            InitializeComponent();
        }
        #region public functions
        public void Clear()
        {
            m_TabControl.TabPages.Clear();
            // The dictionary is emptied with the tabs so that later traces build new tabs instead
            // of reusing controls that are no longer shown.
            m_CategoriedDictionary.Clear();
        }

        /// <summary>
        /// GetCategory is called up to three times per trace, so an override must return the same
        /// string on each call.
        /// </summary>
        public void AddTrace(Log.TraceRecord Trace)
        {
            LogUserControl logUserControl = null; 
            // The key is looked up in a Dictionary with the default comparer, so a null key
            // throws, and "Net" and "net" get separate tabs.
            if (m_CategoriedDictionary.ContainsKey(this.GetCategory(Trace)))
            {
                logUserControl = m_CategoriedDictionary[this.GetCategory(Trace)];
            }
            else
            {
                // Tabs appear in order of first occurrence: traces keyed "A", "B", "A" give tab A,
                // then tab B.
                TabPage tabPage = new TabPage(GetCategory(Trace));
                logUserControl = new LogUserControl();
                logUserControl.Dock = DockStyle.Fill;
                tabPage.Controls.Add(logUserControl);
                m_TabControl.TabPages.Add(tabPage);
                m_CategoriedDictionary.Add(GetCategory(Trace), logUserControl);
            }
            logUserControl.AddTrace(Trace);
        }
        #endregion

        #region privates
        /// <summary>
        /// The returned string serves as both the tab's text and its dictionary key.
        /// </summary>
        protected abstract string GetCategory(Log.TraceRecord Trace);        
        protected Dictionary<string, LogUserControl> m_CategoriedDictionary = new Dictionary<string,LogUserControl>();
        #endregion

        #region things required by windows forms
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // m_TabControl
            // 
            this.m_TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabControl.Location = new System.Drawing.Point(0, 0);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            this.m_TabControl.Size = new System.Drawing.Size(534, 358);
            this.m_TabControl.TabIndex = 0;
            // 
            // CategorizedLogViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TabControl);
            this.Name = "CategorizedLogViewUserControl";
            this.Size = new System.Drawing.Size(534, 358);
            this.ResumeLayout(false);

        }
        #endregion
    } 

    /// <summary>
    /// Log view usercontrol where the log messages are categorized by category property
    /// </summary>
    internal class CategoryCategorizedLogViewUserControl : CategorizedLogViewUserControl
    {
        protected override string GetCategory(Log.TraceRecord Trace)
        {
            return Trace.Category;
        } 
    }

    /// <summary>
    /// Log view usercontrol where the log messages are categorized by subsystem property
    /// </summary>
    internal class SubSystemCategorizedLogViewUserControl : CategorizedLogViewUserControl
    {
        protected override string GetCategory(Log.TraceRecord Trace)
        {
            return Trace.SubSystem;
        }
    }
    
    /// <summary>
    /// Log view usercontrol where the log messages are categorized by sender property
    /// </summary>
    internal class SenderCategorizedLogViewUserControl : CategorizedLogViewUserControl
    {
        protected override string GetCategory(Log.TraceRecord Trace)
        {
            return Trace.Sender;
        }
    }  
}
