using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Actions {
    /// <summary>
    /// Asks whether one element is to be deleted. Yes deletes it (Yes to all, offered when several
    /// subjects are deleted, also deletes the rest without asking), No keeps it, Cancel stops the
    /// deletion. The check box says whether the question is asked next time.
    /// </summary>
    internal class DeleteConfirmationDlg : Form {
        private Label myText;
        private CheckBox myConfirmBox;
        private Button myYes;
        private Button myYesToAll;
        private Button myNo;
        private Button myCancel;
        private bool myDeleteAll;

        public DeleteConfirmationDlg(Element element, bool severalSubjects) {
            string name = element.getPropertyValue("$name");
            string metaclass = element.getMetaInfo().TheMetaclass;

            Text = "Confirm deletion";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 110);

            myText = new Label();
            myText.Location = new Point(12, 12);
            myText.Size = new Size(376, 34);
            myText.Text = String.Format("Delete {0} '{1}'?", metaclass, name);

            myConfirmBox = new CheckBox();
            myConfirmBox.Location = new Point(12, 48);
            myConfirmBox.Size = new Size(376, 20);
            myConfirmBox.Text = "Confirm deletion of elements";
            myConfirmBox.Checked = true;

            myYes = CreateButton("Yes", DialogResult.Yes, 64);
            myYesToAll = CreateButton("Yes to all", DialogResult.Yes, 145);
            myYesToAll.Click += new EventHandler(OnYesToAll);
            myYesToAll.Visible = severalSubjects;
            myNo = CreateButton("No", DialogResult.No, 226);
            myCancel = CreateButton("Cancel", DialogResult.Cancel, 307);

            Controls.AddRange(new Control[] { myText, myConfirmBox, myYes, myYesToAll, myNo, myCancel });
            AcceptButton = myYes;
            CancelButton = myCancel;
        }

        /// <summary>
        /// True when the user chose to delete the remaining subjects without being asked.
        /// </summary>
        public bool DeleteAll {
            get { return myDeleteAll; }
        }

        /// <summary>
        /// Whether deletions are confirmed from now on.
        /// </summary>
        public bool ConfirmDeletionFlag {
            get { return myConfirmBox.Checked; }
        }

        private Button CreateButton(string text, DialogResult result, int x) {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.Location = new Point(x, 78);
            button.Size = new Size(75, 23);
            return button;
        }

        private void OnYesToAll(object sender, EventArgs e) {
            myDeleteAll = true;
        }
    }
}
