/*
 * Localizes a form or component at run time. It reads a culture-specific .resources stream
 * embedded in the object's assembly and applies the entries to the object's fields and to the
 * object itself. A single call to load_resources does the whole job: it suspends layout, gathers
 * the instance fields, resolves a name for each field value, applies matching resources and
 * indexed collection items, then applies the "$this" entries and finally resumes layout. Every
 * exception is swallowed, so a failure leaves the object partly localized without any signal to
 * the caller.
 */
namespace ldr;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

/// <summary>
/// Load нужные ресурсы
/// Из .resources локализованных сборок нужно вытаскивать не все поля а только управляющие
/// Выбираются поля у которых FieldType.IsClass - true о другие пропускаются
/// </summary>

public class ResourceLoader
{
    public static void load_resources(Object f)
    {
        try
        {
            // Layout of the object itself stays suspended for the whole call. The finally block
            // below resumes it, including on the early returns taken when no resources are found.
            if (f is Control)
                ((Control)f).SuspendLayout();
            try
            {
                Type tf=f.GetType();
                MethodInfo mi=null;
                CultureInfo ci=System.Threading.Thread.CurrentThread.CurrentCulture;
                // The lookup key uses the current culture's name, so for a type App.MainForm under
                // culture de-DE the stream sought is App.MainForm.de-DE.resources.
                string resourceName = tf.FullName + "." + ci.Name + ".resources";
                Stream ms = tf.Assembly.GetManifestResourceStream(resourceName);
                if (ms==null)
                {
                    // Falls back to the neutral stream, e.g. App.MainForm.resources. If that
                    // stream is also absent, the method returns without changing anything.
                    ms = tf.Assembly.GetManifestResourceStream(tf.FullName + ".resources");
                }
                if (ms==null) return ;
                ResourceSet rs=new ResourceSet(ms);
                IDictionaryEnumerator de =rs.GetEnumerator();
                // The entries are copied into a hashtable only so that later steps can test
                // whether a key exists before asking the resource manager for it.
                Hashtable hs=new Hashtable();
                while (de.MoveNext()) hs.Add(de.Key,de.Value);
                if (hs.Count==0) return ;

                FieldInfo [] fields;
                // For components, the declared fields of every class from the runtime type up to,
                // but not including, Component are collected; for a form subclass that means the
                // subclass, Form, ContainerControl, ScrollableControl and Control. The first pass
                // counts the fields to size the array and the second fills it, most-derived type
                // first. Other objects contribute only the fields declared on their own type.
                if (f is Component)
                {   // защита т.к GetField не возвращает наследуемые
                    int count=0;
                    Type tx=tf;
                    while (tx != null)
                    {
                        FieldInfo[] fx = tx.GetFields(BindingFlags.Instance | 
                                       BindingFlags.Public | 
                                       BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly);
                        count += fx.Length;
                        tx = tx.BaseType;
                        if (tx == typeof(Component)) break;
                    }

                    fields = new FieldInfo[count];
                    tx = tf;

                    count = 0;
                    while (tx != null)
                    {
                        FieldInfo[] fx = tx.GetFields(BindingFlags.Instance | 
                                       BindingFlags.Public | 
                                       BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly);
                        for (int j=0; j< fx.Length; j++)
                        { 
                            fields[count] = fx[j];
                            count++;
                        }
                        tx = tx.BaseType;
                        if (tx == typeof(Component)) break;
                    }
                }
                else     fields = tf.GetFields(BindingFlags.Instance | 
                                  BindingFlags.Public | 
                                  BindingFlags.NonPublic|
                                  BindingFlags.DeclaredOnly);

                // Only field values that are Controls with at least one child get suspended.
                // Fields of value or interface type are excluded by the IsClass test, and the
                // reverse loop near the end resumes the same kind of controls.
                int i;
                /// Оригинальный HandTool не проверял TabPage и еще кое какие классы
                /// поэтому,чтобы не было перерисовок, которых может и не быть, суспендим все
                for (i=0; i< fields.Length; i++)
                {
                    FieldInfo fi=fields[i];
                    if (!fi.FieldType.IsClass) continue;
                    object fieldValue=fi.GetValue(f);
                    if (fieldValue !=null && fieldValue is Control)
                    {
                        Control c=(Control)fieldValue;
                        if (c.Controls.Count > 0) c.SuspendLayout();
                    }
                }

                // This manager does its own culture lookup to read values, while hs is used only
                // to check which keys exist.
                ComponentResourceManager resources = 
                  new ComponentResourceManager(tf);
                for (i=0; i< fields.Length; i++)
                {
                    FieldInfo fi=fields[i];
                    if (fi.IsNotSerialized) continue ;
                    if (!fi.FieldType.IsClass) continue;
                    object fieldValue=fi.GetValue(f);
                    if (fieldValue == null) continue ;
                    // The resource prefix is resolved in three steps: the value's string Name
                    // property, then a property of the owner whose getter returns that same
                    // instance, then the field name. For example, a field button1 holding a Button
                    // named okButton is localized from okButton.Text, okButton.Size and so on.
                    PropertyInfo pi=fieldValue.GetType().GetProperty("Name",typeof(string));
                    // пытаемся определить имя в ресурсах 
                    string componentName=null;
                    if (pi != null)
                    // т.к у некоторых полей Name при первом обращении пустое
                    { 
                      // An exception while reading Name is ignored, which leaves componentName
                      // null so that the fallbacks run.
                      try { componentName = (string)pi.GetValue (fieldValue,null); }
                         catch
                         {}
                    }
                    
                    // HandTool спрашивал после if() а это значит, что если
                    // имя не определилось- оно не определяется по имени свойства
                    if (componentName == null || componentName == "" )
                    {
                        // Only properties declared on the runtime type are searched, and
                        // non-public getters count. A getter qualifies when it takes no parameters
                        // and returns exactly the value's runtime type. Each qualifying getter is
                        // invoked, and the first one returning the same reference supplies the
                        // name.
                        PropertyInfo[] props = tf.GetProperties(BindingFlags.Instance | 
                                                                BindingFlags.Public | 
                                                                BindingFlags.NonPublic|
                                                                BindingFlags.DeclaredOnly);
                        for (int j=0; j< props.Length; j++)
                        {
                            mi=props[j].GetGetMethod(true);
                            if (mi==null || mi.ReturnType != fieldValue.GetType() || 
                                 mi.GetParameters().Length!=0) continue;
                            object pv=mi.Invoke(f,null);
                            if (pv==fieldValue) { componentName = props[j].Name; break; }

                        }
                    }
                      
                    // The field name is the last fallback, so a TextBox field txtPath with an
                    // empty Name is localized from the keys txtPath.*.
                    if (componentName == null || componentName == "" ) componentName = fi.Name;
 
                    if (componentName != null && componentName != "")
                    {
                        // установка свойств компонента
                      resources.ApplyResources(fieldValue, componentName) ;
                      // установка элементов свойства-коллекции
                      PropertyDescriptorCollection props = 
                                TypeDescriptor.GetProperties(fieldValue);
                      
                      // Properties serialized as Content that hold an IList are filled element by
                      // element from keys built from the component name and the property name.
                      for (int j=0; j < props.Count; j++)
                      {
                       PropertyDescriptor prop = props[j];

                       if (prop.SerializationVisibility == 
                           DesignerSerializationVisibility.Content)
                       {
                          object coll = prop.GetValue(fieldValue);

                          if (coll is IList)
                          {
                             for (int k = 0; k < ((IList)coll).Count; k++)
                             {
                                // first, attemt non-indexed (valid for some
                                // controls such as Button, Label
                                string rn = componentName + '.' + prop.Name;
                               
                                // Element 0 uses the key without an index, and element k > 0
                                // appends k. For a combo box cbMode with three Items, the keys
                                // tried are cbMode.Items, cbMode.Items1 and cbMode.Items2. Only
                                // existing positions are replaced, and an element whose key is
                                // absent stays unchanged.
                                if (k > 0)
                                   rn += k.ToString(); // attempt to look for
                                                       // indexed resources
                                if ( hs.ContainsKey(rn) )
                                {
                                   // If the assignment below throws, the exception is ignored and
                                   // the loop moves on to the next index.
                                   object resourceValue = resources.GetObject(rn);
                                   try
                                   {
                                      ((IList)coll)[k] = resourceValue; // set the element from resources
                                   }
                                   catch
                                   {
                                      // ignore setting failures
                                   }
                                }
                             }
                          }
                       }
                      }
                    }
                } // End install special array elements

             // management property setting.  In our case, back-fill default values and
             // form-specific properties
             try
             {
                // Entries prefixed with $this go to the object itself after all its fields. Any
                // exception is ignored so that the steps below still run.
                resources.ApplyResources(f, "$this");
             }
             catch
             {}

             // A stored Size is converted to SizeF, e.g. 6 by 13 becomes 6F by 13F. The cast below
             // requires the object to be a ContainerControl.
             if (hs.ContainsKey("$this.AutoScaleDimensions"))
             {
                 object scaleDimensions = resources.GetObject("$this.AutoScaleDimensions");
                 if (scaleDimensions is System.Drawing.Size)
                     ((ContainerControl)f).AutoScaleDimensions = 
                      new SizeF(((System.Drawing.Size)scaleDimensions).Width, ((System.Drawing.Size)scaleDimensions).Height);
             }

             // Walks the fields in reverse order, resuming each child container with
             // ResumeLayout(false) and then forcing one layout pass with PerformLayout.
             for (i=fields.Length-1; i>=0; i--)
             {
                 FieldInfo fi=fields[i];
                 if (!fi.FieldType.IsClass) continue;
                 object fieldValue=fi.GetValue(f);
                 if (fieldValue !=null && fieldValue is Control)
                 {
                     Control c=(Control)fieldValue;
                     if (c.Controls.Count > 0) 
                     {
                         c.ResumeLayout(false);
                         c.PerformLayout();
                     }
                 }
             }
            }
            finally
            {
              // Re-enables layout on the object without running a layout pass itself.
              if (f is Control)
                 ((Control)f).ResumeLayout(false); 

            }
        }
        catch {}
    }
}
