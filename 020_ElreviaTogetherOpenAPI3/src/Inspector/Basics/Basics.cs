/*
 * Basic building blocks for the property inspector. Category supplies an id, display name and
 * description, either given directly or looked up lazily by resource key. PropertyEditor holds an
 * id and an editor type and has no converter or validator by default. ComboBoxEditor fills two
 * lookup tables from its subclass's data on first use, localizing the display column, and its
 * nested ComboBoxConverter translates between display and internal values through those tables.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.OpenAPI3.Inspector.Basics
{
		public class Category : IPropertyCategory
		{
			private string myDisplayNameKey;
			private string myDescriptionKey;
			private string myDisplayName;
			private string myDescription;
			private string myId;
			private IResProvider myResProvider;
			
     
			public Category(string id, string name, string description)
			{
				myId = id;
				myDisplayName = name;
				myDescription = description;
			}

			public Category(string id, string nameKey, string descriptionKey, IResProvider resProvider)
			{
				myId = id;
				myDisplayNameKey = nameKey;
				myDescriptionKey = descriptionKey;
				myResProvider = resProvider;
			}

			public string Id {
				get { return myId; }
			}

			public string DisplayName  {
				get {
					// A category built with resource keys starts with a null name, so the first
					// read looks it up and caches it. If the lookup returns null, it is retried on
					// every read.
					if ( myDisplayName == null )
					{
						myDisplayName = myResProvider.GetString(myDisplayNameKey);
					}
					return myDisplayName;
				}
			}

			/// <summary>
			/// Virtual so subclasses can vary the name by property; the base ignores prop.
			/// </summary>
			public virtual string DisplayNameForProperty(IProperty prop)
			{
			    return DisplayName;
			}

			public string Description {
				get {
					if ( myDescription == null )
					{
						myDescription = myResProvider.GetString(myDescriptionKey);
					}
					return myDescription;
				}
			}
		}

		/// <summary>
		///   This classifies the type of property.
		/// </summary>
		public class PropertyEditor : IPropertyEditor
		{
       
			public PropertyEditor(string id, PropertyEditorType type)
			{
				myId = id;
				myType = type;
			}
		
			public string Id
			{
				get { return myId; }
			}

			public PropertyEditorType EditorType 
			{ 
				get {return myType; }
			}
			
			public virtual IPropertyValueConverter Converter 
			{
				get { return null; }
			}

			public virtual IPropertyValidator Validator
			{
				get { return null; }
			}
			
			public bool IsModalEditorActive
			{
				get { return myModalEditorActive; }
                protected set { myModalEditorActive = value; }
			}

			private string myId;
			private PropertyEditorType myType;
			private bool myModalEditorActive;
		}

		public abstract class ComboBoxEditor : PropertyEditor, IComboBoxPropertyEditor
		{
			public ComboBoxEditor(string id, bool exclusive) : base(id, PropertyEditorType.Combo)
			{
				myIsExclusive = exclusive;
			}

			protected abstract string[,] GetData();

			protected abstract IResProvider GetResourceProvider();

			public override IPropertyValueConverter Converter
			{
				get
				{
					// The converter is created once, and creating it also fills the lookup tables.
					// That way conversion works even if GetValues has not been called yet.
					if ( myConverter == null )
					{
						myConverter = createConverter();
						SetValues( GetData(), GetResourceProvider() );
					}
					return myConverter;
				}
			}

			protected virtual IPropertyValueConverter createConverter()
			{
				return new ComboBoxConverter(this);
			}

			public class ComboBoxConverter : IPropertyValueConverter
			{
				public ComboBoxConverter(ComboBoxEditor editor)
				{
					myEditor = editor;
				}
				
				public virtual string ConvertFromDisplayValue(string displayValue)
				{
					string result = null;
					if ( displayValue != null )
					{
						// The Hashtable indexer returns null for an unknown key, so unknown text
						// passes through unchanged. For example, with the row {"pub","Public"},
						// "Public" becomes "pub" while "Other" stays "Other"; null returns null.
						string resval = myEditor.myDisplay2Internal[displayValue] as string;
						result =  resval == null ? displayValue : resval;
					}
					return result;
				}

				public virtual string ConvertToDisplayValue(string val)
				{
					string result = null;
					if ( val != null )
					{
						string resval = myEditor.myInternal2Display[val] as string;
						result =  resval == null ? val : resval;
					}
					return result;
				}
				
				private ComboBoxEditor myEditor;
			}

			public virtual string[] GetValues()
            {
			    // If Converter was read first, myValues is already filled and this step is
			    // skipped. If GetData returns null, myValues stays null and the tables are rebuilt
			    // on each call.
			    if ( myValues == null )
                {
					SetValues( GetData(), GetResourceProvider() );
				}
				return myValues;
			}

			public bool ExclusiveValues
			{
				get { return myIsExclusive; }
			}
			
			protected virtual void SetValues( string[,] data, IResProvider resProvider)
			{
				// With a provider, column 1 holds resource keys. They are swapped for the
				// looked-up strings in a copy, so the caller's array is left unchanged.
				if ( resProvider != null )
				{
					string[,] mydata = new string[data.GetLength(0), 2];
					for ( int i = 0 ; i < data.GetLength(0) ; i++ )
					{
						mydata[i,0] = data[i,0];
						mydata[i,1] = resProvider.GetString(data[i,1]);
					}
					SetValues(mydata);
					return;
				}
				SetValues(data);
			}

			private void SetValues( string[,] values )
			{
				if ( values != null )
				{							
					myValues = new string[values.GetLength(0)];
					for ( int i = 0 ; i < values.GetLength(0) ; i++ )
					{
						string internalValue = values[i,0];
						string displayValue = values[i,1];
						// A row such as {"x", null} shows and converts back as "x".
						if ( displayValue == null )
						{
							displayValue = internalValue;
						}
						// If two rows share a display string, the later row wins in
						// myDisplay2Internal, so converting back gives the last internal value.
						// myValues keeps the rows' original order.
						myInternal2Display[internalValue] = displayValue;
						myDisplay2Internal[displayValue] = internalValue;
						myValues[i] = displayValue;
					}
				}
			}

			protected Hashtable myDisplay2Internal = new Hashtable();
			protected Hashtable myInternal2Display = new Hashtable();
			private string[] myValues;
			private IPropertyValueConverter myConverter;
			private bool myIsExclusive;
		}
	
}
