using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.ModelView;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.ModelView.Tests
{
	/// <summary>
	/// The program's services as the core registers them: the services an assembly declares with
	/// [assembly: TogetherService] (one instance per declaration), an opened model, and mocks for the rest.
	/// </summary>
	internal class TestServices : ServiceProvider
	{
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		private readonly Dictionary<Type, Lazy<object>> myDeclared = new Dictionary<Type, Lazy<object>>();

		public TestServices(Type partType, Model model)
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
			Mock<IResManager> resManager = new Mock<IResManager>();
			IResProvider strings = new Mock<IResProvider>().Object;
			resManager.Setup(m => m.CoreResourceProvider()).Returns(strings);
			resManager.Setup(m => m.CallerResourceProvider()).Returns(strings);
			myServices[typeof(IResManager)] = resManager.Object;
			Mock<IModelAccessor> accessor = new Mock<IModelAccessor>();
			accessor.Setup(a => a.Instance).Returns(model);
			myServices[typeof(IModelAccessor)] = accessor.Object;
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

	/// <summary>
	/// A model built through the open API's interfaces: a model holding entities by id.
	/// </summary>
	internal class TestModel
	{
		private readonly Dictionary<int, Entity> myElements = new Dictionary<int, Entity>();
		private readonly Dictionary<Entity, ArrayList> myChildren = new Dictionary<Entity, ArrayList>();
		private int myNextId = 1;
		public readonly Model Model;

		public TestModel()
		{
			Mock<ModelTransactionHelper> transactions = new Mock<ModelTransactionHelper>();
			transactions.Setup(t => t.ExecuteBatchProcess(It.IsAny<bool>(), It.IsAny<ModelBatch>(), It.IsAny<object[]>()))
				.Returns((bool notify, ModelBatch batch, object[] data) => batch(data));
			transactions.Setup(t => t.ExecuteBatchProcess(It.IsAny<ModelBatch>(), It.IsAny<object[]>()))
				.Returns((ModelBatch batch, object[] data) => batch(data));
			Mock<Model> model = new Mock<Model>();
			Setup(model, "Model", "Model", null, 1);
			model.Setup(m => m.getTransactionHelper()).Returns(transactions.Object);
			model.Setup(m => m.findElement(It.IsAny<int>())).Returns((int id) => myElements.ContainsKey(id) ? myElements[id] : null);
			model.Setup(m => m.getMetaInfo(It.IsAny<Entity>())).Returns((Entity e) => e == null ? null : e.getMetaInfo());
			Model = model.Object;
		}

		public Entity Add(string metaclass, string name, Entity parent, bool container)
		{
			Mock<Entity> entity = new Mock<Entity>();
			Setup(entity, metaclass, name, parent, container ? 1 : 0);
			myChildren[parent ?? Model].Add(entity.Object);
			return entity.Object;
		}

		private void Setup<T>(Mock<T> entity, string metaclass, string name, Entity parent, int childKinds) where T : class, Entity
		{
			int id = myNextId++;
			Mock<UniqueName> uniqueName = new Mock<UniqueName>();
			uniqueName.Setup(u => u.getID()).Returns(id);
			uniqueName.Setup(u => u.getMetaclass()).Returns(metaclass);
			Mock<MetaInfo> metaInfo = new Mock<MetaInfo>();
			metaInfo.Setup(m => m.TheMetaclass).Returns(metaclass);
			metaInfo.Setup(m => m.TheMetaCategory).Returns("Category_Node");
			metaInfo.Setup(m => m.ChildNodes).Returns(new string[childKinds]);
			ArrayList children = new ArrayList();
			myChildren[entity.Object] = children;
			entity.Setup(e => e.getUniqueName()).Returns(uniqueName.Object);
			entity.Setup(e => e.getMetaInfo()).Returns(metaInfo.Object);
			entity.Setup(e => e.getParent()).Returns(parent ?? (parent == null && metaclass != "Model" ? Model : null));
			entity.Setup(e => e.getPropertyValue("$name")).Returns(name);
			entity.Setup(e => e.children()).Returns(() => EnumerationConverter.CreateEntityEnumeration(children));
			entity.Setup(e => e.childEntities()).Returns(() => EnumerationConverter.CreateEntityEnumeration(children));
			myElements[id] = entity.Object;
		}
	}

	public class ModelViewTests
	{
		private static TreeNode Expanded(TreeNode node)
		{
			node.Expand();
			return node;
		}

		[Fact]
		public void ModelViewListsTheProjectsPackagesAndClasses()
		{
			TestModel model = new TestModel();
			Entity project = model.Add("Project", "Shop", null, true);
			Entity package = model.Add("Package", "orders", project, true);
			model.Add("Class", "Order", package, false);
			model.Add("Class", "Customer", project, false);
			new TestServices(typeof(ModelViewModule), model.Model);

			IModelViewService service = (IModelViewService)ServiceProvider.Instance.GetService(typeof(IModelViewService));
			using (Form form = new Form())
			{
				Control view = service.GetControl();
				form.Controls.Add(view);
				form.Show();
				TreeView tree = view.Controls.OfType<TreeView>().Single();
				Assert.Equal(DockStyle.Fill, tree.Dock);

				TreeNode shop = tree.Nodes.Cast<TreeNode>().Single();
				Assert.Equal("Shop", shop.Text);
				TreeNode[] inShop = Expanded(shop).Nodes.Cast<TreeNode>().ToArray();
				Assert.Equal(new[] { "Customer", "orders" }, inShop.Select(n => n.Text).OrderBy(t => t).ToArray());
				TreeNode orders = inShop.Single(n => n.Text == "orders");
				Assert.Equal(new[] { "Order" }, Expanded(orders).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
				Assert.Same(service, ServiceProvider.Instance.GetService(typeof(Elrevia.Together.OpenAPI3.ModelView.IModelView)));
				form.Close();
			}
		}

		/// <summary>
		/// F2 on a node opens its in-place edit when the rename action applies to the node's
		/// element, though the tree's selection context is gone (the edit box took the focus).
		/// </summary>
		[Fact]
		public void InPlaceRenameOpensOnTheNodesElement()
		{
			TestModel model = new TestModel();
			Entity project = model.Add("Project", "Shop", null, true);
			Entity order = model.Add("Class", "Order", project, false);
			new TestServices(typeof(ModelViewModule), model.Model);
			Mock<IAction> rename = new Mock<IAction>();
			rename.Setup(a => a.IsApplicable(It.Is<IActionContext>(c => c.Subject == order))).Returns(true);
			rename.Setup(a => a.CanApply(It.IsAny<IActionContext>())).Returns(true);
			Mock.Get(ActionsAccess.ActionRegistry).Setup(r => r.GetActions((int)Keys.F2, ActionUseArea.Treeview)).Returns(new[] { rename.Object });
			Mock.Get(ActionsAccess.ContextCreator).Setup(c => c.CreateContext(ActionUseArea.Treeview, It.IsAny<Element>()))
				.Returns((ActionUseArea area, Element subject) => Mock.Of<IActionContext>(c => c.Subject == subject));
			Mock.Get(ActionsAccess.ContextCreator).Setup(c => c.CreateContext(ActionUseArea.Treeview, true)).Returns(Mock.Of<IActionContext>());

			IModelViewService service = (IModelViewService)ServiceProvider.Instance.GetService(typeof(IModelViewService));
			using (Form form = new Form())
			{
				Control view = service.GetControl();
				form.Controls.Add(view);
				form.Show();
				TreeView tree = view.Controls.OfType<TreeView>().Single();
				TreeNode node = Expanded(tree.Nodes[0]).Nodes.Cast<TreeNode>().Single();

				node.BeginEdit();
				Application.DoEvents();

				Assert.True(node.IsEditing);
				node.EndEdit(true);
				form.Close();
			}
		}

	}
}
