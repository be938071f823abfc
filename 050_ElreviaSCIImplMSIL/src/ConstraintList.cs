/*
 * Reports a template parameter as having no constraints. The constraint and child enumerations
 * both return the shared StubEmptyEnumerable.Instance, Text reads as null, and CanSetText and
 * CanPaste both answer false, so callers that check those answers first never reach the throwing
 * setter or Paste.
 */
using System;

namespace Elrevia.SCI.Impl.MSIL
{

  public class ConstraintList : SciTemplateParameterConstraintsList, SciContainer
  {
      //Implementation  SciTemplateParameterConstraintsList
      System.Collections.IEnumerable SciTemplateParameterConstraintsList.Constraints
      {
        get
        {
          // The same shared empty enumerable is returned on every call.
          return StubEmptyEnumerable.Instance;
        }
      }

      string SciTemplateParameterConstraintsList.Text
      {
        get
        {
          return null;
        }
        set
        {
          throw new System.Exception("The method or operation is not implemented.");
        }
      }

      bool SciTemplateParameterConstraintsList.CanSetText(string value)
      {
        return false;
      }

      //Implementation  SciContainer
      System.Collections.IEnumerable SciContainer.Objects
      {
        get
        {
          return StubEmptyEnumerable.Instance;
        }
      }

      SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
      {
        throw new System.Exception("The method or operation is not implemented.");
      }

      bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
      {
        return false;
      }

      private SciTemplateParameterConstraintsList AsSciTemplateParameterConstraintsList
      {
        get
        {
          return this;
        }
      }
  }

}
