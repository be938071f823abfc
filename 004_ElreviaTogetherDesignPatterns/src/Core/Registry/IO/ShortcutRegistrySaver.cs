/*
 * Writes the shortcut tree to the user's shortcut XML file, stamped with the current version that
 * the loader compares when deciding whether to merge the defaults. The root itself is not written,
 * only its children, each as a nested shortcut element. A read-only file is saved only after the
 * user agrees to clear its read-only flag.
 */
#region

using System;
using System.IO;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Registry;
using Elrevia.Together.DesignPatterns.Gate;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

#endregion

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
	internal class ShortcutRegistrySaver 
	{
		private PatternShortcutRegistry m_objRegistry;

		#region constructors

		public ShortcutRegistrySaver(
			PatternShortcutRegistry objRegistry)
		{
			m_objRegistry = objRegistry;
		}

		private string FileName
		{
			get
			{
				return Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetUserFileToWrite("ShortcutRegistry.xml");
			}
		}

		public bool Save()
		{
			bool bRc = false;

			try
			{
				string fileName = FileName;

				XDocument objXmlDocument
					= new XDocument(fileName, "shortcuts", "UTF-8");

				// Clearing the root drops whatever the document held, so the save fully replaces
				// the content.
				objXmlDocument.Root.Clear();
				objXmlDocument.Root.SetAttribute("version", Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetVersion());
		
				for (int i = 0; i < m_objRegistry.Root.Count; i++)
				{
					SaveShortcutItems(objXmlDocument.Root, m_objRegistry.Root[i]);
				}
                

				if (File.Exists(fileName))
				{
					FileAttributes attr = File.GetAttributes(fileName);
					if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
					{
						String sMessage
							= DPResources.GetString("$dlg_pattern_organizer_message_overwrite");

						String sTitle
							= DPResources.GetString("$dlg_pattern_organizer_title_overwrite");

						System.Windows.Forms.DialogResult answer
							= System.Windows.Forms.MessageBox.Show(
								sMessage,
								sTitle,
								System.Windows.Forms.MessageBoxButtons.YesNo,
								System.Windows.Forms.MessageBoxIcon.Question);

						if(System.Windows.Forms.DialogResult.Yes == answer)
						{
							// XOR clears the flag here because it is known to be set; the other
							// attributes stay as they are.
							File.SetAttributes(fileName, attr ^ FileAttributes.ReadOnly);
						}
					}

					// Read again so that a No answer, or a flag that could not be cleared, returns
					// false without saving.
					attr = File.GetAttributes(fileName);
					if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
					{
							return bRc;
					}
				}

				objXmlDocument.Save();
				bRc = true;
			}
			catch(Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}
			}

			return bRc;
		}

		#endregion constructors
				
		#region private methods

		/// <summary>
		/// Pre-order walk: each node is written before its children, which nest under its element.
		/// </summary>
		internal static void SaveShortcutItems(
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlParentNode,
            Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem objShortcut)
		{
			XDocNode objXmlNode
				= SaveShortcutItem(objXmlParentNode, objShortcut);

			for (int i = 0; i < objShortcut.Count; i++)
			{
				SaveShortcutItems(objXmlNode, objShortcut[i]);
			}
		}

		/// <summary>
		/// Writes the attributes LoadNode reads back: description only for folders that have text,
		/// upid only for Shortcut items. The id is written, but the loader assigns new ids instead
		/// of reading it.
		/// </summary>
		internal static XDocNode SaveShortcutItem(
			XDocNode objXmlParentNode, 
            Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem objShortcut)
		{
			XDocNode objXmlNode = objXmlParentNode.AddNode("shortcut");
			objXmlNode.SetAttribute("id", objShortcut.Id.ToString());
			objXmlNode.SetAttribute("name", objShortcut.Name);
			
			if (objShortcut.Type == PatternShortcutType.Folder && objShortcut.FolderDescription != null && objShortcut.FolderDescription.Length > 0)
			{
				objXmlNode.SetAttribute("description", objShortcut.FolderDescription);
			}

			objXmlNode.SetAttribute(
				"type",
				DataConverter.PatternShortcutType2Str(objShortcut.Type));
			
			if (PatternShortcutType.Shortcut == objShortcut.Type)
			{
				objXmlNode.SetAttribute("upid", objShortcut.UPID);	
			}

			objXmlNode.SetAttribute(
				"visible",
				DataConverter.Bool2Str(objShortcut.Visible));

			return objXmlNode;
		}

		#endregion
		
	}

}
