using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.IDECore.Output
{
///<exclude/>
	public interface IIdeOutputPane
	{
        /// <summary>
        /// Outputs the given text on the pane
        /// </summary>
		void OutputText(string sText);
        /// <summary>
        /// Outputs the given text on the pane
        /// </summary>
        /// <param name="blnActivate">Indicates if the output window gets focus.</param>
        void OutputText(string sText, bool blnActivate);
        /// <summary>
        /// Activates the pane and put it in focus. 
        /// </summary>
		void Activate();
        /// <summary>
        /// Removes all text from the pane 
        /// </summary>
		void Clear();
	}
}
