/*
 * Exposes a template parameter constraint and its items through the SCI interfaces. The concrete
 * parser nodes supply the parameter name and the constraint items, and for each item its kind,
 * whether it is an implements item, and the element it refers to. To find its template, the
 * constraint walks to its owner, moving from a class part to the corresponding class, and then
 * matches the template parameter by name. Items are references that refuse changes; their text is
 * cut out of the file by their positions.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl;


namespace Elrevia.SCI.Impl.Common.Source
{
  public abstract class AbstractTemplateParametersConstraint : SourceLightObject, SciTemplateParameterConstraint
  {
    protected AbstractTemplateParametersConstraint(SourceFile file, SourceObjectBase owner)
      : base(file, owner)
    {
    }

    #region SciTemplateParameterConstraint
    SciTemplateNonSpecializedParameter SciTemplateParameterConstraint.TemplateParameter
    {
      // string.Equals is an ordinal, case-sensitive comparison. The first template parameter with
      // the constraint's name is returned, or null when no parameter matches.
      get
      {
        string name = GetName();
        SciTemplate template = GetOwner();
        foreach (SciTemplateNonSpecializedParameter param in template.TemplateParameterList.Parameters)
          if (param.Name.Equals(name))
            return param;
        return null;
      }
    }

    string SciTemplateParameterConstraint.TemplateParameterName
    {
      get { return GetName(); }
    }

    IEnumerable SciTemplateParameterConstraint.ConstraintItems
    {
      get { return GetConstraintsItems(); }
    }

    SciTemplate SciTemplateParameterConstraint.Owner
    {
      get { return GetOwner(); }
    }
    #endregion

    #region  // helpers
    /// <summary>
    /// A constraint written on a class part belongs to the template of the whole class, so the
    /// part's corresponding class is used. Any other owner must itself be a SciTemplate, or the
    /// cast throws.
    /// </summary>
    private SciTemplate GetOwner()
    {
      if (Owner is SciClassPart)
      {
        return (SciTemplate)((SciClassPart)Owner).CorrespondingClass;
      }
      return (SciTemplate)Owner;
    }

    protected abstract string GetName();
    protected abstract IEnumerable GetConstraintsItems();
    #endregion

    SciTemplateParameterConstraint AsSciTemplateParameterConstraint { get { return this; } }

    #region  Inner class
    /// <summary>
    /// Base for one item of a constraint. It reports its kind and its referenced element through
    /// abstract hooks, and it refuses every change to the reference.
    /// </summary>
    protected abstract class AbstractTemplateParametersConstraintItem : SourceLightObject, SciTemplateConstraintItem, SciReference
    {
      protected AbstractTemplateParametersConstraintItem(SourceFile file, SourceObjectBase owner)
        : base(file, owner)
      {
      }

      #region SciTemplateConstraintItem
      SciTemplateConstraintItemKind SciTemplateConstraintItem.Kind
      {
        get { return GetKind(); }
      }

      bool SciTemplateConstraintItem.IsImplements
      {
        get { return IsImplements(); }
      }
      #endregion

      #region SciReference implementation
      SciElement SciReference.ReferencedElement
      {
        get { return GetReferencedElement(); }
        set { throw new Exception("The method or operation is not implemented."); }
      }

      bool SciReference.CanSetReferencedElement(SciElement element)
      {
        return false;
      }

      string SciReference.ReferenceText
      {
        get
        {
          SciTextPositions pos = GetPositions();
          // The text is the exact slice from StartOffset to EndOffset, so both must lie within the
          // file text, and EndOffset must not be smaller than StartOffset.
          return file.Text.Substring(pos.StartOffset, pos.EndOffset - pos.StartOffset);
        }
        set { throw new Exception("The method or operation is not implemented."); }
      }

      bool SciReference.CanSetReferenceText(string text)
      {
        return false;
      }

      SciObject SciReference.Owner
      {
        get { return this.Owner; }
      }
      #endregion

      #region  Helpers
      protected abstract Elrevia.SCI.SciTemplateConstraintItemKind GetKind();

      protected abstract bool IsImplements();

      protected abstract SciElement GetReferencedElement();
      #endregion Helpers

      private SciTemplateConstraintItem AsSciTemplateConstraintItem { get { return this; } }
      private SciReference AsSciReference { get { return this; } }
    }
    #endregion Inner class
  }
}
