/*
 * Wraps a metric run as a message pane. The constructor builds the results table from the run
 * model and a toolbar bound to that table, then picks a title not yet handed to any other
 * MetricTable in the process. The pane members return that title, table and toolbar, and OnClose
 * releases both controls.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;

namespace Elrevia.Together.QAui.MetricView
{
    public class MetricTable : IMessagePane
    {
        private MetricToolBar toolbar;
        private MetricViewTable table;
        private String title;

        /// <summary>
        /// Shared by all instances and records every title taken so far; only the keys are used.
        /// </summary>
        private static Hashtable names = new Hashtable();

        internal MetricTable(MetricRunModel model)
        {
            table = new MetricViewTable(model);
            toolbar = new MetricToolBar(table);

            title = model.Project.ProjectName;

            // A null or empty project name falls back to a localized default before the uniqueness
            // check.
            if (title == null || title.Length == 0)
            {
                title = QAResources.GetString("metric.result.default.title");
            }

            // Example: if "Proj" and "Proj 1" are taken, the loop tries suffix 1 and then 2, and
            // settles on "Proj 2" at the first free number.
            if (names.Contains(title))
            {
                for (int i = 1; true; i++)
                {
                    if (!names.Contains(title + " " + i))
                    {
                        title = title + " " + i;
                        break;
                    }
                }
            }

            names[title] = "";

        }

        public String Title
        {
            get
            {
                return title;
            }
        }

        public String ToolTip
        {
            get
            {
                return title;
            }
        }

        public Control Content
        {
            get
            {
                return table;
            }
        }

        public ToolBar ToolBar
        {
            get
            {
                return toolbar;
            }
        }

        public void OnClose()
        {
            if (toolbar != null)
                toolbar.cleanup();
            if (table != null)
                table.cleanup();
            // Clearing the fields after cleanup makes a second OnClose skip the cleanup calls.
            toolbar = null;
            table = null;
        }
    }
}
