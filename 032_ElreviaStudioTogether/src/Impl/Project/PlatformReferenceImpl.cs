/*
 * Links a source project to the project that an IDE reference points at. The destination is
 * resolved once, in the constructor, and two references are compared by their two endpoints.
 */
using Elrevia.Studio.Together.Impl.Project;
using VFS;

using Elrevia.Studio.ToolsAPI;

using System;

namespace Elrevia.Studio.Together.Impl.Project
{
	internal class PlatformReferenceImpl : VFS.PlatformReference
	{
		private readonly IOTAReference reference;

		private VFS.PlatformProject myDest, mySource;
		private string myName;
		internal PlatformReferenceImpl(VFS.PlatformProject source, IOTAReference r)
		{
			this.myDest = this.GetDest(r);
			this.mySource = source;
			this.myName = r.Name;
			this.reference = r;
		}

		/// <summary>
		/// First looks for a cached platform project with the same ProjectGUID. Failing that, it
		/// returns the MSIL library project that Cashe keeps for reference.Path, which is created
		/// on first use.
		/// </summary>
		private VFS.PlatformProject GetDest(IOTAReference reference)
		{
			Guid referenceGuid = reference.ProjectGUID;
			foreach (PlatformProjectImpl project in Cashe.PlatformProjects )
				if( project.IOTAProject.ProjectGUID.Equals(referenceGuid) )
					return project;
			return Cashe.GetProject(reference.Name , reference.Path);			
		}

		#region VFS.PlatformReference Members

		public VFS.PlatformProject Source
		{
			get
			{
				return this.mySource;
			}
		}

		public VFS.PlatformProject Destination
		{
			get
			{
				return this.myDest;
			}
		}

		public string Name
		{
			get
			{
				return this.myName;
			}
		}

		public object NativeReference
		{
			get
			{
				return this.reference;
			}
		}

		#endregion

		public override int GetHashCode()
		{
			return this.mySource.GetHashCode() ^ this.myDest.GetHashCode();
		}

		/// <summary>
		/// The name plays no part, so two references with the same source and destination are
		/// equal, which matches the XOR hash.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			if( obj is PlatformReferenceImpl )
			{
				PlatformReferenceImpl p = (PlatformReferenceImpl) obj;
				if( p.Source.Equals(this.Source) && p.Destination.Equals(this.Destination) )
					return true;
			} 
			return false;
		}

		
	}
}
