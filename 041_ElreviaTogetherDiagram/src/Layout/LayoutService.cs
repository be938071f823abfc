/*
 * Wires an external layout library to this application. A service manager maps library interfaces
 * to concrete types and publishes five layout algorithms, and a property manager serves layout
 * options from memory. The library calls getImplementation to get an instance of an interface, and
 * services to get the registered providers of a service type. Both read static tables that the
 * constructor fills, so a manager must be constructed before either call. ShapeImplCreator turns
 * layout items, rectangles or polygons into shapes the library can handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.tormera.modules.nlayout;
using com.tormera.modules.impl.nlayout;
using com.tormera.modules.impl.nlayout.alg.old;
using com.tormera.modules.impl.nlayout.alg.orthogonal;
using com.tormera.modules.impl.nlayout.alg.tree;
using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.util;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.algorithm;
using Elrevia.Together.Diagram.Layout.stub;

namespace Elrevia.Together.Diagram.Layout
{
  public class LayoutServiceManager : LServiceManager {
    
    /// <summary>
    /// Maps a service type to an ArrayList of providers. Every constructor call rebuilds it, and
    /// only the Algorithm type gets an entry.
    /// </summary>
    static Hashtable _table;
    
    public LayoutServiceManager() {
      // Fills both static tables; until a manager is built, _table is null.
      setupImplementationMap();
    }
    
    /// <summary>
    /// Returns null for a null type and an empty enumeration for a type with no entry. Otherwise it
    /// walks the registered list, for example the five algorithm services for Algorithm.
    /// </summary>
    public override IEnumerator services(Type serviceClass) {
      if (serviceClass == null)
        return null;
      
      ArrayList s = (ArrayList)_table[serviceClass];
      
      if (s == null) 
        return CollectionUtil.EMPTY_ENUMERATION;
      
      return new LServiceEnumeration(s);
    }
    
    public override object getImplementation(Type classToImplement) {
      if (classToImplement == null)
        return null;
      
      // An unmapped type yields null here, so CreateInstance throws, and the catch below turns
      // that, like any construction failure, into a null result.
      Type c = (Type)_impl_classes[classToImplement];
      object instance = null;
      try {
        instance = Activator.CreateInstance(c);
      }
      catch (Exception) {
      }
      return instance;
    }
    
    
    void setupImplementationMap() {
      //mapping between services and their implementations
      _impl_classes[typeof(LayoutFactoryManager)] = typeof(LayoutFactoryManagerImpl);
      _impl_classes[typeof(UtilManager)]= typeof(UtilManagerImpl);
      _impl_classes[typeof(LayoutFactoryManager)]= typeof(LayoutFactoryManagerImpl);
      _impl_classes[typeof(com.tormera.modules.nlayout.graph.ShapeCreator)] = typeof(ShapeImplCreator);
      _impl_classes[typeof(com.tormera.modules.nlayout.adjustment.ModulePropertiesInfo)] = typeof(ModulePropertiesInfoImpl);
      _impl_classes[typeof(com.tormera.modules.nlayout.graph.AffineTransformCreator)] = typeof(AffineTransformImpl.Creator);
      _impl_classes[typeof(com.tormera.modules.impl.nlayout.LoggerCreator)] = typeof(LoggerImpl.Creator);
      _impl_classes[typeof(com.tormera.modules.impl.nlayout.TestCreator)] = typeof(TestImpl.Creator);
      
      // Each algorithm is registered under its class with a short name, which
      // getLocalisedPropertyValue returns, plus string properties the library reads by key. The
      // list order is the order in which services enumerates them.
      ArrayList algorithms = new ArrayList();
      AlgorithmLService legacyServ = new AlgorithmLService(typeof(SugiyamaAlgorithm),"sugiyama");
      legacyServ.putProperty("layoutquality","80 50");
      legacyServ.putProperty("layouttype","CLASS ANY");
      legacyServ.putProperty("algname","algorithm_sugiyama_name");
      legacyServ.putProperty("handler","sugiyama");   //Type Of handler
      algorithms.Add(legacyServ);
      
      AlgorithmLService sSpServ = new AlgorithmLService(typeof(SpringEmbedder),"spring_embedder");
      sSpServ.putProperty("layoutquality","80 30");
      sSpServ.putProperty("layouttype","CLASS ANY");
      sSpServ.putProperty("algname","spring_embedder_name");
      sSpServ.putProperty("handler","spring_embedder");
      algorithms.Add(sSpServ);
      
      AlgorithmLService treeServ = new AlgorithmLService(typeof(TreeAlgorithm),"tree");
      treeServ.putProperty("layoutquality","90 70 30");
      treeServ.putProperty("layouttype","USECASE CLASS ANY");
      treeServ.putProperty("algname","algorithm_tree_name");
      treeServ.putProperty("handler","tree");
      algorithms.Add(treeServ);
      
      AlgorithmLService orthogonalServ = new AlgorithmLService(typeof(OrthogonalAlgorithm),"orthogonal");
      orthogonalServ.putProperty("layoutquality","96 70 49");
      orthogonalServ.putProperty("layouttype","CLASS COMPONENT ANY");
      orthogonalServ.putProperty("algname","algorithm_orthogonal_name");
      orthogonalServ.putProperty("handler","orthogonal");
      algorithms.Add(orthogonalServ);
      
      AlgorithmLService legacyl = new AlgorithmLService(typeof(LegacyAlgorithm),"legacy");
      legacyl.putProperty("layoutquality","99 70");
      legacyl.putProperty("layouttype","CLASS ANY");
      legacyl.putProperty("algname","algorithm_legacy_name");
      legacyl.putProperty("handler","legacy");
      algorithms.Add(legacyl);
      
      _table = new Hashtable();
      _table[typeof(com.tormera.modules.nlayout.algorithm.Algorithm)] = algorithms;
    }
    
    /// <summary>
    /// Shared by all instances; the indexer assignments overwrite, so repeated constructor calls
    /// leave one entry per interface.
    /// </summary>
    static Hashtable _impl_classes = new Hashtable();
    
    class LServiceEnumeration : IEnumerator
    {
      object _current;
      ArrayList _services;
      IEnumerator _impl_move;
      
      public LServiceEnumeration(ArrayList servicesArray) {
        _services = servicesArray;
        _impl_move = servicesArray.GetEnumerator();
      }
      
      /// <summary>
      /// Advances the wrapped list enumerator and caches its element, so Current keeps that element
      /// until the next successful MoveNext.
      /// </summary>
      public virtual bool MoveNext() {
        bool hasMore = this.hasMoreElements();
        if (hasMore == true)
          _current = this.nextElement();
        return hasMore;
      }
      public virtual void Reset() {
        _current = null;
      }
      public virtual object Current
      {
        get
        {
          return _current;
        }
      }
      public virtual  bool hasMoreElements()
      {
        return _impl_move.MoveNext();
      }
      public virtual object nextElement()
      {
        return _impl_move.Current;
      }
    }
    
    /// <summary>
    /// Describes one layout algorithm to the library: its class and a table of string properties.
    /// </summary>
    class AlgorithmLService : LService {
      
      Type _type;
      string _localizedAlgorithmName = null;
      public virtual System.Type ServiceClass {
	get{
	  return _type;
	}
      }
      Hashtable _hashtable = new Hashtable();
      
      public AlgorithmLService(Type algorithmClass, string localizedAlgorithmName) {
        _type = algorithmClass;
        _localizedAlgorithmName = localizedAlgorithmName;
      }
      /// <summary>
      /// Only the key "algname" is answered here, with the constructor name. For the tree entry
      /// this returns "tree", while getPropertyValue("algname") returns "algorithm_tree_name".
      /// </summary>
      public virtual string getLocalisedPropertyValue(string name) {
        if (name == null || !name.Equals("algname"))
          return null;
        
        return _localizedAlgorithmName;
      }
      public virtual string getPropertyValue(string name) {
        if (name == null)
          return null;
        
        // Unknown keys give null from the Hashtable indexer.
        return (string)_hashtable[name];
      }
      public virtual void putProperty(string name, string valua) {
        if (name == null)
          return;
        
        _hashtable[name] = valua;
      }
    }
    /// <summary>
    /// should be implemented in application
    /// </summary>
    public class ShapeImplCreator : com.tormera.modules.nlayout.graph.ShapeCreator {
      /// <summary>
      /// Checks run in order: an ILayoutItem is wrapped directly, a Rectangle or Polygon is first
      /// adapted into a layout item, and anything else throws.
      /// </summary>
      public virtual com.tormera.modules.nlayout.graph.Shape createShape(object areaObject) {
        if (areaObject is ILayoutItem)
          return new ShapeImpl((ILayoutItem)areaObject);
        
        if (areaObject is System.Drawing.Rectangle)
          return new ShapeImpl(LayoutItemFactory.createAdapter((System.Drawing.Rectangle)areaObject));
        
        if (areaObject is com.tormera.modules.impl.nlayout.graph.Polygon) {
	  com.tormera.modules.impl.nlayout.graph.Polygon p =
	    (com.tormera.modules.impl.nlayout.graph.Polygon)areaObject;
	  
	  // Copies only the first npoints coordinates into float points, whatever the length of the
	  // coordinate arrays; a polygon with npoints 3 gives a three-element array.
	  System.Drawing.PointF[] arr = new System.Drawing.PointF[p.npoints];
	  
	  for (int i=0; i<p.npoints; i++) {
	    arr[i] = new System.Drawing.PointF(
	      (float) p.xpoints[i],
	      (float) p.ypoints[i]
	      );
	  }
	  
	  return new ShapeImpl(LayoutItemFactory.createAdapter(arr));
	}
	
	throw new SystemException("shape type not supported");
      }
    }
  }
  /// <summary>
  /// should be implemented in application
  /// </summary>
  public class LayoutPropertyManager : com.tormera.modules.nlayout.adjustment.PropertyManager {
    /// <summary>
    /// In-memory option store seeded with four defaults. Values are kept as strings, so the boolean
    /// options hold "True" or "False".
    /// </summary>
    Dictionary<string, string> some = new Dictionary<string, string>();
    public LayoutPropertyManager()
    {
      some.Add("option.layout.compoundshapes", bool.TrueString);
      some.Add("option.layout.optimizesize", bool.FalseString);
      some.Add("option.layout.spring.kind", "Simple");
      some.Add("option.layout.sizeoffset", 10.ToString());
    }

    public string CurrentAlgorithm {
      get {
	// This key is not seeded, so this returns "legacy", the name of the last registered algorithm,
	// until the setter stores another value.
	return this.getValue("Layout.CurrentAlgorithm", "legacy");
      }
      set {
	this.setValue("Layout.CurrentAlgorithm", value);
      }
    }

    public string getValue(string name, string defaultValue) {
      string curent = null;
      // TryGetValue leaves curent null for a missing key, so both an absent key and a stored null
      // fall back to defaultValue.
      some.TryGetValue(name, out curent);
      if (curent == null)
	return defaultValue;
      else
	return curent;
    }

    public void setValue(string name, string valua) {
      // Adds or replaces the entry; a null name throws ArgumentNullException from the dictionary.
      some[name] = valua;
    }
  }
}
