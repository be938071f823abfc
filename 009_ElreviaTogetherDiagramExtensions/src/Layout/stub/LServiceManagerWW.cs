/*
 * Supplies the layout engine's service lookup from two static tables that the constructor fills
 * through init. One maps interface types to implementation types that getImplementation creates
 * fresh on each request. The other lists five algorithm descriptors under the Algorithm type,
 * which services hands out through an enumerator adapter. Each descriptor's "handler" value is one
 * of the algorithm names that PropertyManagerImpl.toString produces. The nested shape creator
 * turns layout items, rectangles or polygons into shapes.
 */
using System;
using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.DiagramExtensions.Layout.stub {
    public class LServiceManagerWW:com.tormera.modules.nlayout.LServiceManager {
        /// <summary>
        /// Static, and replaced by a new Hashtable on every construction, so the last manager built
        /// sets what every instance returns.
        /// </summary>
        private static Hashtable ourServices;
        /// <summary>
        /// Keyed by the requested interface type and valued by the concrete type to create, with no
        /// instance cached.
        /// </summary>
        private static Hashtable ourImplementationMap = new Hashtable();
        
	    public LServiceManagerWW() {
		    init();
	    }
	
	    /// <summary>
	    /// Returns null for a null type, an empty enumeration for a type with no registered list,
	    /// and otherwise a fresh adapter over the shared list.
	    /// </summary>
	    public override IEnumerator services(System.Type serviceClass) {
		    if(serviceClass==null) {
			    return null;
		    }	
		    ArrayList result = (ArrayList) ourServices[serviceClass];
		    if(result == null) {
			    return com.tormera.modules.impl.nlayout.util.CollectionUtil.EMPTY_ENUMERATION;
		    }
		    return (IEnumerator) new LServiceEnumeration(result);
	    }
	
	    /// <summary>
	    /// A new instance is built on every call. An unregistered type reaches
	    /// Activator.CreateInstance with null, which throws, and the catch turns that failure, like
	    /// any other creation failure, into a null result.
	    /// </summary>
	    public override Object getImplementation(System.Type classToImplement) {
		    if(classToImplement==null) {
			    return null;
		    }	
		    System.Type iml = (System.Type) ourImplementationMap[classToImplement];
		    Object result = null;
		    try {
			    result = Activator.CreateInstance(iml);
		    } catch(Exception){
		    }
		    return result;
	    }

	    /// <summary>
	    /// Must run before services or getImplementation is used, which the constructor guarantees.
	    /// </summary>
	    private void init() {
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.LayoutFactoryManager)] = typeof(com.tormera.modules.impl.nlayout.LayoutFactoryManagerImpl);
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.UtilManager)] = typeof(com.tormera.modules.impl.nlayout.UtilManagerImpl);
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.LayoutFactoryManager)] = typeof(com.tormera.modules.impl.nlayout.LayoutFactoryManagerImpl);
		    // Nested types are registered by their own Type, so they need a public parameterless
		    // constructor for Activator.CreateInstance.
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.graph.ShapeCreator)] = typeof(LServiceManagerWW.ShapeImplCreator);
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.adjustment.ModulePropertiesInfo)] = typeof(ModulePropertiesInfoImpl);
		    ourImplementationMap[typeof(com.tormera.modules.nlayout.graph.AffineTransformCreator)] = typeof(AffineTransformImpl.Creator);
		    ourImplementationMap[typeof(com.tormera.modules.impl.nlayout.LoggerCreator)] = typeof(LoggerImpl.Creator);
		    ourImplementationMap[typeof(com.tormera.modules.impl.nlayout.TestCreator)] = typeof(TestImpl.Creator);
		
		    ArrayList result = new ArrayList();

		    // The second argument is what getLocalisedPropertyValue returns for "algname", not the
		    // "algname" property set below.
		    AlgorithmLService algService = new AlgorithmLService(typeof(com.tormera.modules.impl.nlayout.alg.old.SugiyamaAlgorithm), "sugiyama");
		    // Property values are stored as plain strings and read back through getPropertyValue.
		    algService.putProperty("layoutquality", "80 50");
		    algService.putProperty("layouttype", "CLASS ANY");
		    algService.putProperty("algname", "algorithm_sugiyama_name");
		    algService.putProperty("handler", "sugiyama");
		    result.Add(algService );

		    algService = new AlgorithmLService(typeof(com.tormera.modules.impl.nlayout.alg.old.SpringEmbedder), "spring_embedder");
		    algService.putProperty("layoutquality", "80 30");
		    algService.putProperty("layouttype", "CLASS ANY");
		    algService.putProperty("algname", "spring_embedder_name");
		    algService.putProperty("handler", "spring_embedder");
		    result.Add(algService );
			   
		    algService = new AlgorithmLService(typeof(com.tormera.modules.impl.nlayout.alg.tree.TreeAlgorithm), "tree");
		    algService.putProperty("layoutquality", "90 70 30");
		    algService.putProperty("layouttype", "USECASE CLASS ANY");
		    algService.putProperty("algname", "algorithm_tree_name");
		    algService.putProperty("handler", "tree");
		    result.Add(algService);
		    
		    algService = new AlgorithmLService(typeof(com.tormera.modules.impl.nlayout.alg.orthogonal.OrthogonalAlgorithm), "orthogonal");
		    algService.putProperty("layoutquality", "96 70 49");
		    algService.putProperty("layouttype", "CLASS COMPONENT ANY");
		    algService.putProperty("algname", "algorithm_orthogonal_name");
		    algService.putProperty("handler", "orthogonal");
		    result.Add(algService);

		    algService = new AlgorithmLService(typeof(com.tormera.modules.impl.nlayout.alg.legacy.LegacyAlgorithm), "legacy");
		    algService.putProperty("layoutquality", "99 70");
		    algService.putProperty("layouttype", "CLASS ANY");
		    algService.putProperty("algname", "algorithm_legacy_name");
		    algService.putProperty("handler", "legacy");
		    result.Add(algService);

		    // The list becomes visible only at this point, after all five descriptors are added.
		    ourServices = new Hashtable();
		    ourServices[typeof(com.tormera.modules.nlayout.algorithm.Algorithm)] = result;	
	    }
	
	    /// <summary>
	    /// Adapts the list's own enumerator and caches each element as it is advanced, so Current
	    /// stays valid between MoveNext calls. Current is null before the first MoveNext.
	    /// </summary>
	    private class LServiceEnumeration:IEnumerator {
			
		    private Object tempAuxObj;
		    private ArrayList servicesArray;
		    private IEnumerator myInternalIterator;
			
            public LServiceEnumeration(ArrayList servicesArray) {
			    this.servicesArray = servicesArray;
			    myInternalIterator = servicesArray.GetEnumerator();
		    }
			
		    /// <summary>
		    /// Reads the element only when the inner enumerator advanced, so Current keeps its last
		    /// value once the end is reached.
		    /// </summary>
		    public virtual bool MoveNext() {
			    bool result = hasMoreElements();
			    if (result) {
				    tempAuxObj = nextElement();
			    }
			    return result;
		    }
		    public virtual void Reset() {
			    tempAuxObj = null;
		    }
		    public virtual Object Current {
			    get {
				    return tempAuxObj;
			    }
		    }
		
		    public virtual bool hasMoreElements() {
			    return myInternalIterator.MoveNext();
		    }
		    
		    public virtual Object nextElement() {
			    return myInternalIterator.Current;
		    }
	    }

	    /// <summary>
	    /// Describes one layout algorithm: its Type, a name returned for "algname", and a string
	    /// property map.
	    /// </summary>
	    private class AlgorithmLService : com.tormera.modules.nlayout.LService {
	        
	        System.Type myClass;
		    public virtual System.Type ServiceClass { 
                get {
			        return myClass;	
		        }
	        }

		
		    private Hashtable myPropertyMap = new Hashtable();
		    private String myLocalizedAlgorithmName;
		
		    public AlgorithmLService(System.Type algorithmClass, String localizedAlgorithmName) {
			    myClass = algorithmClass;
			    myLocalizedAlgorithmName = localizedAlgorithmName;
		    }

		    /// <summary>
		    /// Answers only the "algname" key. For example, the tree descriptor returns "tree"
		    /// here, while getPropertyValue("algname") returns "algorithm_tree_name".
		    /// </summary>
		    public virtual String getLocalisedPropertyValue(String name) {
			    if (name == null || !name.Equals("algname")) {
				    return null;
			    }
			    return myLocalizedAlgorithmName;
		    }

		    public virtual String getPropertyValue(String name) {
			    if (name == null) {
				    return null;
			    }
			    // The Hashtable indexer returns null for a key that was never put.
			    return (String) myPropertyMap[name];
		    }

		    public virtual void putProperty(String name, String value) {
			    // Null names are ignored, because a Hashtable rejects a null key.
			    if (name != null) {
				    myPropertyMap[name] = value;
			    }
		    }
		
	    }

	    /// <summary>
	    /// Builds a Shape from one of three area kinds and throws SystemException for anything
	    /// else.
	    /// </summary>
	    public class ShapeImplCreator:com.tormera.modules.nlayout.graph.ShapeCreator {

	    public virtual com.tormera.modules.nlayout.graph.Shape createShape(Object areaObject) {
		    if (areaObject is ILayoutItem) {
			    return new ShapeImpl((ILayoutItem) areaObject);
		    }
		    else if ( areaObject is System.Drawing.Rectangle ){
			    // A Rectangle is wrapped in a layout item adapter first, so every ShapeImpl is
			    // built from an ILayoutItem.
			    return new ShapeImpl( Elrevia.Together.Diagram.Basics.Diagram.LayoutItemFactory.createAdapter((Rectangle)areaObject) );
		    }else if ( areaObject is com.tormera.modules.impl.nlayout.graph.Polygon){
			    com.tormera.modules.impl.nlayout.graph.Polygon polygon = (com.tormera.modules.impl.nlayout.graph.Polygon)areaObject;
			    // Only the first npoints entries of the coordinate arrays are copied, so any spare
			    // capacity in xpoints and ypoints is ignored.
			    PointF[] points = new PointF[polygon.npoints];
			    for(int i =0 ; i < polygon.npoints ; i++){
				    points[i] = new PointF(polygon.xpoints[i], polygon.ypoints[i]);
			    }
			    return new ShapeImpl( Elrevia.Together.Diagram.Basics.Diagram.LayoutItemFactory.createAdapter(points) );
			
		    }else {
			    throw new System.SystemException("shape type not supported");
		    }
	    }
	
	    }
    }
}
