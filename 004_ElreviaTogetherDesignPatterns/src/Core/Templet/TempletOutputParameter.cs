/*
 * Output parameter of a template, adding nothing beyond a TempletVariable's name, type and value.
 */
namespace Elrevia.Together.DesignPatterns.Core.Templet {
	internal class TempletOutputParameter : TempletVariable, InternalAPI.Templet.ITempletOutputParameter {
		public TempletOutputParameter(string sName, InternalAPI.Templet.TempletVariableType enType) : base(sName, enType) {}
	}
}
