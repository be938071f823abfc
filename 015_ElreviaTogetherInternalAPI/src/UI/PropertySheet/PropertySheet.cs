using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.UI.PropertySheet
{
	/// <summary>
	/// A property sheet: a .Net property grid that shows a list of items, each with its own type,
	/// editor and converter, and reports every edit through OnPropertyChanged.
	/// </summary>
	public class PropertySheet
	{
		private TgPropertyGrid myGrid = new TgPropertyGrid();

		public ITgPropertyGrid TgPropertyGrid
		{
			get { return myGrid; }
		}
	}

	/// <summary>
	/// One named value of a property sheet; the value given at construction is its default.
	/// </summary>
	public class PropertySheetItem : IPropertySheetItem
	{
		private string myName;
		private Type myType;
		private object myValue;
		private object myDefaultValue;
		private string myDisplayName;
		private string myCategory;
		private string myDescription;
		private bool myReadOnly;
		private UITypeEditor myEditor;
		private TypeConverter myConverter;

		public PropertySheetItem(string name, Type type, object value, string displayName, string category, string description)
		{
			myName = name;
			myType = type;
			myValue = value;
			myDefaultValue = value;
			myDisplayName = displayName;
			myCategory = category;
			myDescription = description;
		}

		public string Name { get { return myName; } }
		public Type Type { get { return myType; } }
		public object Value { get { return myValue; } set { myValue = value; } }
		public string DisplayName { get { return myDisplayName; } set { myDisplayName = value; } }
		public string Category { get { return myCategory; } set { myCategory = value; } }
		public string Description { get { return myDescription; } set { myDescription = value; } }
		public bool IsReadOnly { get { return myReadOnly; } set { myReadOnly = value; } }
		public object DefaultValue { get { return myDefaultValue; } set { myDefaultValue = value; } }
		public UITypeEditor Editor { get { return myEditor; } set { myEditor = value; } }
		public TypeConverter Converter { get { return myConverter; } set { myConverter = value; } }

		public void ResetValue()
		{
			myValue = myDefaultValue;
		}

		public bool IsValueChanged()
		{
			return !Equals(myValue, myDefaultValue);
		}
	}

	internal class PropertySheetItems : IPropertySheetItems
	{
		private ArrayList myItems = new ArrayList();
		private TgPropertyGrid myGrid;

		internal PropertySheetItems(TgPropertyGrid grid)
		{
			myGrid = grid;
		}

		public int Count { get { return myItems.Count; } }

		public IPropertySheetItem this[int nIndex] { get { return (IPropertySheetItem)myItems[nIndex]; } }

		public void Add(IPropertySheetItem objPropertySheetItem)
		{
			myItems.Add(objPropertySheetItem);
			myGrid.Reload();
		}

		public IPropertySheetItem FindByName(string sName)
		{
			foreach (IPropertySheetItem item in myItems)
			{
				if (item.Name == sName)
				{
					return item;
				}
			}
			return null;
		}
	}

	internal class TgPropertyGrid : ITgPropertyGrid
	{
		private PropertyGrid myGrid = new PropertyGrid();
		private PropertySheetItems myItems;

		internal TgPropertyGrid()
		{
			myItems = new PropertySheetItems(this);
			myGrid.ToolbarVisible = false;
			myGrid.PropertySort = PropertySort.NoSort;
			myGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(DoPropertyValueChanged);
		}

		public PropertyGrid PropertyGridControl { get { return myGrid; } }

		public IntPtr getHandle()
		{
			return myGrid.Handle;
		}

		public IPropertySheetItems Items { get { return myItems; } }

		public event SaveEventHandler OnSaveData;
		public event PropertyChangedEventHandler OnPropertyChanged;

		internal void Reload()
		{
			myGrid.SelectedObject = new ItemsDescriptor(myItems);
		}

		private void DoPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			ItemDescriptor descriptor = e.ChangedItem.PropertyDescriptor as ItemDescriptor;
			if (descriptor != null && OnPropertyChanged != null)
			{
				OnPropertyChanged(this, descriptor.Item);
			}
		}
	}

	/// <summary>
	/// Shows the items to the property grid as the properties of one object.
	/// </summary>
	internal class ItemsDescriptor : CustomTypeDescriptor
	{
		private IPropertySheetItems myItems;

		internal ItemsDescriptor(IPropertySheetItems items)
		{
			myItems = items;
		}

		public override PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			PropertyDescriptor[] properties = new PropertyDescriptor[myItems.Count];
			for (int i = 0; i < myItems.Count; i++)
			{
				properties[i] = new ItemDescriptor(myItems[i]);
			}
			return new PropertyDescriptorCollection(properties);
		}

		public override object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
	}

	internal class ItemDescriptor : PropertyDescriptor
	{
		private IPropertySheetItem myItem;

		internal ItemDescriptor(IPropertySheetItem item)
			: base(item.Name, new Attribute[] {
				new DisplayNameAttribute(item.DisplayName ?? item.Name),
				new CategoryAttribute(item.Category ?? CategoryAttribute.Default.Category),
				new DescriptionAttribute(item.Description ?? "") })
		{
			myItem = item;
		}

		internal IPropertySheetItem Item { get { return myItem; } }

		public override Type ComponentType { get { return typeof(ItemsDescriptor); } }
		public override bool IsReadOnly { get { return myItem.IsReadOnly; } }
		public override Type PropertyType { get { return myItem.Type; } }

		public override TypeConverter Converter
		{
			get { return myItem.Converter ?? base.Converter; }
		}

		public override object GetEditor(Type editorBaseType)
		{
			if (myItem.Editor != null && editorBaseType == typeof(UITypeEditor))
			{
				return myItem.Editor;
			}
			return base.GetEditor(editorBaseType);
		}

		public override object GetValue(object component) { return myItem.Value; }
		public override void SetValue(object component, object value) { myItem.Value = value; OnValueChanged(component, EventArgs.Empty); }
		public override bool CanResetValue(object component) { return myItem.IsValueChanged(); }
		public override void ResetValue(object component) { myItem.ResetValue(); }
		public override bool ShouldSerializeValue(object component) { return myItem.IsValueChanged(); }
	}
}
