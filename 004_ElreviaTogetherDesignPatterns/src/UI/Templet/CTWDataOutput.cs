/*
 * Data for an output parameter node; it adds only a caption equal to its name.
 */
using Elrevia.Together.InternalAPI.Util.XmlUtil;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	internal class CTWDataOutput : CTWDataLocal
	{
		public CTWDataOutput(string sName) : base(sName)
		{
		}

		public override string GetCaption()
		{
			return this.Name;
		}
	}
}
