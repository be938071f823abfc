/*
 * Static, stateless helpers for class diagram actions. They check whether an element is already
 * shown as an imported shortcut on a diagram, whether one element may reference another across
 * projects, and which unique-name IDs a link's two ends carry. CanBeReferenced climbs from each
 * element to its model Project and then to the SCI code projects and their dependencies.
 */
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;

namespace Elrevia.Together.DiagramClass.Util
{
    /// <summary>
	///   Util for some actions.
	/// </summary>
	public abstract class ActionUtils
	{
		/// <summary>
		/// Walks the diagram's references and stops at the first one whose entity has the element's
		/// unique-name ID and whose "$imported" value equals bool.TrueString, which is "True". The
		/// comparison is ordinal, so a stored "true" does not match. A null element or diagram
		/// gives false without scanning.
		/// </summary>
		public static bool IsShortcutPresentOnDiagram(Element element, ReferenceCollection diagram)
		{
			bool isPresented = false;
			if (element != null && diagram != null)
			{
				ReferenceEnumeration refs = ((Reference) diagram).references();
				while (refs.hasMoreElements())
				{
					Reference reference = refs.next();
					if (((Element) reference.getEntity()).getUniqueName().getID() == element.getUniqueName().getID() &&
						bool.TrueString.Equals(((PropertyMap) reference).getPropertyValue("$imported")))
					{
						isPresented = true;
						break;
					}
				}
			}
			return isPresented;
		}

		/// <summary>
		/// Returns false if either side has no Project ancestor, or if the destination has no code
		/// element or code project. It returns true when both sides share a model Project or an SCI
		/// project. Otherwise it is true only when the destination's SCI project appears among the
		/// source project's dependencies.
		/// </summary>
		public static bool CanBeReferenced(Entity source, Element dest)
		{
			bool ret = false;
			Entity sourceParentProject = ModelSearchHelper.FindParentByMetaclass(source, new string[] { "Project" });
			Entity destParentProject = ModelSearchHelper.FindParentByMetaclass((Entity) dest, new string[] { "Project" });
			if (sourceParentProject == null || destParentProject == null)
			{
				return false;
			}
			if (sourceParentProject == destParentProject)
			{
				return true;
			}

			SciProject sciSourceProject = SciHelper.FindSciProject((Element) sourceParentProject);
			SciElement sciDest = SciUtils.FindCodeElement(dest);
			if (sciDest == null)
			{
				return false;
			}
			SciProject sciDestProject = sciDest.Project;
			if (sciDestProject == null)
			{
				return false;
			}

			if (sciSourceProject == sciDestProject)
			{
				ret = true;
			}
			else
			{
				IEnumerator dep = SciModelAccess.Model.GetDependencies(sciSourceProject).GetEnumerator();
				while (dep.MoveNext())
				{
					SciProject nSciProject = dep.Current as SciProject;
					if (sciDestProject == nSciProject)
					{
						ret = true;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Each ref argument is written only when its link end is non-null, so the caller's
		/// starting value stays as the default for a missing end.
		/// </summary>
		internal static void ResolveParticipants(Entity link, ref int client, ref int supplier)
		{
			Element cl = ((Link) link).Source;
			if (cl != null)
			{
				client = ((Link) link).Source.getUniqueName().getID();
			}

			Element sup = ((Link) link).Destination;
			if (sup != null)
			{
				supplier = ((Link) link).Destination.getUniqueName().getID();
			}
		}
	}
}
