/*
 * Abstract factory for the legacy layout objects, with one shared instance in a static field.
 * getInstance returns null until some subclass calls setInstance, and each later call replaces the
 * stored instance.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.service.layout
{
	public abstract class LayoutFactory
	{
		public static LayoutFactory getInstance()
		{
			return myInstance;
		}

		internal protected static void  setInstance(LayoutFactory instance)
		{
			myInstance = instance;
		}

		public abstract LayoutOptions createOptions(int layoutType);

		public abstract Layouter createLayouter(LayoutOptions options);

		public abstract LayoutNode createNode();

		public abstract LayoutLink createLink();

		public abstract LayoutIcon createIcon();

		public abstract LayoutPoint createPoint(int x, int y);

		// Constructors
		
		protected LayoutFactory()
		{
		}
		
		// Fields
		private static LayoutFactory myInstance;
	}
}
