/*
 * Provides output panes: a default one, one looked up by name, and new ones added by name; Visible
 * can also be set.
 */
namespace Elrevia.Together.OpenAPI3.IDECore.Output
{
///<exclude/>
	public interface IIdeOutput
	{
		IIdeOutputPane DefaultPane
		{
			get;
		}
	
		IIdeOutputPane this[string sName]
		{
			get;
		}
	
		IIdeOutputPane Add(string sName);
		bool Visible { get; set; }
	}
}
