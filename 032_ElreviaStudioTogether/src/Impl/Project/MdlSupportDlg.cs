using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Studio.Together.Impl.Project
{
	/// <summary>
	/// The model support dialog: the projects of the IDE group, each checked when it has model
	/// support. SupportedProjects gives the names left checked.
	/// </summary>
	internal class MdlSupportDlg : Form
	{
		private CheckedListBox myProjects;
		private Button myOk;
		private Button myCancel;

		public MdlSupportDlg()
		{
			IResProvider strings = ResourcesAccess.ResManager.CallerResourceProvider();
			Text = strings.GetString("strModelSupportDialogCaption");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 260);

			myProjects = new CheckedListBox();
			myProjects.CheckOnClick = true;
			myProjects.SetBounds(8, 8, 304, 208);
			myProjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			myOk = new Button();
			myOk.Text = strings.GetString("strOK");
			myOk.DialogResult = DialogResult.OK;
			myOk.SetBounds(156, 226, 75, 25);

			myCancel = new Button();
			myCancel.Text = strings.GetString("strCancel");
			myCancel.DialogResult = DialogResult.Cancel;
			myCancel.SetBounds(237, 226, 75, 25);

			Controls.Add(myProjects);
			Controls.Add(myOk);
			Controls.Add(myCancel);
			AcceptButton = myOk;
			CancelButton = myCancel;

			IIdeProjectManager manager = ProjectManagerAccess.Instance;
			foreach (IIdeProject project in IdeCoreAccess.ProjectManager.IdeGroup.Projects)
				myProjects.Items.Add(project.Name, manager.IsSupported(project.Name));
		}

		public StringCollection SupportedProjects
		{
			get
			{
				StringCollection result = new StringCollection();
				foreach (object name in myProjects.CheckedItems)
					result.Add((string)name);
				return result;
			}
		}
	}
}
