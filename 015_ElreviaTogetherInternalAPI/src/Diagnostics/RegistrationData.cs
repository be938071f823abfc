/*
 * Public-field data holder that pairs a performer category name with its parameter descriptions
 * and nested subcategories. Parameters describes each parameter by its type, name, allowed values
 * and whether it is mandatory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elrevia.Together.InternalAPI.Diagnostics
{
  public class RegistrationData
  {
    public String PerformerCategory;
	public RegistrationData.Parameters[] parameters;
    public RegistrationData[]categories;
    public interface Parameters
    {
      System.Type Type
      {
        get;
      }

      String Name
      {
        get;
      }

      System.Collections.ICollection ValueSet
      {
        get;
      }
      bool IsMandatory
      {
        get;
      }
    }
  }
}
