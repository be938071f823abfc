/*
 * Identifies a Together project or library for the unique-name machinery, wrapping one SciProject
 * together with the kind it had when the descriptor was built. getUin asks ProjectUinCache for the
 * UIN of that project and kind. On a miss it computes the UIN with the SCI helper and registers it
 * first, so the UIN stays fixed until the cache slot is released.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.UniqueName;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.SCI;
namespace Elrevia.Together.ModelPerformers.Basics {
	/**
	 * This class represents the Identity descriptor for Together Project object.
	 * (Libraries are projects too)
	 */
	public class ProjectUinDescriptorAdapter : UniqueNameDescriptorAdapter {
		private String myLanguage;
		private SciProject mySciProject;
		private SciProjectKind myKind;
		private StringBuilder result = new StringBuilder();

		/// <summary>
		/// The kind is captured once here, so later lookups use this kind even if the project's
		/// Kind changes.
		/// </summary>
		internal ProjectUinDescriptorAdapter(SciProject project) : base("Project", project.Name) {
			mySciProject = project;
			myKind = project.Kind;
		}

		public override String getName() {
			return mySciProject.Name;
		}

		// obtain the Uin
		public override String getUin() {
			// If the helper returns null, nothing is kept in the cache and the next call computes
			// again.
			if (ProjectUinCache.getProjectUin(mySciProject, myKind) == null) {
				ProjectUinCache.registerProject(mySciProject, myKind, SciHelper.getUin(mySciProject));
			}
			return ProjectUinCache.getProjectUin(mySciProject, myKind);
		}

		protected SciProject getSciProject() {
			return mySciProject;
		}

		public override Object getIdentityObject()
		{
			return getSciProject();
		}

		public override object getIdentityObjectKey() {
			return SciUinDescriptorAdapter.SCI_IDENTITY_OBJECT;
		}

		public override int getPriority() {
			return 10;
		}

		public override bool Equals(Object something)
		{
			// A descriptor with no project never equals anything, not even itself.
			bool solution = (getSciProject() != null) && (something is ProjectUinDescriptorAdapter);
			if (solution) {
				SciProject sciProject = ((ProjectUinDescriptorAdapter)something).getSciProject();
				solution &= (this.getSciProject() == sciProject);
				// The same project as a Library and as a Project gives two unequal descriptors
				// with the same hash code.
				solution &= (myKind == ((ProjectUinDescriptorAdapter)something).myKind);
			}
			return solution;
		}

		public override int GetHashCode()
		{
			return mySciProject.GetHashCode();
		}

		public override String getLanguage() {
			if (myLanguage == null) {
				myLanguage = mySciProject.Language;
			}

			return myLanguage;
		}

		public override String getElementKind() {
			return "entity";
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			return sb.AppendFormat("SciProject[{0}#{1}]", getName(), GetHashCode()).ToString();
		}
	}
}
