/*
 * Connects the IDE's class browser host to the ClassBrowserFacade and its tree control.
 * ClassBrowserService subscribes to solution notifications and, once the tree control exists,
 * reacts to projects being added and to solutions opening, closing or being created. It does this
 * by updating the facade's current project and asking the IDE to refresh the browser. The control
 * is built lazily, and most UI work is skipped until it exists. Captions and icons come from this
 * assembly's resources, and project choices are indices into a freshly built list of Delphi
 * projects. HelperListener shows help for a keyword.
 */
namespace Elrevia.Together.ClassBrowser.Impl
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Reflection;
  using System.Windows.Forms;
  using Elrevia.Together.InternalAPI.IDEInterop;
  using Elrevia.Together.OpenAPI3;
  using Elrevia.Together.OpenAPI3.IDECore;
  using Elrevia.Together.OpenAPI3.IDECore.Project;
  using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;
  using Elrevia.Together.OpenAPI3.Notify;
  using Elrevia.Together.OpenAPI3.Resources;
  using global::ClassBrowser.impl.view;

  public class ClassBrowserService : Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService, INotificationListener
  {
    private IClassBrowserHostInterface hostInterface;
    /// <summary>
    /// Index into viewTypeCaptions that supplies toolbar caption 0.
    /// </summary>
    private int selectedViewType;
    /// <summary>
    /// Index into the Delphi-only list built by getProjectName; clearCurrentProject sets it to -1,
    /// so toolbar caption 1 becomes empty.
    /// </summary>
    private int selectedProject;
    /// <summary>
    /// Set on SOLUTIONCLOSE and cleared on PROJECTADDED and NEW; while set, SOLUTIONOPEN does not
    /// trigger a refresh.
    /// </summary>
    private bool solutionClosing;
    /// <summary>
    /// Sized from the static id array declared further down, which is initialized before any
    /// instance exists.
    /// </summary>
    private string[] viewTypeCaptions = new string[ClassBrowserService.viewTypeCaptionIds.Length];
    private List<string> projectList = new List<string>();
    /// <summary>
    /// Cache keyed by prefix plus index; a null bitmap is cached too, so a missing resource is
    /// looked up only once.
    /// </summary>
    private Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();
    /// <summary>
    /// Created on first access to ClassBrowserControl; while null, isControlInstantiated is false
    /// and notifications skip their UI work.
    /// </summary>
    private IClassTree mahControl;
    private global::ClassBrowser.impl.view.ClassBrowserFacade myClassBrowserFacade;

    public ClassBrowserService()
    {
      // INotificationListener
      SubscribeToEvents();
      myClassBrowserFacade = new global::ClassBrowser.impl.view.ClassBrowserFacade();

      IResProvider resProvider = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly());
      for(int i = 0; i < ClassBrowserService.viewTypeCaptionIds.Length; ++i)
      {
        this.viewTypeCaptions[i] = resProvider.GetString(ClassBrowserService.viewTypeCaptionIds[i]);
      }
    }

    public global::ClassBrowser.impl.view.ClassBrowserFacade Facade
    {
      get
      {
        return this.myClassBrowserFacade;
      }
    }
    #region INotificationListener members

    private void SubscribeToEvents()
    {
      NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SOLUTION, this);
    }

    /// <summary>
    /// Only solution-category notifications are handled; the message is read as a SOLUTION_EVENTS
    /// value.
    /// </summary>
    void INotificationListener.Notify(NotificationEventArgs args)
    {
      EVENT_CATEGORY categ = args.Category;
      if (categ != EVENT_CATEGORY.SOLUTION)
      {
        return;
      }

      SOLUTION_EVENTS _event = (SOLUTION_EVENTS) args.Message;
      switch (_event)
      {
      // A non-Delphi IIdeProject returns early with no refresh, while a non-IIdeProject still
      // refreshes; the facade's project is set only if it has none yet.
      case SOLUTION_EVENTS.PROJECTADDED:
        {
          this.solutionClosing = false;
          if (this.isControlInstantiated())
          {
            IIdeProject ideproj = null;
            if (((SolutionProjectEventInfo) (args.Info)).Project is IIdeProject)
            {
              ideproj = (IIdeProject) ((SolutionProjectEventInfo) (args.Info)).Project;
              if (!this.isValidProject(ideproj))
              {
                ideproj = null;
                return;
              }
            }
            if (ideproj != null && myClassBrowserFacade.IdeProject == null)
            {
              myClassBrowserFacade.setCurrentProject(ideproj);
            }

            IdeService.Instance.UpdateClassBrowser();
          }
          break;
        }

      case SOLUTION_EVENTS.SOLUTIONOPEN:
        {
          if ((!this.solutionClosing) && this.isControlInstantiated())
          {
            IdeService.Instance.UpdateClassBrowser();
          }
          break;
        }
      // GetSciProject is called for its effect alone and its result is discarded before the
      // refresh.
      case SOLUTION_EVENTS.PROJECT_ADD_FINISHED:
        {
          if (this.isControlInstantiated())
          {
            ((IIdeProject) ((SolutionProjectEventInfo) (args.Info)).Project).GetSciProject(true);
            IdeService.Instance.UpdateClassBrowser();
          }
          break;
        }
      case SOLUTION_EVENTS.SOLUTIONCLOSE:
        {
          if (this.isControlInstantiated())
          {
            ClassBrowserControl.asyncAbort();
          }
          this.solutionClosing = true;
          break;
        }
      // Facade listening is turned off around FireChangeEvent and back on afterwards, then the
      // current project is cleared; the refresh runs only when modeling is licensed.
      case SOLUTION_EVENTS.NEW:
        {
          this.solutionClosing = false;
          if (this.isControlInstantiated())
          {
            this.Facade.Listening = false;
            Elrevia.SCI.SciModelAccess.Model.FireChangeEvent();
            this.Facade.Listening = true;
            clearCurrentProject();
            if (Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager.IsModelingEnabled())
            {
              IdeService.Instance.UpdateClassBrowser();
            }
          }
          break;
        }
      case SOLUTION_EVENTS.NEW_FINISHED:
        {
          break;
        }
      }
    }
    string INotificationListener.Id
    {
      get
      {
        return this.GetType().FullName;
      }
    }
    #endregion


    #region Elrevia.Together.InternalAPI.IDEInterop.IClassBrowserService implementation
    public Control getControl()
    {
      return (Control) this.ClassBrowserControl;
    }

    /// <summary>
    /// The first read creates the ClassTreeSci for the facade and requests a browser refresh; later
    /// reads return the same instance.
    /// </summary>
    public IClassTree ClassBrowserControl
    {
      get
      {

        if (this.mahControl == null)
        {
          this.mahControl = new global::ClassBrowser.impl.view.ClassTreeSci(this.Facade);
          IdeService.Instance.UpdateClassBrowser();
        }
        return this.mahControl;
      }
    }

    public bool isControlInstantiated()
    {
      return null != this.mahControl;
    }

    public int getCurrentViewType()
    {
      return (int) this.Facade.ViewType;
    }

    /// <summary>
    /// Indices outside 0..2 give an empty string.
    /// </summary>
    public string getViewTypeCaption(int y)
    {
      if (y < 0 || y >= this.viewTypeCaptions.Length)
      {
        return string.Empty;
      }

      return this.viewTypeCaptions[y];
    }

    public int getViewTypeIcon(int i)
    {
      return getIcon("cb_dropdown_img", i);
    }

    public int getToolbarIcon(int i)
    {
      return getIcon("cb_toolbar_img", i);
    }

    /// <summary>
    /// For prefix "cb_toolbar_img" and i = 2 the key is "cb_toolbar_img2"; a missing bitmap gives
    /// 0, otherwise GetHicon makes a new icon handle on every call, even for a cached bitmap.
    /// </summary>
    private int getIcon(string prefix, int i)
    {
      string bitmapId = prefix + i;
      Bitmap r = null;

      if (!this.bitmaps.ContainsKey(bitmapId))
      {
        Bitmap bmp = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly()).
          GetBitmap(bitmapId);
        this.bitmaps[bitmapId] = bmp;
      }
      r = this.bitmaps[bitmapId];

      if (r == null)
      {
        return 0;
      }
      return r.GetHicon().ToInt32();
    }

    /// <summary>
    /// A caption's position in this array is the view-type index used by getViewTypeCaption and
    /// viewTypeSelected.
    /// </summary>
    static private readonly string[] viewTypeCaptionIds = new string[]
      {
	      "vtcaption_derivedtobase",
	      "vtcaption_basetoderived",
	      "vtcaption_container"
      };

    /// <summary>
    /// With three captions, y = 3 stores 0 as the selected index, but the facade receives y as
    /// given.
    /// </summary>
    public void viewTypeSelected(int y)
    {
      if (y < this.viewTypeCaptions.Length)
      {
        this.selectedViewType = y;
      }
      else
      {
        this.selectedViewType = 0;
      }
      this.Facade.setViewType((global::ClassBrowser.impl.view.ClassBrowserFacade.EViewType) y);
    }

    public string getToolbarCaption(int i)
    {
      switch (i)
      {
      default:
        return "(wrong toolbar index)";

      case 0:
        return this.viewTypeCaptions[this.selectedViewType];

      case 1:
        return this.getProjectName(this.getCurrentProject());
      }
    }

    /// <summary>
    /// The index is turned into a name through getProjectName, which rebuilds the project list,
    /// then into a project by name; the facade changes only if the project differs, while the index
    /// is always stored.
    /// </summary>
    public void currentProjectSelected(int index)
    {
      {
        string projectName = this.getProjectName(index);
        IIdeProject prj = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);

        if (this.Facade.IdeProject != prj)
        {
          this.Facade.setCurrentProject(prj);
        }
        this.selectedProject = index;
      }
    }

    /// <summary>
    /// The list is cleared first and, for a non-negative index, rebuilt in solution order from
    /// Delphi projects only; for projects [P1 Delphi, P2 other, P3 Delphi], i = 1 gives "P3".
    /// </summary>
    public string getProjectName(int i)
    {
      this.projectList.Clear();

      if (i < 0)
      {
        return "";
      }

      System.Collections.ICollection solutionProjects = ProjectManagerAccess.Instance.IdeGroup.Projects;
      foreach (IIdeProject p in solutionProjects)
      {
        if (this.isValidProject(p))
        {
          this.projectList.Add(p.Name);
        }
      }
      
      if (i < 0 || i >= this.projectList.Count)
      {
        return "";
      }
      return this.projectList[i];
    }

    /// <summary>
    /// An exact, case-sensitive string comparison.
    /// </summary>
    private bool isValidProject(IIdeProject p)
    {
      return "delphi" == p.Language;
    }

    public int getCurrentProject()
    {
      return this.selectedProject;
    }

    private void clearCurrentProject()
    {
      this.selectedProject = -1;
      this.Facade.setCurrentProject(null);
    }

    /// <summary>
    /// The editor's caret offset is resolved through project, model project and file to the element
    /// at that position. Any exception from the lookup, including a null file, is swallowed and
    /// leaves bco null, so nothing happens. A class part is replaced by its class before the facade
    /// switches project and navigates.
    /// </summary>
    public void navigateToEditorElement()
    {
      IIdeSourceCodeEditor cEd = IdeCoreAccess.IdeSourceCodeEditor;
      int offset = cEd.GetActiveDocumentSelectionAbsoluteCharOffset();
      string projectName = cEd.GetActiveDocumentProject();
      if (projectName != null)
      {
        IIdeProject prj = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
        if (prj != null)
        {
          Elrevia.SCI.SciProject sciProject = prj.GetSciProject(true);
          if (sciProject != null)
          {
            string fileName = cEd.GetActiveDocumentFullName();
            Elrevia.SCI.SciFile sciFile = sciProject.FindFile(fileName);
            Elrevia.SCI.SciObject bco = null;
            try
            {
              bco = sciFile.ObjectAtPosition(Elrevia.SCI.SciObjectAtPositionLevel.ELEMENT, offset);
            }
            catch (Exception) { }

            if (bco != null)
            {
              if (bco is Elrevia.SCI.SciClassPart)
              {
                bco = ((Elrevia.SCI.SciClassPart) (bco)).CorrespondingClass;
              }

              if (this.Facade.IdeProject != prj)
              {
                this.Facade.setCurrentProject(prj);
              }

              this.Facade.navigateTo(bco);
            }
          }
        }
      }
    }

    public void stopListening()
    {
      this.Facade.Listening = false;
    }

    /// <summary>
    /// Refreshing goes through ClassBrowserControl, so this creates the control if it does not
    /// exist yet.
    /// </summary>
    public void startListening()
    {
      this.Facade.Listening = true;
      this.ClassBrowserControl.refreshClassView();
    }

    public void setHostInterface(IClassBrowserHostInterface host)
    {
      this.Facade.Host = host;
    }

    /// <summary>
    /// Checks isControlInstantiated first because getControl would otherwise create the control.
    /// </summary>
    public bool isClassBrowserActive()
    {
      bool ret = false;
      if (this.isControlInstantiated())
      {
        ret = this.getControl().Visible;
      }
      return ret;
    }

    #endregion
  }

  /// <summary>
  /// Handles a help request by opening the topic for its keyword; on failure it shows a message
  /// box, using a resource text when the exception message is null or short.
  /// </summary>
  class HelperListener
  {
    private string keyword;

    public HelperListener(string keyword)
    {
      this.keyword = keyword;
    }

    public void HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      try
      {
        IdeService.Instance.ShowHelpTopicFromKeyword(this.keyword);
      }
      catch (System.Exception e)
      {
        string caption = ResourcesAccess.ResManager.CallerResourceProvider().GetString("no_help_found_caption");
        string text = e.Message;
        if ((text == null) || (text.Length < 5)) // arbitrary
        {
          text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("no_help_found_message");
        }
        MessageBox.Show(text, caption);
      }
    }
  }
}
