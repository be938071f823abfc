/*
 * Localizes an object at run time by reading the resources embedded for its type and applying them
 * through ComponentResourceManager to the object and its field values. ReadResourceKeys decides
 * whether there is anything to apply, and CollectFields picks the fields. FindResourceName gives
 * each field value its key prefix, and ApplyCollectionResources fills list properties item by
 * item. Layout of the target, and of nested controls that have children, is suspended during the
 * work. Every failure is swallowed, so load_resources never throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

namespace ldr
{
	/// <summary>
	/// Applies the localized resources of a component to its fields.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Members declared on a single type, public or not, instance only; CollectFields walks the
		/// base types itself where inherited fields are needed.
		/// </summary>
		private const BindingFlags DeclaredMembers =
			BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public ResourceLoader()
		{
		}

		public static void load_resources(object target)
		{
			try
			{
				Control targetControl = target as Control;

				if (targetControl != null)
				{
					targetControl.SuspendLayout();
				}

				try
				{
					Type targetType = target.GetType();

					Hashtable resourceKeys = ReadResourceKeys(targetType);
					if (resourceKeys == null || resourceKeys.Count == 0)
					{
						// This early return still passes through the finally block, so the
						// target's layout is resumed.
						return;
					}

					FieldInfo[] fields = CollectFields(target, targetType);

					foreach (FieldInfo field in fields)
					{
						Control child = GetNestingControl(field, target);
						if (child != null)
						{
							child.SuspendLayout();
						}
					}

					ComponentResourceManager resources = new ComponentResourceManager(targetType);

					foreach (FieldInfo field in fields)
					{
						// Only non-null reference-type fields that are not marked NonSerialized
						// receive resources.
						if (field.IsNotSerialized || !field.FieldType.IsClass)
						{
							continue;
						}

						object fieldValue = field.GetValue(target);
						if (fieldValue == null)
						{
							continue;
						}

						string resourceName = FindResourceName(target, targetType, field, fieldValue);

						// Sets each property that has a key of the form name.Property, for example
						// okButton.Text.
						resources.ApplyResources(fieldValue, resourceName);
						ApplyCollectionResources(resources, resourceKeys, fieldValue, resourceName);
					}

					try
					{
						// The target itself uses the $this prefix; a failure here is ignored so
						// the remaining steps still run.
						resources.ApplyResources(target, "$this");
					}
					catch
					{
					}

					if (resourceKeys.ContainsKey("$this.AutoScaleDimensions"))
					{
						object dimensions = resources.GetObject("$this.AutoScaleDimensions");
						if (dimensions is Size)
						{
							// A Size of 6 by 13 becomes SizeF 6F by 13F. The cast throws for a
							// target that is not a ContainerControl, and the outer catch then ends
							// the call.
							Size size = (Size)dimensions;
							((ContainerControl)target).AutoScaleDimensions = new SizeF(size.Width, size.Height);
						}
					}

					// Nested controls resume in reverse field order, and each one lays itself out
					// right away.
					for (int i = fields.Length - 1; i >= 0; i--)
					{
						Control child = GetNestingControl(fields[i], target);
						if (child != null)
						{
							child.ResumeLayout(false);
							child.PerformLayout();
						}
					}
				}
				finally
				{
					if (targetControl != null)
					{
						targetControl.ResumeLayout(false);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Tries the exact current culture first, for example Namespace.Type.de-DE.resources, then
		/// Namespace.Type.resources; a parent culture such as de is not tried. Returns null when
		/// neither resource exists, otherwise every key with its value.
		/// </summary>
		private static Hashtable ReadResourceKeys(Type targetType)
		{
			string cultureName = Thread.CurrentThread.CurrentCulture.Name;
			Stream stream = targetType.Assembly.GetManifestResourceStream(targetType.FullName + "." + cultureName + ".resources");

			if (stream == null)
			{
				stream = targetType.Assembly.GetManifestResourceStream(targetType.FullName + ".resources");
			}

			if (stream == null)
			{
				return null;
			}

			ResourceSet resourceSet = new ResourceSet(stream);
			Hashtable keys = new Hashtable();
			IDictionaryEnumerator iter = resourceSet.GetEnumerator();

			while (iter.MoveNext())
			{
				keys.Add(iter.Key, iter.Value);
			}

			return keys;
		}

		/// <summary>
		/// For a Component, gathers the fields declared on each class from the target's type
		/// upward, stopping before Component. For a Form subclass this covers the subclass, Form,
		/// ContainerControl, ScrollableControl and Control. Other objects give only their own
		/// declared fields.
		/// </summary>
		private static FieldInfo[] CollectFields(object target, Type targetType)
		{
			if (!(target is Component))
			{
				return targetType.GetFields(DeclaredMembers);
			}

			List<FieldInfo> fields = new List<FieldInfo>();
			Type type = targetType;

			while (type != null)
			{
				fields.AddRange(type.GetFields(DeclaredMembers));
				type = type.BaseType;

				if (type == typeof(Component))
				{
					break;
				}
			}

			return fields.ToArray();
		}

		/// <summary>
		/// Gives the field's value only when it is a Control that already has child controls, and
		/// null otherwise.
		/// </summary>
		private static Control GetNestingControl(FieldInfo field, object target)
		{
			if (!field.FieldType.IsClass)
			{
				return null;
			}

			Control control = field.GetValue(target) as Control;
			if (control != null && control.Controls.Count > 0)
			{
				return control;
			}

			return null;
		}

		/// <summary>
		/// Picks the prefix in three steps. It uses the value's non-empty string Name, otherwise
		/// the name of a parameterless property whose getter returns this very instance, otherwise
		/// the field name.
		/// </summary>
		private static string FindResourceName(object target, Type targetType, FieldInfo field, object fieldValue)
		{
			string name = null;
			PropertyInfo nameProperty = fieldValue.GetType().GetProperty("Name", typeof(string));

			if (nameProperty != null)
			{
				try
				{
					name = (string)nameProperty.GetValue(fieldValue, null);
				}
				catch
				{
				}
			}

			if (name == null || name == "")
			{
				foreach (PropertyInfo property in targetType.GetProperties(DeclaredMembers))
				{
					MethodInfo getter = property.GetGetMethod(true);

					// The getter's declared return type must equal the value's runtime type
					// exactly.
					if (getter == null || getter.ReturnType != fieldValue.GetType() || getter.GetParameters().Length != 0)
					{
						continue;
					}

					if (getter.Invoke(target, null) == fieldValue)
					{
						name = property.Name;
						break;
					}
				}
			}

			if (name == null || name == "")
			{
				name = field.Name;
			}

			return name;
		}

		/// <summary>
		/// Handles list properties serialized as content. The key is name.Property for index 0,
		/// with the index appended from 1 on, for example comboBox1.Items, comboBox1.Items1,
		/// comboBox1.Items2.
		/// </summary>
		private static void ApplyCollectionResources(ComponentResourceManager resources, Hashtable resourceKeys, object fieldValue, string resourceName)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(fieldValue);

			foreach (PropertyDescriptor property in properties)
			{
				if (property.SerializationVisibility != DesignerSerializationVisibility.Content)
				{
					continue;
				}

				IList list = property.GetValue(fieldValue) as IList;
				if (list == null)
				{
					continue;
				}

				for (int i = 0; i < list.Count; i++)
				{
					string key = resourceName + "." + property.Name;
					if (i > 0)
					{
						key = key + i.ToString();
					}

					// Only indexes that have a key are replaced, and the list is never resized; an
					// assignment that throws leaves that item as it was.
					if (resourceKeys.ContainsKey(key))
					{
						object value = resources.GetObject(key);
						try
						{
							list[i] = value;
						}
						catch
						{
						}
					}
				}
			}
		}
	}
}
