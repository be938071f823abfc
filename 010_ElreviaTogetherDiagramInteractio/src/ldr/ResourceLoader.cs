/*
 * Applies a type's embedded .resources data to an object and to the objects held in its fields,
 * through reflection. load_resources picks a culture-specific or neutral resource stream and
 * gathers the fields. It then suspends layout on child-bearing controls, applies resources to each
 * field value under a resolved name, and applies the $this entries to the object itself. Finally
 * it resumes layout in reverse field order. The object's own layout is suspended first and resumed
 * in a finally block, and the outer catch swallows every exception.
 */
namespace ldr
{
	public class ResourceLoader
	{
		/// <summary>
		/// A null argument fails at GetType and ends silently in the outer catch.
		/// </summary>
		public static void load_resources(object oTarget_load)
		{
			try
			{
				// Resumed with ResumeLayout(false) in the finally below, so the early returns
				// still balance it.
				if (oTarget_load is System.Windows.Forms.Control)
				{
					(((System.Windows.Forms.Control)oTarget_load)).SuspendLayout();
				}
				try
				{
					System.Type moType_load = oTarget_load.GetType();
					System.Reflection.MethodInfo moInvokeMethod_load = null;

					// For type A.Form1 under culture de-DE, the first name tried is
					// A.Form1.de-DE.resources, then A.Form1.resources. The lookup uses
					// CurrentCulture.
					System.Globalization.CultureInfo oCulture_load = System.Threading.Thread.CurrentThread.CurrentCulture;
					string sResourceName_load = moType_load.FullName+"."+oCulture_load.Name+".resources";
					System.IO.Stream moResourceStream_load =
							moType_load.Assembly.GetManifestResourceStream(sResourceName_load);
					if(moResourceStream_load==null)
						moResourceStream_load = moType_load.Assembly.GetManifestResourceStream(moType_load.FullName+".resources");
					if(moResourceStream_load==null)
						return;
					System.Resources.ResourceSet moResourceSet_load = new System.Resources.ResourceSet(moResourceStream_load);
					System.Collections.IDictionaryEnumerator moEnumerator_load = moResourceSet_load.GetEnumerator();
					// The copy only answers which keys exist, for the list items and
					// AutoScaleDimensions below. Values are read through the
					// ComponentResourceManager.
					System.Collections.Hashtable moHash_load = new System.Collections.Hashtable();
					while(moEnumerator_load.MoveNext())
					{
						moHash_load.Add(moEnumerator_load.Key, moEnumerator_load.Value);
					}
					// An empty set returns before any field is touched.
					if(moHash_load.Count==0)
						return;

					// get the list of fields for whole hierachy
					System.Reflection.FieldInfo[] aoFields_load;
					// For a Component, fields come from the type and each base type up to but not
					// including Component, so base-form fields load too. The first loop only
					// counts, to size the array exactly. The second loop fills it in the same
					// order, most derived type first.
					if(oTarget_load is System.ComponentModel.Component)
					{
						int iTotalFieldCount_load= 0;
						System.Type moLoopType_load = moType_load;
						while(moLoopType_load!=null)
						{
							System.Reflection.FieldInfo[] moLoopFields_load =
									moLoopType_load.GetFields(
											System.Reflection.BindingFlags.NonPublic |
													System.Reflection.BindingFlags.Public |
													System.Reflection.BindingFlags.Instance |
													System.Reflection.BindingFlags.DeclaredOnly);
							iTotalFieldCount_load+= moLoopFields_load.Length;
							moLoopType_load = moLoopType_load.BaseType;
							if(moLoopType_load==typeof(System.ComponentModel.Component))
								break;
						}
						aoFields_load= new System.Reflection.FieldInfo[iTotalFieldCount_load];
						moLoopType_load = moType_load;
						iTotalFieldCount_load=0;
						while(moLoopType_load!=null)
						{
							System.Reflection.FieldInfo[] moLoopFields =
									moLoopType_load.GetFields(
											System.Reflection.BindingFlags.NonPublic |
													System.Reflection.BindingFlags.Public |
													System.Reflection.BindingFlags.Instance |
													System.Reflection.BindingFlags.DeclaredOnly);
							for(int i=0;i<moLoopFields.Length;++i)
							{
								aoFields_load[iTotalFieldCount_load]= moLoopFields[i];
								++iTotalFieldCount_load;
							}
							moLoopType_load = moLoopType_load.BaseType;
							if(moLoopType_load==typeof(System.ComponentModel.Component))
								break;
						}
					}
					else
					{
						// Other objects contribute only the fields their own type declares.
						aoFields_load = moType_load.GetFields(
								System.Reflection.BindingFlags.NonPublic |
										System.Reflection.BindingFlags.Public |
										System.Reflection.BindingFlags.Instance |
										System.Reflection.BindingFlags.DeclaredOnly);
					}

					// suspend layout for all contained controls
					for(int i=0;i<aoFields_load.Length;++i)
					{
						// The resume loop below applies the same child-count test, so each suspend
						// here gets a matching resume.
						System.Reflection.FieldInfo moField_load = aoFields_load[i];
						if(moField_load.FieldType.IsClass)
						{
							System.Object oOwner_load = moField_load.GetValue(oTarget_load);
							if(oOwner_load!=null && oOwner_load is System.Windows.Forms.Control)
							{
								System.Windows.Forms.Control moControl_load =
										((System.Windows.Forms.Control)oOwner_load);
								if(moControl_load.Controls.Count>0)
									moControl_load.SuspendLayout();
							}
						}
					}
					// Values come from this manager for the target's type, not from the
					// ResourceSet above.
					System.ComponentModel.ComponentResourceManager moResources_load = new System.ComponentModel.ComponentResourceManager(moType_load);
					// load all resources
					for(int i=0;i<aoFields_load.Length;++i)
					{
						System.Reflection.FieldInfo moField_load = aoFields_load[i];
						// NonSerialized fields, value-type fields and null values receive no
						// resources.
						if(moField_load.IsNotSerialized)
							continue;
						if(moField_load.FieldType.IsClass)
						{
							object moOwner_load = moField_load.GetValue(oTarget_load);
							if(moOwner_load==null)
								continue;

							// The name is resolved in order: first the object's string Name
							// property, then a property of the target that returns this same
							// instance, then the field name. A throwing Name getter just falls
							// through to the next step.
							System.Reflection.PropertyInfo moNameProp_load = moOwner_load.GetType().GetProperty("Name", typeof(string));
							string sName_load = null;
							if(moNameProp_load!=null)
							{
								try { sName_load = (string)moNameProp_load.GetValue(moOwner_load, null); } catch {}
							}
							if(sName_load==null || sName_load=="")
							{
								System.Reflection.PropertyInfo[] moProps_load =
										moType_load.GetProperties(
												System.Reflection.BindingFlags.Public |
														System.Reflection.BindingFlags.NonPublic |
														System.Reflection.BindingFlags.Instance |
														System.Reflection.BindingFlags.DeclaredOnly);
								for(int j=0;j<moProps_load.Length;++j)
								{
									System.Reflection.PropertyInfo moProp_load = moProps_load[j];
									moInvokeMethod_load = moProp_load.GetGetMethod(true);
									if(moInvokeMethod_load==null)
										continue;
									// The getter's return type must equal the object's runtime
									// type exactly, so a property declared as a base type is not
									// matched. The first property that returns the same instance
									// wins.
									if(moInvokeMethod_load.ReturnType !=moOwner_load.GetType())
										continue;
									if(moInvokeMethod_load.GetParameters().Length > 0)
										continue;
									object moRetValue_load = moInvokeMethod_load.Invoke(oTarget_load, null);
									if(moRetValue_load==moOwner_load)
									{
										sName_load = moProps_load[j].Name;
										break;
									}
								}
							}
							if(sName_load==null || sName_load=="")
								sName_load = moField_load.Name;

							// Field names are never empty, so this branch always runs. With the
							// name okButton, entries such as okButton.Text are applied.
							if(sName_load!=null && sName_load!="")
							{
								// load control specified resources
								moResources_load.ApplyResources(moOwner_load, sName_load);
								// OwnerDraw combo and list boxes requires special treatment
								System.ComponentModel.PropertyDescriptorCollection moProps_load = System.ComponentModel.TypeDescriptor.GetProperties(moOwner_load);
								// Content-serialized IList properties, such as the Items of an
								// owner-draw combo or list box, are set item by item from their
								// own keys.
								for(int j=0; j<moProps_load.Count; ++j)
								{
									System.ComponentModel.PropertyDescriptor moProp_load = moProps_load[j];
									if(moProp_load.SerializationVisibility==System.ComponentModel.DesignerSerializationVisibility.Content)
									{
										object moPropValue_load = moProp_load.GetValue(moOwner_load);
										if(moPropValue_load is System.Collections.IList)
										{
											// Handle the Items property for Owner Draw Combo and List controls
											for(int k=0; k<((System.Collections.IList)moPropValue_load).Count; ++k)
											{
												// Index 0 uses name.Property, and later indexes
												// append the number: comboBox1.Items,
												// comboBox1.Items1, comboBox1.Items2. Only existing
												// indexes are visited, so resources never add items.
												string sItemKey_load = sName_load + '.' + moProp_load.Name;
												if(k>0)
													sItemKey_load = sItemKey_load + k.ToString();
												// Absent keys are skipped and a failing assignment
												// is ignored, so one bad item does not stop the
												// rest.
												if(moHash_load.ContainsKey(sItemKey_load)==false)
													continue;
												object oPropValue_load = moResources_load.GetObject(sItemKey_load);
												try { ((System.Collections.IList)moPropValue_load)[k] = oPropValue_load; } catch {}
											}
										}
									}
								}
							}
						}
					}

					// load form resources
					try { moResources_load.ApplyResources(oTarget_load, "$this"); } catch {}

					// apply AutoScaleDimensions stored as a Size resource
					if(moHash_load.ContainsKey("$this.AutoScaleDimensions"))
					{
						// Only a Size value is applied, as a SizeF with the same numbers; for
						// example, 6 by 13 becomes 6.0 by 13.0.
						object oValue_load = moResources_load.GetObject("$this.AutoScaleDimensions");
						if(oValue_load is System.Drawing.Size)
							((System.Windows.Forms.ContainerControl)oTarget_load).AutoScaleDimensions =
									new System.Drawing.SizeF(((System.Drawing.Size)oValue_load).Width, ((System.Drawing.Size)oValue_load).Height);
					}

					// resume layout for all contained controls
					for(int i=aoFields_load.Length-1; i>=0; --i)
					{
						// ResumeLayout(false) defers layout, and the explicit PerformLayout then
						// lays out each control once.
						System.Reflection.FieldInfo moField_load = aoFields_load[i];
						if(moField_load.FieldType.IsClass)
						{
							object moOwner_load = moField_load.GetValue(oTarget_load);
							if(moOwner_load!=null && moOwner_load is System.Windows.Forms.Control)
							{
								System.Windows.Forms.Control moControl_load=(System.Windows.Forms.Control)moOwner_load;
								if(moControl_load.Controls.Count>0)
								{
									moControl_load.ResumeLayout(false);
									moControl_load.PerformLayout();
								}
							}
						}
					}
				}
				finally
				{
					if(oTarget_load is System.Windows.Forms.Control)
					{
						((System.Windows.Forms.Control)oTarget_load).ResumeLayout(false);
					}
				}
			}
			catch
			{
			}
		}

	}
}
