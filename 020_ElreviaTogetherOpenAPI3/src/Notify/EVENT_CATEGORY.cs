namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// EVTCTG_All is a category of its own. Whether it also matches every other category is decided by
 /// the dispatcher.
 /// </summary>
 public enum EVENT_CATEGORY{
  /// <summary>
  /// A value of 0 is Undefined, so a category left at its default matches no real category.
  /// </summary>
  EVTCTG_Undefined = 0,
  EVTCTG_All = 1,
  EVTCTG_Selection = 2,
  EVTCTG_Solution = 3,
  EVTCTG_Project = 4,
  EVTCTG_ProjectItem = 5,
  EVTCTG_Document = 6,
  EVTCTG_Window = 7,
  EVTCTG_TextEditor = 8,
  EVTCTG_Model = 9,
  EVTCTG_Diagram = 10,
  EVTCTG_Config = 11,
  EVTCTG_ExtensionProvider = 12,
  EVTCTG_Support = 13,
  EVTCTG_Plugin = 14,
  EVTCTG_License = 15  
 }
}
