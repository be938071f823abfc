/*
 * Holds the property-grid data for one statement node of a templet design: the action, its ordinal
 * number kept as text, and whether an existing model element is used. CTWWriter writes each value
 * as an attribute of a stmt element.
 */
using System;
using System.ComponentModel;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class CTWDataStatement : CTWTreeNodeData
	{
		private TempletStatementAction m_enAction;
		private string m_sNumber;
		private bool m_bUseExistent;

		/// <summary>
		/// New statements default to Create with number "10"; UseExistent starts false.
		/// </summary>
		public CTWDataStatement()
		{
			this.m_enAction	= TempletStatementAction.Create;
			this.m_sNumber	= "10";
		}

		[CategoryAttribute("General"),
		 DescriptionAttribute("The action that will be performed by the statement")]
		public TempletStatementAction Type
		{ 
			get	{ return this.m_enAction; }
			set	{ this.m_enAction = value; }
		}

		[CategoryAttribute("General"), DescriptionAttribute("The ordinal number of the statement")]
		public string Number
		{ 
			get	{ return this.m_sNumber; }
			set	{ this.m_sNumber = value; }
		}

		/// <summary>
		/// Builds "#", then the number, then the action word, for example "#10 Create". An action
		/// other than Create, Let or Call gives just "#10".
		/// </summary>
		public override string GetCaption()
		{
			string retVal = "#" + this.m_sNumber;

			switch (this.m_enAction)
			{
				case TempletStatementAction.Create:
					retVal = retVal + " Create";
					break;

				case TempletStatementAction.Let:
					retVal = retVal + " Let";
					break;
			
				case TempletStatementAction.Call:
					retVal = retVal + " Call";
					break;
			}

			return retVal;
		}

		[CategoryAttribute("General"),
		 DescriptionAttribute("Use existent model element")]
		public bool UseExistent
		{ 
			get	{ return this.m_bUseExistent; }
			set	{ this.m_bUseExistent = value; }
		}
	}
}
