using Elrevia.Together.InternalAPI.SciService;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using System;

namespace Elrevia.Together.ModelPerformers
{
	/// <summary> Policy that allows checking if the operation gets enough policies needed by the model performers.</summary>
	public class SciPolicyImpl : SciPolicyService, Elrevia.SCI.SciPolicy
	{
		private bool myIsLockedFlag = false;
		private bool myIsReferenceRenameDisabled = false;
		/// <summary>
		/// File renames start disabled and reference renames start enabled.
		/// </summary>
		private bool myIsFileRenameDisabled = true;

		#region SciPolicyImpl impl

		/// <summary> Gets the name of the folder, to be used as parent for the source files corresponding to the specified namespace.</summary>
		/// <param name="sciNamespace">SCI namespace.</param>
		/// <returns> corresponding folder name.
		/// </returns>
		public System.String GetFolderName(Elrevia.SCI.SciNamespace sciNamespace)
		{
			if (Locked)
			{
				return null;
			} 

			if (sciNamespace.Language.Equals("delphi")) 
			{
				return String.Empty;
			}

			Entity currentNamespace = SciHelperAccess.SciHelper.FindModelNode(sciNamespace) as Entity;
			String namespaceFolder = null;

            if (currentNamespace != null)
            {
                namespaceFolder = currentNamespace.getPropertyValue("$namespaceFolder");
            }
			
			string projectName = sciNamespace.Project.Name;
            IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetConfigForProject(projectName);
            IDesignerConfigItem cfgItem = config.Items["SourceCode.NamespaceFolders"];
            if ((cfgItem != null) && (bool)cfgItem.Value)
			{
				// Let namespace folders be honored, do not use policy.
				return namespaceFolder;
			}

			return null;
		}

		public bool Locked
        {
            set
            {
				myIsLockedFlag = value;
            }
            get
            {
				return myIsLockedFlag;
            }
        }

        public bool ReferenceRenameDisabled
        {
            set
            {
				myIsReferenceRenameDisabled = value;
            }
            get
            {
				return myIsReferenceRenameDisabled;
            }
        }
        
        public bool FileRenameDisabled
        {
            set
            {
				myIsFileRenameDisabled = value;
            }
            get
            {
				return myIsFileRenameDisabled;
            }
        }

        public void disableReferenceRename(bool disable)
        {
			ReferenceRenameDisabled = disable;
        }
        
        public void disableFileRename(bool disable)
        {
			FileRenameDisabled = disable;
        }

		#endregion
	}
}
