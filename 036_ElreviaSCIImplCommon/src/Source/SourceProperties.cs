/*
 * Reads and changes modifier properties of a source element, such as visibility, abstract or
 * static. Reads come from the element's modifier flags, except that an element with no explicit
 * access flag reports its default visibility. Writes reach the element only when the value
 * changes. Before a property is switched on in C# code, PropertiesConstraint checks it against
 * each readable property that is currently true, using a table of forbidden pairs, and the element
 * then has the final say.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Common.Source
{
  public class SourceProperties : SciProperties
  {
    private readonly SourceElement element;

    internal SourceProperties(SourceElement element) => this.element = element;

    /// <summary>
    /// Counts the five access levels and spEntryPoint; PropertiesConstraint.IsVisibility uses only
    /// the five access levels.
    /// </summary>
    public static bool isVisibilityProperty(SciProperty property)
    {
      switch (property)
      {
        case SciProperty.spPublic:
        case SciProperty.spPrivate:
        case SciProperty.spProtected:
        case SciProperty.spInternal:
        case SciProperty.spProtectedInternal:
        case SciProperty.spEntryPoint:
          return true;
        default:
          return false;
      }
    }

    bool SciProperties.this[SciProperty property]
    {
      get
      {
        // With no access flag present, visibility is answered from the element's default. Example:
        // default spInternal makes spInternal read true and spPublic read false.
        if ((this.element.modifiers & (SciPropertiesAsFlags.Clr_Public | SciPropertiesAsFlags.Clr_Private | SciPropertiesAsFlags.Clr_Family | SciPropertiesAsFlags.Clr_Assembly | SciPropertiesAsFlags.Clr_FamilyOrAssembly | SciPropertiesAsFlags.Published)) == SciPropertiesAsFlags.None)
        {
          switch (property)
          {
            case SciProperty.spPublic:
            case SciProperty.spPrivate:
            case SciProperty.spProtected:
            case SciProperty.spInternal:
            case SciProperty.spProtectedInternal:
            case SciProperty.spEntryPoint:
              var visibility = this.element.GetDefaultVisibility();
              return property == visibility;
          }
        }
        return SourceElement.HaveProperty(this.element.modifiers, property);
      }
      set
      {
        // Compares against the raw flags rather than the getter's default visibility; an unchanged
        // value makes no call to SetProperty.
        if (SourceElement.HaveProperty(this.element.modifiers, property) == value)
          return;
        this.element.SetProperty(property, value);
      }
    }

    /// <summary>
    /// Checks run in order: a read-only element refuses everything, spManaged may only become true,
    /// a value matching the current flags is allowed, and only then are constraints and the
    /// element's rules consulted.
    /// </summary>
    bool SciProperties.CanSet(SciProperty property, bool value)
    {
      if (this.element.ReadOnly)
        return false;
      if (property == SciProperty.spManaged)
        return value;
      if (SourceElement.HaveProperty(this.element.modifiers, property) == value)
        return true;

      if (((SciObject) this.element).Language == "csharp")
      {
        // Only switching a property on is constrained; switching one off skips the pair table.
        if (value && !SourceProperties.PropertiesConstraint.CanSet(property, this))
          return false;
      }
      return this.element.CanSetProperty(property, value);
    }

    bool SciProperties.Writable(SciProperty property) => this.element.IsWritableProperty(property);

    bool SciProperties.Readable(SciProperty property) => this.element.IsReadibleProperty(property);

    internal class PropertiesConstraint
    {
      /// <summary>
      /// Each row is a pair that cannot both be true; order within a row does not matter because
      /// IsIncompatible checks both ways, so spStatic is refused while spVirtual is set and the
      /// reverse.
      /// </summary>
      private static SciProperty[,] incompatibleProps = new SciProperty[20, 2]
      {
        {
          SciProperty.spHidden,
          SciProperty.spNonManaged
        },
        {
          SciProperty.spPartial,
          SciProperty.spNonManaged
        },
        {
          SciProperty.spOverride,
          SciProperty.spNonManaged
        },
        {
          SciProperty.spSecurity,
          SciProperty.spNonManaged
        },
        {
          SciProperty.spFinal,
          SciProperty.spNonManaged
        },
        {
          SciProperty.spPrivate,
          SciProperty.spHidden
        },
        {
          SciProperty.spFinal,
          SciProperty.spHidden
        },
        {
          SciProperty.spPartial,
          SciProperty.spHidden
        },
        {
          SciProperty.spHidden,
          SciProperty.spOverride
        },
        {
          SciProperty.spPartial,
          SciProperty.spOverride
        },
        {
          SciProperty.spPartial,
          SciProperty.spFinal
        },
        {
          SciProperty.spPartial,
          SciProperty.spPrivate
        },
        {
          SciProperty.spDefault,
          SciProperty.spOverride
        },
        {
          SciProperty.spAbstract,
          SciProperty.spHidden
        },
        {
          SciProperty.spAbstract,
          SciProperty.spPartial
        },
        {
          SciProperty.spAbstract,
          SciProperty.spOverride
        },
        {
          SciProperty.spAbstract,
          SciProperty.spFinal
        },
        {
          SciProperty.spVirtual,
          SciProperty.spSecurity
        },
        {
          SciProperty.spStatic,
          SciProperty.spSecurity
        },
        {
          SciProperty.spStatic,
          SciProperty.spVirtual
        }
      };
      /// <summary>
      /// Unlike isVisibilityProperty, spEntryPoint is not included here.
      /// </summary>
      private static SciProperty[] visibilityProps = new SciProperty[5]
      {
        SciProperty.spPublic,
        SciProperty.spPrivate,
        SciProperty.spProtected,
        SciProperty.spInternal,
        SciProperty.spProtectedInternal
      };

      /// <summary>
      /// Scans every SciProperty value and refuses p if any readable property that reads true pairs
      /// with it. Default visibility counts: an element with no access flag and default spPrivate
      /// cannot take spPartial.
      /// </summary>
      public static bool CanSet(SciProperty p, SciProperties props)
      {
        foreach (var obj in Enum.GetValues(typeof (SciProperty)))
        {
          var prop = (SciProperty) obj;
          if (props.Readable(prop) && props[prop] && PropertiesConstraint.IsIncompatible(prop, p))
            return false;
        }
        return true;
      }

      public static bool IsVisibility(SciProperty prop)
      {
        foreach (var i in PropertiesConstraint.visibilityProps)
        {
          if (i == prop)
            return true;
        }
        return false;
      }

      /// <summary>
      /// Linear search of the pair table; a property with no pair is never incompatible.
      /// </summary>
      private static bool IsIncompatible(SciProperty p1, SciProperty p2)
      {
        for (var index = 0; index < PropertiesConstraint.incompatibleProps.GetLength(0); ++index)
        {
          var first = PropertiesConstraint.incompatibleProps[index, 0];
          var second = PropertiesConstraint.incompatibleProps[index, 1];
          if (first == p1 && second == p2 || first == p2 && second == p1)
            return true;
        }
        return false;
      }
    }
  }
}
