/*
 * Concrete factory for the legacy layout service, mapping each abstract creation call to a type in
 * this namespace: Optioner for options, VertexL for nodes, EdgeL for links, Icon and
 * geometry.Point. The constructor registers the new object as the shared instance, so building one
 * also sets the default factory for later callers.
 */
using System;
using Node = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutNode;
using Layouter = com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public class LayoutFactoryImpl : com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutFactory
	{
		public const System.String oi_className = "com.tormera.modules.impl.nlayout.alg.legacy.LayoutFactoryImpl";
		public LayoutFactoryImpl()
		{
			// Each construction overwrites the shared instance, so getInstance returns the most
			// recently built factory.
			com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutFactory.setInstance(this);
		}
		
		public override com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptions createOptions(int layoutType)
		{
			return new Optioner(layoutType);
		}
		
		public override com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter createLayouter(com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutOptions options)
		{
			// The options must be an Optioner, as made by createOptions; any other LayoutOptions
			// makes this cast throw InvalidCastException.
			return new Layouter((Optioner) options);
		}
		
		public override Node createNode()
		{
			return new VertexL();
		}
		
		public override com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutLink createLink()
		{
			return new EdgeL();
		}
		
		public override com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutIcon createIcon()
		{
			return new Icon();
		}
		
		public override com.tormera.modules.impl.nlayout.alg.legacy.service.layout.LayoutPoint createPoint(int x, int y)
		{
			return new com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point(x, y);
		}
	}
}
