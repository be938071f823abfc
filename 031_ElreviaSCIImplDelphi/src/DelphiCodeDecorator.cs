/*
 * Chooses between two Delphi formatting back ends and forwards work to the active one. A per-user
 * registry value sets a static switch. That value is reread on construction and on every Init.
 * When the switch is on, calls go to a lazily created DelphiCodeDecoratorOld. Otherwise they go to
 * a formatter fetched from the service provider and cached process-wide. Decorate replays the
 * inherited changed_areas list into that back end before formatting.
 */
using System;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.IDEInterop;

using Elrevia.Studio.ToolsAPI;

namespace Elrevia.SCI.Impl.Delphi
{
	public class DelphiCodeDecorator : CodeDecoratorImpl
	{
		const string REG_KEY_NAME = "Software\\ZalveTor\\DelphiFormatter";

		/// <summary>
		/// Shared by all instances. It stays null while the service or its formatter is
		/// unavailable, so the lookup is retried on every call.
		/// </summary>
		private static IFormatter formatter = null;

		/// <summary>
		/// Static, so a value read by one instance switches every instance. If the registry key is
		/// absent it keeps its last value, which starts as false.
		/// </summary>
		static private bool useOldDecorator = false;

		private CodeDecoratorImpl decorator;
		private DelphiProject p;

		private IFormatter getInstance()
		{
			if(formatter == null) 
			{
				IFormatterService service = ServiceProvider.Instance.GetService(typeof (IFormatterService)) as IFormatterService;

				if (service != null) 
				{
					formatter = service.getFormatter("delphi");
				}
			}
			return formatter;
		}

		private CodeDecoratorImpl getDecorator()
		{
			if (decorator == null)
				decorator = new DelphiCodeDecoratorOld(p);
			return decorator;
		}


		public DelphiCodeDecorator(Object obj) {
			// try to read old decorator switch
			try 
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_NAME)) 
				{
					// The default "true" applies only when the key exists but lacks the value. A
					// value that fails to cast or parse throws, the catch swallows it, and the
					// switch is unchanged.
					if (key != null)
						useOldDecorator = bool.Parse((string) key.GetValue("USE_OLD_DELPHI_DECORATOR", "true"));
				}
			}
			catch {}

			p = obj as DelphiProject;
			if (useOldDecorator && decorator == null)
				decorator = new DelphiCodeDecoratorOld(p);
		}

		public override void Init(Elrevia.SCI.Impl.Common.Source.SourceProject p)
		{
			// try to read old decorator switch
			try 
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(REG_KEY_NAME)) 
				{
					if (key != null)
						useOldDecorator = bool.Parse((string) key.GetValue("USE_OLD_DELPHI_DECORATOR", "true"));
				}
			}
			catch {}

			// Empties the inherited dirty list so Decorate replays only areas recorded after this
			// Init.
			changed_areas.Clear();

			if (useOldDecorator)
				getDecorator().Init(p);
			else if (getInstance() != null)
				getInstance().init();
		}

		public virtual void SetModified(int start, int end)
		{
			if (useOldDecorator)
				getDecorator().SetModified(start, end);
			else if (getInstance() != null)
				getInstance().setModified(start, end);
		}

		public override string Decorate(string source, bool deepformat)
		{
			int max = changed_areas.Count;

			if (useOldDecorator)
			{
				for (int i = 0; i < max; ++i)
				{
					Dirty changed = (changed_areas[i] as Dirty);
			
					if (changed != null)
						getDecorator().SetModified(changed.start, changed.end);
				}

				return getDecorator().Decorate(source, deepformat);
			}

			if (getInstance() == null)
				return source;

			for (int i = 0; i < max; ++i)
			{
				Dirty changed = (changed_areas[i] as Dirty);
			
				if (changed != null)
					getInstance().setModified(changed.start, changed.end);
			}
			// Always requests a full format regardless of deepformat. With no formatter, the
			// source was already returned unchanged above.
			return getInstance().formatSource(source, true);
		}

		public static string getIndentString(SourceProject p)
		{
			string indent = "  ";

			try 
			{
				string useTabChar = ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("UseTabCharacter").ToString();
				string indentSize = ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("BlockIndent").ToString();
				string tabSize = ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue("TabStops").ToString();

				bool keeptabs = bool.Parse(useTabChar);
				int tabsize = int.Parse(tabSize);
				int tabindent = int.Parse(indentSize);

				if (keeptabs) 
				{
					// For example, BlockIndent 6 and TabStops 4 give one tab plus two spaces. A
					// missing option, a parse failure or a zero tab size falls to the two-space
					// default.
					indent =  new string('\t',tabindent / tabsize) + new string(' ',tabindent % tabsize);
				}
				else
				{
					indent =  new string(' ', tabindent);
				}
			}
			catch {}

			return indent;
		}

	}

}
