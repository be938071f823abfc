/*
 * Wraps one named property of a model element for the property inspector. Reads go through
 * GetValue, which finds the element by its stored ID and applies the editor's converter for
 * display. Writes go through the Value setter: it raises OnPropertySetting, calls SetValue, then
 * raises OnPropertySet. SetValue converts the value back, checks the validator and the element's
 * canSetPropertyValue, then runs a SetPropertyCommand through the command processor as an undoable
 * command. A model refusal is shown in a message box instead of being thrown. Labels and attribute
 * flags come from the descriptor, except where the editor's type decides a flag.
 */
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;
using System;
using System.Windows.Forms;

namespace Elrevia.Together.OpenAPI3.Inspector.Basics
{
	public class InspectorProperty : IPropertyEx, IProperty, IPropertyDescriptor, IModelProperty
	{
		/// <summary>
		/// Writes one string value to the wrapped property when the command processor executes it;
		/// its Description is fixed when the command is created.
		/// </summary>
		private class SetPropertyCommand : IUndoableCommand, ICommand
		{
			private InspectorProperty myProperty;

			private string myValue;

			private string myDescription;

			/// <summary>
			/// Shared empty array returned by GetUndoContexts, so no array is allocated per
			/// command.
			/// </summary>
			private static IUndoContext[] NO_CONTEXTS = new IUndoContext[0];

			public string Description
			{
				get
				{
					return this.myDescription;
				}
			}

			public SetPropertyCommand(InspectorProperty property, string propertyValue)
			{
				this.myProperty = property;
				this.myValue = propertyValue;
				// The description joins two resource strings, the property's display name and the
				// entity's "$name" value, read now, so a later rename does not change a command
				// already built.
				string @string = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.SetProperty.Text1");
				string string2 = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.SetProperty.Text2");
				string propertyValue2 = ModelSearchHelper.GetEntity(this.myProperty.ModelElement).getPropertyValue("$name");
				this.myDescription = string.Concat(new string[]
				{
					@string,
					" \"",
					this.myProperty.DisplayName,
					"\" ",
					string2,
					" ",
					propertyValue2
				});
			}

			public IUndoContext[] GetUndoContexts()
			{
				return InspectorProperty.SetPropertyCommand.NO_CONTEXTS;
			}

			/// <summary>
			/// ModelElement is looked up again at execution time and cast to PropertyMap; the cast
			/// throws InvalidCastException if the element is not one.
			/// </summary>
			public void Execute()
			{
				((PropertyMap)this.myProperty.ModelElement).setPropertyValue(this.myProperty.myPropertyName, this.myValue);
			}
		}

		/// <summary>
		/// Message and caption used when a value is refused; read once per type from the core
		/// resources.
		/// </summary>
		private static readonly string MSG_DEFAULT_ERROR = ResourcesAccess.ResManager.CoreResourceProvider().GetString("PropertiesImpl.Error.Text");

		private static readonly string MSGBOX_TITLE = ResourcesAccess.ResManager.CoreResourceProvider().GetString("PropertiesImpl.Error.Caption");

		private IPropertyDescriptor myDescriptor;

		private string myPropertyName;

		/// <summary>
		/// Only the element's ID is kept, so each ModelElement access resolves the element through
		/// ModelAccess.
		/// </summary>
		private int myId;

		public virtual string DisplayName
		{
			get
			{
				return myDescriptor.DisplayName;
			}
		}

		public virtual string Description
		{
			get
			{
				return myDescriptor.Description;
			}
		}

		public string Value
		{
			get
			{
				return GetValue();
			}
			// The finally block raises OnPropertySet even when a handler or SetValue throws. It
			// also fires when SetValue returned quietly without changing anything.
			set
			{
				try
				{
					if (OnPropertySetting != null)
					{
						OnPropertySetting(this);
					}
					SetValue(value);
				}
				finally
				{
					if (OnPropertySet != null)
					{
						OnPropertySet(this);
					}
				}
			}
		}

		public IPropertyCategory Category
		{
			get
			{
				return myDescriptor.Category;
			}
		}

		public PropertyAttributes Attributes
		{
			get
			{
				// Flags accumulate. For example, a combo editor with exclusive values on a
				// read-only descriptor gives DEFAULT, ValueList, ExclusiveValues and ReadOnly.
				PropertyAttributes propertyAttributes = PropertyAttributes.DEFAULT;
				if (IsValueList())
				{
					propertyAttributes |= PropertyAttributes.ValueList;
				}
				if (HasExtendedEditor())
				{
					propertyAttributes |= PropertyAttributes.ExtendedEditor;
				}
				if (HasExclusiveValues())
				{
					propertyAttributes |= PropertyAttributes.ExclusiveValues;
				}
				if (CanReset())
				{
					propertyAttributes |= PropertyAttributes.Revertable;
				}
				if (IsHidden())
				{
					propertyAttributes |= PropertyAttributes.Hidden;
				}
				if (IsReadOnly())
				{
					propertyAttributes |= PropertyAttributes.ReadOnly;
				}
				return propertyAttributes;
			}
		}

		public event PropertySetEventHandler OnPropertySetting;

		public event PropertySetEventHandler OnPropertySet;

		/// <summary>
		/// The element's ID is read here, so element and its unique name must be non-null.
		/// </summary>
		public InspectorProperty(IPropertyDescriptor descriptor, Element element, string propertyName)
		{
			this.myDescriptor = descriptor;
			this.myId = element.getUniqueName().getID();
			this.myPropertyName = propertyName;
		}

