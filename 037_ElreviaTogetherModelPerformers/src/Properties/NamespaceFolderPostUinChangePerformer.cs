/*
 * Reacts to a unique-name change of a namespace entity by moving its cached folder to the new
 * qualified name. It then clears the entity's cached "$namespaceFolder" value, so the next read
 * recomputes it through the folder performer.
 */
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Properties;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Performer class  to handle notification about update of the Post Unique Name Change.
	/// </summary>
	public class NamespaceFolderPostUinChangePerformer : BasicPostUniqueNameChangePerformer {
		protected override void PostUniqueNameChanged (Entity ns, string newPuin, string oldPuin) {
			string registrationClass=ns.getPropertyValue("$registrationClass");
			switch  (registrationClass)
			{
				case "rc:Namespace":
				{
					string oldProject, newProject;
					string oldQn = UniqueNameUtil.convertUin2Qualified(oldPuin, out oldProject);
					string newQn = UniqueNameUtil.convertUin2Qualified(newPuin, out newProject);

					// keepOldOne becomes true if any child entity has a "$language" other than
					// "design".
					bool keepOldOne = false;
					EntityEnumeration ees = ns.childEntities();
					while (ees.hasMoreElements()) {
						Entity ee = ees.next();
						if (ee.getPropertyValue("$language") != "design") {
							keepOldOne = true;
						}
					}					
					// The cache table is chosen by the project taken from the new unique name.
					NamespaceFolderCache.Instance.renameNamespace(newProject, oldQn, newQn, keepOldOne);
					((PropertyCache)ns).ClearPropertyCache("$namespaceFolder", false);
				}
				break;
			}
		}

		/// <summary>
		/// Origin name changes of references need no folder update.
		/// </summary>
		protected override void PostOriginUniqueNameChanged (Reference reference, string newOriginEntityUin) {
					
		}
	}
}
