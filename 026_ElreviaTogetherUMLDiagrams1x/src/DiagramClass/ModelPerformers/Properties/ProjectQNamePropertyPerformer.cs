/*
 * Answers every read of "$qualified_name" with an empty string, whatever the element; all other
 * behavior is inherited from PropertyPerformer.
 */
using System;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	public class ProjectQNamePropertyPerformer : PropertyPerformer {
		public ProjectQNamePropertyPerformer() : base("$qualified_name") {
		}

		/// <summary>
		/// Neither argument is consulted.
		/// </summary>
		protected override String GetValue(Element element, String propName) {
			return "";
		}
	}
}
