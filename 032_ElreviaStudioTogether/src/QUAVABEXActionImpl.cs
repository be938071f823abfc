using System.Windows.Forms;
using System;
using Elrevia.Studio.Together.Win32;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.Core.Config;
using Elrevia.Studio.Together.Impl;
using Elrevia.Studio.Interop;
using Elrevia.Together.InternalAPI.License;

namespace Elrevia.Studio.Together{
  /// <summary>
  /// Action identifier constants
  /// </summary>
  public struct IdeActionConsts
  {      
    #region Actions for reformatting

    /// <summary>
    /// constant for the action to start the model support dialog
    /// </summary>
    public const string MODEL_SUPPORT_DIALOG = "$model_support_dialog";

    /// <summary>
    /// Action ids start with "$", like the other ids here.
    /// </summary>
    public const string QA_AUDIT = "$qa_audit";

    public const string QA_METRIC = "$qa_metric";

    public const string FORMAT_PROJECT_DIALOG = "$format_project_dialog";

    #endregion
  }

  /// <summary>
  /// Action group identifier constants
  /// </summary>
  public struct IdeActionGroups
  {
    #region Action Groups for smart client menu

    /// <summary>
    /// constant for the action to add a group for context menus
    /// </summary>
    public const string IDE_GLOBAL2 = "$ide_global_group2";
    /// <summary>
    /// Group id for the project formatting context menu, next to IDE_GLOBAL2.
    /// </summary>
    public const string IDE_GLOBAL3 = "$ide_format_project_global_group3";

    #endregion
  }

  /// <summary>
  /// Icon names used for creating menu items
  /// </summary>
  struct IdeMenuItemIcons
  {
    /// <summary>
    /// icon for the model support dialog menu item
    /// </summary>
    public const string MODEL_SUPPORT_DIALOG = "tvs_support";

    /// <summary>
    /// icon for the project formatting menu item
    /// </summary>
    public const string FORMAT_PROJECT_DIALOG = "format_project";

  }

  /// <summary>
  /// Text resource keys used for creating menu items
  /// </summary>
  struct IdeMenuItemText
  {
    /// <summary>
    /// text key for the model support dialog menu item
    /// </summary>
    public const string MODEL_SUPPORT_DIALOG = "menu_text_model_support_dialog";

    /// <summary>
    /// text key for the project formatting menu item
    /// </summary>
    public const string FORMAT_PROJECT_DIALOG = "menu_project_sources_formatting";
  }
}
