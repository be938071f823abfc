/*
 * Applies localized resources to an object and its fields by reflection. It finds the manifest
 * resource for the object's type and current culture, falls back to the neutral resource, and
 * returns early if neither exists or the chosen one is empty. Next it collects instance fields,
 * suspends layout on child containers, and applies resources to each field under a prefix taken
 * from its Name, a matching property name or the field name. It then applies list items stored
 * under indexed keys and the "$this" entries to the object itself, and resumes layout. Every
 * exception is caught and discarded, so a failure ends the load without notice.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Drawing;

namespace ldr
{
	public class ResourceLoader
	{
		public static void load_resources(object target)
		{
  			try
  			{
				// The target's own layout is suspended here and resumed in the finally block, so
				// the early returns and any exception below still resume it.
				if (target is Control)
					((Control)target).SuspendLayout();
          
				try
				{
					// Get the culture-specific resources name
					Type ownerType = target.GetType();
					MethodInfo methodInfo = null;
					CultureInfo culture = Thread.CurrentThread.CurrentCulture;
					// Only the exact culture name is tried, as in TypeName.de-DE.resources; there
					// is no step through a parent culture such as de before the neutral
					// TypeName.resources.
					String resName = ownerType.FullName + "." + culture.Name + ".resources";
					Stream stream = ownerType.Assembly.GetManifestResourceStream(resName);

					// Load the main resource stream
					if (stream == null)
						stream = ownerType.Assembly.GetManifestResourceStream(ownerType.FullName + ".resources");
         
					// No resources for class? Just leave.
					if (stream == null)
						return;

					// Build the resources mapping
					ResourceSet mainRes = new ResourceSet(stream);
					// resHash only records which keys this stream holds; values are read later
					// through the ComponentResourceManager.
					IDictionaryEnumerator denumr = mainRes.GetEnumerator();				
					Hashtable resHash = new Hashtable();					
					while (denumr.MoveNext())
						resHash.Add(denumr.Key, denumr.Value);
					
					// If no resources for language, leave.
					if (resHash.Count == 0)
						return;

					// Enumerate the members of the class.
					FieldInfo[] fields;
					// For components, two passes walk from the concrete type up through its base
					// types and stop before Component. The first pass counts fields to size the
					// array and the second fills it in the same order, with the most derived
					// fields first.
					if (target is Component)
					{
						// Collect the fields of the whole inheritance hierarchy up to Component,
						// so that resources are also applied to fields declared in base types.
						int count=0;
						Type currentType=ownerType;
						while(currentType != null)
						{
							FieldInfo[] currentFields = currentType.GetFields(
								BindingFlags.DeclaredOnly | BindingFlags.Instance | 
								BindingFlags.Public | BindingFlags.NonPublic);
							count += currentFields.Length;

							currentType=currentType.BaseType;
							if(currentType == typeof(Component))
								break;
						}
						fields=new FieldInfo[count];
						currentType=ownerType;
						count=0;
						while(currentType != null)
						{
							FieldInfo[] currentFields = currentType.GetFields(
								BindingFlags.DeclaredOnly | BindingFlags.Instance | 
								BindingFlags.Public | BindingFlags.NonPublic);
							for(int i=0; i<currentFields.Length; ++i)
							{					 
								fields[count] = currentFields[i];
								count++;
							}
							currentType=currentType.BaseType;
							if(currentType == typeof(Component))
								break;
						}
 					}
					else
					{
						// Only the fields declared in the type itself.
						fields = ownerType.GetFields(
							BindingFlags.DeclaredOnly | BindingFlags.Instance | 
							BindingFlags.Public | BindingFlags.NonPublic);
					}
 


 
					//Pause layout on all container controls
					for (int c = 0; c < fields.Length; c++)
					{
						FieldInfo fieldInfo = fields[c];
						// Only fields whose declared type is a class are read, so a control held
						// in an interface-typed field is not suspended.
						if(fieldInfo.FieldType.IsClass)
						{
							Object field = fieldInfo.GetValue(target);
							if (field != null && field is Control)
							{
								Control subControl = (Control) field;
								// Only controls that have children are suspended, and the resume
								// loop below uses the same test, which pairs each suspend with a
								// resume.
								if (subControl.Controls.Count > 0)
									subControl.SuspendLayout();
							}
						}
					}


 

					// create resource manager
					ComponentResourceManager resources = new ComponentResourceManager(ownerType);

					
					// Loop through all public or non-public instance fields
					for(int i=0; i<fields.Length; i++)
					{
						FieldInfo fieldInfo = fields[i];

 						// Fields marked NonSerialized are skipped, as are fields of value or
 						// interface type.
 						if(!(fieldInfo.IsNotSerialized)
						   && fieldInfo.FieldType.IsClass)
						{

							// Get field value
							Object field = fieldInfo.GetValue(target);
  
							if (field != null)
							{
								// Try to get 'Name' property
								PropertyInfo nameProp = field.GetType().GetProperty("Name", typeof(string));
 
								String fieldName = null;

								if (nameProp != null)
								{
									// A Name getter that throws leaves fieldName null, which moves
									// on to the property search.
									try
									{
										fieldName = (string) nameProp.GetValue(field, null);
									}
									catch
									{
									}
								}


								// With no usable Name, the target's own declared properties are
								// searched for the one whose getter returns this same field
								// object, and that property's name becomes the resource prefix.
								if(fieldName == null || fieldName == "")
								{
									PropertyInfo[] propertyInfos = 
										ownerType.GetProperties(
										BindingFlags.DeclaredOnly | BindingFlags.Instance | 
										BindingFlags.Public | BindingFlags.NonPublic);
									for(int j=0; j<propertyInfos.Length; j++)
									{
										methodInfo = propertyInfos[j].GetGetMethod(true);

										// The getter's return type must equal the field object's
										// runtime type exactly, so a property declared as a base
										// type is never matched; getters with parameters
										// (indexers) are skipped.
										if(methodInfo == null
										   || methodInfo.ReturnType != field.GetType())
										   continue;
 										if(methodInfo.GetParameters().Length > 0)
											continue;

										Object returnValue = methodInfo.Invoke(target, null);
 
										if(returnValue == field)
										{
											fieldName = propertyInfos[j].Name;
											break;
										}
									}
								}

								// Last fallback is the field's own name: a field button1 whose
								// Name is empty uses keys such as button1.Text.
								if(fieldName == null || fieldName == "")
									fieldName = fieldInfo.Name;

								if(fieldName != null && fieldName != "")
								{
									// ApplyResources sets each property that has a matching
									// fieldName.Property entry for the current UI culture. An
									// exception here is not caught locally, so it ends the whole
									// load through the outer catch.
									resources.ApplyResources(field, fieldName);
 
									// Apply localized items of the field's collections
									PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(field);

									// Loop through the field's properties
									for (int propertyCounter = 0; propertyCounter < propertyDescriptors.Count; propertyCounter++)
									{
										PropertyDescriptor pd = propertyDescriptors[propertyCounter];

										// Only content-serialized properties
										if (pd.SerializationVisibility == DesignerSerializationVisibility.Content)
										{
											Object propertyValue = pd.GetValue(field);

											if (propertyValue is IList)
											{
												for (int valueCounter = 0; valueCounter < ((IList) propertyValue).Count; valueCounter++)
												{
													// Index 0 uses fieldName.Property and later items
													// add their index: the Items list of comboBox1 maps
													// to comboBox1.Items, comboBox1.Items1,
													// comboBox1.Items2.
													String resName2 = fieldName + '.' + pd.Name + (valueCounter > 0 ? valueCounter.ToString() : "");

													// The key must exist in resHash, the stream loaded
													// above, before the value is fetched; a failed
													// assignment, such as into a read-only list, is
													// ignored and the next index is tried.
													if (resHash.ContainsKey(resName2))
													{
														Object newValue = resources.GetObject(resName2);
														try
														{
															((IList)propertyValue)[valueCounter] = newValue;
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
							} // field != null
						}// serialized && IsClass
					}// for each field
 
					// Applies the $this.* entries to the target itself; failures are ignored so
					// that the AutoScaleDimensions step and the resume loop still run.
					try
					{
						resources.ApplyResources(target, "$this");
					}
					catch
					{
					}
  
					if (resHash.ContainsKey("$this.AutoScaleDimensions"))
					{
						Object aSDim = resources.GetObject("$this.AutoScaleDimensions");
						// The value must be stored as a Size to pass this test; it is converted to
						// SizeF, and the target must be a ContainerControl for the cast to
						// succeed.
						if (aSDim != null && aSDim is Size)
						{
							((ContainerControl)target).AutoScaleDimensions = new SizeF(((Size)aSDim).Width, ((Size)aSDim).Height);
						}
					}


					//Resume layout on all container controls . goes from child to parent
					for (int c = fields.Length - 1; c >= 0; c--)
					{
						FieldInfo fieldInfo = fields[c];
						if(fieldInfo.FieldType.IsClass)
						{
							Object field = fieldInfo.GetValue(target);
							if (field != null && field is Control)
							{
								Control subControl = (Control) field;
								if (subControl.Controls.Count > 0)
								{
									// ResumeLayout(false) only ends the suspension, and
									// PerformLayout then lays out the container once with the
									// applied values.
									subControl.ResumeLayout(false);
									subControl.PerformLayout();
								}
							}
						}
					}
				}
				finally
				{
					// Passing false ends the target's suspension without forcing an immediate
					// layout of the target itself.
					if (target is Control)
						((Control)target).ResumeLayout(false);
				}

			}
			catch
			{
			}

		}

	}
}
