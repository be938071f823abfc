/*
 * Plugin entry class: OnLoad only sets the Loaded flag once, and getString looks up localized
 * text.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.IDECore;
using System.Windows.Forms;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.MDLImport
{
	public class MDLImportModule : TogetherPlugin
	{

        public override void OnLoad()
        {
            if (Loaded)
            {
                return;
            }
            Loaded = true;        
		}
        /// <summary>
        /// Resolves a key through the caller's resource provider; used for grid column names and
        /// messages.
        /// </summary>
        public static string getString(string key)
        {
            return ResManager.CallerResourceProvider().GetString(key);
        }
	}//END PLuginType Class
}
