using System;

using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.GenDoc {

	/// <summary>
	/// Writes localized progress messages to a single named IDE output pane.
	/// </summary>
	public class GenDocTracer {
		private IResProvider myResourceManager;
		private IIdeOutputPane myPane;

		public GenDocTracer() {

			myResourceManager = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider();

			// Getting the pane title from the resources file.
			string paneTitle = myResourceManager.GetString("pane_title");

			// A lookup of a pane that does not exist may throw, so any error is treated as absent
			// and the pane is created below.
			try {
				// Trying to get out pane.
				myPane = IdeCoreAccess.IdeOutput[paneTitle];
			} catch {
			}
			if (myPane == null) {
				// If out pane doesn't exist then we create it
				myPane = IdeCoreAccess.IdeOutput.Add(paneTitle);
			}
			// Showing our pane
			IdeCoreAccess.IdeOutput.Visible = true;
			// The pane is activated before clearing and again after, so it ends up both empty and
			// in front.
			myPane.Activate();

			// Cleaning our pane
			myPane.Clear();

			myPane.Activate();
		}

		public void traceKey(string key) {
			// Is being generated for right key in resources file.
			string message = myResourceManager.GetString(key);
			myPane.OutputText(message, true);
		}
		
		//p - parametr which need to add in that string
		public void traceKey(string key, string p) {
			// Is being generated for right key in resources file.
			string message = myResourceManager.GetString(key);
			// The resource string must hold {0}; more placeholders than arguments make
			// String.Format throw.
			message = String.Format(message, p);
			myPane.OutputText(message, true);
		}

		public void traceKey(string key, string p, string p1) {
			// Is being generated for right key in resources file.
			string message = myResourceManager.GetString(key);
			message = String.Format(message, p, p1);
			myPane.OutputText(message, true);
		}

		public void traceKey(string key, string p, string p1, string p2) {
			// Is being generated for right key in resources file.
			string message = myResourceManager.GetString(key);
			message = String.Format(message, p, p1, p2);
			myPane.OutputText(message, true);
		}
		
		public string traceKeyAndReturn(string key) {
			// Is being generated for right key in resources file.
			string message = myResourceManager.GetString(key);
			myPane.OutputText(message, true);

			return message;
		}			

		public string getByKey(string key) {
			return myResourceManager.GetString(key);
		}

		public void traceError(string text) {
			string label = myResourceManager.GetString("error");
			// Prefixes the localized error label to the text with no separator added here.
			myPane.OutputText(label + text, true);
		}

		public void traceWarning(string text) {
			String label = myResourceManager.GetString("warning");
			myPane.OutputText(label + text, true);
		}

		public void traceTabbedKey(string key) {
			myPane.OutputText("\t", true);
			String message = myResourceManager.GetString(key);
			myPane.OutputText(message, true);
		}

		public void traceString(string text) {
			myPane.OutputText(text, true);
		}

		/// <summary>
		/// Always throws, with the localized message as its text.
		/// </summary>
		public void traceException(string key) {
			String exceptionStr = myResourceManager.GetString(key);
			throw new Exception(exceptionStr);
		}
	}
}
