/*
 * Translates between model entities and SCI code elements through the SciHelper from
 * SciHelperAccess, and returns null whenever the helper or model is absent. FindSciElement(entity)
 * asks the helper first. For "Project" entities it falls back to the root namespace of the project
 * with the same name. BindSciObject maps an SCI object back to a model node. FindSciElement(fqn,
 * container) resolves a type name relative to a container: it qualifies simple names, looks up a
 * known class and then tries name resolution.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Code
{
    public static class SciModelBridge
    {
        public static SciElement FindSciElement(Entity entity)
        {
            Elrevia.Together.OpenAPI3.SCI.SciHelper helper = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper;
            if (helper!=null)
            {
                SciElement sci = helper.FindSciElement(entity);
                if (sci!=null)
                {
                    return sci;
                }
                else
                {
                    // The fallback applies only to "Project" entities.
                    if ("Project".Equals(entity.getPropertyValue("$registrationClass")))
                    {
                        //find project->root namespace
                        SciModel model = Elrevia.SCI.SciModelAccess.Model;
                        if (model != null)
                        {
                            foreach (SciProject project in model.Projects())
                            {
                                // Names are compared exactly, and the first project with that name
                                // wins.
                                if (entity.getPropertyValue("$name").Equals(project.Name))
                                {
                                    return project.RootNamespace;
                                }
                            }
                        }
                    }                  
                }
                // The warning is traced after any failed lookup, including a failed Project
                // fallback, and only when tracing allows that level.
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
                {
                    Tracer.Trace(Tracer.WARNING,"SciHelper","SciHelper cannot find Sci element for " + entity.getPropertyValue("$registrationClass") + ":" + entity.getPropertyValue("$name"));
                }
            }
            return null;
        }

        public static Element BindSciObject(SciObject sci, Entity container)
        {
            Elrevia.Together.OpenAPI3.SCI.SciHelper helper = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper;
            if (helper != null)
            {
                Element element = helper.FindModelNode(sci);
                if (element != null)
                {
                    return element;
                }
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING)
                {
                    Tracer.Trace(Tracer.WARNING, "SciHelper", "SciHelper cannot bind Sci element " + sci.GetText());
                }
            }
            return null;

        }


        public static Entity FindSciElement(string fqn, Entity container)
        {
            if (fqn == null) throw new ArgumentNullException("fqn");            
            SciModel model = Elrevia.SCI.SciModelAccess.Model;
            Elrevia.Together.OpenAPI3.SCI.SciHelper helper = Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper;

            if (model == null || helper == null) return null;

            // The container's SCI element supplies both the scope prefix and the project. Without
            // a container, both lookups below are skipped and null is returned.
            SciElement _container = container != null ? FindSciElement( container) : null;            
            
            SciClass sciClass;
            String qualifiedFqn = fqn;
            // Only simple names are qualified. Example: "Order" in a container named "shop.model"
            // becomes "shop.model.Order", while "a.B" is used as given.
            if (_container != null && !String.IsNullOrEmpty(_container.QualifiedName) && !fqn.Contains("."))
            {
                qualifiedFqn = _container.QualifiedName + '.' + qualifiedFqn;
            }
            
            sciClass = _container != null ? _container.Project.FindKnownClass(qualifiedFqn) : null;
            
            if (sciClass != null)
            {
                // A model node that is not an Entity comes back as null through "as".
                return helper.FindModelNode(sciClass) as Entity;
            }
            
            if (!fqn.Contains(".") && _container != null)
            {
                //try to find the right class using name resolution rule
                String resolvedFqn = Elrevia.Together.DesignPatterns.Model.Utils.SciNames.LookupTypeByLocalName(fqn, _container.Project);
                // The second lookup is skipped when name resolution returns the name already
                // tried.
                if (resolvedFqn != qualifiedFqn)
                {
                    sciClass = _container.Project.FindKnownClass(resolvedFqn);
                    if (sciClass != null)
                    {
                        return helper.FindModelNode(sciClass) as Entity;
                    }
                }
            }
            return null;
        }



    } // class SciModelBridge
}
