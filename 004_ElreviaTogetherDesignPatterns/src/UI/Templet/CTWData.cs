/*
 * Holds the plain data objects behind the templet dialogs. General is built once from the selected
 * template parameters and the context diagram. Its constructor derives the defaults, the diagram
 * kinds the templet applies to, the container shapetypes, the category and the language.
 * Afterwards GetData and SetData copy the file name, name and description to and from dialog
 * controls looked up in a Hashtable keyed by Exchange values. DesignTreeNode pairs a Kind with
 * arbitrary data. The DT classes carry a variable's name and type, an input's display texts and
 * values, and a statement's action, number and ordered list of named In or Out properties.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.UI.Templet {
    
    #region CTWData

    /// <summary>
    /// Container for the data helper classes used by the templet dialogs.
    /// </summary>
    internal class CTWData {
        /// <summary>
        /// The General class contains
        /// the general data for a templet.
        /// </summary>
        public class General {

            #region Exchange

            /// <summary>
            /// Specifies the possible types used for weaving data
            /// between CTWData objects and the controls in the New dialog.
            /// </summary>
            public enum Exchange { 
                /// <summary>Unique identifier of the template.</summary>
                Upid, 
                /// <summary>Name of the XML file containing the specification of the template.</summary>
                File, 
                /// <summary>Name of the template.</summary>
                Name, 
                /// <summary>Documentation for the template.</summary>
                Description 
            }

            #endregion

            #region Class General

            /// <summary>
            /// Derives every default from the inputs. Each UIParameters item is cast without a
            /// check, so it must be a TemplateUIParameter whose Entity is both a PropertyMap and an
            /// Element with a parent. contextDiagram is read as a PropertyMap for its
            /// $registrationClass. Diagrams, Shapetypes and CreatedShapetypes are Hashtables used
            /// as sets: only the keys matter, and every value is an empty string. The category
            /// starts as Link or Unused, depending on linkPattern, and is replaced only by the
            /// counter results worked out at the end.
            /// </summary>
            public General(ArrayList UIParameters, bool linkPattern, ReferenceCollection contextDiagram) {
                m_rcContextDiagram = contextDiagram;
                string strContextDiagramMetaclass = ((PropertyMap) m_rcContextDiagram).getPropertyValue ("$registrationClass");
                isLinkPattern=linkPattern;

                // Fill with default values.
                m_sUPID = PatternUPIDGenerator.Generate();
                // Placeholder name only; CTWHelper overwrites it right after construction with the
                // first PatternN.xml that does not yet exist.
                m_sFile = "Pattern1.xml";
                m_sName = DPResources.GetString("$dlg_save_template_new_name");
                // GetData later loads this text directly as RTF if it starts with the RTF header,
                // and converts it from HTML otherwise.
                m_sDescription = DPResources.GetString("$dlg_save_template_new_description");
                m_enGoal = PatternGoal.Design;
                if (linkPattern==true) {
                  m_enCategory=PatternCategory.Link;
                }else {
                  m_enCategory=PatternCategory.Unused;
                }
                
                // LanguageSpecific starts false and is switched on only by the container
                // source-code check or by the source and member counters below.
                m_blnLanguageSpecific = false;
                m_sLanguage = "";
                m_blnDefault = false;
                m_sdcDiagrams = new Hashtable();
                m_sdcShapetypes = new Hashtable();
                m_sdcCreatedShapetypes = new Hashtable();
                int nSourceCount = 0;
                int nMemberCount = 0;
                int nAttributeCount = 0;
                // With no registration class on the context diagram, Diagrams stays empty, because
                // nothing else in the constructor adds to it. CTWHelper.CheckGeneralData then
                // refuses the templet with the select-diagram message.
                if (strContextDiagramMetaclass != null) {
                    m_sdcDiagrams[strContextDiagramMetaclass] = "";
                    // Package and class diagrams of one flavour are treated as a pair: a context
                    // of either kind makes the templet apply to both. Only the plain flavour
                    // switches the goal to SourceCode; the rc:Design and 20 flavours keep the
                    // Design goal.
                    if ("Package Diagram".Equals(strContextDiagramMetaclass) || "Class Diagram".Equals(strContextDiagramMetaclass)) {
                        m_sdcDiagrams["Package Diagram"] = "";
                        m_sdcDiagrams["Class Diagram"] = "";
                        m_enGoal = PatternGoal.SourceCode;
                    } else if ("rc:Design Package Diagram".Equals(strContextDiagramMetaclass) || "rc:Design Class Diagram".Equals(strContextDiagramMetaclass)) {
                        m_sdcDiagrams["rc:Design Package Diagram"] = "";
                        m_sdcDiagrams["rc:Design Class Diagram"] = "";                        
                    } else if ("rc:Design Package Diagram 20".Equals(strContextDiagramMetaclass) || "rc:Design Class Diagram 20".Equals(strContextDiagramMetaclass)) {
                       m_sdcDiagrams["rc:Design Package Diagram 20"] = "";
                       m_sdcDiagrams["rc:Design Class Diagram 20"] = "";                     
                    }

                }

                // Each parameter feeds three things: the set of metaclasses the templet creates,
                // the containers it may be applied to (taken from the parameter's parent and from
                // its own metaclass), and three counters used to pick the category.
                for (int ii = 0; ii < UIParameters.Count; ii++) {
                    TemplateUIParameter uiParameter = UIParameters[ii] as TemplateUIParameter;
                    string strParameterMetaclass = ((PropertyMap) uiParameter.Entity).getPropertyValue ("$registrationClass");
                    // Records the parameter's own metaclass; duplicates collapse because the
                    // Hashtable acts as a set.
                    m_sdcCreatedShapetypes[strParameterMetaclass] = "";
                    
                    // The parent decides where the templet may be applied: a non-diagram parent
                    // becomes an allowed container, while a diagram parent only allows application
                    // on a diagram.
                    string strParentMetaclass = ((PropertyMap) ((Element) uiParameter.Entity).getParent ()).getPropertyValue ("$registrationClass");
                    if (strParentMetaclass != null) {
                        bool isDiagramMetaclass = false;
                        // The scan has no break, so it walks the whole diagram metaclass list even
                        // after a match; only the final flag is used.
                        foreach (string strDiagramMetaclass in MetaInfo.MetaInfoConverter.DiagramMetaclasses) {
                            if (strParentMetaclass.Equals(strDiagramMetaclass)) {
                                isDiagramMetaclass = true;
                            }
                        }
                        // A parent that is itself a project or namespace also allows the diagram
                        // container, because elements in such containers can appear on diagrams.
                        if (!isDiagramMetaclass) {
                            m_sdcShapetypes[strParentMetaclass] = "";
                            if ("Project".Equals(strParentMetaclass) || "rc:Namespace".Equals(strParentMetaclass) || "rc:design:Namespace".Equals(strParentMetaclass) || "rc:design:Namespace20".Equals(strParentMetaclass)) {
                                m_sdcShapetypes["diagram"] = "";
                            }
                        } else {
                            // An element placed directly on a diagram makes the templet applicable
                            // to a diagram.
                            m_sdcShapetypes["diagram"] = "";
                        }
                    }   
                    // The first source parameter fixes the language; later ones are ignored
                    // because the length check fails once a language is set. This alone does not
                    // set LanguageSpecific.
                    if (SourceMetaclasses.IsSource(strParameterMetaclass) && m_sLanguage.Length == 0) {
                        m_sLanguage = ((PropertyMap) uiParameter.Entity).getPropertyValue ("$language");
                    }
                    // A container parameter is asked for source code only while no language is
                    // known yet. A non-empty answer both fixes the language and marks the templet
                    // language specific.
                    if ("Project".Equals(strParameterMetaclass) || "rc:Namespace".Equals(strParameterMetaclass) || "rc:design:Namespace".Equals(strParameterMetaclass) || "rc:design:Namespace20".Equals(strParameterMetaclass)) {
                        if (!m_blnLanguageSpecific && m_sLanguage.Length == 0) {
                            string strLanguage = SourceMetaclasses.hasSourceCode(uiParameter.Entity);
                            if (strLanguage != null && strLanguage.Length > 0) {
                                m_blnLanguageSpecific = true;
                                m_sLanguage = strLanguage;
                            }
                        }
                    }
                    // Counter rules: each recognised metaclass increments its counter only while
                    // that counter is non-negative. Any other metaclass sets all three counters to
                    // -1 for good, so one unrecognised parameter anywhere in the list leaves the
                    // category at its Link or Unused default. For example, two rc:Operation
                    // parameters give nMemberCount 2, but adding one parameter that matches no
                    // branch makes every counter -1. A source top node also opens all project and
                    // namespace containers plus diagram.
                    if (SourceMetaclasses.IsSourceTopNode(strParameterMetaclass)) {
                        m_sdcShapetypes["diagram"] = "";
                        m_sdcShapetypes["Project"] = "";
                        m_sdcShapetypes["rc:Namespace"] = "";
                        m_sdcShapetypes["rc:design:Namespace"] = "";
                        m_sdcShapetypes["rc:design:Namespace20"] = "";
                        if (nSourceCount >= 0) {
                            nSourceCount++;
                        }
                    } else if ("rc:Operation".Equals(strParameterMetaclass) || "rc:Property".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:Class"] = "";
                        m_sdcShapetypes["rc:AssociationClass"] = "";
                        m_sdcShapetypes["rc:Interface"] = "";
                        if (nMemberCount >= 0) {
                            nMemberCount++;
                        }
                    } else if ("rc:design:Operation".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:design:Class"] = "";
                        m_sdcShapetypes["rc:design:AssociationClass"] = "";
                        m_sdcShapetypes["rc:design:Interface"] = "";
                        if (nMemberCount >= 0) {
                            nMemberCount++;
                        }
                    } else if ("rc:design:Operation20".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:design:Class20"] = "";
                        m_sdcShapetypes["rc:design:AssociationClass20"] = "";
                        m_sdcShapetypes["rc:design:Interface20"] = "";
                        if (nMemberCount >= 0) {
                            nMemberCount++;
                        }
                    } else if ("rc:Attribute".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:Class"] = "";
                        m_sdcShapetypes["rc:AssociationClass"] = "";
                        m_sdcShapetypes["rc:Interface"] = "";
                        if (nAttributeCount >= 0) {
                            nAttributeCount++;
                        }
                    } else if ("rc:design:Attribute".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:design:Class"] = "";
                        m_sdcShapetypes["rc:design:AssociationClass"] = "";
                        m_sdcShapetypes["rc:design:Interface"] = "";
                        if (nAttributeCount >= 0) {
                            nAttributeCount++;
                        }
                    } else if ("rc:design:Attribute20".Equals(strParameterMetaclass)) {
                        m_sdcShapetypes["rc:design:Class20"] = "";
                        m_sdcShapetypes["rc:design:AssociationClass20"] = "";
                        m_sdcShapetypes["rc:design:Interface20"] = "";
                        if (nAttributeCount >= 0) {
                            nAttributeCount++;
                        }
                    } else {
                        // Marks the selection as mixed. The >= 0 guards above keep all counters
                        // negative from here on, whatever parameters follow.
                        nSourceCount = -1;
                        nMemberCount = -1;
                        nAttributeCount = -1;
                    }
                }

                // Precedence is source, then member, then attribute. With one source top node and
                // two operations, nSourceCount is 1 and the category becomes Class. Exactly one
                // source top node also allows rc:Class as a container; two or more do not add it
                // here.
                if (nSourceCount > 0) {
                    m_enCategory = PatternCategory.Class;
                    m_blnLanguageSpecific = true;
                    if (nSourceCount == 1) {
                        m_sdcShapetypes["rc:Class"] = "";
                    }
                } else if (nMemberCount > 0) {
                    m_enCategory = PatternCategory.Member;
                    m_blnLanguageSpecific = true;
                } else if (nAttributeCount > 0) {
                    m_enCategory = PatternCategory.Member;
                }
                // The four container names are interchangeable. If any one of them was collected,
                // all four and diagram are added, so a parameter under a Project also allows
                // rc:Namespace, rc:design:Namespace and rc:design:Namespace20. The break stops
                // after the first hit because the set is already complete.
                string[] strContainers = new string[4] {"Project", "rc:Namespace", "rc:design:Namespace", "rc:design:Namespace20"};
                foreach (string strContainer in strContainers) {
                    if (m_sdcShapetypes.Contains(strContainer)) {
                        foreach (string strContainer1 in strContainers) {
                            m_sdcShapetypes[strContainer1] = "";
                        }
                        m_sdcShapetypes["diagram"] = "";
                        break;
                    }
                }
            }

            #endregion
        
            #region GetData

            /// <summary>
            /// Fills the fields of the New dialog with the template general data.
            /// </summary>
            /// <param name="htUI">The fields of the dialog.</param>
            public void GetData(Hashtable htUI) {
                // Expects htUI to map Exchange.File and Exchange.Name to TextBoxes and
                // Exchange.Description to a RichTextBox. A missing or differently typed control
                // yields null from the as cast, and the assignment then throws
                // NullReferenceException. Exchange.Upid is not read here or in SetData.
                TextBox txtFile = htUI[Exchange.File] as TextBox;
                txtFile.Text = m_sFile;

                TextBox txtName = htUI[Exchange.Name] as TextBox;
                txtName.Text = m_sName;

                RichTextBox rtbDescription = htUI[Exchange.Description] as RichTextBox;
                // Text that already starts with the RTF header is loaded as is; anything else is
                // treated as HTML and converted into the control. Because SetData stores Rtf, a
                // description that has been through the dialog once takes the first branch
                // afterwards.
                if (m_sDescription.StartsWith(@"{\rtf1\")) {
                    rtbDescription.Rtf = m_sDescription;
                } else {
                    HtmlUtil.convertHtmlText2Rtf(m_sDescription, rtbDescription);
                }
            }

            #endregion

            #region SetData

            /// <summary>
            /// Sets the template general data from the fields of the New dialog.
            /// </summary>
            /// <param name="htUI">The fields of the dialog.</param>
            public void SetData(Hashtable htUI) {
                TextBox txtFile = htUI[Exchange.File] as TextBox;
                m_sFile = txtFile.Text;
            
                TextBox txtName = htUI[Exchange.Name] as TextBox;
                m_sName = txtName.Text;

                RichTextBox rtbDescription = htUI[Exchange.Description] as RichTextBox;
                // Always stores the control's content as RTF, whatever format the description had
                // before.
                m_sDescription = rtbDescription.Rtf;
            }

            #endregion

            #region Properties

            // Read only
            public string UPID {
                // Generated once by PatternUPIDGenerator in the constructor; there is no setter.
                get { return m_sUPID; }
            }
            /// <summary>
            /// Holds the bare file name as typed, not a path. CTWHelper trims it and resolves it
            /// under the user templets folder.
            /// </summary>
            public string FileName {
                get { return m_sFile; }
                set { m_sFile=value; }
            }

            public string Name {
                get { return m_sName; }
                set { m_sName=value; }
            }

            // Read only
            public string Description {
                get { return m_sDescription; }
            }
            // Read only
            public PatternGoal Goal {
                get { return m_enGoal; }
            }
            // Read only
            public PatternCategory Category {
                get { return m_enCategory; }
            }
            // Read only
            public bool LanguageSpecific {
                get { return m_blnLanguageSpecific; }
            }
            // Read only
            public string Language {
                get { return m_sLanguage; }
            }
            // Read only
            public bool Default {
                get { return m_blnDefault; }
            }
            // Read only
            // Stores m_sdcDiagrams.Key m_sdcDiagrams.Value with .Value=""
            public Hashtable Diagrams {
                // Returns the live Hashtable, so a caller that adds or removes keys changes this
                // templet's diagram set directly; the same holds for Shapetypes and
                // CreatedShapetypes.
                get { return m_sdcDiagrams; }
            }
            // Read only
            // Stores m_sdcShapetypes.Key m_sdcShapetypes.Value with .Value=""
            public Hashtable Shapetypes {
                get { return m_sdcShapetypes; }
            }
            // Read only
            public Hashtable CreatedShapetypes {
                // Keys are the registration classes of every parameter passed to the constructor.
                get { return m_sdcCreatedShapetypes; }
            }
            /// <summary>
            /// The reference passed to the constructor, whose registration class seeded Diagrams.
            /// </summary>
            public ReferenceCollection ContextDiagram {
                get { return m_rcContextDiagram; }
            }
            public bool LinkPattern {
                get { return isLinkPattern; }
            }
            #endregion

            #region Attributes

            /// <summary>
            /// Keeps the linkPattern argument as given; the category derived from it can still be
            /// replaced by the counters.
            /// </summary>
            private bool isLinkPattern;
            private string m_sUPID; 
            private string m_sFile;
            private string m_sName;
            private string m_sDescription;
            private PatternGoal m_enGoal;
            private PatternCategory m_enCategory;
            private bool m_blnLanguageSpecific;
            private string m_sLanguage;
            /// <summary>
            /// Set to false in the constructor and never changed by this class.
            /// </summary>
            private bool m_blnDefault;
            private Hashtable m_sdcDiagrams;
            private Hashtable m_sdcShapetypes;
            private Hashtable m_sdcCreatedShapetypes;
            private ReferenceCollection m_rcContextDiagram;

            #endregion
        }

        #region DesignTreeNode
        /// <summary>
        /// Application specific counterpart to CTWTreeNode.
        /// </summary>
        public class DesignTreeNode {

            #region Kind

            /// <summary>
            /// Specifies the possible types of the tree nodes displayed in the design tree.
            /// </summary>
            public enum Kind { 
                /// <summary>Root element.</summary>
                TempletRoot, 
                /// <summary>Input parameter root element.</summary>
                InputRoot, 
                /// <summary>Output parameter root element.</summary>
                OutputRoot, 
                /// <summary>Local variable root element.</summary>
                LocalRoot, 
                /// <summary>Statement root element.</summary>
                StatementRoot, 
                /// <summary>Input parameter element.</summary>
                Input, 
                /// <summary>Output parameter element.</summary>
                Output, 
                /// <summary>Local variable element.</summary>
                Local, 
                /// <summary>Statement element, defining a special action (@createXXXElement, @nameElement etc.)</summary>
                Statement, 
                /// <summary>Attribute inside a statement element.</summary>
                StatementProperty
            }

            #endregion

            #region Class DesignTreeNode

            public DesignTreeNode(Kind enKind, object objData) {
                m_enKind = enKind;
                m_objData = objData;
            }

            #endregion

            #region Properties

            // Read only
            public Kind NodeKind {
                get { return m_enKind; }
            }
            // Read only
            public object Data {
                get { return m_objData; }
            }

            #endregion

            #region Attributes

            private Kind m_enKind;
            private object m_objData;

            #endregion
        }
        #endregion

        #region DTVariable
        /// <summary>
        /// Base class for the variables of a templet.
        /// </summary>
        public class DTVariable {

            #region Class DTVariable

            /// <summary>
            /// Every variable starts with the string type until Type is set.
            /// </summary>
            public DTVariable(string sName) {
                m_sName = sName;
                m_enType = TempletVariableType.TVT_String;
            }

            #endregion

            #region Properties

            public string Name {
                get { return m_sName; }
                set { m_sName = value; }
            }
            public TempletVariableType Type {
                get { return m_enType; }
                set { m_enType = value; }
            }

            #endregion

            #region Attributes

            private string m_sName;
            private TempletVariableType m_enType;

            #endregion
        }
        #endregion

        #region DTInput
        public class DTInput : DTVariable {

            #region Class DTInput
            /// <summary>
            /// Display name and description start as placeholder prompts, while Value and
            /// DefaultValue start empty.
            /// </summary>
            public DTInput(string sName) : base(sName) {
                m_sDisplayName = "Enter display name here...";
                m_sDescription = "Enter description here...";
                m_sValue = "";
                m_sDefaultValue = "";
            }
            #endregion

            // properties
            #region Properties

            public string DisplayName {
                get { return m_sDisplayName; }
                set { m_sDisplayName = value; }
            }
            public string Description {
                get { return m_sDescription; }
                set { m_sDescription = value; }
            }
            public string Value {
                get { return m_sValue; }
                set { m_sValue = value; }
            }
            public string DefaultValue {
                get { return m_sDefaultValue; }
                set { m_sDefaultValue = value; }
            }

            #endregion

            #region Attributes

            private string m_sDisplayName;
            private string m_sDescription;
            private string m_sValue;
            private string m_sDefaultValue;

            #endregion
        }
        #endregion

        #region DTOutput
        public class DTOutput : DTVariable {

            #region Class DTOutput
            public DTOutput(string sName) : base(sName) {
            }
            #endregion
        }
        #endregion

        #region DTStatement
        public class DTStatement {

            #region Class DTStatement

            /// <summary>
            /// New statements default to the Create action and number 10. That is also the number
            /// CTWTreeNode.GenerateStatementNumber yields for an empty statement root (0 + 10).
            /// </summary>
            public DTStatement() {
                m_enAction = TempletStatementAction.Create;
                m_nNumber = 10;
                m_arrProperties = new ArrayList();
            }

            #endregion

            // properties
            #region Properties

            public TempletStatementAction Type {
                get { return m_enAction; } 
                set { m_enAction = value; }
            }
            public int Number {
                get { return m_nNumber; }
                set { m_nNumber = value; }
            }
            public int getPropertyCount() {
                return m_arrProperties.Count;
            }
            /// <summary>
            /// The index follows AddProperty order. An index outside 0 to getPropertyCount()-1
            /// throws ArgumentOutOfRangeException from the ArrayList.
            /// </summary>
            public DTStatementProperty getProperty(int nIndex) {
                return m_arrProperties[nIndex] as DTStatementProperty;
            }

            #endregion

            // public methods
            #region AddProperty

            public void AddProperty(DTStatementProperty objProperty) {
                m_arrProperties.Add(objProperty);
            }
            #endregion
            
            #region Clear

            /// <summary>
            /// Removes only the properties; the action and the number keep their values.
            /// </summary>
            public void Clear() {
                m_arrProperties.Clear();
            }
            #endregion

            #region Attributes

            private TempletStatementAction m_enAction;
            private int m_nNumber;
            private ArrayList m_arrProperties;

            #endregion
        }
        #endregion

        #region DTStatementProperty
        public class DTStatementProperty {

            #region Kind

            public enum Kind {
                In,
                Out
            }

            #endregion

            #region Class DTStatementProperty

            /// <summary>
            /// A new property starts with an empty name and value and the In kind.
            /// </summary>
            public DTStatementProperty() {
                m_sName = "";
                m_sValue = "";
                m_enKind = Kind.In;
            }

            #endregion


            // properties
            #region Properties

            public string Name {
                set { m_sName = value; }
                get { return m_sName; }
            }
            public string Value {
                set { m_sValue = value; }
                get { return m_sValue; }
            }
            public Kind Type {
                set { m_enKind = value; }
                get { return m_enKind; }
            }
            #endregion

            #region Attributes

            private string m_sName;
            private string m_sValue;
            private Kind m_enKind;

            #endregion
        }
        #endregion
    }

    #endregion
}
