/*
 * Gives access to six factories: graph elements, traversals, identification, layout, property
 * descriptors and events. Each getter creates its factory on first read and returns the same
 * instance after that. The identification factory is the long-based implementation.
 */
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.graph.structure;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.identification;
using com.tormera.modules.impl.nlayout.adjustment.property;
using com.tormera.modules.impl.nlayout.events;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.impl.nlayout.graph.structure;
using com.tormera.modules.impl.nlayout.identification;

namespace com.tormera.modules.impl.nlayout
{
public class LayoutFactoryManagerImpl : LayoutFactoryManager
{
    #region Property access
    public virtual GraphElementFactory GraphElementFactory
    {
        get
        {
            if (myGraphElementFactory == null)
            {
                myGraphElementFactory = new GraphElementFactoryImpl();
            }
            return myGraphElementFactory;
        }

    }
    public virtual TraversalFactory TraversalFactory
    {
        get
        {
            if (myTraversalFactory == null)
            {
                myTraversalFactory = new TraversalFactoryImpl();
            }
            return myTraversalFactory;
        }

    }
    public virtual IdentificationFactory IdentificationFactory
    {
        get
        {
            if (myIdentificationFactory == null)
            {
                // Ids are produced by the long-based identification factory.
                myIdentificationFactory = new LongIdentificationFactory();
            }
            return myIdentificationFactory;
        }

    }
    public virtual LayoutFactory LayoutFactory
    {
        get
        {
            if (myLayoutFactory == null)
            {
                myLayoutFactory = new LayoutFactoryImpl();
            }
            return myLayoutFactory;
        }

    }
    public virtual PropertyDescriptorFactory PropertyDescriptorFactory
    {
        get
        {
            if (myPropertyDescriptorFactory == null)
            {
                myPropertyDescriptorFactory = new PropertyDescriptorFactoryImpl();
            }
            return myPropertyDescriptorFactory;
        }

    }
    public virtual EventFactory EventFactory
    {
        get
        {
            if (myEventFactory == null)
            {
                myEventFactory = new EventFactoryImpl();
            }
            return myEventFactory;
        }

    }
    #endregion
    /// <summary>
    /// Typed as the concrete class, while the property returns it as LayoutFactory.
    /// </summary>
    private LayoutFactoryImpl myLayoutFactory;
    /// <summary>
    /// Each remaining field stays null until its property is first read.
    /// </summary>
    private GraphElementFactory myGraphElementFactory;
    private TraversalFactory myTraversalFactory;
    private IdentificationFactory myIdentificationFactory;
    private PropertyDescriptorFactory myPropertyDescriptorFactory;
    private EventFactory myEventFactory;
}
}
