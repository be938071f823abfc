/*
 * Data for one property line under a statement node: name, value and direction (in or out), with a
 * caption for display.
 */
using System.ComponentModel;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class CTWDataStatementProperty : CTWTreeNodeData
	{
		private string m_sName;
		private string m_sValue;
		private TempletStatementPropertyKind m_enKind;

		/// <summary>
		/// New properties start as inputs with an empty name and value.
		/// </summary>
		public CTWDataStatementProperty()
		{
			this.m_sName = "";
			this.m_sValue = "";
			this.m_enKind = TempletStatementPropertyKind.In;
		}

		[CategoryAttribute("General"), DescriptionAttribute("The name of the statement property")]
		public string Name
		{ 
			get	{ return this.m_sName; }
			set	{ this.m_sName = value; }
		}

		[CategoryAttribute("General"), DescriptionAttribute("The value of the statement property")]
		public string Value
		{ 
			get	{ return this.m_sValue; }
			set	{ this.m_sValue = value; }
		}

		[CategoryAttribute("General"),
		 DescriptionAttribute("The type (input/output) of the statement property")]
		public TempletStatementPropertyKind Type
		{ 
			get	{ return this.m_enKind; }
			set	{ this.m_enKind = value; }
		}

		/// <summary>
		/// Any kind other than In is captioned as out, so a property named target of kind Out reads
		/// "out target".
		/// </summary>
		public override string GetCaption()
		{
			string retVal = (this.m_enKind == TempletStatementPropertyKind.In) ? "in " : "out ";

			return retVal + this.m_sName;
		}
	}
}
