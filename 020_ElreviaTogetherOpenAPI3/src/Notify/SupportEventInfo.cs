/*
 * Carries a project together with a flag, SupportExists, that tells whether support exists for it.
 */
namespace Elrevia.Together.OpenAPI3.Notify
{
	using Elrevia.Together.OpenAPI3.IDECore.Project;
	
	/// <summary>
	/// Support event information.
	/// </summary>
	/// <include file="UserDocs.xml" path="//Member[@name='T:Elrevia.Together.OpenAPI3.Notify.SupportEventInfo']/doc/*"/>
	public class SupportEventInfo
	{
		private IIdeProject myProject;
		/// <summary>
		/// Defaults to true, so the one-argument constructor reports that support exists. Only the
		/// two-argument constructor can set the flag to false.
		/// </summary>
		private bool mySupportExists = true;

		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.SupportEventInfo.#ctor(Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProject)']/doc/*"/>
		public SupportEventInfo(IIdeProject project)
		{
			myProject = project;
		}
		/// <include file="UserDocs.xml" path="//Member[@name='M:Elrevia.Together.OpenAPI3.Notify.SupportEventInfo.#ctor(Elrevia.Together.OpenAPI3.IDECore.Project.IIdeProject,System.Boolean)']/doc/*"/>
		public SupportEventInfo( IIdeProject project, bool supportExists)
			: this( project )
		{
			// Runs after the chained constructor has stored the project, and overrides the default
			// flag.
			mySupportExists = supportExists;
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.SupportEventInfo.Project']/doc/*"/>
		public IIdeProject Project
		{
			get
			{
				return myProject;
			}
		}
		/// <include file="UserDocs.xml" path="//Member[@name='P:Elrevia.Together.OpenAPI3.Notify.SupportEventInfo.SupportExists']/doc/*"/>
		public bool SupportExists
		{
			get
			{
				return mySupportExists;
			}
		}
	}
}
