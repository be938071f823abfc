/*
 * Drives the templet dialogs from an action context. The constructor turns the current selection
 * into TemplateUIParameters, builds the General data from them and the context diagram, and
 * assigns the first unused PatternN.xml name. The design tree starts with its four fixed sections.
 * CheckGeneralData and CheckDesignData validate the two parts and write a message to a log TextBox
 * on failure. InitializeDesignTree fills the tree via ContextUtil, and DoFinalWriteXML passes the
 * general data, the tree and the resolved path to CTWWriter.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.Core.Templet.Compiler;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DesignPatterns.UI.Templet { 
    /// <summary>
    /// Filebased helper class for the templet dialogs.
    /// </summary>
    internal class CTWHelper {
        #region Class CTWHelper

        // constructor
        public CTWHelper(IActionContext context) {
            // m_arrUIParameters is already non-null here, because field initializers run before
            // the constructor body. The link flag must be known before General is created, since
            // it sets the default category.
            bool isLinkMetaclass = InitializeUIParameters(m_arrUIParameters, context);
            m_objGeneralData = new CTWData.General(m_arrUIParameters, isLinkMetaclass, context.Diagram);
            // Replaces General's fixed Pattern1.xml default with a name that has no file yet in
            // the templets folder.
            m_objGeneralData.FileName = GenerateFileName ();
        }
        #endregion

        // properties
        #region Properties

        /// <summary>
        /// Return the current CTWData.General. This is a read-only property.
        /// </summary>
        public CTWData.General GeneralData {
            get { return m_objGeneralData; }
        }
            
        #endregion

        // public methods
        #region InitializeDesignTree

        public void InitializeDesignTree(TemplateUIParameterTable parameters, bool isCreatePattern) {
            // ContextUtil receives the same tree and general data objects this helper holds, not
            // copies.
            ContextUtil contextUtil = new ContextUtil (m_objDesignTree, m_objGeneralData);
            contextUtil.InitializeSelectedElements (parameters, isCreatePattern);
        }
        #endregion

        // private methods
        #region InitializeUIParameters

        private bool InitializeUIParameters(ArrayList parametersList, IActionContext context) {
            bool isLinkMetaclass = false;
            // Runs only on an empty list; a list that already has entries is left as is and
            // reported as not a link.
            if (parametersList.Count > 0) {
                return isLinkMetaclass;
            }
            Hashtable names = new Hashtable();
            // Each subject becomes one parameter unless it has no entity, is a Pattern while debug
            // tracing is off, is a link aspect, or is a link metaclass among several subjects.
            IElementEnumerator enumerator = context.GetSubjects();
            while (enumerator.MoveNext()) {
                Element element = enumerator.CurrentElement;
                Entity entity = ModelSearchHelper.GetEntity(element);
                if (entity == null) {
                    continue;
                }
                // Null when the element is not a Reference; the parameter is built with it either
                // way.
                Reference associationClassifier = element as Reference;
                string strMetaclass = ((PropertyMap) entity).getPropertyValue ("$registrationClass");
                if ("Pattern".Equals(strMetaclass) && !Tracer.Debug) {
                    continue;
                }
                if ("DesignPatternLink".Equals(strMetaclass) || "rc:AssociationClassLinkAspect".Equals(strMetaclass) || "rc:design:AssociationClassLinkAspect".Equals(strMetaclass) || "rc:design:AssociationClassLinkAspect20".Equals(strMetaclass)) {
                    continue;
                }
                // Recomputed for every subject that reaches this point. It can be true only when
                // the context has exactly one subject, and it is true when that subject has a link
                // metaclass; such a link is then kept as a parameter instead of being skipped.
                isLinkMetaclass = (context.SubjectCount == 1 && CompilerTables.IsLinkMetaclass(strMetaclass)); 
                if (!isLinkMetaclass && CompilerTables.IsLinkMetaclass(strMetaclass)) {
                    continue;
                }
                TemplateUIParameter uiParameter = new TemplateUIParameter(entity, associationClassifier);
                string name = uiParameter.Name;
                // Duplicate names get the first free numeric suffix, so three subjects named A
                // become A, A.1 and A.2. The table key is the final name, so a later subject
                // literally named A.1 becomes A.1.1.
                if (names.Contains(name)) {
                    for (int i = 1; true; i++) {
                        if (!names.Contains(name + "." + i)) {
                            uiParameter.Name = name + "." + i;
                            break;
                        }
                    }
                }
                names.Add(uiParameter.Name, name);
                parametersList.Add(uiParameter);
            }
            return isLinkMetaclass;
        }
        #endregion

        #region DoFinalWriteXML

        /// <summary>
        /// Create the XML templet file.
        /// </summary>
        /// <returns>true, if the XML templet file could be created, false otherwise.</returns>
        public bool DoFinalWriteXML() {
            // Writes to the resolved FileName path, not to the bare name stored in General. The
            // result is CTWWriter.Write's success flag.
            CTWWriter objWriter = new CTWWriter (m_objGeneralData,m_objDesignTree,FileName);
            return objWriter.Write();
        }
        #endregion

        #region FileName

        public string FileName {
            get { 
                // Trims the typed name and resolves it below templets through FolderGate on every
                // read, so it always reflects the current General.FileName.
                string strValue = m_objGeneralData.FileName.Trim ();
                return FolderGate.GetInstance().GetUserFileToWrite("templets\\" + strValue);
            }
        }
        /// <summary>
        /// Probes Pattern1.xml, Pattern2.xml and so on in the templets folder under the user
        /// application home and returns the first bare name with no existing file. For example,
        /// with Pattern1.xml and Pattern2.xml present it returns Pattern3.xml.
        /// </summary>
        private string GenerateFileName() {
            string fileName = "";
            int i = 0;
            string tempFileName;
            do {
                i++;
                fileName = "Pattern" + ((int)i).ToString() + ".xml";
                tempFileName = FolderGate.GetInstance().GetPatternUserApplicationHome() + @"\templets\" + fileName;
            } while (File.Exists(tempFileName));
            return fileName;
        }
    
        #endregion

        #region CheckGeneralData

        /// <summary>
        /// Determines whether the entered file name is valid.
        /// </summary>
        /// <returns>True, if the file name is valid, false otherwise.</returns>
        public bool CheckGeneralData(TextBox txtLog) {
            // Checks run in a fixed order and the first failure wins: extension, forbidden
            // characters or a bare .xml, an existing file, then name, diagrams and shapetypes. The
            // log is written only on failure and is not cleared on success.
            bool isOk = false;
            string strMessage = null;
            string strFile = m_objGeneralData.FileName.Trim ();
            // EndsWith here is case-sensitive, so a name such as Pattern1.XML is rejected.
            if (!strFile.EndsWith(".xml")) {
                strMessage = DPResources.GetString("$error_save_template_file_extension");
            } else if (strFile.IndexOf('\\') >= 0 || strFile.IndexOf('/') >= 0 || strFile.IndexOf(':') >= 0 ||
                strFile.IndexOf('?') >= 0 || strFile.IndexOf('*') >= 0 || strFile.IndexOf('"') >= 0 ||
                strFile.IndexOf('|') >= 0 || strFile.IndexOf('>') >= 0 || strFile.IndexOf('<') >= 0 ||
                ".xml".Equals(strFile)) {
                strMessage = DPResources.GetString("$error_save_template_file_name");
            } else if (File.Exists(FileName)) {
                strMessage = DPResources.GetString("$error_save_template_file_exist");
                if (MessageBox.Show (
                    strMessage,
                    DPResources.GetString("$error_save_template_file_exist_confirm"), 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) != DialogResult.Yes) {
                    strMessage = DPResources.GetString ("$error_save_template_file_exist_message");
                } else {
                    strMessage = null;
                    FileInfo fi = new FileInfo(FileName);
                    if ((fi.Attributes & FileAttributes.ReadOnly) != 0) {
                        strMessage = DPResources.GetString ("$error_save_template_file_readonly", FileName);
                    }
                }
            }
            // The name, diagram and shapetype checks run only once the file checks have passed, so
            // a single message is reported at a time.
            if (strMessage == null) {
                if (m_objGeneralData.Name == null || m_objGeneralData.Name.Trim ().Length == 0) {
                    strMessage = DPResources.GetString("$error_save_template_name");
                } else if (m_objGeneralData.Diagrams.Count == 0) {
                    strMessage = DPResources.GetString("$error_save_template_select_diagram");
                } else if (m_objGeneralData.Shapetypes.Count == 0) {
                    strMessage = DPResources.GetString("$error_save_template_select_container");
                } else {
                    isOk = true;
                }
            }
            if (!isOk) {
                txtLog.Text = strMessage;
            }
            return isOk;
        }
        #endregion

        #region CheckDesignData

        /// <summary>
        /// Determines whether the entered statements are valid.
        /// </summary>
        /// <returns>True, if the statements are valid, false otherwise.</returns>
        public bool CheckDesignData(TextBox txtLog) {
            bool isOk = false;
            string strMessage = null;
            // Find returns the StatementRoot child that CreateRoot always adds, so Count is the
            // number of statements; a templet with zero statements fails.
            if ((m_objDesignTree.Find(CTWTreeNode.Kind.StatementRoot)).Count == 0) {
                strMessage = DPResources.GetString ("$error_save_template_empty_body");
            } else {
                isOk = true;
            }
            if (!isOk) {
                txtLog.Text = strMessage;
            }
            return isOk;
        }
        #endregion

        // properties
        #region Properties

        public ArrayList UIParameters {
            get { return m_arrUIParameters; }
        }

        #endregion

        // attributes
        #region Attributes

        private CTWData.General m_objGeneralData;
        /// <summary>
        /// Starts with the templet root and its input, output, local and statement sections from
        /// CreateRoot.
        /// </summary>
        private CTWTreeNode m_objDesignTree = CTWTreeNode.CreateRoot ();
        private ArrayList m_arrUIParameters = new ArrayList ();

        #endregion
    }
}
