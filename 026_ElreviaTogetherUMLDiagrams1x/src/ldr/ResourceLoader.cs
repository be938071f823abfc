using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.IO;

namespace ldr
{
  /// <summary>
  /// This is the standard localization resource loader that will be included in all localizable Windows Forms.
  /// This loader works on both C# and VB.NET and any other language supported by .NET.
  /// </summary>
  public class ResourceLoader
  {
    /// <summary>
    /// This function will recursively iterate through the object passed to it and all its containership hierarchy.
    /// If this was a Form then the form is located first and all containership items are progressed.
    /// </summary>
    public static void load_resources(object myObject)
    {
      // Every failure inside is swallowed, so a resource problem leaves the form partly localized
      // with no error reported.
      try
      {

        // Double-buffering causes flashing when the form is loaded. In order to prevent this,
        // we temporarily freeze the form display by encapsulating the localization in
        // SuspendLayout/ResumeLayout statements.
        if (myObject is Control)
        {
          ((Control)myObject).SuspendLayout();
        }

        try
        {
          // step 1: determine the type
          Type resourceOwner = myObject.GetType();
          MethodInfo methodInfo = null;

          // step 2 : load resource file
          CultureInfo ci = Thread.CurrentThread.CurrentCulture;
          // Looks for the current-culture resources first, such as "Ns.Form1.de-DE.resources",
          // then falls back to the neutral "Ns.Form1.resources"; with neither, nothing is changed.
          string manifestPath = resourceOwner.FullName + "." + ci.Name + ".resources";
          Stream manifestStream = resourceOwner.Assembly.GetManifestResourceStream(manifestPath);

          if (manifestStream == null)
            manifestStream = resourceOwner.Assembly.GetManifestResourceStream(resourceOwner.FullName + ".resources");

          if (manifestStream == null)
            return;

          System.Resources.ResourceSet resourceSet = new System.Resources.ResourceSet(manifestStream);
          IDictionaryEnumerator resources = resourceSet.GetEnumerator();

          // Keys are collected so the collection items below are set only when a matching key
          // exists.
          Hashtable loadedResources = new Hashtable();

          // Converting the ResourceSet to Hashtable will help us to access the items much faster
          // now on..
          while (resources.MoveNext())
            loadedResources.Add(resources.Key, resources.Value);

          if (loadedResources.Count == 0)
            return;

          FieldInfo[] fieldInfos;
          // For a Component, fields of every class down to, but not including, Component are
          // collected; otherwise only fields declared on the exact type are used.
          if (myObject is System.ComponentModel.Component)
          {
            // if the root object is a Component, we need to explicitly get subobjects variables
            // because they are defined one level lower than in the case for Control objects.
            int totalFields = 0;
            Type CompType = resourceOwner;
            while (CompType != null)
            {
              FieldInfo[] fi = CompType.GetFields(BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.DeclaredOnly
                | BindingFlags.NonPublic);

              totalFields += fi.Length;

              CompType = CompType.BaseType;
              if (CompType == typeof(System.ComponentModel.Component))
                break;
            }

            // Two passes: the first counts the fields so the array can be sized, the second fills
            // it in the same order.
            fieldInfos = new FieldInfo[totalFields];

            CompType = resourceOwner;
            totalFields = 0;
            while (CompType != null)
            {
              FieldInfo[] fi = CompType.GetFields(BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.DeclaredOnly
                | BindingFlags.NonPublic);

              for (int i = 0; i < fi.Length; i++)
              {
                fieldInfos[totalFields] = fi[i];
                totalFields++;
              }

              CompType = CompType.BaseType;
              if (CompType == typeof(System.ComponentModel.Component))
                break;
            }
          }
          else
          {
            fieldInfos = resourceOwner.GetFields(BindingFlags.Instance
              | BindingFlags.Public
              | BindingFlags.DeclaredOnly
              | BindingFlags.NonPublic);
          }


          // Child containers are suspended before any resources are applied; they are resumed in
          // reverse order further down.
          for (int i = 0; i < fieldInfos.Length; i++)
          {
            FieldInfo fi = fieldInfos[i];
            if (fi.FieldType.IsClass)
            {
              object objValue = fi.GetValue(myObject);
              if (objValue != null && objValue is Control)
              {
                Control control = (Control)objValue;
                if (control.Controls.Count > 0)
                  control.SuspendLayout();
              }
            }
          }

          System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(resourceOwner);

          for (int i = 0; i < fieldInfos.Length; i++)
          {
            FieldInfo fi = fieldInfos[i];
            if (fi.IsNotSerialized)
              continue;

            if (!fi.FieldType.IsClass)
              continue;

            // step 3: locate the object in the reference
            object objValue = fi.GetValue(myObject);
            if (objValue == null)
              continue;

            // get the object name
            PropertyInfo it = objValue.GetType().GetProperty("Name", typeof(string));
            string objName = null;
            if (it != null)
            {
              try
              {
                objName = (string)it.GetValue(objValue, null);
              }
              catch (Exception exc)
              {

              }
            }

            // if we still cannot get the name, locate the name from the
            // actual container class itself
            if (objName == null || objName == "")
            {
              PropertyInfo[] pi = resourceOwner.GetProperties(BindingFlags.Instance
                | BindingFlags.Public
                | BindingFlags.DeclaredOnly
                | BindingFlags.NonPublic);

              for (int ii = 0; ii < pi.Length; ii++)
              {
                // Non-public getters are included, and each candidate getter is invoked, so
                // property getters run as a side effect.
                methodInfo = pi[ii].GetGetMethod(true);
                if (methodInfo != null && methodInfo.ReturnType == objValue.GetType()
                  && methodInfo.GetParameters().Length == 0)
                {
                  object gotValue = methodInfo.Invoke(myObject, null);
                  if (gotValue == objValue)
                  {
                    objName = pi[ii].Name;
                    break;
                  }
                }
              } // end for
            } // end if

            // last resort - use the field name
            if (objName == null || objName == "")
            {
              objName = fi.Name;
            }

            if ((objName != null) && (objName != ""))
            {
              resourceManager.ApplyResources(objValue, objName);


              // apply the localized resources to the
              // properties of the type "collection."
              PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(objValue);
              for (int j = 0; j < properties.Count; j++)
              {
                PropertyDescriptor pd = properties[j];
                if (pd.SerializationVisibility == DesignerSerializationVisibility.Content)
                {
                  object propertyValue = pd.GetValue(objValue);
                  if (propertyValue is IList)
                  {
                    for (int k = 0; k < ((IList)propertyValue).Count; k++)
                    {
                      // Collection items use the keys "name.Prop", "name.Prop1", "name.Prop2"…;
                      // item 0 has no index suffix.
                      string s = objName + "." + pd.Name;
                      if (k > 0) s += k.ToString();

                      // see if a setting for this resource exists
                      if (loadedResources.ContainsKey(s))
                      {
                        // apply the setting..
                        object val = resourceManager.GetObject(s);
                        try
                        {
                          ((IList)propertyValue)[k] = val;
                        }
                        catch
                        {
                        }
                      }
                    } // end for()
                  } // end if
                } // end if
              } // end for()
            }// end if
          } // end for()

          try
          {
            // "$this" holds the settings for the root object itself and is applied after all the
            // children.
            resourceManager.ApplyResources(myObject, "$this");
          }
          catch
          {
          }
          // if autoscaledimensions have been stored, get it now
          if (loadedResources.ContainsKey("$this.AutoScaleDimensions"))
          {
            object autoScaleDimensions = resourceManager.GetObject("$this.AutoScaleDimensions");
            if (autoScaleDimensions is Size)
            {
              ((ContainerControl)myObject).AutoScaleDimensions = new SizeF(((Size)autoScaleDimensions).Width, ((Size)autoScaleDimensions).Height);
            }
          }


          // Resumes in reverse field order, matching the suspend loop above, and forces a layout
          // on each container.
          for (int i = fieldInfos.Length - 1; i >= 0; i--)
          {
            FieldInfo fi = fieldInfos[i];
            if (fi.FieldType.IsClass)
            {
              object objValue = fi.GetValue(myObject);
              if (objValue != null && objValue is Control)
              {
                Control control = (Control)objValue;
                if (control.Controls.Count > 0)
                {
                  control.ResumeLayout(false);
                  control.PerformLayout();
                }
              }
            }
          }
        }
        finally
        {
          // Resumes the root without forcing layout, even on the early returns.
          if (myObject is Control)
          {
            ((Control)myObject).ResumeLayout(false);
          }
        }
      }
      catch (Exception e)
      {
      }
    }
  }
}
