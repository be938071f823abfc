using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl;

namespace Elrevia.Together.DesignModel.DSModel.Impl.caches
{
  /// <remarks>
  /// This class represents list of all objects of given type
  /// </remarks>
  internal class DSModelCacheImpl
  {
    /// <remarks> 
    /// Collection ïðåäñòàâëÿþùàÿ ñîáîé ñïèñîê âñåõ äèàãðàìì â ìîäåëè
    /// </remarks>
    ///
    /// <remarks> 
    /// Represents list of all diagrams in model
    /// </remarks>
    ///
    private ArrayList m_arrDiagrams;

    /// <remarks> 
    /// Collection ïðåäñòàâëÿþùàÿ ñîáîé ñïèñîê âñåõ ïàêåòîâ â ìîäåëè
    /// </remarks>
    ///
    /// <remarks> 
    /// Represents list of all packages in model
    /// </remarks>
    ///
    private ArrayList m_arrPackages;

    public DSModelCacheImpl() {
      m_arrDiagrams = new ArrayList();
      m_arrPackages = new ArrayList();
    }

    /// <returns>
    /// Collection of all diagrams in the model presented as array. */
    /// </returns>
    ///
    /// <returns>
    /// Ïðåäñòàâëåíèå êîëëåêöèè âñåõ äèàãðàìì â ìîäåëè â âèäå ìàññèâà.
    /// </returns>
    ///
    public IEnumerable GetDiagrams() {
      // Returns a copy so that callers can enumerate while elements are deleted and removed from
      // the live list.
      return new ArrayList(m_arrDiagrams);
    }

    /// <returns>
    /// Collection with all packages */
    /// </returns>
    ///
    /// <returns>
    /// Êîëëåêöèÿ ñîäåðæàùàÿ âñå ïàêåòû ìîäåëè.
    /// </returns>
    ///
    public IEnumerable GetPackages() {
      return new ArrayList(m_arrPackages);
    }

    /// <returns>
    /// model element by its unique identifier
    /// </returns>
    ///
    /// <returns>
    /// Ýëåìåíò ìîäåëè ïðåäñòàâëÿþùàÿ ñîáîé ýëåìåíò ñ îïðåäåëåííûì óíèêàëüíûì èäåíòèôèêàòîðîì.
    /// </returns>
    ///
    public IDSElement FindByUid(string uid) {
      return CacheManager.DoubleCache.findByUid(uid);
    }

    public IDSElement FindById(int nId) {
      return CacheManager.DoubleCache.findById(nId);
    }

    /// <summary>
    /// creates an instance of diagram with the given parameters and puts it in cache
    /// </summary>
    ///
    /// <summary>
    /// ñîçäàåò ýêçåìïëÿð äèàãðàììû ñ çàäàííûì íàáîðîì ïàðàìåòðîâ è ïîìåùàåò åãî â êýø
    /// </summary>
    ///
    public DSDiagram CreateDiagram(IDSPackage parent, string uid, string fileName, string metaclass) {
      // Wiring the handlers before adding to the caches means later deletes and id changes keep
      // both the lists and DoubleCache in step.
      DSDiagram instance = new DSDiagram(parent as DSPackage, uid, fileName, metaclass);
      instance.OnDelete += new OnDeletedHandler(HandleDeletedElements);
      instance.OnSetId += new OnSetIdHandler(HandleSetIdElements);
      m_arrDiagrams.Add(instance);
      // Throws if the uid or positive id is already cached, which happens after the list add, so a
      // failure leaves the diagram in m_arrDiagrams.
      CacheManager.DoubleCache.add(instance);
      return instance;
    }

    /// <summary>
    /// creates an instance of package with the given parameters and puts it in cache
    /// </summary>
    ///
    /// <summary>
    /// ñîçäàåò ýêçåìïëÿð ïàêåòà ñ çàäàííûì íàáîðîì ïàðàìåòðîâ è ïîìåùàåò åãî â êýø
    /// </summary>
    ///
    public DSPackage CreatePackage(IDSPackage parent, string name, string uin, string projectName, bool isLibrary) {
      DSPackage instance = new DSPackage((DSPackage)parent, name, uin, projectName, isLibrary);
      instance.OnDelete += new OnDeletedHandler(HandleDeletedElements);
      instance.OnSetId += new OnSetIdHandler(HandleSetIdElements);
      m_arrPackages.Add(instance);
      CacheManager.DoubleCache.add(instance);
      return instance;
    }

    /// <summary>
    /// Removal is keyed by uid, so the element must still carry the uid it was cached under when
    /// OnDelete fires.
    /// </summary>
    private void HandleDeletedElements(DSBaseElement objSender, bool registerFile) {
      CacheManager.DoubleCache.remove(objSender.Uid);
      // Removing from both lists is fine because ArrayList.Remove ignores an object that is not
      // present.
      m_arrDiagrams.Remove(objSender);
      m_arrPackages.Remove(objSender);
    }
    
    /// <summary>
    /// The uid is given back to Uin2fileCache only for non-reference elements; the uid is then
    /// re-keyed in DoubleCache to pick up the new id.
    /// </summary>
    private void HandleSetIdElements(DSBaseElement objSender) {
      if (!objSender.IsReference) {
        CacheManager.Uin2fileCache.releaseUid(objSender.Uid);
      }
      CacheManager.DoubleCache.rehash(objSender.Uid);
    }
  }
}
