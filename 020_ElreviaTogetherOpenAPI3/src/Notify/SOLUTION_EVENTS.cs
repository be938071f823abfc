/*
 * Solution events run from 1 to 9. Most names alias 1 to 7, NEW shares 3 with AfterClosing, and
 * NEW_FINISHED and PROJECT_ADD_FINISHED have their own values, 8 and 9.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum SOLUTION_EVENTS{
  Opened = 1,
  BeforeClosing = 2,
  AfterClosing = 3,
  Renamed = 4,
  ProjectAdded = 5,
  ProjectRemoved = 6,
  ProjectRenamed = 7,
  SolutionOpened = Opened,
  SOLUTIONOPEN = Opened,
  OPEN = Opened,
  SolutionClosing = BeforeClosing,
  SOLUTIONCLOSE = BeforeClosing,
  SolutionClosed = AfterClosing,
  SOLUTION_CLOSE = AfterClosing,
  NEW = AfterClosing,
  NEW_FINISHED = 8,
  PROJECTADDED = ProjectAdded,
  PROJECT_ADD_FINISHED = 9,
 }
}
