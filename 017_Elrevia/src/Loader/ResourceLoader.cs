/*
 * Applies embedded localized resources to an object and its fields by reflection. load_resources
 * looks up the .resources stream named after the object's type and the current culture, falling
 * back to the culture-neutral one. It then collects instance fields and, for each field value,
 * applies resources under that value's Name, or else the name of a property returning it, or else
 * the field name. List-valued content properties are filled from numbered keys, and then "$this"
 * and AutoScaleDimensions are applied to the object itself. Layout stays suspended during the
 * pass, and every exception is swallowed, so a failure partway leaves resources partly applied.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Loader {
  public class ResourceLoader
  {
	/// <summary>
	/// The wizard calls this at the end of InitializeComponent, after the designer code, so values
	/// found here overwrite the ones that code set.
	/// </summary>
	public static void load_resources(Object component_instance)
	{
		try
		{
			// The inner finally resumes this suspension, including on the early returns below.
			if (component_instance is System.Windows.Forms.Control)
			{
				((System.Windows.Forms.Control)component_instance).SuspendLayout();
			}
			
			try 
			{
				Type component_definition = component_instance.GetType();
				
				System.Reflection.MethodInfo getter_method = null;

				System.Globalization.CultureInfo current_ui_culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				// The type's full name plus the culture name, e.g.
				// "Elrevia.Together.MDLImport.MDXImportWizard.de-DE.resources"; the culture is
				// read from CurrentCulture.
				String resource_name = component_definition.FullName + "." + current_ui_culture.Name + ".resources";
				System.IO.Stream resource_stream = component_definition.Assembly.GetManifestResourceStream(resource_name);
				if (resource_stream == null)
				{
					resource_stream = component_definition.Assembly.GetManifestResourceStream(component_definition.FullName + ".resources");
				}
				// With no stream at all, no field is touched, and the finally still resumes
				// layout.
				if (resource_stream == null)
				{
					return;
				}

				System.Resources.ResourceSet the_resource_set = new System.Resources.ResourceSet(resource_stream);
				System.Collections.IDictionaryEnumerator res_enumerator = the_resource_set.GetEnumerator();
				// Keeps the set of keys so that list elements are only replaced when their exact
				// key exists.
				Hashtable resource_table = new Hashtable();
				while (res_enumerator.MoveNext())
				{
					resource_table.Add (res_enumerator.Key, res_enumerator.Value);
				}
				if (resource_table.Count == 0)
				{
					return;
				}
				System.Reflection.FieldInfo [] fields;
				// For Component subclasses, the declared fields of each type are gathered from the
				// concrete type upward, stopping before Component, so fields of bases such as Form
				// and Control are included. A counting pass sizes the array exactly and a second
				// pass copies the fields in the same order. Other objects get only their own
				// declared fields.
				if (component_instance is System.ComponentModel.Component)
				{
					//Count number of fields
					int fields_count = 0;
					Type t = component_definition;
					while (t != null)
					{
						System.Reflection.FieldInfo[] base_fields = t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
						fields_count += base_fields.Length;
						t = t.BaseType;
						if (t == typeof(System.ComponentModel.Component))
						{
							break;
						}
					}
					//Allocate space for fields
					fields = new System.Reflection.FieldInfo[fields_count];
					//Copy fields
					int count = 0;
					t = component_definition;
					while (t != null)
					{
						System.Reflection.FieldInfo[] base_fields = t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
						for (int i = 0; i < base_fields.Length; i++)
						{
							fields[count] = base_fields[i];
							count++;
						}
						t = t.BaseType;
						if (t == typeof(System.ComponentModel.Component))
						{
							break;
						}
					}
				}
				else
				{
					fields = component_definition.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
				}

				// First pass: suspends layout on every field value that is a Control with
				// children, such as panel1 and the group boxes.
				for (int i = 0; i < fields.Length; i++)
				{
					System.Reflection.FieldInfo field = fields[i];
					if (field.FieldType.IsClass == true)
					{
						object control_instance = field.GetValue(component_instance);
						if ( (control_instance != null) && (control_instance is System.Windows.Forms.Control) )
						{
							System.Windows.Forms.Control child_control = (System.Windows.Forms.Control)control_instance;						
							if (child_control.Controls.Count > 0)
							{
								child_control.SuspendLayout();
							}
						}
					}
				}

				System.ComponentModel.ComponentResourceManager component_resources = new System.ComponentModel.ComponentResourceManager(component_definition);

				for (int i = 0; i < fields.Length; i++)
				{
					System.Reflection.FieldInfo field = fields[i];
					// Fields marked NonSerialized and value-type fields are skipped.
					if ( (!field.IsNotSerialized) && (field.FieldType.IsClass == true) )
					{
						object component = field.GetValue(component_instance);
						if (component != null)
						{
							// Requires a string-typed "Name" property; exceptions thrown while
							// reading it are ignored and leave the name null.
							System.Reflection.PropertyInfo name_property = component.GetType().GetProperty("Name", typeof(string));
							String component_name = null;
							if (name_property != null)
							{
								try
								{
									component_name = (String)name_property.GetValue(component, null);
								}
								catch
								{
								}
							}
							// Searches the properties declared on the outer type for one whose
							// parameterless getter returns exactly the value's runtime type and
							// yields the same instance; that property's name is used.
							if ((component_name == null) || (component_name == ""))
							{
								//try find the correct name based on property
								System.Reflection.PropertyInfo [] properties = component_definition.GetProperties(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
								for (int j = 0; j < properties.Length; j++)
								{
									getter_method = properties[j].GetGetMethod(true);
									if ( (getter_method == null) || (getter_method.ReturnType != (component.GetType())) || (!(getter_method.GetParameters().Length == 0)) )
									{
										continue;
									}
									else
									{
										object ret_val = getter_method.Invoke(component_instance, null);
										if (ret_val == component)
										{
											component_name = properties[j].Name;
											break;
										}
									}
								}

							}
							// Last fallback is the field name itself.
							if ((component_name == null) || (component_name == ""))
							{
								component_name = field.Name;
							}

							if ((component_name == null) || (component_name == ""))
							{
								continue;
							}

							// Sets every property that has a resource keyed "<name>.<Property>".
							component_resources.ApplyResources(component, component_name);
							System.ComponentModel.PropertyDescriptorCollection descriptors = System.ComponentModel.TypeDescriptor.GetProperties(component);
							for (int j = 0; j < descriptors.Count; j++)
							{
								System.ComponentModel.PropertyDescriptor descriptor = descriptors[j];
								// For Content-serialized properties that are lists, element 0 is
								// keyed "<name>.<Prop>" and element k>0 is keyed
								// "<name>.<Prop><k>", e.g. "combo.Items", "combo.Items1",
								// "combo.Items2". Only elements whose key exists are replaced, the
								// list is never grown, and assignment errors are ignored.
								if (descriptor.SerializationVisibility == System.ComponentModel.DesignerSerializationVisibility.Content)
								{
									object sub_component = descriptor.GetValue(component);
									if (sub_component is System.Collections.IList)
									{
										for (int k = 0; k < ((System.Collections.IList)sub_component).Count; k++)
										{
											String sub_component_name = component_name + '.' + descriptor.Name;
											if (k > 0)
											{
												sub_component_name += k.ToString();
											}
											if (resource_table.ContainsKey(sub_component_name) == true)
											{
												object sub_component_value = component_resources.GetObject(sub_component_name);
												try
												{
													((System.Collections.IList)sub_component)[k] = sub_component_value;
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
					}
				}

				try
				{
					// "$this" entries set the object's own properties; errors are ignored.
					component_resources.ApplyResources(component_instance, "$this");
				}
				catch
				{
				}

				if (resource_table.ContainsKey("$this.AutoScaleDimensions") == true)
				{
					object autoScaleDimensions = component_resources.GetObject("$this.AutoScaleDimensions");
					// An integer Size resource is converted to the SizeF that AutoScaleDimensions
					// takes.
					if (autoScaleDimensions is Size)
					{
						((System.Windows.Forms.ContainerControl)component_instance).AutoScaleDimensions = new System.Drawing.SizeF(((Size)autoScaleDimensions).Width, (float)((Size)autoScaleDimensions).Height);
					}
				}
				
				// Resumes in reverse order of the first pass; ResumeLayout(false) followed by
				// PerformLayout lays out each container once.
				for (int i = fields.Length - 1; i >= 0; i--)
                {
					System.Reflection.FieldInfo field = fields[i];
					if (field.FieldType.IsClass == true)
					{
						object control_instance = field.GetValue(component_instance);
						if ( (control_instance != null) && (control_instance is System.Windows.Forms.Control) )
						{
							System.Windows.Forms.Control child_control = (System.Windows.Forms.Control)control_instance;						
							if (child_control.Controls.Count > 0)
							{
								child_control.ResumeLayout(false);
								child_control.PerformLayout();
							}
						}
					}
				}
			}
			finally
			{
				// Resumed without forcing a layout pass.
				if (component_instance is System.Windows.Forms.Control)
				{
					((System.Windows.Forms.Control)component_instance).ResumeLayout(false);
				}
			}
		}
		catch
		{
		}
	}
  }
}
