/*
 * Holds the data for one input parameter node of a templet design. It extends the local-variable
 * data with a display name, description, default value and chooser, each shown under the General
 * category of a property grid. CTWWriter writes these values as attributes of the input parameter
 * element.
 */
using System.ComponentModel;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Templet.IO;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class CTWDataInput : CTWDataLocal
	{
		private string m_sDisplayName;
		private string m_sDescription;
		private string m_sDefaultValue;
		private string m_sChooser;

		/// <summary>
		/// Display name and description start as placeholder prompts and the default value starts
		/// empty. Chooser stays null until set, and the writer omits it while it is null or empty.
		/// </summary>
		public CTWDataInput(string sName) : base(sName)
		{
			this.m_sDisplayName		= "Enter display name here...";
			this.m_sDescription		= "Enter description here...";
			this.m_sDefaultValue	= "";
		}

		[CategoryAttribute("General"), DescriptionAttribute("The presentable name of the parameter that will be used in UI")]
		public string DisplayName
		{ 
			get	{ return this.m_sDisplayName; }
			set	{ this.m_sDisplayName = value; }
		}

		[CategoryAttribute("General"), DescriptionAttribute("The brief description of the parameter")]
		public string Description
		{ 
			get	{ return this.m_sDescription; }
			set	{ this.m_sDescription = value; }
		}

		[CategoryAttribute("General"), DescriptionAttribute("The default value of the parameter")]
		public string DefaultValue
		{ 
			get	{ return this.m_sDefaultValue; }
			set	{ this.m_sDefaultValue = value; }
		}

		[CategoryAttribute("General"), DescriptionAttribute("The chooser type of the parameter")]
		public string Chooser
		{ 
			get	{ return this.m_sChooser; }
			set	{ this.m_sChooser = value; }
		}

		/// <summary>
		/// The caption is the bare name, without type or display name.
		/// </summary>
		public override string GetCaption()
		{
			return this.Name;
		}
	}
}
