/*
 * Writes the lines of a project formatting run to an IDE output pane. Message keys are resolved
 * through the caller's resource provider, and pane text is written through OutputText.
 */
namespace Elrevia.Studio.Together.Impl.Project
{
	using System;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.IDECore.Output;
	using Elrevia.Together.OpenAPI3.IDECore;

	public class FormatterTracer
	{
		private IResProvider myResourceManager;
		private IIdeOutputPane myPane;
		
		/// <summary>
		/// Each instance adds a new pane titled from the resources, makes the output window visible
		/// and clears the pane, so every formatting run starts with an empty log.
		/// </summary>
		public FormatterTracer()
		{
			myResourceManager = ResourcesAccess.ResManager.CallerResourceProvider();
			string title = myResourceManager.GetString("format_project_pane_title");
			myPane = IdeCoreAccess.IdeOutput.Add(title);
			Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.IdeOutput.Visible = true;
			myPane.Activate();
			myPane.Clear();
			myPane.Activate();
		}
		
		public void traceKey(string key)
		{
			string text = myResourceManager.GetString(key);
			myPane.OutputText(text,  true );
		}
		
		public void traceKey(string key, string p)
		{
			string text = myResourceManager.GetString(key);
			// The resource text serves as the format string, and p fills placeholder {0}.
			text = string.Format(text, p);
			myPane.OutputText(text,  true );
		}

		public void traceKey(string key, string p, string p1)
		{
			string text = myResourceManager.GetString(key);
			text = string.Format(text, p, p1);
			myPane.OutputText(text,  true );
		}

		public void traceKey(string key, string p, string p1, string p2)
		{
			string text = myResourceManager.GetString(key);
			text = string.Format(text, p, p1, p2);
			myPane.OutputText(text,  true );
		}

		public string traceKeyAndReturn(string key)
		{
			string text = myResourceManager.GetString(key);
			myPane.OutputText(text,  true );
			return text;
		}
		
		public string getByKey(string key)
		{
		    return myResourceManager.GetString(key);
		}
		
		public void traceError(string text)
		{
			// The resource text for "error" is prepended directly, with no separator added.
			string errorText = myResourceManager.GetString("error");
			myPane.OutputText(errorText + text ,  true );
		}
		
		public void traceTabbedKey(string key)
		{
			myPane.OutputText("\t",  true );
			string text = myResourceManager.GetString(key);
			myPane.OutputText(text,  true );
		}
		
		public void traceString(string text)
		{
			myPane.OutputText(text,  true );
		}
	
		/// <summary>
		/// Writes nothing to the pane; it throws an Exception carrying the resolved text.
		/// </summary>
		public void traceException(string key)
		{
			string text = myResourceManager.GetString(key);
	        
			throw new Exception(text);
		}
	}
}
