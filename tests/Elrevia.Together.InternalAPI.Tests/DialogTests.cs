using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.UI;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
using Xunit;

namespace Elrevia.Together.InternalAPI.Tests
{
	/// <summary>
	/// The services the dialogs look up: the IDE service and the resource manager.
	/// </summary>
	internal class TestServices : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public TestServices()
		{
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(new Mock<IResProvider>().Object);
			myServices[typeof(IResManager)] = resManager.Object;
			myServices[typeof(IIdeService)] = new Mock<IIdeService>().Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}
	}

	public class DialogTests
	{
		private class TextItem : IAdvancedListBoxItem
		{
			public TextItem(string text) { Text = text; }
			public string Text { get; private set; }
			public Image Image { get { return null; } }
			public override bool Equals(object obj) { return obj is TextItem && ((TextItem)obj).Text == Text; }
			public override int GetHashCode() { return Text.GetHashCode(); }
			public override string ToString() { return Text; }
		}

		private class TextChooser : AdvancedChooserDialog
		{
			public TextChooser() : base(new ElementTreeView(null, true)) { }
			protected override IAdvancedListBoxItem CreateListBoxItem(Element element) { return null; }
			public void Add(string text, bool initial) { AddToListBox(new TextItem(text), initial); }
			public void Remove(string text) { RemoveFromListBox(new TextItem(text)); SetButtonStates(); }
			public void Refresh2() { SetButtonStates(); }
			public bool OkEnabled { get { return myButtonOK.Enabled; } }
			public ICollection Added { get { return AddedItems; } }
			public ICollection Removed { get { return RemovedItems; } }
			public ICollection Listed { get { return SelectedItems; } }
		}

		public DialogTests()
		{
			new TestServices();
		}

		[Fact]
		public void ChooserReportsWhatWasAddedAndRemoved()
		{
			using (TextChooser chooser = new TextChooser())
			{
				chooser.Add("a", true);
				chooser.Add("b", true);
				chooser.Refresh2();
				Assert.False(chooser.OkEnabled);

				chooser.Add("c", false);
				chooser.Add("c", false);
				chooser.Remove("a");

				Assert.True(chooser.OkEnabled);
				Assert.Equal(new object[] { new TextItem("c") }, new ArrayList(chooser.Added).ToArray());
				Assert.Equal(new object[] { new TextItem("a") }, new ArrayList(chooser.Removed).ToArray());
				Assert.Equal(2, chooser.Listed.Count);

				// taking an added item out again leaves nothing added
				chooser.Remove("c");
				Assert.Empty(chooser.Added);
			}
		}

		[Fact]
		public void TextAreaEditorOpensWithItsResources()
		{
			using (TextAreaEditorDlg dialog = new TextAreaEditorDlg())
			{
				dialog.TextValue = "line";
				dialog.Show();
				Assert.Equal("line", dialog.TextValue);
				Assert.Equal("Edit Text", dialog.Text);
				dialog.Close();
			}
		}
	}
}
