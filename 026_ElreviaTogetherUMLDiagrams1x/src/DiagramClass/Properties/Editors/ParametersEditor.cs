/*
 * Edits an operation's parameters as a table and applies the result to the model. The editor
 * registers itself as the holder factory, so the base class builds DesignParameterPropertyHolder
 * rows. fillParametersPropertyHolder loads one row per Parameter child. processEditResults applies
 * deletions, then additions, then changes, and returns the operation's refreshed parameter text.
 */
using System;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.UMLDiagrams1x.Common;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors
{
    public class ParametersEditor : Params2Editor, PropertyHolderFactory
    {
        public ParametersEditor(Element operation) : base("$property.editor.design.parameters_editor", operation) 
        {
            setPropertyHolderFactory(this);
        }

        public ParameterPropertyHolder newParameterPropertyHolder(Entity e)
        {
            return new DesignParameterPropertyHolder(e);
        }

        protected override void fillParametersPropertyHolder(ParameterPropertyHolder propHolder)
        {
            DesignParameterPropertyHolder propertyHolder = (DesignParameterPropertyHolder)propHolder;
            Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration parametersIter;
            // Rows follow the child order of the operation; children of other metaclasses are
            // skipped.
            for (parametersIter = ((Container)Operation).childEntities(); parametersIter.hasMoreElements(); )
            {
                Entity currentParameter = parametersIter.next();
                if (currentParameter.getUniqueName().getMetaclass() != "Parameter") continue;
                propertyHolder.AddParameterProperties(currentParameter);
            }
        }

        protected override string processEditResults(ParameterPropertyHolder.ParameterData2[] deleted, ParameterPropertyHolder.ParameterData2[] added, ParameterPropertyHolder.ParameterData2[] changed)
        {
            foreach (ParameterPropertyHolder.ParameterData2 deletedData in deleted)
            {
                // Each delete, create and update is wrapped on its own, so a veto leaves that row
                // unapplied but lets the others go ahead.
                try { ((Entity)deletedData.IdentityObject).delete(); }
                catch (VetoException) { }
            }
            foreach (ParameterPropertyHolder.ParameterData2 addedData in added)
            {
                try
                {
                    // A new parameter gets every key of its row, including null multiplicity and
                    // default values. If a veto hits midway, the properties already set stay on
                    // it.
                    Entity newParameter = ((Container)Operation).createChildEntity("Parameter", null);
                    if (newParameter == null) continue;
                    foreach (String propName in addedData.GetKeys())
                        ((PropertyMap)newParameter).setPropertyValue(propName, addedData.GetValue(propName));
                }
                catch (VetoException) { }
            }
            foreach (ParameterPropertyHolder.ParameterData2 changedData in changed)
            {
                Entity parameter = (Entity)changedData.IdentityObject;
                try
                {
                    // Only keys flagged as changed are written, so untouched values are not reset.
                    foreach (String propName in changedData.GetKeys())
                        if (changedData.IsChanged(propName))
                            ((PropertyMap)parameter).setPropertyValue(propName, changedData.GetValue(propName));
                }
                catch (VetoException) { }
            }
            ((PropertyCache)Operation).ClearPropertyCache("$UmlTextParams", false);
            return ((PropertyMap)Operation).getPropertyValue("$UmlTextParams");
        }
    }

    class DesignPropertyHolderFactory : PropertyHolderFactory
    {
        public ParameterPropertyHolder newParameterPropertyHolder(Entity e)
        {
            return new DesignParameterPropertyHolder(e);
        }
    }
}
