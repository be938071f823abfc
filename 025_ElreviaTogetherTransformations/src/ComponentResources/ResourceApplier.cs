/*
 * Applies localized resources embedded in an object's own assembly to that object and to the
 * objects held in its instance fields. It reads the culture-specific .resources stream, falling
 * back to the neutral one, and gathers fields from the type up to but not including Component. It
 * then suspends layout on child containers, applies resources to each field under a resolved name
 * and to the object itself under "$this", and resumes layout in reverse field order. Every
 * exception is swallowed, so a failure can leave the object partly updated without notice.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Drawing;

namespace ComponentResources 
{
	public class ResourceApplier
	{
		public static void load_resources(Object e)
		{
			try 
			{
				// Layout of the root control stays suspended until the finally block, which
				// resumes it without forcing a layout pass.
				if((e is Control))((Control)e).SuspendLayout();
					
				try
				{
					
					Type t=e.GetType();
					MethodInfo mi=null;
					
					System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
					// Example: type App.MainForm under culture de-DE gives
					// "App.MainForm.de-DE.resources". Only this exact culture is tried before the
					// neutral file.
					String resource_name=t.FullName+"."+ci.Name+".resources";
						
					Stream str=t.Assembly.GetManifestResourceStream(resource_name);

					if (str==null)
					{
						str=t.Assembly.GetManifestResourceStream(t.FullName+".resources");
					}
	            
					if (str==null)return;
	            
					ResourceSet resourceSet = new ResourceSet(str);
					IDictionaryEnumerator enumerator = resourceSet.GetEnumerator();
					// Keys are copied here only so that later steps can test which keys exist.
					// Values are fetched again through the ComponentResourceManager.
					Hashtable resources=new Hashtable();
	            
					while (enumerator.MoveNext())resources.Add(enumerator.Key, enumerator.Value);

					// Returning here still runs the finally block, so the root's layout is
					// resumed.
					if (resources.Count==0)return;
	            
					// the component can contains fields of component type.
					// so, we must get the fields from the component's ancestors.
					FieldInfo[] fields;
	            
					if (e is Component)
					{
						// The first pass only counts fields to size the array. The second pass
						// fills it in the same order: derived type first, then each base, stopping
						// before Component.
						int count=0;
						Type earliestAncestor=t;
						while (earliestAncestor!=null)
						{
							FieldInfo[] foundFields = earliestAncestor.GetFields(BindingFlags.NonPublic|BindingFlags.Public|
								BindingFlags.Instance|BindingFlags.DeclaredOnly);
							count+=foundFields.Length;
							earliestAncestor=earliestAncestor.BaseType;
							if (earliestAncestor==typeof(Component))break;
						} // while
	                
						fields = new FieldInfo[count];
						earliestAncestor=t;
						count=0;
						while (earliestAncestor!=null)
						{
							FieldInfo[] foundFields = earliestAncestor.GetFields(BindingFlags.NonPublic|BindingFlags.Public|
								BindingFlags.Instance|BindingFlags.DeclaredOnly);
							for (int fi=0;fi<foundFields.Length;fi++)
							{
								fields[count] = foundFields[fi];
								count++;
							}
							earliestAncestor=earliestAncestor.BaseType;
							if (earliestAncestor==typeof(Component))break;
						} // while
					}
					else
					{
						// Objects that are not components contribute only the fields declared on
						// their exact type.
						fields = t.GetFields(BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance|BindingFlags.DeclaredOnly);
					}
	            
					for (int i=0;i<fields.Length;i++)
					{
						FieldInfo fi=fields[i];
						if (fi.FieldType.IsClass)
						{
							Object fieldValue = fi.GetValue(e); 
							if (fieldValue!=null)
							{
								if (fieldValue is System.Windows.Forms.Control)
								{
									Control c=(Control)fieldValue;
									// Only controls with children are suspended. The resume loop
									// below uses the same test, so suspends and resumes pair up.
									if (c.Controls.Count>0)
									{
										c.SuspendLayout();
									}
								}
							} // if(fieldValue!=null)
						}// if(fi.FieldType.IsClass)
					}// for i in fields

					ComponentResourceManager componentResourceManager=(new ComponentResourceManager(t));

					for (int i=0;i<fields.Length;i++)
					{
						FieldInfo fi=fields[i];
						// NonSerialized fields get no resources, but they still took part in the
						// suspend and resume loops.
						if (fi.IsNotSerialized)continue;
						if (fi.FieldType.IsClass)
						{
							
							Object fieldValue = fi.GetValue(e); 
							if (fieldValue!=null)
							{
								// Control and Component classes have Name property - first, we try to find this name.
								PropertyInfo pi=fieldValue.GetType().GetProperty("Name",typeof(string));
								String name=null;
		                
								if (pi!=null)
								{
									try
									{
										name=(String)pi.GetValue(fieldValue, null);
									}
									catch{}
								}

								// Fallback lookup: a getter declared on the root type whose return
								// type equals the value's exact runtime type and returns the same
								// reference.
								if (name==null || name=="")
								{
									// try to find object name from the public properties
									PropertyInfo[] pis=t.GetProperties(BindingFlags.NonPublic|BindingFlags.Public|
										BindingFlags.Instance|BindingFlags.DeclaredOnly);
									for (int j=0;j<pis.Length;j++)
									{
										mi=pis[j].GetGetMethod(true);
										if (mi==null)continue;
		                        
										if (mi.ReturnType!=fieldValue.GetType())continue;
										if (mi.GetParameters().Length!=0)continue;
										Object prop = mi.Invoke(e,null);
										if (prop==fieldValue)
										{
											name=pis[j].Name;
											break;										
										}
									}
								}
								
								// Example: field button1 holds a Button with an empty Name and no
								// matching property, so its keys start with "button1".
								if (name==null || name=="")
								{
									// if all attempts are failed, we try to take the name from the field name.
									name=fi.Name;
								}
	                            
								if (name!=null && !name.Equals(""))
								{
		                        
									// An exception here is not caught locally. It ends the whole
									// method through the outer catch, skipping the remaining
									// fields and "$this".
									componentResourceManager.ApplyResources(fieldValue, name);

									PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(fieldValue);

									for (int pdc_idx=0;pdc_idx<pdc.Count;pdc_idx++)
									{
										PropertyDescriptor pd = pdc[pdc_idx];
										if (pd.SerializationVisibility==DesignerSerializationVisibility.Content)
										{
											// Ignore properties that don't have forms in resource.
										
											Object target_object; 
										
											target_object = pd.GetValue(fieldValue);
										
											if(target_object is IList)
											{
												for(int j=0;j<((IList)target_object).Count;j++)
												{
													// Index 0 uses "name.Items", index 1 "name.Items1",
													// index 2 "name.Items2". Items without a key, and
													// failed assignments, are left unchanged.
													String item_key = name+'.'+pd.Name;
													if(j>0)item_key+=j;
													if(!resources.ContainsKey(item_key))continue;
													
													Object r = componentResourceManager.GetObject(item_key);
													try
													{	
														((IList)target_object)[j] = r;
													}
													catch{}
												}

											}
										}
									} // next property, pdc
										
								} // if (name!=null && !name.Equals(""))
                               				
							} // if (fieldValue!=null)

						} // if (fi.FieldType.IsClass)
		                
					} // next field

					
					try
					{				
						// Failures here are ignored, so the AutoScaleDimensions step and the
						// resume loop still run.
						componentResourceManager.ApplyResources(e, "$this");
					}
					catch{}

					if(resources.ContainsKey("$this.AutoScaleDimensions"))
					{
					
						Object scaleDimensions = componentResourceManager.GetObject("$this.AutoScaleDimensions");
						// Any other type of e makes the ContainerControl cast throw, which skips
						// the resume loop below.
						if(scaleDimensions is System.Drawing.Size)
						{
							((System.Windows.Forms.ContainerControl)e).AutoScaleDimensions=new SizeF(((System.Drawing.Size)scaleDimensions).Width,((System.Drawing.Size)scaleDimensions).Height);
						}
					}
					
					
				// Fields are resumed in reverse order, so base-level fields come first. Each
				// resumes without an immediate layout and then gets an explicit PerformLayout.
				for (int i=fields.Length-1;i>=0;i--)
				{

					FieldInfo fi=fields[i];
					if (fi.FieldType.IsClass)
					{
						Object fieldValue = fi.GetValue(e); 
						if (fieldValue!=null)
						{
							if (fieldValue is System.Windows.Forms.Control)
							{
								Control c=(Control)fieldValue;
								if (c.Controls.Count>0)
								{
									c.ResumeLayout(false);
									c.PerformLayout();
								}
							}
						} // if(fieldValue!=null)
					}// if(fi.FieldType.IsClass)
				}// for i in fields
				}
				finally
				{
					if(e is Control)
					{
						((Control)e).ResumeLayout(false);
					}
				}


			}
			catch{}
		} // load_resources
		
	}// class ResourceApplier

} // namespace ComponentResources
