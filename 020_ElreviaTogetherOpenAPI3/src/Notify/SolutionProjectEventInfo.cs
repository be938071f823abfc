/*
 * Carries a project object and its name, plus the project's previous path when the three-argument
 * constructor is used.
 */
namespace Elrevia.Together.OpenAPI3.Notify
{
	/// <summary>
	/// Solution project event information.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.Notify.SolutionProjectEventInfo']/doc/*"/>
    public class SolutionProjectEventInfo
    {
        private readonly string m_OldProjectPath;
        private readonly string m_ProjectName;
        private readonly object m_Project;

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.SolutionProjectEventInfo.#ctor(System.Object,System.String)']/doc/*"/>
		public SolutionProjectEventInfo(object Project,  string ProjectName)
        {
            this.m_Project = Project;
            this.m_ProjectName = ProjectName;
        }

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.SolutionProjectEventInfo.#ctor(System.Object,System.String,System.String)']/doc/*"/>
		public SolutionProjectEventInfo(object Project, string ProjectName, string OldProjectPath)
			: this( Project, ProjectName)
        {
            // Runs after the two-argument constructor has set the project and name. With that
            // constructor alone, the old path stays null.
            this.m_OldProjectPath = OldProjectPath;
        }

        #region Properties

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.SolutionProjectEventInfo.Project']/doc/*"/>
		public object Project
        {
            get { return m_Project; }
        }

		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.SolutionProjectEventInfo.ProjectName']/doc/*"/>
		public string ProjectName
        {
            get { return m_ProjectName; }
        }

        /// <summary>
        /// Null unless the event was created with the old path, so readers should check it before
        /// use.
        /// </summary>
        public string OldProjectPath
        {
            get { return m_OldProjectPath; }
        }

        #endregion
    }
}
