/*
 * Forwards project additions and removals to the SCI model singleton. Each call checks with
 * FindProject first, then makes the change under a lock on SciModelAccess.Model. Init must run
 * before Instance is used, and running it initialises that model.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using VFS;

namespace Elrevia.Studio.Together.Impl.Project
{
	public class SciGate
	{
		internal static SciGate Instance;
		private SciGate()
		{
			SciModelImpl.Init();
		}

		internal static void Init()
		{
			Instance = new SciGate();
		}

		internal void ProjectAdded(PlatformProject p)
		{
			SciProject project = SciModelImpl.Instance.FindProject(p);
			if( project == null )
			{
				lock( SciModelAccess.Model )
				{
					project = SciModelImpl.Instance.AddProject(p);
				}
			}
		}

		internal void ProjectRemoved(PlatformProject p)
		{
			SciProject project = SciModelImpl.Instance.FindProject(p);
			if( project != null )
			{
				lock( SciModelAccess.Model )
				{
					SciModelImpl.Instance.RemoveProject(p);
				}
			}
		}
	}
}
