using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClassBrowser.impl.actionsimpl;
using ClassBrowser.impl.actionsimpl.dialogs;
using Elrevia.SCI;
using Elrevia.Together.ClassBrowser.Impl;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace ClassBrowser.Tests
{
	/// <summary>
	/// The program's services as the core registers them: the services an assembly declares with
	/// [assembly: TogetherService], and mocks for the rest.
	/// </summary>
	internal class TestServices : ServiceProvider
	{
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		private readonly Dictionary<Type, Lazy<object>> myDeclared = new Dictionary<Type, Lazy<object>>();

		public TestServices(Type partType)
		{
			foreach (TogetherServiceAttribute service in partType.Assembly.GetCustomAttributes(typeof(TogetherServiceAttribute), false))
			{
				Type implementer = service.Description.ImplementerType;
				Lazy<object> instance = new Lazy<object>(() => Activator.CreateInstance(implementer, true));
				foreach (Type type in service.Interfaces)
				{
					myDeclared[type] = instance;
				}
			}
			Mock<IResProvider> strings = new Mock<IResProvider>();
			strings.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => key);
			strings.Setup(p => p.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(16, 16));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CallerResourceProvider()).Returns(strings.Object);
			resManager.Setup(m => m.CoreResourceProvider()).Returns(strings.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(strings.Object);
			myServices[typeof(IResManager)] = resManager.Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			if (myServices.TryGetValue(serviceType, out service))
			{
				return service;
			}
			Lazy<object> declared;
			if (myDeclared.TryGetValue(serviceType, out declared))
			{
				return declared.Value;
			}
			if (!serviceType.IsInterface)
			{
				return null;
			}
			Mock mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(serviceType));
			mock.DefaultValue = DefaultValue.Mock;
			myServices[serviceType] = mock.Object;
			return mock.Object;
		}
	}

	internal class TestSciModelAccess : SciModelAccess
	{
		public static void Set(SciModel model) { SetModel(model); }
	}

	/// <summary>
	/// A Delphi project built through the source code interface: a root namespace with classes
	/// whose members a paste adds to.
	/// </summary>
	internal class TestProject
	{
		public readonly Mock<SciProject> Project = new Mock<SciProject> { DefaultValue = DefaultValue.Mock };
		private readonly Mock<SciNamespace> myRoot = new Mock<SciNamespace> { DefaultValue = DefaultValue.Mock };
		private readonly ArrayList myClasses = new ArrayList();

		public TestProject()
		{
			myRoot.Setup(n => n.Namespaces).Returns(new ArrayList());
			myRoot.Setup(n => n.Classes).Returns(myClasses);
			myRoot.Setup(n => n.Objects).Returns(myClasses);
			myRoot.Setup(n => n.Kind).Returns(SciElementKind.Namespace);
			Setup(myRoot, "", SciElementKind.Namespace);
			Project.Setup(p => p.Language).Returns("delphi");
			Project.Setup(p => p.Name).Returns("Shop");
			Project.Setup(p => p.RootNamespace).Returns(myRoot.Object);
			Project.Setup(p => p.StartLoading(It.IsAny<Action<SciProject>>())).Callback((Action<SciProject> loaded) => { if (loaded != null) loaded(Project.Object); });
			Project.Setup(p => p.FindClass(It.IsAny<string>())).Returns((string name) => myClasses.Cast<SciClass>().FirstOrDefault(c => c.QualifiedName == name));
			Project.Setup(p => p.FindClass(It.IsAny<string>(), It.IsAny<bool>())).Returns((SciClass)null);
			Mock<SciFactory> factory = new Mock<SciFactory>();
			factory.Setup(f => f.NewMember(SciElementKind.Field)).Returns(() => NewField(null).Object);
			Project.Setup(p => p.GetFactory()).Returns(factory.Object);
		}

		private void Setup<T>(Mock<T> element, string name, SciElementKind kind) where T : class, SciElement
		{
			Hashtable userData = new Hashtable();
			Mock<SciUserData> data = new Mock<SciUserData>();
			data.Setup(d => d[It.IsAny<object>()]).Returns((object k) => userData[k]);
			data.SetupSet(d => d[It.IsAny<object>()] = It.IsAny<object>()).Callback((object k, object v) => userData[k] = v);
			element.Setup(e => e.UserData).Returns(data.Object);
			element.Setup(e => e.Kind).Returns(kind);
			element.SetupProperty(e => e.Name, name);
			element.Setup(e => e.QualifiedName).Returns(() => name == "" ? element.Object.Name : name);
			element.Setup(e => e.Language).Returns("delphi");
			element.Setup(e => e.Deleted).Returns(false);
		}

		private Mock<SciField> NewField(SciClass owner)
		{
			Mock<SciField> field = new Mock<SciField> { DefaultValue = DefaultValue.Mock };
			Setup(field, "", SciElementKind.Field);
			field.Setup(f => f.ContainingClass).Returns(owner);
			field.Setup(f => f.CanSetName(It.IsAny<string>())).Returns(true);
			return field;
		}

		public SciClass AddClass(string name)
		{
			Mock<SciClass> klass = new Mock<SciClass> { DefaultValue = DefaultValue.Mock };
			Setup(klass, name, SciElementKind.Class);
			ArrayList members = new ArrayList();
			klass.Setup(c => c.Members).Returns(members);
			klass.Setup(c => c.Fields).Returns(() => members.OfType<SciField>().ToList());
			klass.Setup(c => c.Objects).Returns(members);
			klass.Setup(c => c.Project).Returns(Project.Object);
			klass.Setup(c => c.ContainingNamespace).Returns(myRoot.Object);
			klass.Setup(c => c.ContainingClass).Returns((SciClass)null);
			klass.Setup(c => c.CanPaste(It.IsAny<SciObject>(), It.IsAny<SciObject>(), false)).Returns(true);
			klass.Setup(c => c.Paste(It.IsAny<SciObject>(), It.IsAny<SciObject>(), false)).Returns((SciObject template, SciObject anchor, bool after) =>
			{
				Mock<SciField> pasted = NewField(klass.Object);
				pasted.Object.Name = ((SciField)template).Name;
				members.Add(pasted.Object);
				return pasted.Object;
			});
			myClasses.Add(klass.Object);
			return klass.Object;
		}
	}

	public class ClassBrowserTests
	{
		private readonly TestProject myProject = new TestProject();
		private readonly IClassBrowserService myService;

		public ClassBrowserTests()
		{
			new TestServices(typeof(ClassBrowserService));
			// The model reports every change of the project, as the source code model does after a paste.
			Mock<SciProjectChange> change = new Mock<SciProjectChange> { DefaultValue = DefaultValue.Mock };
			change.Setup(c => c.Kind).Returns(SciChangeKind.Changed);
			change.Setup(c => c.Project).Returns(myProject.Project.Object);
			change.Setup(c => c.Delta.Added(It.IsAny<SciDeltaObjectKind>())).Returns(new ArrayList());
			change.Setup(c => c.Delta.Changed(It.IsAny<SciDeltaObjectKind>())).Returns(new ArrayList());
			change.Setup(c => c.Delta.Deleted(It.IsAny<SciDeltaObjectKind>())).Returns(new ArrayList());
			Mock<SciModel> model = new Mock<SciModel> { DefaultValue = DefaultValue.Mock };
			model.Setup(m => m.FireChangeEvent()).Raises(m => m.Changed += null, new object[] { new[] { change.Object } });
			TestSciModelAccess.Set(model.Object);
			myService = (IClassBrowserService)ServiceProvider.Instance.GetService(typeof(IClassBrowserService));
			Mock<IClassBrowserHostInterface> host = new Mock<IClassBrowserHostInterface>();
			host.Setup(h => h.isFormVisible()).Returns(true);
			myService.setHostInterface(host.Object);
		}

		/// <summary>Runs the action's dialog: does what the user does once it is shown, then closes it.</summary>
		private static void WithDialog(Action<AddFieldDialog> user)
		{
			EventHandler idle = null;
			idle = (s, e) =>
			{
				AddFieldDialog dialog = Application.OpenForms.OfType<AddFieldDialog>().FirstOrDefault();
				if (dialog != null && dialog.Visible)
				{
					Application.Idle -= idle;
					user(dialog);
				}
			};
			Application.Idle += idle;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		[Fact]
		public void AFieldAddedThroughTheAddFieldDialogAppearsInTheClass()
		{
			SciClass order = myProject.AddClass("Order");
			myProject.AddClass("Customer");

			WithDialog(dialog =>
			{
				Find<TextBox>(dialog, "tb_FieldName").Text = "total";
				Find<Button>(dialog, "button_OK").PerformClick();
			});
			new CBNewFieldAction().Invoke(order);

			Assert.Equal(new[] { "total" }, order.Fields.Cast<SciField>().Select(f => f.Name).ToArray());
		}

		[Fact]
		public void AddFieldDialogAcceptsOnlyANewValidName()
		{
			SciClass order = myProject.AddClass("Order");
			bool[] okEnabled = new bool[3];
			WithDialog(dialog =>
			{
				TextBox name = Find<TextBox>(dialog, "tb_FieldName");
				Button ok = Find<Button>(dialog, "button_OK");
				name.Text = "";
				okEnabled[0] = ok.Enabled;
				name.Text = "2nd";
				okEnabled[1] = ok.Enabled;
				name.Text = "total";
				okEnabled[2] = ok.Enabled;
				Find<Button>(dialog, "button_Cancel").PerformClick();
			});
			new CBNewFieldAction().Invoke(order);

			Assert.Equal(new[] { false, false, true }, okEnabled);
			Assert.Empty(order.Fields.Cast<SciField>());
		}
	}
}
