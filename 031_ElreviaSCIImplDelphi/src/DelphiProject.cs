using System;
using System.Collections;
using System.IO;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Util;
using Elrevia.SCI.Impl.Delphi.DCU;
using Elrevia.SCI.Impl.Delphi.DeepObjects;
using Elrevia.SCI.Impl.Delphi.cache;
using Elrevia.Studio.Delphi.STAPI;
using VFS;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// Source model of one Delphi project: its helper and factories, the gate to the IDE's parser,
	/// the offline node cache and the precompiled units it depends on.
	/// </summary>
	public class DelphiProject : SourceProject
	{
		private DelphiHelper helper;
		private DelphiFactory factory;
		private DelphiGenericFactory genericFactory;
		private DeepNodesGate deepNodeGate;
		private Hashtable offlineNodes;
		private bool loading;

		public DelphiProject(PlatformProject platformProject) : base(platformProject)
		{
			deepNodeGate = new DeepNodesGate(this);
			using (Stream s = platformProject.GetReadStream())
				offlineNodes = new OfflineCache(s).Deserialize();
			DCU_PROJECT.AddDependantProject(this);
		}

		/// <summary>
		/// Unit names compare without regard to case, like all Delphi identifiers.
		/// </summary>
		public static NameEqual GetNameComparer()
		{
			return delegate(string s1, string s2) { return String.Compare(s1, s2, true) == 0; };
		}

		public override Helper Helper
		{
			get
			{
				if (helper == null)
					helper = new DelphiHelper(this);
				return helper;
			}
		}

		public override SciGenericFactory GetGenericFactory()
		{
			if (genericFactory == null)
				genericFactory = new DelphiGenericFactory(this);
			return genericFactory;
		}

		protected override SciFactory GetFactory()
		{
			if (factory == null)
				factory = new DelphiFactory(this);
			return factory;
		}

		protected override NameEqual NameComparator
		{
			get { return GetNameComparer(); }
		}

		/// <summary>
		/// The IDE answers the option "IsDelphiDotNet" with the project's personality; a missing or
		/// non-boolean value reads as false.
		/// </summary>
		internal bool IsDelphiDotNet
		{
			get
			{
				bool isDotNet;
				return Boolean.TryParse(platformProject.GetIDEOption("IsDelphiDotNet"), out isDotNet) && isDotNet;
			}
		}

		internal DeepNodesGate DeepNodeGate
		{
			get { return deepNodeGate; }
		}

		internal INodeHelper DeepNodeHelper
		{
			get { return deepNodeGate.DeepNodeHelper; }
		}

		/// <summary>
		/// Compile unit nodes read from the offline cache, keyed by file name; a parsed file's entry
		/// is cleared.
		/// </summary>
		internal Hashtable OfflineNodes
		{
			get { return offlineNodes; }
		}

		internal DcuProject DCU_PROJECT
		{
			get { return DcuProject.Instance; }
		}

		/// <summary>
		/// A uses clause read while the project loads asks for the project's units again: it gets
		/// the files read so far instead of starting the load over.
		/// </summary>
		public override void EnsureProjectLoaded()
		{
			lock (SciModelAccess.Model)
			{
				if (loading)
					return;
				loading = true;
				try
				{
					base.EnsureProjectLoaded();
				}
				finally
				{
					loading = false;
				}
			}
		}

		internal ICollection ProjectFiles
		{
			get
			{
				EnsureProjectLoaded();
				return files.Values;
			}
		}

		internal IEnumerable Units
		{
			get { return ProjectFiles; }
		}

		/// <summary>
		/// The globals class of the System unit among the precompiled units.
		/// </summary>
		internal SciClass SystemClass
		{
			get
			{
				return DCU_PROJECT.Find((IsDelphiDotNet ? DcuProject.SYSTEM_NAME : DcuProject.SHORT_SYSTEM_NAME) + ".@unitclass") as SciClass;
			}
		}

		/// <summary>
		/// The uses lists changed: the precompiled units the project reaches are read again.
		/// </summary>
		internal void UpdateDependencies()
		{
			DCU_PROJECT.LoadUnits(this);
		}

		protected override SourceNamespace CreateRootNamespace()
		{
			return platformProject.DefaultNamespace.Length == 0 ? new RootNamespace(this) : base.CreateRootNamespace();
		}

		/// <summary>
		/// A Delphi type stands in a unit (031 names a new file after its namespace and writes the unit
		/// header of that name), and the project's root namespace has no name: 036 would write a type
		/// pasted there into a file of no name with no unit header. It goes into a new namespace of the
		/// root instead, which becomes a unit of its own as a package made on the diagram does.
		/// </summary>
		private class RootNamespace : SourceRootNamespace
		{
			internal RootNamespace(SourceProject project) : base(String.Empty, null, project) { }

			protected override SciObject Paste(SciObject obj, SciObject anchor, bool before)
			{
				if (obj is SourceNamespace || obj is SourceNamespaceCopy)
					return base.Paste(obj, anchor, before);
				SciNamespace unit = ((SciProject)project).GetFactory().NewNamesapce();
				return ((SciContainer)base.Paste(unit, null, false)).Paste(obj, anchor, before);
			}
		}

		protected override void OnDeleteSpecific()
		{
			using (Stream s = platformProject.GetWriteStream())
				if (s != null)
					new OfflineCache(s).Serialize(files.Values);
			DCU_PROJECT.RemoveDependantProject(this);
			base.OnDeleteSpecific();
		}
	}
}