		/// <summary>
		/// The descriptor's list wins. Only when it is null or empty does a combo-box editor supply
		/// the values.
		/// </summary>
		public virtual string[] GetValues()
		{
			string[] values = myDescriptor.GetValues();
			if (values == null || values.Length == 0)
			{
				IComboBoxPropertyEditor comboBoxPropertyEditor = Editor as IComboBoxPropertyEditor;
				if (comboBoxPropertyEditor != null)
				{
					values = comboBoxPropertyEditor.GetValues();
				}
			}
			return values;
		}

		public virtual string DefaultValue
		{
			get
			{
				return myDescriptor.DefaultValue;
			}
		}

		public virtual IPropertyEditor Editor
		{
			get
			{
				return myDescriptor.Editor;
			}
		}

		public virtual IProperty[] GetChildProperties()
		{
			return new IProperty[0];
		}

		public virtual Type PropertyType
		{
			get
			{
				return typeof(string);
			}
		}

		public virtual object ObjectValue
		{
			get
			{
				return this.Value;
			}
			set
			{
				// Non-string values are stored through ToString, and null passes through as null.
				this.Value = ((value != null) ? value.ToString() : null);
			}
		}

		/// <summary>
		/// Gives null when the element cannot be resolved. Otherwise it returns the stored text,
		/// passed through the editor's converter when one exists.
		/// </summary>
		protected virtual string GetValue()
		{
			string result = null;
			Element modelElement = ModelElement;
			if (modelElement != null)
			{
				result = modelElement.getPropertyValue(myPropertyName);
				if (Editor != null && Editor.Converter != null)
				{
					result = Editor.Converter.ConvertToDisplayValue(result);
				}
			}
			return result;
		}

		/// <summary>
		/// Order matters: convert from display form, then the validator, then canSetPropertyValue,
		/// then the command. A validator rejection returns with no message. A model refusal becomes
		/// a VetoException, caught below with any VetoException from the command processor, and
		/// shown to the user.
		/// </summary>
		protected virtual void SetValue(string val)
		{
			Element modelElement = ModelElement;
			if (modelElement != null)
			{
				if (Editor != null && Editor.Converter != null)
				{
					val = Editor.Converter.ConvertFromDisplayValue(val);
				}
				if (Editor != null && Editor.Validator != null && !Editor.Validator.CanSetValue(val))
				{
					return;
				}
				try
				{
					if (((PropertyMap)modelElement).canSetPropertyValue(myPropertyName, val))
					{
						CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new InspectorProperty.SetPropertyCommand(this, val));
					}
					else
					{
						throw new VetoException(InspectorProperty.MSG_DEFAULT_ERROR);
					}
				}
				catch (VetoException e)
				{
					MessageBox.Show(e.Message, InspectorProperty.MSGBOX_TITLE);
				}
			}
		}

		protected virtual bool IsHidden()
		{
			return (myDescriptor.Attributes & PropertyAttributes.Hidden) != 0;
		}

		protected virtual bool CanReset()
		{
			return (myDescriptor.Attributes & PropertyAttributes.Revertable) != 0;
		}

		/// <summary>
		/// Read-only comes from the descriptor flag or from the entity's "$ReadOnly" value. That
		/// value must equal "True" exactly, because string Equals is case-sensitive.
		/// </summary>
		protected virtual bool IsReadOnly()
		{
			return (myDescriptor.Attributes & PropertyAttributes.ReadOnly) != 0 || IsPropertyReadonly();
		}

		protected virtual bool IsPropertyReadonly()
		{
			Entity entity = ModelEntity;
			return entity != null && bool.TrueString.Equals(entity.getPropertyValue("$ReadOnly"));
		}

		/// <summary>
		/// When an editor exists, only its type decides, and the descriptor's ValueList flag is
		/// ignored.
		/// </summary>
		protected virtual bool IsValueList()
		{
			bool result = false;
			if (Editor != null)
			{
				result = (Editor.EditorType == PropertyEditorType.Combo);
			}
			else
			{
				result = ((myDescriptor.Attributes & PropertyAttributes.ValueList) != 0);
			}
			return result;
		}

		/// <summary>
		/// A combo-box editor's ExclusiveValues setting overrides the descriptor flag; any other
		/// editor falls back to the flag.
		/// </summary>
		protected virtual bool HasExclusiveValues()
		{
			bool result = false;
			IComboBoxPropertyEditor comboBoxPropertyEditor = Editor as IComboBoxPropertyEditor;
			if (comboBoxPropertyEditor != null)
			{
				result = comboBoxPropertyEditor.ExclusiveValues;
			}
			else
			{
				result = ((myDescriptor.Attributes & PropertyAttributes.ExclusiveValues) != 0);
			}
			return result;
		}

		protected virtual bool HasExtendedEditor()
		{
			bool result = false;
			if (Editor != null)
			{
				result = (Editor.EditorType == PropertyEditorType.Modal);
			}
			else
			{
				result = ((myDescriptor.Attributes & PropertyAttributes.ExtendedEditor) != 0);
			}
			return result;
		}

		public Element ModelElement
		{
			get
			{
				return ModelAccess.getInstance().findElement(myId);
			}
		}

		protected Entity ModelEntity
		{
			get
			{
				return ModelSearchHelper.GetEntity(ModelElement);
			}
		}

		public string PropertyName
		{
			get
			{
				return myPropertyName;
			}
		}
	}
}
