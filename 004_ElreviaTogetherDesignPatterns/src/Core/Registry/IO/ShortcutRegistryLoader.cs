/*
 * Builds the in-memory shortcut tree from the user's shortcut XML file, then merges in the default
 * file when versions differ and the file of every shared pattern home. Merging takes two passes:
 * CheckNode sets exist="true" on each node whose subtree brings no unknown upid, then MergeNode
 * skips those subtrees, reuses folders of the same name and adds the rest. Names and descriptions
 * starting with "$" are looked up in m_htLocalProperties, which each file read replaces with its
 * own properties. invalidateStatus links each shortcut to its registry item by upid.
 */
#region

using System;
using System.Collections;


#endregion

namespace Elrevia.Together.DesignPatterns.Core.Registry.IO
{
	internal class ShortcutRegistryLoader 
	{
		/// <summary>
		/// Shared by every instance and never reset, so ids keep rising across loads; it is
		/// incremented before use, so the first shortcut gets 11.
		/// </summary>
		private static int id = 10;

		#region constructors

		public ShortcutRegistryLoader(
			PatternShortcutRegistry objRegistry)
		{
			m_objRegistry = objRegistry;
		}

		#endregion constructors

		private string FileName
		{
			get
			{
				return Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetUserFileToRead("ShortcutRegistry.xml");
			}
		}

		#region public methods

