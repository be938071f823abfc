using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Properties{
	/// <summary>
	/// Performer class to handle the get and set of the C++ operator utilizing old CCG.
	/// </summary>
	/// <status>Draft</status>
	public class OperatorPropertyPerformer : OperationPropertyPerformer{
		private static ArrayList ourPropertyNames =
			new ArrayList();
		
		static OperatorPropertyPerformer() {
			// Fill in list of property names...
			ourPropertyNames.Add("Alias");
			ourPropertyNames.Add("@Associates");
			ourPropertyNames.Add("$Body");
			ourPropertyNames.Add("@docComment");
			ourPropertyNames.Add("$Extern");
			ourPropertyNames.Add("$language");
			ourPropertyNames.Add("$name");
			ourPropertyNames.Add("$Params");
			ourPropertyNames.Add("$ReadOnly");
			ourPropertyNames.Add("$ReturnTypeName");
			ourPropertyNames.Add("$shortType");
			ourPropertyNames.Add("@stereotype");
			ourPropertyNames.Add("$typeName");
			ourPropertyNames.Add("$TypeRefElement");
			ourPropertyNames.Add("@Static");
			ourPropertyNames.Add("@visibility");
			ourPropertyNames.Add("$attributesectionText");
			ourPropertyNames.Add("@Since");		
		}
		
		/// Returns the value of the given property.
		protected override string GetValue( Element element, string propName ){
			string str = base.GetValue( element, propName );
			switch ( propName ){
				case "$name":
					// '@' in an operator name is shown as a space, for example "operator@+"
					// becomes "operator +".
					if ( str != null && str.IndexOf( '@' ) != -1 ){
						str = str.Replace( '@', ' ' );
					}
					break;
			}
			return str;
		}
		
		/// Returns the list of property names the performer class handles.
		protected override ICollection PropertyNames( Element element ){
			ArrayList lista = new ArrayList();
			// append all the default properties this performer returns
			lista.AddRange( ourPropertyNames );
			lista.AddRange( this.getTagPropertyNames( element ) );
			return lista;
		}
	}
}
