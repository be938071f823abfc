/*
 * Base plugin that records its lifecycle stage in protected flags. OnPreload and OnPostload each
 * set their own flag, and OnUnload clears the load flags and sets unLoaded; the base class itself
 * never sets Loaded.
 */
namespace Elrevia.Together.OpenAPI3.Extensibility
{
	public abstract class TogetherPlugin : ITogetherPlugin
	{
		protected bool preLoaded;
		protected bool Loaded;
		protected bool postLoaded;
		protected bool unLoaded;

		public abstract void OnLoad();

		public virtual void OnInstall()
		{
		}

		public virtual void OnUnload()
		{
			preLoaded = false;
			Loaded = false;
			postLoaded = false;
			unLoaded = true;
		}

		public virtual void OnPreload()
		{
			this.preLoaded = true;
		}

		public virtual void OnPostload()
		{
			this.postLoaded = true;
		}	
	}
}