		public bool Load()
		{
			// Cleared first, so a failed load leaves the tree empty or partly filled and returns
			// false.
			m_objRegistry.Clear();
			
			bool bRc = false;

			try
			{
				string fileName = FileName;

				// Strips the extension to name the matching properties file, so
				// dir\ShortcutRegistry.xml gives dir\ShortcutRegistry. A path with no dot makes
				// Substring throw, which ends in a false result.
				string keyFile = fileName.Substring(0, fileName.LastIndexOf("."));				
				m_htLocalProperties
					= new ExtendedProperties(keyFile);

				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument objXmlDocument
					= new Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument(fileName, "shortcuts");

				// load shortcut items
				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
					= objXmlDocument.Root.GetChilds("shortcut");

				objChilds.SetParentFilter(objXmlDocument.Root, true);

				for (int i = 0; i < objChilds.Count; i++)
				{
					Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode = objChilds[i];
					LoadNode(
							objXmlNode,
							m_objRegistry.Root as PatternShortcutItem);
				}

				string version = objXmlDocument.Root.GetAttribute("version");

				// The default file is merged only when the user file carries another version and
				// is not itself the default file.
				if (!Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetVersion().Equals(version)
					&& !fileName.Equals(Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetDefaultFileToRead("ShortcutRegistry.xml")))
					{
						tryMerge(version);
					}

				
				// Shared homes are merged on every successful read; their failures are traced
				// inside and do not change the result.
				mergeSharedPatterns();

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

		public void invalidateStatus()
		{
			invalidateStatus(
				m_objRegistry.Root,
				Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternRegistryAccess.PatternRegistry);
		}

		#endregion

		#region private methods

		/// <summary>
		/// Only Shortcut items are linked, while folders just pass the walk on to their children; a
		/// null upid sets RegistryItem to null.
		/// </summary>
		private void invalidateStatus(
			Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item,
			Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternRegistry registry)
		{
			if (Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType.Shortcut.Equals(item.Type))
			{
				string upid = item.UPID;
						
				Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternRegistryItem objFind
					= null;
				
				if (null != upid)
				{
					objFind = registry.FindItem(upid);
				}

				item.RegistryItem = objFind;
			}
			
			// foreach child
			for (
				int i = 0;
				i < item.Count;
				i++)
			{
				// get child
				Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem child
					= item[i];				

				invalidateStatus(child, registry);
            }
		}
		
		/// <summary>
		/// The known upids are taken once before any shared file is read, so shortcuts added by one
		/// shared file do not count as known when the next is checked. Each file has its own try,
		/// so a missing or bad file skips only that file, and m_htLocalProperties is left holding
		/// the properties of the last file read.
		/// </summary>
		public void mergeSharedPatterns()
		{
			string[] dirs = Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetSharedPatternHome();
			if (dirs.Length == 0)
			{
				return;
			}

			Hashtable upids = m_objRegistry.GetAllUpids();

			for (int i = 0; i < dirs.Length; i++)
			{
				string fileName = dirs[i] + "\\ShortcutRegistry.xml";

				try
				{
					string keyFile = fileName.Substring(0, fileName.LastIndexOf("."));				
					m_htLocalProperties
					= new ExtendedProperties(keyFile);

					Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument objXmlDocument
						= new Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument(fileName, "shortcuts");
				
					// load shortcut items
					Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
						= objXmlDocument.Root.GetChilds("shortcut");

					objChilds.SetParentFilter(objXmlDocument.Root, true);
		
					for (int j = 0; j < objChilds.Count; j++)
					{
						Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode = objChilds[j];
						CheckNode(objXmlNode, upids);
					}
					
					
					// Marking must finish for the whole document before merging, because MergeNode
					// relies on the exist attributes it leaves.
					for (int j = 0; j < objChilds.Count; j++)
					{
						Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode = objChilds[j];
						MergeNode(
								objXmlNode,
								m_objRegistry.Root as PatternShortcutItem);						
					}
				}
				catch(Exception e)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					{
						Tracer.Trace(Tracer.ERROR, e);
					}
				}
			}
		}

		/// <summary>
		/// Merges the default shortcut file into the tree loaded from the user file, using the same
		/// two-pass check and merge as the shared files.
		/// </summary>
		private void tryMerge(string oldVersion)
		{
			string fileName = Elrevia.Together.DesignPatterns.Gate.FolderGate.GetInstance().GetDefaultFileToRead("ShortcutRegistry.xml");
				
			Hashtable upids = m_objRegistry.GetAllUpids();

			try
			{
				string keyFile = fileName.Substring(0, fileName.LastIndexOf("."));				
				m_htLocalProperties
					= new ExtendedProperties(keyFile);

				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument objXmlDocument
					= new Elrevia.Together.InternalAPI.Util.XmlUtil.XDocument(fileName, "shortcuts");
				
				// load shortcut items
				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
					= objXmlDocument.Root.GetChilds("shortcut");

				objChilds.SetParentFilter(objXmlDocument.Root, true);
		
				for (int j = 0; j < objChilds.Count; j++)
				{
					Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode = objChilds[j];
					CheckNode(objXmlNode, upids);
				}
					
					
				for (int j = 0; j < objChilds.Count; j++)
				{
					Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode = objChilds[j];
					MergeNode(
						objXmlNode,
						m_objRegistry.Root as PatternShortcutItem);						
				}
			}
			catch(Exception e)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, e);
				}
			}
		}

		/// <summary>
		/// A node marked exist is skipped together with its whole subtree. A folder is matched by
		/// resolved name against the parent's existing folders, and the first match is reused so
		/// its children merge into it; any other node gets a new item with the next id. Example: a
		/// shared folder holding shortcut A, already known, and shortcut B, new, reuses the
		/// same-named folder, skips A and adds B.
		/// </summary>
		private void MergeNode(
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode,
			PatternShortcutItem objParentShortcut)
		{
			if ("true".Equals(objXmlNode.GetAttribute("exist"))) return;
			// load name
			string name = objXmlNode.GetAttribute("name");

			if ((name != null) && name.StartsWith("$") && m_htLocalProperties.ContainsKey(name))
			{
				name = (m_htLocalProperties[name]) as String;
			}

			Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType type
				= DataConverter.Str2PatternShortcutType(objXmlNode.GetAttribute("type"));

			

			PatternShortcutItem old = null;

			if (Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType.Folder.Equals(type))
			{
				for (int i = 0; i < objParentShortcut.Count; i++)
				{
					Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item = objParentShortcut[i];
					if (Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType.Folder.Equals(item.Type))
					{
						if (item.Name.Equals(name))
						{
							old = item as PatternShortcutItem;
							break;
						}
					}
				}
			}
			
			if (null == old)
			{
				PatternShortcutItem objShortcut = new PatternShortcutItem(m_objRegistry, objParentShortcut);
				id++;
				objShortcut.SetId(id);
				
				objShortcut.Name = name;			
				objShortcut.Type = type;
			
				if (Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType.Shortcut == objShortcut.Type)
				{
					objShortcut.UPID = objXmlNode.GetAttribute("upid");
				}

				objShortcut.Visible
					= DataConverter.Str2Bool(objXmlNode.GetAttribute("visible"));

				objParentShortcut.InternalAdd(objShortcut);

				old = objShortcut;
			}
			

			// load shortcut items
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
				= objXmlNode.GetChilds("shortcut");

			objChilds.SetParentFilter(objXmlNode, true);
		
			for (int i = 0; i < objChilds.Count; i++)
			{
				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objChildXmlNode = objChilds[i];
				MergeNode(objChildXmlNode, old);
			}
		}

		/// <summary>
		/// Returns true when neither the node nor any descendant has a non-empty upid missing from
		/// merge, and then sets exist="true" so MergeNode skips it. Because &amp;= still evaluates
		/// every child, all descendants get checked and marked even after one returns false. A node
		/// without an upid counts as known, so an empty folder is marked and never merged.
		/// </summary>
		private bool CheckNode(
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode,
			Hashtable merge)
		{
			// null-->need process
			bool needMerge = true;

			string upid = objXmlNode.GetAttribute("upid");

			if (upid != null && upid.Length > 0 && !merge.ContainsKey(upid))
			{
				needMerge = false;
			}
									
			// load shortcut items
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
				= objXmlNode.GetChilds("shortcut");

			objChilds.SetParentFilter(objXmlNode, true);
		
			for (int i = 0; i < objChilds.Count; i++)
			{
				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objChildXmlNode = objChilds[i];
				needMerge &= CheckNode(objChildXmlNode, merge);
			}

			if (needMerge)
			{
				objXmlNode.SetAttribute("exist", "true");
			}
			return needMerge;
		}

		/// <summary>
		/// Recreates one shortcut and its subtree from the XML. The id stored in the file is not
		/// read; a fresh one comes from the static counter. A "$" key not found in the properties
		/// stays as the raw text, and a found value that is not a string becomes null.
		/// </summary>
		private void LoadNode(
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objXmlNode,
			PatternShortcutItem objParentShortcut)
		{
			// create shortcut
			PatternShortcutItem objShortcut = new PatternShortcutItem(m_objRegistry, objParentShortcut);
			id++;
			objShortcut.SetId(id);

			// load name
			string name = objXmlNode.GetAttribute("name");
		
			if ((name != null) && name.StartsWith("$") && m_htLocalProperties.ContainsKey(name))
			{
				name = (m_htLocalProperties[name]) as String;
			}
			
			objShortcut.Name = name;	
		
			string description = objXmlNode.GetAttribute("description");
			
			if ((description != null) && description.StartsWith("$") && m_htLocalProperties.ContainsKey(description))
			{
				description = (m_htLocalProperties[description]) as String;
			}

			objShortcut.FolderDescription = description;

			// load type
			objShortcut.Type	
				= DataConverter.Str2PatternShortcutType(objXmlNode.GetAttribute("type"));

			// load upid
			if (Elrevia.Together.DesignPatterns.InternalAPI.Registry.PatternShortcutType.Shortcut == objShortcut.Type)
			{
				objShortcut.UPID = objXmlNode.GetAttribute("upid");
			}

			// load visible flag
			objShortcut.Visible
				= DataConverter.Str2Bool(objXmlNode.GetAttribute("visible"));

			// add shortcut to parent
			objParentShortcut.InternalAdd(objShortcut);

			// load shortcut items
			Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNodes objChilds
				= objXmlNode.GetChilds("shortcut");

			objChilds.SetParentFilter(objXmlNode, true);
		
			for (int i = 0; i < objChilds.Count; i++)
			{
				Elrevia.Together.InternalAPI.Util.XmlUtil.XDocNode objChildXmlNode = objChilds[i];
				LoadNode(objChildXmlNode, objShortcut);
			}		
		}

		#endregion

		#region fields

		private PatternShortcutRegistry m_objRegistry;
		/// <summary>
		/// Properties for "$" names, replaced in turn by Load, tryMerge and each shared file.
		/// </summary>
		private System.Collections.Hashtable m_htLocalProperties;

		#endregion
	}
}
