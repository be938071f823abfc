/*
 * Answers the layout engine's property queries for one diagram. Four fixed options come first, and
 * every other name is read from the diagram's designer configuration, found through the
 * converter's diagram identifier. Configuration values become strings in one of two ways: numbers
 * and other formattable values use invariant culture, while layout enumerations map to the
 * engine's names. The algorithm names produced match the handler names registered in
 * LServiceManagerWW. Writes are accepted and discarded.
 */
using System;
using System.Collections;
using System.Globalization;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.DiagramExtensions.Layout.stub {
    public class PropertyManagerImpl : com.tormera.modules.nlayout.adjustment.PropertyManager {
	    
	    /// <summary>
	    /// The source of the diagram identifier that every configuration lookup uses.
	    /// </summary>
	    private LayoutConverter myConverter;

	    /// <summary>
	    /// These keys always win over the diagram's configuration, whatever the user has set.
	    /// </summary>
	    private Hashtable myHardcodedProperties = new Hashtable();
	
	    public PropertyManagerImpl(LayoutConverter converter) {
		    myConverter = converter;
		    myHardcodedProperties.Add("option.layout.compoundshapes", bool.TrueString);
		    myHardcodedProperties.Add("option.layout.optimizesize", bool.FalseString);
		    myHardcodedProperties.Add("option.layout.spring.kind", "Simple");
		    // Stored as "10", since every value handed to the engine is a string.
		    myHardcodedProperties.Add("option.layout.sizeoffset", 10.ToString());
	    }

	    public string getCurrentAlgorithm(){
		    // Reads the configured algorithm enumeration and maps it to an engine name. For
		    // example, LAYERED becomes "sugiyama".
		    IDesignerConfigItem item = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(getDiagramUin()).Items["Layout.CurrentAlgorithm"];
		    return toString(item.Value);
			
	    }

	    /**
	    * @see PropertyManager#getValue
	    */
	    public string getValue(string propertyName, String defaultValue) {
		    // Fixed options are checked before any configuration access, so they never depend on
		    // the diagram.
		    if(myHardcodedProperties.ContainsKey(propertyName)) {
			    return (string) myHardcodedProperties[propertyName];
		    }

		    IDesignerConfigItem item = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(getDiagramUin()).Items[propertyName];
		    // The default applies only when the diagram has no item of that name.
		    if(item != null){
			    string result = defaultValue;
			    if ( item.Value is IFormattable ){
				    // Invariant culture keeps the decimal separator a period, so a value of 1.5
				    // yields "1.5" under any user locale.
				    result = ((IFormattable)item.Value).ToString(null, CultureInfo.InvariantCulture);
			    }else {
				    result = toString(item.Value);
			    }
			    return result;
		    }

		    return defaultValue;
	    }

	    /// <summary>
	    /// Maps known layout enumerations to the engine's string names and returns null for an
	    /// unmatched member of those types. Any other value falls back to its own ToString.
	    /// </summary>
	    private static string toString(object value){
		    if ( value is LayoutAlgorithmType ){
			    LayoutAlgorithmType algType = (LayoutAlgorithmType)value;
			    if ( algType.Equals(LayoutAlgorithmType.LAYERED) ){
				    return "sugiyama";
			    }else if ( algType.Equals(LayoutAlgorithmType.TREE) ){
				    return "tree";
			    }else if ( algType.Equals(LayoutAlgorithmType.ORTHOGONAL) ){
				    return "orthogonal";
			    }else if ( algType.Equals(LayoutAlgorithmType.SPRING) ){
				    return "spring_embedder";
			    }else if ( algType.Equals(LayoutAlgorithmType.LEGACY) ){
				    return "legacy";
			    }else if ( algType.Equals(LayoutAlgorithmType.NONE) ){
				    // NONE maps to the same engine algorithm as LEGACY.
				    return "legacy";
			    }	
			    return null;
		    }else if ( value is LayoutNodePositioningStrategy){
			    LayoutNodePositioningStrategy nodeStrategy = (LayoutNodePositioningStrategy)value;
			    if ( nodeStrategy.Equals(LayoutNodePositioningStrategy.SMART) ){
				    return "Smart";
			    }else if ( nodeStrategy.Equals(LayoutNodePositioningStrategy.TREE)){
				    return "Tree";
			    }else if ( nodeStrategy.Equals(LayoutNodePositioningStrategy.BALANCED) ){
				    return "Balanced";
			    }
			    return null;
		    }else if ( value is LayoutLayerOrderingHeuristics){
			    LayoutLayerOrderingHeuristics heur = (LayoutLayerOrderingHeuristics)value;
			    if ( heur.Equals(LayoutLayerOrderingHeuristics.BARYCENTER) ){
				    return "Barycenter";
			    }else if ( heur.Equals(LayoutLayerOrderingHeuristics.BARYCENTER) ){
				    return "Barycenter";
			    }else if ( heur.Equals(LayoutLayerOrderingHeuristics.HYBRID) ){
				    return "Hybrid";
			    }
			    return null;
		    }else if ( value is LayoutSpringKind){
			    LayoutSpringKind springKind = (LayoutSpringKind)value;
			    if ( springKind.Equals(LayoutSpringKind.SIMPLE) ){
				    return "Simple";
			    }else if ( springKind.Equals(LayoutSpringKind.DF)){
				    return "DF";
			    }
			    return null;
		    }else if ( value is LayoutJustification ){
			    LayoutJustification just = (LayoutJustification)value;
			    if ( just.Equals(LayoutJustification.TOP)) {
				    return "Top";
			    }else if ( just.Equals(LayoutJustification.CENTER) ){
				    return "Center";
			    }else if ( just.Equals(LayoutJustification.BOTTOM) ){
				    return "Bottom";
			    }
			    return null;
		    }else if ( value is LayoutDirection ){
			    LayoutDirection dir = (LayoutDirection)value;
			    if ( dir.Equals(LayoutDirection.HORIZONTAL)) {
				    return "Horizontal";
			    }else if ( dir.Equals(LayoutDirection.VERTICAL) ){
				    return "Vertical";
			    }
			    return null;
		    }else if ( value is LayoutTogetherInheritance ){
			    LayoutTogetherInheritance inh = (LayoutTogetherInheritance)value;
			    if ((inh).Equals(LayoutTogetherInheritance.VERTICAL_UP)) {
				    return "VerticalUp";
			    }else if ( (inh).Equals(LayoutTogetherInheritance.VERTICAL_DOWN)) {
				    return "VerticalDown";
			    }else if ((inh).Equals(LayoutTogetherInheritance.HORIZONTAL_LEFT)) {
				    return "HorizontalLeft";
			    }else if ((inh).Equals(LayoutTogetherInheritance.HORIZONTAL_RIGHT)) {
				    return "HorizontalRight";
			    }
			    return null;
		    }
		    return value.ToString();
	    }

	    /**
        * @see PropertyManager#setValue
        */
	    public void setValue(String propertyName, String propertyValue) {
	    }

	    /// <summary>
	    /// Returns "legacy", one of the handler names the service manager registers.
	    /// </summary>
	    public string getDefaultAlgorithm() {
		    return toString(LayoutAlgorithmType.LEGACY);
	    }

	    private string getDiagramUin() {
		    return myConverter.getDiagramUin();
	    }
	
    }
}
