/*
 * Shows a model property that can hold several values as one comma-separated text in the
 * inspector. The factory builds a MultiValueInspectorProperty for the entity that
 * ModelSearchHelper finds. GetValue joins the stored values through the editor's converter.
 * SetValue splits the typed text, converts and validates each piece, then runs an undoable
 * ChangePropertyCommand holding the whole value set through the shared command processor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.InternalAPI.Inspector
{
	public class MultiValuePropertyFactory : PropertyFactory
	{
		public MultiValuePropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : base(
			id, propertyName,
			editorId, categoryId,
			displayName, description,
			resProvider)
		{
		}

		public MultiValuePropertyFactory(string id, string propertyName, string categoryId, string displayName, string description, IResProvider resProvider) : base(
			id, propertyName,
			categoryId, displayName,
			description, resProvider)
		{
		}

		/// <summary>
		/// The property is bound to whatever ModelSearchHelper.GetEntity returns for the element,
		/// so edits land on that entity.
		/// </summary>
		public override IProperty CreateProperty(Element element)
		{
			return new MultiValueInspectorProperty(this, ModelSearchHelper.GetEntity(element), base.PropertyName);
		}

		public class MultiValueInspectorProperty : InspectorProperty
		{
			public MultiValueInspectorProperty(IPropertyDescriptor descriptor, Element element, string propertyName) : base(
				descriptor, element,
				propertyName)
			{
			}

			protected override string GetValue()
			{
				if (ModelElement == null)
					return null;

				String value = null;
				StringBuilder builder = new StringBuilder();
				// Each stored value is converted to display form and followed by a comma; values
				// "1" and "2" build "1,2,", which is trimmed to "1,2" below.
				PropertyEnumeration en = ((PropertyMap) ModelElement).properties(PropertyName);
				while (en != null && en.hasMoreElements())
				{
					String tempValue = en.next().getValue();
					if (Editor != null && Editor.Converter != null)
					{
						tempValue = Editor.Converter.ConvertToDisplayValue(tempValue);
					}

					builder.Append(tempValue);
					builder.Append(",");
				}

				if (builder.Length > 0)
					builder.Remove(builder.Length - 1, 1);

				// No stored values, or a single empty display value, give null rather than an
				// empty string.
				if (builder.Length > 0)
					value = builder.ToString();

				return value;
			}

			protected override void SetValue(string val)
			{
				Hashset allVal = new Hashset();
				// Holding Ctrl while committing keeps the current values and adds the typed ones;
				// otherwise only the typed values form the new set.
				if (Control.ModifierKeys == Keys.Control)
				{
					PropertyEnumeration en = ((PropertyMap) ModelElement).properties(PropertyName);
					while (en != null && en.hasMoreElements())
					{
						Property prop = en.next();
						allVal.Add(prop.getValue());
					}
				}

				if (val != null)
				{
					// Empty pieces are dropped, so "a,,b" yields "a" and "b"; null or empty text
					// leaves an empty set unless Ctrl kept the old values.
					String[] vals = val.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
					foreach (String v in vals)
					{
						String tempVal = v;

						if (Editor != null && Editor.Converter != null)
						{
							tempVal = Editor.Converter.ConvertFromDisplayValue(tempVal);
						}

						// One rejected piece aborts the whole edit, so no command is issued even
						// for pieces already accepted.
						if (Editor != null && Editor.Validator != null && !Editor.Validator.CanSetValue(tempVal))
							return;

						// A value typed twice, or already present under Ctrl, is added only once.
						if (!allVal.Contains(tempVal))
						{
							allVal.Add(tempVal);
						}
					}
				}

				CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
					new ChangePropertyCommand(this, (String[]) allVal.ToArray(typeof(String))));
			}

			protected override bool IsReadOnly()
			{
				bool readOnly = false;

				try
				{
					// The property is writable when the model would accept adding a value to it; a
					// VetoException leaves readOnly false.
					readOnly = !((PropertyMap) ModelElement).canAddProperty(PropertyName, "Alice");
				}
				catch (VetoException)
				{
					// not ok
				}

				return readOnly;
			}

			/// <summary>
			/// Undoable command that carries the complete value set; its description is fixed when
			/// it is built, from resource strings, the property's display name and the element's
			/// $name value.
			/// </summary>
			private class ChangePropertyCommand : IUndoableCommand
			{
				private static IUndoContext[] NO_CONTEXTS = new IUndoContext[] { };

				private InspectorProperty myProperty;
				private String[] myToAdd;
				private String myDescription;

				public ChangePropertyCommand(InspectorProperty property, String[] toAdd)
				{
					this.myProperty = property;
					this.myToAdd = toAdd;
					String command = ResourcesAccess.ResManager.CoreResourceProvider().GetString(
						"Command.SetProperty.Text1");
					String on = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.SetProperty.Text2");
					String name = ((PropertyMap) myProperty.ModelElement).getPropertyValue("$name");
					this.myDescription = command + " \"" + myProperty.DisplayName + "\" " + on + " " + name;
				}

				public String Description
				{
					get { return this.myDescription; }
				}

				public IUndoContext[] GetUndoContexts()
				{
					return NO_CONTEXTS;
				}

				public void Execute()
				{
					try
					{
						// A veto from the model is shown to the user in a message box instead of
						// propagating.
						PropertyUtils.ChangeMultiProperty(myProperty.ModelElement, myProperty.PropertyName, myToAdd);
					}
					catch (VetoException)
					{
						MessageBox.Show(ResourcesAccess.ResManager.CoreResourceProvider().GetString("PropertiesImpl.Error.Text"),
							ResourcesAccess.ResManager.CoreResourceProvider().GetString("PropertiesImpl.Error.Caption"));
					}
				}
			}
		}
	}
}
