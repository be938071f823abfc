using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Studio.Together.Impl.Project
{
	/// <summary>
	/// Model support state of each open project. The state is kept in the project file under the
	/// node QUAVABEXEventListener writes when the project is saved (its storage name,
	/// "ModelSupport"); it is read once per project and then follows support being added,
	/// removed or asked for, until the project closes.
	/// </summary>
	internal class ModelSupportHelper
	{
		/// <summary>The values stored in the project file.</summary>
		public sealed class SUPPORT_VALUES
		{
			public const string SUPPORTED = "True";
			public const string NOT_SUPPORTED = "False";
			/// <summary>Support was asked for and is added on the next save if it is still missing.</summary>
			public const string REQUIRED = "Required";
		}

		private const string STORAGE_NODE = "ModelSupport";

		private static ModelSupportHelper ourInstance;

		/// <summary>Keys are project full names; a null value means the project file holds none.</summary>
		private readonly Hashtable myValues = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public static ModelSupportHelper Instance
		{
			get
			{
				if (ourInstance == null)
					ourInstance = new ModelSupportHelper();
				return ourInstance;
			}
		}

		private ModelSupportHelper()
		{
		}

		/// <summary>The project's support value, or null when it has never been decided.</summary>
		public string GetProjectModelSupportValue(IIdeProject project)
		{
			string key = project.FullName;
			if (!myValues.ContainsKey(key))
				myValues[key] = ReadStoredValue(project);
			return (string)myValues[key];
		}

		/// <summary>Whether support is to be added to a project as it opens: its file says supported or required.</summary>
		public bool CheckForSupport(IIdeProject project)
		{
			string value = GetProjectModelSupportValue(project);
			return value == SUPPORT_VALUES.SUPPORTED || value == SUPPORT_VALUES.REQUIRED;
		}

		/// <summary>
		/// Adds support to the project, asking first (caption, title) unless addWithoutAsking.
		/// A "no" is kept as not supported, so the question is not asked again for the project.
		/// Returns whether the project has support afterwards.
		/// </summary>
		public bool EnsureModelSupport(IIdeProject project, string caption, string title, bool addWithoutAsking)
		{
			IIdeProjectManager manager = ProjectManagerAccess.Instance;
			if (manager.IsSupported(project.Name))
				return true;
			if (!addWithoutAsking && MessageBox.Show(caption, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				myValues[project.FullName] = SUPPORT_VALUES.NOT_SUPPORTED;
				return false;
			}
			manager.AddProjectSupport(project);
			return manager.IsSupported(project.Name);
		}

		/// <summary>
		/// The project's support is changing: the project is marked modified so that its file is
		/// saved with the new value. A change of a supported project is its removal.
		/// </summary>
		public void MarkModelSupportChanged(IIdeProject project)
		{
			if (ProjectManagerAccess.Instance.IsSupported(project.Name))
				myValues[project.FullName] = SUPPORT_VALUES.NOT_SUPPORTED;
			IOTAModule module = project.NativeProject as IOTAModule;
			if (module != null)
				module.MarkModified();
		}

		public void MarkModelSupportAdded(IIdeProject project)
		{
			myValues[project.FullName] = SUPPORT_VALUES.SUPPORTED;
		}

		public void ProjectRemoved(IIdeProject project)
		{
			myValues.Remove(project.FullName);
		}

		/// <summary>The text of the project file's support node; null when the file has none or can't be read.</summary>
		private string ReadStoredValue(IIdeProject project)
		{
			IOTAModule module = project.NativeProject as IOTAModule;
			string fileName = module != null ? module.FileName : project.FullName;
			if (fileName == null || !File.Exists(fileName))
				return null;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				foreach (XmlElement e in doc.GetElementsByTagName("*"))
					if (e.LocalName == STORAGE_NODE)
						return e.InnerText.Trim();
			}
			catch (XmlException E)
			{
				GlobalLog.Instance.TraceException("ModelSupportHelper", this, E);
			}
			return null;
		}
	}
}
