/*
 * Tree-node data for a templet local variable: a name and a variable type that starts as string.
 * The name also serves as the caption that CTWTreeNode shows for Local nodes.
 */
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using System.ComponentModel;
using System;

namespace Elrevia.Together.DesignPatterns.UI.Templet {
    #region CTWDataLocal

    internal class CTWDataLocal : CTWTreeNodeData {

        #region Class CTWDataLocal

        public CTWDataLocal(string sName) {
            m_sName = sName;
            m_enType = TempletVariableType.TVT_String;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These component-model attributes group and label the property for tools such as a
        /// PropertyGrid.
        /// </summary>
        [Category("General"), Description("The name of the parameter or the variable")]
        public string Name {
            set { m_sName = value; }
            get { return m_sName; }
        }

        [Category("General"), Description("The type of the parameter or the variable")]
        public TempletVariableType Type {
            set { m_enType = value; }
            get { return m_enType; }
        }

        #endregion

        #region GetCaption

        /// <summary>
        /// Returns the name unchanged, so renaming through Name also changes the caption.
        /// </summary>
        public override String GetCaption() {
            return m_sName;
        }

        #endregion

        #region Attributes

        private string m_sName;
        private TempletVariableType m_enType;

        #endregion
    }

    #endregion
}
