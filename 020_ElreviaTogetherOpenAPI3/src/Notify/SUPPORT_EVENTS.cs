namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// Numbered from 0. Before and after pairs come as separate codes.
 /// </summary>
 public enum SUPPORT_EVENTS{
  BeforeAdded = 0,
  AfterRemoved = 1,
  BeforeProjectAdded = 2,
  AfterProjectAdded = 3,
  BeforeProjectRemoved = 4,
  AfterProjectRemoved = 5,
  ProjectRenamed = 6,
  AfterReferenceAdded = 7,
  BeforeReferenceRemoved = 8
 }
}
