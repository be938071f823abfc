using System;
using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  /// <summary>
  /// Base implementation of IDSElement
  /// </summary>
  /// <remarks>
  /// Ïðåäñòàâëåíèå íåîáõîäèìîãî ïî óìîë÷àíèþ ìèíèìóìà ôóíêöèè äëÿ ðåàëèçàöèè IDSElement
  /// </remarks>
  ///          
  internal abstract class DSBaseElement : IDSElement
  {
    public OnDeletedHandler OnDelete;
    public OnSetIdHandler OnSetId;

    /// <remarks>
    /// mutable
    /// </remarks>
    ///          
    private int m_nID;

    private DSElementList myChildren = new DSElementList();

    /// <remarks> 
    /// Collection ïðåäñòàâëÿþùàÿ ñîáîé ñïèñîê ñâîéñòâ çàäàííîãî ýëåìåíòà
    /// </remarks>
    ///
    /// <remarks> 
    /// Represents list of all properties of the given element
    /// </remarks>
    ///
    private SortedList m_htProperties;

    private bool m_bReference;

    private bool m_bLink;

    private bool m_bShortcut;

    private string m_sUID;

    string myOriginUid;

    DSBaseElement myParent;
    /// <summary>
    /// Shared across all instances and incremented without locking, to number each instance in
    /// creation order.
    /// </summary>
    static int ourInstanceCount = 0;

    protected DSBaseElement(IDSElement parent, string uid, int nID, 
        String originUid, bool isLink, bool isReference) {
      
          // The parent is set first because createUid below receives this element while it is
          // still being built.
          setParent(parent as DSBaseElement);
          
          this.m_bLink = isLink;
        this.m_bReference = isReference;
        this.m_bShortcut = false;
        
        // A fresh uid is generated only when none is given, so elements loaded with an existing
        // uid keep it.
        this.m_sUID = (uid != null) ? uid : DSUtils.UinHelper.createUid(this);
        
        // The OriginUid setter also marks the element as a reference and registers it in
        // ReferenceCache, so isReference is overridden whenever an origin is given.
        if (originUid != null) {
          this.OriginUid = originUid;
        }
        this.m_nID = nID;
        this.m_htProperties = new SortedList();
    }

    /// <remarks>
    /// unmodifiable
    /// @return uniqie id
    /// </remarks>
    ///
    /// <remarks>
    /// íåèçìåíÿåìûé ðåçóëüòàò âûçîâà
    /// @return óíèêàëüíûé èäåíòèôèêàòîð
    /// </remarks>
    ///          
    public virtual string Uid {
      get {
        return m_sUID;
      }
      set {
        m_sUID = value;
      }
    }

    /// <summary>
    /// A reference is persisted as a combined form of its own uid and its origin uid; any other
    /// element uses its plain uid.
    /// </summary>
    internal string getEncodedUid() {
      string result = IsReference ? 
        Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.encodeReferenceUin(m_sUID, OriginUid) : m_sUID;
      return result;
    }
    
    /// <summary>
    /// returns unique client-generated external ID for this element. 
    /// -1 is returned if ID is not set.
    /// </summary>
    /// <remarks>
    /// mutable
    /// @return unique uid
    /// </remarks>
    ///
    /// <remarks>
    /// èçìåíÿåìûé ðåçóëüòàò âûçîâà
    /// @return óíèêàëüíûé èäåíòèôèêàòîð
    /// </remarks>
    ///
    public int Id {
      get {
        return m_nID;
      }
      // The value is stored before OnSetId runs, because DoubleCache.rehash reads the new Id back
      // from the element.
      set {
        m_nID = value;
        if (OnSetId != null) {
          OnSetId(this);
        }
      }
    }
    
    /// <remarks>
    /// @return parent element
    /// </remarks>
    ///
    /// <remarks>
    /// @return ðîäèòåëüñêèé ýëåìåíò
    /// </remarks>
    ///          
    public virtual IDSElement Parent {
      get {
        return myParent;
      }
    }
    
    protected virtual DSBaseElement ParentImpl {
      get {
        return myParent;
      }
    }

    internal virtual void setParent(DSBaseElement parent) {
      myParent = parent;
    }
    
    /// <summary>
    /// returns property value by property name
    /// </summary>
    ///
    /// <remarks>
    /// Ìåòîä âîçâðàùàþùèé çíà÷åíèå çàäàííîãî ñâîéñòâà ïî åãî èìåíè
    /// </remarks>
    ///
    public virtual string getProperty(string sName) {
      string value = null;

      // Computed from the containing diagram rather than stored; it is "True" only when the
      // diagram is read-only and null otherwise.
      if ("$ReadOnly".Equals(sName)) {
        IDSDiagram diagram = DSUtils.getDiagram(this);
        if (diagram == null || !diagram.IsReadonly) {
          return null;
        }

        return bool.TrueString;
      }
      
      DSMultiProperty property = m_htProperties[sName] as DSMultiProperty;
      if (property != null) {
        value = property.Value;
      }

      return value;
    }

    /// <summary>
    /// sets property value by property name, if a property with 
    /// the given name already exists, it's value is changed, if not a new property
    /// is created and given value is assigned to it.
    /// </summary>
    ///
    /// <remarks>
    /// Ìåòîä óñòàíàâëèâàþùèé çíà÷åíèå çàäàííîãî ñâîéñòâà ïî åãî èìåíè
    /// Åñëè ñâîéñòâî ñ çàäàííûì èìåíåì óæå åñòü çíà÷åíèå åãî áóäåò íåñêîëüêî èçìåíåíî, åñëè æå åãî íåò,
    /// òî îíî áóäåò ñîçäàíî è åìó áóäåò ïðèñâîåíî çàäàííîå çíà÷åíèå.
    /// </remarks>
    ///          
    public virtual void setProperty(string sName, string sValue) {
      // Only creating or removing a property counts as a change; overwriting the value of an
      // existing property does not register the element or its diagram as changed.
      bool changed = false;

      // remove property if the given value is null
      if (sValue == null) {
        if (m_htProperties[sName] != null) {
          changed = true;
        }

        m_htProperties.Remove(sName);
      }
      else {
        DSMultiProperty property = m_htProperties[sName] as DSMultiProperty;
        if (property == null) {
          property = new DSMultiProperty(sName, sValue, this);
          m_htProperties[sName] = property;
          changed = true;
        }
        else {
          property.Value = sValue;
        }
      }

      if (changed) {
      ((DSModelImpl)DesignModelAccess.Model).registerChanged(this, this.IsReference);
        IDSDiagram diagram = DSUtils.getDiagram(this);
        if (diagram != null) {
          ((DSModelImpl)DesignModelAccess.Model).registerChanged(diagram, false);
        }
      }
    }

    /// <remarks>
    /// Method returning collection of properties of
    /// the given element presented as
    /// </remarks>
    ///          
    public IDictionaryEnumerator getProperties() {
      return new DictionaryEnumeratorAdapter(m_htProperties);
    }
    
    /// <summary>
    /// Deletes the given element
    /// </summary>
    ///
    /// <remarks>
    /// Èçìåíÿåìûé ìåòîä
    /// Óäàëÿåò äàííûé ýëåìåíò
    /// </remarks>
    ///          
    public bool Delete() {
      // Handlers and model registration run only after DoDelete succeeds, so a failed delete
      // leaves every cache untouched.
      bool result = DoDelete();
      if (result) {
        if (OnDelete != null) {
          OnDelete(this, true);
        }
        ((DSModelImpl)DesignModelAccess.Model).registerDeleted(this, false);
      }
      

      return result;
    }

    protected abstract bool DoDelete();
    
    /// <summary>
    /// removes all kids from children and model elements cache 
    /// </summary>
    ///
    /// <remarks>
    /// óäàëÿåò ýòîò ýëåìåíò èç âñåõ êýø-ñïèñêîâ
    /// </remarks>
    ///          
    public virtual void Unlink() {
      // transitive - remove kids too
      foreach (DSBaseElement child in Children.immutable()) {
        if (child != null) {
          child.Unlink();
          CacheManager.DoubleCache.remove(child.Uid);
        }
      }
      Children.Clear();
      // remove this
      DSModelImpl.Instance.registerDeleted(this, true);
     
      if (IsReference) {
        CacheManager.ReferenceCache.remove(OriginUid, Uid);
      }
    }
    
    #region custom properties
    /// <remarks>
    /// @return true if this element is a reference to another element, 
    /// false otherwise
    /// </remarks>
    ///
    /// <remarks>
    /// @return true, åñëè ýëåìåíò ÿâëÿåòñÿ ðåôåðåíñîì íà äðóãîé ýëåìåíò, ëèáî
    /// false ïðè ïðîòèâíîì.
    /// </remarks>
    ///          
    public bool IsReference {
      get {
        return m_bReference;
      }
    }

    /// <remarks>
    /// Tells if this element is linked on diagram
    /// </remarks>
    ///          
    public bool IsLink {
      get {
        return m_bLink;
      }
    }
    
    /// <summary>
    /// Any assignment, including null, marks the element as a reference and registers value as its
    /// origin in ReferenceCache.
    /// </summary>
    public string OriginUid {
      get {
        return myOriginUid;
      }
      set {
        if (value == this.myOriginUid) {
          return;
        }
        if (myOriginUid != null) {
          CacheManager.ReferenceCache.remove(myOriginUid, Uid);
        }
        // Both origins are looked up before the field changes, so the checks below compare the old
        // and new origin.
        IDSElement oldOrigin = DSModelImpl.Instance.FindByUid(myOriginUid);
        IDSElement newOrigin = DSModelImpl.Instance.FindByUid(value);
        this.myOriginUid = value;
        m_bReference = true;
        CacheManager.ReferenceCache.add(value, this.Uid);
        
        // The element is registered as changed when the old origin's parent is not the new origin,
        // or when neither origin can be found.
        if (oldOrigin != null && !object.ReferenceEquals(oldOrigin.Parent, newOrigin)) {
          ((DSModelImpl)DesignModelAccess.Model).registerChanged(this, true);
        }
        else if (oldOrigin == null && newOrigin == null) {
          ((DSModelImpl)DesignModelAccess.Model).registerChanged(this, true);
        }
      }
    }

    private void validateAssert() {
    }

    /// <remarks>
    /// @return true if this element is shortcut, false otherwise
    /// </remarks>
    ///
    /// <remarks>
    /// @return true, åñëè ýëåìåíò ÿâëÿåòñÿ øîðêàòîì, ëèáî false ïðè ïðîòèâíîì.
    /// </remarks>
    ///          
    public bool IsShortcut {
      get {
        return m_bShortcut;
      }
      set {
        m_bShortcut = value;
      }
    }
    #endregion
    
    public virtual UMLVersion getUmlVersion() {
      // Passes the question up the parent chain; a root element that does not override this throws
      // because Parent is null.
      return Parent.getUmlVersion();
    }

    /// <remarks>
    /// This method clears properties data. It used by links
    /// because they need to be upgraded
    /// </remarks>
    ///          
    public virtual void ClearProperties() {
      m_htProperties.Clear();
    }

    public bool canAddProperty(string sName, string sValue) {
      bool result = false;

      if (sValue != null) {
        DSMultiProperty property = m_htProperties[sName] as DSMultiProperty;
        if (property != null) {
          result = !property.HasValue(sValue);
        }
        else {
          result = true;
        }
      }

      return result;
    }

    public IDSProperty addProperty(string sName, string sValue) {
      IDSProperty result = null;

      if (sValue != null) {
        DSMultiProperty property = m_htProperties[sName] as DSMultiProperty;
        if (property == null) {
          // The first value goes through setProperty so that creating the property registers the
          // change; later values are appended without registering.
          this.setProperty(sName, sValue);
          property = m_htProperties[sName] as DSMultiProperty;
          if (property != null) {
            result = property[0];
          }
        }
        else {
          result = property.Add(sValue);
        }
      }

      return result;
    }

    public IEnumerable GetProperties() {
      ArrayList result = new ArrayList();

      IDictionaryEnumerator prs = this.m_htProperties.GetEnumerator();
      DSMultiProperty property;
      while (prs.MoveNext()) {
        property = prs.Value as DSMultiProperty;
        result.AddRange(property.AsList());
      }

      // add read-only property for diagrams
      DSMultiProperty ro = new DSMultiProperty("$ReadOnly", this.getProperty("$ReadOnly"), this);
      result.Add(ro[0]);
      
      return result;
    }

    public IEnumerable GetProperties(string sPropertyName) {
      ArrayList result = new ArrayList();

      if ("$ReadOnly".Equals(sPropertyName)) {
        result.Add(new DSMultiProperty("$ReadOnly", this.getProperty("$ReadOnly"), this)[0]);
      }
      else {
        DSMultiProperty property = m_htProperties[sPropertyName] as DSMultiProperty;
        if (property != null) {
          result.AddRange(property.AsList());
        }
      }

      return result;
    }

    public virtual ICollection GetChildElements() {
      return Children;
    }

    internal IEnumerable GetChildElementsSafe() {
      return Children.immutable();
    }

    public virtual void AddChild(DSBaseElement element, IDSElement anchor, bool before) {
      myChildren.Add(element);
    }
    
    public virtual void RemoveChild(DSBaseElement element) {
      myChildren.Remove(element);
    }
    
    private int myInstanceNumber = ++ourInstanceCount;

    public abstract Object accept(IDSVisitor visitor);

    protected DSElementList Children {
      get {
        return myChildren;
      }
    }
    
#region embedded classes
    /// <summary>
    /// Keeps children unique by uid. Adding an element whose uid is already present removes the
    /// older child first, so the new one ends up last.
    /// </summary>
    protected class DSElementList: ArrayList {
      // current number of kids

      private int count = 0;

      // this set is empty if count < 13 (optimization)
      private Hashtable mySet;

      // overriden to avoid duplicates in children
      public override int Add(Object value) {
        DSBaseElement child = (DSBaseElement) value;
        string kidUid = child.Uid; 
                
        // init stuff
        this.count++;
        // Once there are more than 13 children, a uid-keyed Hashtable is built from the existing
        // list so duplicate checks stop being linear.
        if (this.mySet == null && this.count > 13) {
          this.mySet = new Hashtable();
          foreach (DSBaseElement kid in this) {
            this.mySet.Add(kid.Uid, kid);
          }
        }
        // delete existing duplicate (if any)
        if (this.mySet != null) {
          // from caching set
          if (this.mySet.Contains(kidUid)) {
            this.count--;
            base.Remove(this.mySet[kidUid]);
            this.mySet.Remove(kidUid);
          } 
          this.mySet[kidUid] = value;
        }
        else {
          // from list
          DSBaseElement toRemove = null;
          foreach (DSBaseElement kid in this) {
            if (kid.Uid == kidUid) {
              toRemove = kid;
              break;
            }
          }                   
          if (toRemove != null) {
            this.count--;
            base.Remove(toRemove);
          }
        }
        // do real add
        return base.Add(value);
      }
      
      public IEnumerable immutable() {
        return new ArrayList(this);
      }

      // overriden to init set to the size of the new list
      public override void Remove(Object obj) {
        DSBaseElement child = (DSBaseElement) obj;
        string kidUid = child.Uid;
              
        // The count is decremented even if obj is not in the list, so removing an absent child
        // lets it drift below the real size.
        this.count--;
        if (this.mySet != null && this.mySet.Contains(kidUid)) {
          base.Remove(this.mySet[kidUid]);
          this.mySet.Remove(kidUid);
        }
        base.Remove(obj);
      }

      public bool ContainsUid(string uid) {
         bool result = false;
         if (this.mySet == null) {
            // linear search
            foreach (DSBaseElement kid in this) {
              if (kid.Uid == uid) {
                result = true;
                break;
              }
            }
         }
         else {
           result = this.mySet[uid] != null;
         }
         
         return result;
      }
      
      // here to avoid bugs in inherited AddRange
      public override void AddRange(ICollection c) {
        // Blocked because a bulk add would skip the uid check and the index kept by Add.
        throw new Exception("Don't add ranges plz k thx");
      }

      // overriden to let the set empty
      public override void Clear() {
        this.count = 0;
        base.Clear();
        if (this.mySet != null) {
          this.mySet.Clear();
        }
      }
    }
#endregion
  }
}
