/*
 * Remembers, for each SciProject, the UIN handed out for its library role and for its project
 * role, as two separate slots in one static table entry. registerProject fills a slot and
 * getProjectUin reads it back. releaseProject empties a slot and drops the whole entry once both
 * slots are empty.
 */
using System;
using Elrevia.SCI;
using System.Collections;

namespace Elrevia.Together.ModelPerformers.Basics {
	/**
	 * Utility class to cache/track/manage the "newly created" projects Uin values.
	 * Newly created means newly com-released uin values.
	 */
	internal abstract class ProjectUinCache {
		private static Hashtable myProject2uin = new Hashtable();

		// represents a to one (not collection) relationship The two possible types
		// are Library and Project.
		private class ProjectJanus {
			/// <summary>
			/// Any kind other than SciProjectKind.Library is stored in projectUin.
			/// </summary>
			public string libraryUin;
			public string projectUin;
		}

		internal static void registerProject(SciProject sciProject, SciProjectKind kind, string uin) {
			// Registering again for the same kind overwrites the earlier UIN.
			ProjectJanus janus = (ProjectJanus) myProject2uin[sciProject];
			if (janus == null) {
				janus = new ProjectJanus();
				myProject2uin[sciProject] = janus;
			}

			if (kind == SciProjectKind.Library) {
				janus.libraryUin = uin;
			}
			else {
				janus.projectUin = uin;
			}
		}

		internal static void releaseProject(SciProject sciProject, SciProjectKind kind) {
			ProjectJanus janus = (ProjectJanus) myProject2uin[sciProject];
			if (janus != null) {
				if (kind == SciProjectKind.Library) {
					janus.libraryUin = null;
					// Example: a project registered as both Library and Project keeps its entry
					// after Library is released, and loses it only after Project is released too.
					if (null == janus.projectUin) {
						myProject2uin.Remove(sciProject);
					}
				}
				else {
					janus.projectUin = null;
					if (null == janus.libraryUin) {
						myProject2uin.Remove(sciProject);
					}
				}
			}
		}

		internal static string getProjectUin(SciProject sciProject, SciProjectKind kind) {
			String uin = null;
			// Returns null when the project was never registered or the slot for this kind was
			// released.
			ProjectJanus janus = (ProjectJanus) myProject2uin[sciProject];
			if (janus != null) {
				if (kind == SciProjectKind.Library) {
					uin = janus.libraryUin;
				}
				else {
					uin = janus.projectUin;
				}
			}
			return uin;
		}

		internal static void clearAll() {
			myProject2uin.Clear();
		}
	}
}
