/*
 * Holds a helper that reports whether any object in an array is an instance of a given type.
 */
namespace Elrevia.Together.Refactoring.Manager.Sfu
{
  using System;

  internal class SfuTools
  {
    public static bool isAnyOfType(object[] objects, Type type)
    {
      for (int i = 0; i < objects.Length; i++)
      {
        if (type.IsInstanceOfType(objects[i]))
          return true;
      }
      return false;
    }
  }
}
