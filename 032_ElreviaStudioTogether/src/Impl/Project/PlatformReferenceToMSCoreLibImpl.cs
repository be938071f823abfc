/*
 * A reference from a project to a library known only by name. Its destination is the MSIL project
 * that Cashe keeps with that name used as both the name and the path key.
 */
using Elrevia.Studio.Together.Impl.Project;
using VFS;

using Elrevia.Studio.ToolsAPI;
using System;

namespace Elrevia.Studio.Together.Impl.Project
{
	internal class PlatformReferenceToMSCoreLibImpl : VFS.PlatformReference
	{
		private readonly VFS.PlatformProject source;
		private readonly string name;
		internal PlatformReferenceToMSCoreLibImpl(VFS.PlatformProject source, string name)
		{
			this.source = source;
			this.name = name;
		}

		#region VFS.PlatformReference Members

		public VFS.PlatformProject Source
		{
			get
			{
				return this.source;
			}
		}

		public VFS.PlatformProject Destination
		{
			get
			{
				// Looked up on every access, so after Cashe.SolutionClosing the next access
				// creates a fresh project.
				return Cashe.GetProject(name, name);
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		#endregion

		public override int GetHashCode()
		{
			return this.source.GetHashCode();
		}

		/// <summary>
		/// Equality and the hash use only Source, so any two such references from one project are
		/// equal, whatever their names.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if( obj is PlatformReferenceToMSCoreLibImpl )
			{
				PlatformReferenceToMSCoreLibImpl p = (PlatformReferenceToMSCoreLibImpl) obj;
				if( p.Source.Equals(this.Source) )
					return true;
			} 
			return false;
		}
	}
}
