using System.IO;
using System.Linq;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Wizards;
using Xunit;

namespace Elrevia.Together.XMIExchange.Tests
{
	// A note exported to XMI and read back into the project emptied of it.
	public class NoteTextTests : System.IDisposable
	{
		readonly XMIHost myHost = new XMIHost();
		readonly Model myModel = ModelAccess.getInstance();

		public void Dispose()
		{
			Renamer.releaseRenames();
			InterchangeUtils.setImportData(null);
			InterchangeUtils.setExportData(null);
			myHost.Dispose();
		}

		[Fact]
		public void ANotesTextComesBackExactlyFromItsExport()
		{
			Entity project = myModel.childEntities().next();
			// the project holds the note alone, whatever other tests left in it
			EntityEnumeration left = project.childEntities();
			while (left.hasMoreElements())
				left.next().delete();
			Entity note = project.createChildEntity("Note", myModel.createEntityTemplate());
			note.setPropertyValue(XMIPropertySet.NOTE_TEXT, "Base note <b>&");
			project.childReferenceCollections().next().addReference(note, myModel.createReferenceTemplate());
			string file = Path.Combine(myHost.Folder, "notes.xml");
			XMIExportData export = new XMIExportData();
			export.setProject(project);
			export.setFileName(file);
			InterchangeUtils.setExportData(export);
			new XMIExportCommand().Execute();
			InterchangeUtils.setExportData(null);
			note.delete();

			XMIImportData import = new XMIImportData();
			import.setProject(project);
			import.setFileName(file);
			InterchangeUtils.setImportData(import);
			new XMIImportCommand().Execute();

			EntityEnumeration children = project.childEntities();
			Entity imported = null;
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child.getUniqueName().getMetaclass() == "Note")
					imported = child;
			}
			string text = imported.getPropertyValue(XMIPropertySet.NOTE_TEXT);
			imported.delete();
			Assert.Equal("Base note <b>&", text);
		}
	}
}
