/*
 * Models a C# indexer, a property that takes parameters, as an SCI property that is also an SCI
 * function. It extends the property member with a parameter list, whose signature is built right
 * after creation, and a qualified name carrying that signature in brackets. The function side is
 * read-only: the return type is the property type, there is no body or throw list, and every
 * setter or CanSet answer refuses change.
 */
using System;
using System.Reflection;

namespace Elrevia.SCI.Impl.MSIL
{
  [Serializable]
  internal class ClsCompoundMemberIndexerLib : ClsCompoundMemberPropertyLib, SciFunction
  {

    #region Protected data members

    private ClsIndexerParameterListLib _parameters;
    private string _name;
    #endregion

    /// <summary>
    /// Fallback name used when _name is null.
    /// </summary>
    public const string INDEXER_NAME = "this";

    //In C#, an indexer is a property which takes parameters and returns objects
    //of a given type.
    public ClsCompoundMemberIndexerLib(ClsObjectLibSite site, SciClass owner, PropertyInfo propi)
        : base(site, owner, propi)
    {
      // The raw reflection name (for example Item), without the '+' replacement done by the base
      // class.
      _name = GetIndexerName(propi);
      _parameters = createParameters(propi);
      // Must run before CreateQN, because CreateQN reads _parameters.Sig.
      _parameters.CreateSignature();
      qualifiedName = CreateQN(propi);
    }

    private ClsCompoundMemberIndexerLib(ClsObjectLibSite site, SciClass owner,
                                     PropertyInfo propi, string name)
      : base(site, owner, propi)
    {
      _name = name;
      _parameters = createParameters(propi);
      _parameters.CreateSignature();
      qualifiedName = CreateQN(propi);

    }

    #region Restore

    /// <summary>
    /// Parameters are restored first; the base then restores the accessors.
    /// </summary>
    internal override void RestoreSite(ClsObjectLibSite site)
    {

      foreach (ClsObjectLib oli in _parameters.Params)
      {
        oli.RestoreSite(site);
      }

      base.RestoreSite(site);
    }

    #endregion Restore

    #region Initialization

    private string CreateQN(PropertyInfo propi)
    {
      // An owner N.C, Name Item and a Sig of S give N.C.Item[S], so indexers on one class that
      // differ in parameters get different qualified names.
      return _owner.QualifiedName + '.' + Name + '[' + _parameters.Sig + ']';
    }
    private ClsIndexerParameterListLib createParameters(PropertyInfo pi)
    {
      return new ClsIndexerParameterListLib(Site, this, pi);
    }

    #endregion Initialization

    internal string GetIndexerName(PropertyInfo mi)
    {
      return mi.Name;
    }

    #region SciIndexer Interface Implementation
    public override string Name
    {
      get
      {
        if (_name == null)
          return INDEXER_NAME;
        return _name;
      }
      set
      {
        //can't set.
      }
    }

    public override SciElementKind Kind
    {
      get
      {
        // Reported with the same kind as a plain property.
        return SciElementKind.ek_Property;
      }
    }

    public override string GetQualifiedName()
    {
      // Replaces the base version, which would omit the bracketed signature.
      return qualifiedName;
    }
    private readonly string qualifiedName;
    #endregion SciIndexer Interface Implementation

    SciType SciFunction.ReturnType
    {
      get
      {
        // The return type is the indexer's property type; the setter ignores its value.
        return Type;
      }
      set
      {

      }
    }

    SciParameterList SciFunction.ParameterList
    {
      get
      {
        return _parameters;
      }
    }

    SciCodeBlock SciRoutine.Body
    {
      get
      {
        return null;
      }
      set
      {

      }
    }

    bool SciFunction.StateCorrect
    {
      get
      {
        // Always reported as correct.
        return true;
      }
    }

    bool SciFunction.CanSetReturnType(SciType value)
    {
      return false;
    }

    bool SciRoutine.CanSetBody(SciCodeBlock value)
    {
      return false;
    }

    private SciFunction AsSciFunction
    {
      get
      {
        return this;
      }
    }

    SciThrowList SciFunction.ThrowList
    {
      get
      {
        return null;
      }
    }
  }
}
