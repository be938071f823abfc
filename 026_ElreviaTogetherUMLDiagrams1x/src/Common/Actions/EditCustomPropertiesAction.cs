/*
 * Lets the user edit a diagram's custom properties in a dialog and writes the edits back to the
 * model. Apply reads every non-model property into a CustomPropertyHolder, where each property
 * becomes a category holding a name item and a value item that share one PropertyData. The dialog
 * edits that holder and rebuilds it when groups are added or removed. On OK it compares the
 * initial holder's data with the final data to find deleted and changed or added entries. Apply
 * then clears the deleted entries and sets or adds the changed ones, ignoring model vetoes.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.InternalAPI.IDEInterop;

using IntAPI = Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
	public class EditCustomPropertiesAction : BaseDiagramAction
	{
		public EditCustomPropertiesAction( ActionInitializer initializer )
			: base( initializer )
		{
		}

		public override bool IsApplicable( IActionContext objContext )
		{
			Entity diagram = ModelSearchHelper.GetEntity(objContext.Subject);
							
			// The action is hidden when $ReadOnly is exactly the string True, compared
			// case-sensitively against bool.TrueString.
			return !bool.TrueString.Equals(diagram.getPropertyValue("$ReadOnly"))
				&& base.IsApplicable(objContext);
		}

		public override bool Apply(IActionContext objContext)
		{
            Entity diagram = GetEntity( objContext.Subject );               
            // The holder keeps the subject as its inspectable element, even when the properties
            // below come from another diagram.
            CustomPropertyHolder holder = new CustomPropertyHolder(diagram);
         
            //get the owning diagram if not diagram
            string unqName = diagram.getUniqueName().getMetaclass();
            // For a Package or Project subject, properties are read from and written to its
            // default class diagram instead of the subject itself.
            if(unqName == "Package" || unqName == "Project")           
                diagram = ModelSearchHelper.FindDefaultClassDiagram(diagram);
			
			PropertyEnumeration customProps = diagram.properties();
			while(customProps.hasMoreElements())
			{
				Property prop = customProps.next();
				string name = prop.getName();
				string val = prop.getValue();
				// Only non-model properties are listed, and each keeps its original Property as
				// the target so edits can be written back to it.
				if (!PropertyUtils.IsModelProperty(name))
				{
					holder.AddCustomProperty(name, val, false, prop);
				}
			}

			CustomPropertiesDialog dlg =  new CustomPropertiesDialog(holder, diagram);
			// Nothing is written unless the dialog closes with OK.
			if (dlg.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
			{
				//process the changes
				foreach (CustomPropertyHolder.PropertyData data in dlg.DeletedProperties)
				{
					try
					{
						// Deletions are applied before additions, so an entry's old value is
						// cleared before any entry under a new name is added.
						Property target = data.TargetProperty;
						target.setValue(null);
					}
					catch (VetoException)
					{
					}
				}
				foreach ( CustomPropertyHolder.PropertyData data in dlg.ChangedOrAddedProperties)
				{
					try
					{
						Property target = data.TargetProperty;
						// An entry whose name still matches its target updates that property in
						// place. A new or renamed entry is added under its current name, while the
						// renamed original shows up in DeletedProperties because PropertyData
						// equality includes Name.
						if (target != null && target.getName() == data.Name)
						{                             
							target.setValue(data.Value);
						}
						else 
						{
							diagram.addProperty(data.Name, data.Value);
						}
					}
					catch (VetoException)
					{
					}
				}
			}
            
			// Returns true whether the dialog was accepted or cancelled, and even when writes were
			// vetoed.
			return true;
		}

		/// <summary>
		/// Each group adds two items, a NameProperty and a CustomProperty, so GetProperties holds
		/// each PropertyData twice. The Hashset checks in Copy, GetPropertiesData and
		/// RemovePropertyGroup keep each entry only once.
		/// </summary>
		private class CustomPropertyHolder : PropertyHolder
		{
            private static readonly string DEFAULT_PROPERTY_NAME = ResourcesAccess.ResManager.CallerResourceProvider().
                GetString("custom_property.default_property_name");

			private Entity myInspectableEntity;

			public CustomPropertyHolder(Entity entity)
			{
				myInspectableEntity = entity;
			}
			public PropertyData AddCustomProperty(string propName, string propValue, bool changed, Property Target)
			{
				// The category name is computed before the two new items are added, so it numbers
				// the new group one past the existing groups.
				string catId = GetNextCategoryName();
                IPropertyCategory cat = new Category(catId, catId, catId);

                PropertyData data = new PropertyData(propName, propValue, Target);
			
				if (changed)
				{
				   data.MarkAsChanged();
				}

                PropertyItem nameProperty = new NameProperty(myInspectableEntity, data);
                nameProperty.DisplayName = ResourcesAccess.ResManager.CallerResourceProvider().GetString("custom_property_name");
                // A null name gets a generated default made of the resource prefix and a number
                // that no existing name uses.
                nameProperty.Value = (propName == null) ? GetDefaultPropertyName() : propName;
				nameProperty.Category = cat;
                AddProperty(nameProperty);

                PropertyItem valueProperty = new CustomProperty(myInspectableEntity, data);				
                valueProperty.DisplayName = ResourcesAccess.ResManager.CallerResourceProvider().GetString("custom_property_value");
				valueProperty.Value = propValue;
				valueProperty.Category = cat;
                valueProperty.Editor = PropertyManagerAccess.PropertyManager.GetEditor("$editor.textarea");
				AddProperty(valueProperty);

				return data;
			}

			private string GetDefaultPropertyName()
			{
				// Collects the current names. The new group's own name item is not yet added, so
				// it is not counted.
				IntAPI.Hashset set = new IntAPI.Hashset();
				foreach (IProperty prop in base.GetProperties())
				{
					if (prop is NameProperty)
					{
						set.Add(((NameProperty)prop).Value);
					}
				}

                string defName = DEFAULT_PROPERTY_NAME;
				
				// Starts at one more than the number of names and counts up until a name is free.
				// With prefix1 and prefix3 taken, count starts at 3; prefix3 is used, so it
				// returns prefix4.
				int count = set.Count + 1;
				string propName = defName + count;
				while (set.Contains(propName))
				{
					count++;
					propName = defName + count;
				}
				return propName;
			}

			private string GetNextCategoryName()
			{
                string categoryName = ResourcesAccess.ResManager.CallerResourceProvider()
                    .GetString("custom_property_category_name");
				// Each group holds two items, so with 4 items (two groups) the new category gets
				// suffix 3. Removing a group rebuilds the holder, which renumbers the remaining
				// groups from 1.
				int index = GetProperties().Length/2 + 1;
				string catName = categoryName + index;

				return catName;
			}

			public override object Copy()
			{
				// Builds a fresh holder from the distinct PropertyData entries, carrying over
				// name, value, changed flag and target into new PropertyData objects.
				CustomPropertyHolder copy = new CustomPropertyHolder(myInspectableEntity);
				IntAPI.Hashset trackHash = new IntAPI.Hashset();

				foreach (CustomProperty prop in base.GetProperties())
				{
					if (!trackHash.Contains(prop.Data))
					{
						trackHash.Add(prop.Data);
						copy.AddCustomProperty(prop.Data.Name, prop.Data.Value, prop.Data.Changed, prop.Data.TargetProperty);
					}
				}

				return copy;
			}

			public PropertyData[] GetPropertiesData()
			{
				// Returns each distinct PropertyData once, in the order its first item appears.
				ArrayList result = new ArrayList();
				IntAPI.Hashset trackHash = new IntAPI.Hashset();

				foreach (CustomProperty prop in base.GetProperties())
				{
					if (!trackHash.Contains(prop.Data))
					{
						result.Add(prop.Data);
						trackHash.Add(prop.Data);
					}
				}

				return (PropertyData[])result.ToArray(typeof(PropertyData));
			}

			/// <summary>
			/// Value item of a group. It reads and writes PropertyData.Value, so edits stay in the
			/// shared data until Apply writes them to the model.
			/// </summary>
			internal class CustomProperty : PropertyItem
			{
				

				private PropertyData myPropertyData;

				public CustomProperty(Entity entity, PropertyData propData)
					: base(entity, propData.Name)
				{
					myPropertyData = propData;

				}

				protected override string GetValue()
				{
					return myPropertyData.Value;
				}

				protected override void SetValue(string val)
				{
					myPropertyData.Value = val;
				}

				public PropertyData Data
				{
					get
					{
						return myPropertyData;
					}
				}
			}

			/// <summary>
			/// Name item of a group. It shows and edits PropertyData.Name instead of the value.
			/// </summary>
			private class NameProperty : CustomProperty
			{
                private static string TEXT_FORMAT = ResourcesAccess.ResManager.CallerResourceProvider().
                    GetString("reserved_property_name_format");
                private static string CAPTION = ResourcesAccess.ResManager.CallerResourceProvider().
                    GetString("invalid_property_name");

				public NameProperty(Entity entity, PropertyData propData)
					:base(entity, propData)
				{
				}

				protected override string GetValue()
				{
					return Data.Name;
				}

				protected override void SetValue(string val)
				{

					// A name reserved for a model property is refused with a message box, and the
					// old name stays.
					if(PropertyUtils.IsModelProperty(val))
					{
						MessageBox.Show(string.Format(TEXT_FORMAT, val), CAPTION);
					}
					else
					{
						Data.Name = val;
					}
				}
			}

			/// <summary>
			/// Equality uses Name and the target Property reference. An edited value therefore
			/// still matches its original, while a renamed entry does not; CollectResults relies on
			/// this to find deletions.
			/// </summary>
			internal class PropertyData : ElementPropertyData
			{
				public PropertyData(string name, string val, Property target)
					: base(name, val)
				{
					myTargetProperty = target;
				}

				/// <summary>
				/// The copy constructor keeps the target and the changed flag.
				/// </summary>
				public PropertyData(PropertyData data)
					: base(data.Name, data.Value)
				{
					myTargetProperty = data.myTargetProperty;
					if (data.Changed)
					{
						base.SetChanged(true);
					}
				}

				public Property TargetProperty
				{
					get
					{
						return myTargetProperty;
					}
				}

				public override int GetHashCode()
				{
					int hc = 0;
					
					if (base.Name != null)
					{
						hc += base.Name.GetHashCode();
					}

					if (myTargetProperty != null)
					{
						hc += myTargetProperty.GetHashCode();
					}
					else if (base.Value != null)
					{
						hc += base.Value.GetHashCode();
					}

					return hc;
				}

				public override bool Equals(object obj)
				{
					if (obj is PropertyData)
					{
						PropertyData other = (PropertyData)obj;
						return other.Name == base.Name && this.myTargetProperty == other.myTargetProperty;
					}
					return false;
				}

				internal void MarkAsChanged()
				{
					base.SetChanged(true);
				}

				private Property myTargetProperty;
			}	
		}

		private class CustomPropertiesDialog : PropertiesDialog
		{
			internal CustomPropertiesDialog(CustomPropertyHolder propertyHolder, Entity entity)
				: base(propertyHolder, entity)
			{
				this.Text = ResourcesAccess.ResManager.CallerResourceProvider().
                    GetString("CustomPropertiesDialog.Title");				
                base.HelpKeyword = 15032;
			}

			protected CustomPropertyHolder CustomPropertyHolder
			{
				get
				{
					return PropertyHolder as CustomPropertyHolder;
				}

				set
				{
					PropertyHolder = value;
				}
			}

			protected override void AddPropertyGroup()
			{
				// The new group gets a generated name and an empty value, and is marked changed so
				// it is written back on OK; Reset then refreshes the dialog.
				CustomPropertyHolder.AddCustomProperty(null, "", true, null);
				base.Reset();
			}

			protected override void RemovePropertyGroup(string gropId)
			{
				// Removal rebuilds the holder without the chosen category instead of deleting
				// items in place. The surviving entries become new PropertyData objects that still
				// equal their originals by Name and target.
				CustomPropertyHolder newHolder = new CustomPropertyHolder(this.InspectableElement);
				IntAPI.Hashset trackHash = new IntAPI.Hashset();
				
				foreach (CustomPropertyHolder.CustomProperty prop in CustomPropertyHolder.GetProperties())
				{
					if (!(prop.Category.DisplayName == gropId) && !trackHash.Contains(prop.Data))
					{
						trackHash.Add(prop.Data);
						newHolder.AddCustomProperty(prop.Data.Name, prop.Data.Value, prop.Data.Changed, prop.Data.TargetProperty);
					}
				}	
		
				CustomPropertyHolder = newHolder;
			}

			



			public CustomPropertyHolder.PropertyData[] DeletedProperties
			{
				get
				{
					// The result is computed on the first read of either property and then cached,
					// so later edits in the dialog are not picked up.
					if (myDeletedProps == null)
					{
						CollectResults();
					}
					return (CustomPropertyHolder.PropertyData[])myDeletedProps.ToArray(typeof(CustomPropertyHolder.PropertyData));
				}
			}

			public CustomPropertyHolder.PropertyData[] ChangedOrAddedProperties
			{
				get
				{
					if (myChangedProps == null)
					{
						CollectResults();
					}
					return (CustomPropertyHolder.PropertyData[])myChangedProps.ToArray(typeof(CustomPropertyHolder.PropertyData));
				}
			}

			private Hashset myDeletedProps;
			private Hashset myChangedProps;

			private void CollectResults()
			{
				// InitPropertyHolder is the holder the dialog started from. Subtracting the final
				// entries from it, by PropertyData equality, yields the deleted ones.
				Hashset oldHash = new Hashset(((CustomPropertyHolder)InitPropertyHolder).GetPropertiesData());
				Hashset newHash = new Hashset(CustomPropertyHolder.GetPropertiesData());
				
				myDeletedProps = Hashset.Subtract(oldHash, newHash);

				myChangedProps = new Hashset();
				
				foreach (CustomPropertyHolder.PropertyData prop in newHash)
				{
					// Any final entry carrying the changed flag counts as changed or added;
					// unchanged entries are skipped.
					if (prop.Changed)
					{
						myChangedProps.Add(prop);
					}
				}
			}
		}
	}
}
