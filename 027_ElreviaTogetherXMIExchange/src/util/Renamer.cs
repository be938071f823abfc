using System;
using System.Collections;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.XMIExchange.util
{
	/// <summary>
	/// Names the elements an import creates. Where the parent already holds an element of that
	/// metaclass and name, the user chooses (RenameDlg): replace (the element in the project stands
	/// for the one read), rename (the new one gets a free name, and references by the old qualified
	/// name are led to the new one), or cancel the import. With "don't ask again" ticked the answer
	/// holds for the rest of the import.
	/// </summary>
	public class Renamer
	{
		// qualified name in the file -> qualified name given in the project
		private static Hashtable ourRenames = new Hashtable();
		private static DialogResult ourAnswer = DialogResult.None;

		/// <summary>
		/// Gives element the name; returns the element that now stands for it (the one in the
		/// project when the user chose replace).
		/// </summary>
		public static Element setName(Entity element, string name)
		{
			if (element == null || name == null || name.Equals(element.getPropertyValue(XMIPropertySet.NAME)))
				return element;
			Entity existing = findSibling(element, name);
			if (existing == null)
			{
				XMIImportUtils.setPropertyThrow(element, XMIPropertySet.NAME, name);
				return element;
			}
			DialogResult answer = ask(existing);
			if (answer == DialogResult.Yes)
			{
				Diagnostic.print("Replaced by the project's " + existing.getUniqueName().getMetaclass() + " " + name);
				// A Delphi property pasted by the import names the project's own accessors: the copy goes without them.
				if ("delphi".Equals(element.getParent().getPropertyValue(XMIPropertySet.LANGUAGE)))
				{
					SciCompoundMember property = SciHelperAccess.SciHelper.FindSciElement(element) as SciCompoundMember;
					SciDelphiHelper delphi = property == null ? null : property.Project.GetLanguageHelper() as SciDelphiHelper;
					if (delphi != null)
						delphi.SetAccessorsPastePolicy(property, SciPasteParameter.policyCopyAccessors, false);
				}
				element.delete();
				return existing;
			}
			if (answer != DialogResult.No)
				throw new CancelException("Import canceled.");
			string newName = name;
			for (int i = 1; findSibling(element, newName) != null; i++)
				newName = name + i;
			XMIImportUtils.setPropertyThrow(element, XMIPropertySet.NAME, newName);
			ourRenames[InterchangeUtils.getQualifiedName(existing)] = InterchangeUtils.getQualifiedName(element);
			Diagnostic.print("Renamed " + name + " to " + newName);
			return element;
		}

		/// <summary>
		/// The qualified name an element read under fqn has in the project: fqn itself unless it
		/// or one of its enclosing names was renamed.
		/// </summary>
		public static string getNewFqn(string fqn)
		{
			if (fqn == null)
				return null;
			string renamed = (string)ourRenames[fqn];
			if (renamed != null)
				return renamed;
			foreach (DictionaryEntry entry in ourRenames)
			{
				string old = (string)entry.Key + ".";
				if (fqn.StartsWith(old))
					return (string)entry.Value + "." + fqn.Substring(old.Length);
			}
			return fqn;
		}

		/// <summary>
		/// Forgets the renames and the kept answer when an import ends.
		/// </summary>
		public static void releaseRenames()
		{
			ourRenames.Clear();
			ourAnswer = DialogResult.None;
		}

		private static Entity findSibling(Entity element, string name)
		{
			Entity parent = element.getParent();
			if (parent == null)
				return null;
			string metaclass = element.getUniqueName().getMetaclass();
			EntityEnumeration children = parent.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child != element && !child.isDeleted() && metaclass.Equals(child.getUniqueName().getMetaclass())
					&& name.Equals(child.getPropertyValue(XMIPropertySet.NAME)))
					return child;
			}
			return null;
		}

		private static DialogResult ask(Entity existing)
		{
			if (ourAnswer != DialogResult.None)
				return ourAnswer;
			string message = XMIInterchangeMessages.getFormattedString("xmi.import.element.exists",
				XMIInterchangeMessages.getMetaclassString(existing), InterchangeUtils.getQualifiedName(existing));
			using (RenameDlg dialog = new RenameDlg(message))
			{
				DialogResult answer = dialog.ShowDialog();
				if (dialog.IsDontShowChecked())
					ourAnswer = answer;
				return answer;
			}
		}
	}
}
