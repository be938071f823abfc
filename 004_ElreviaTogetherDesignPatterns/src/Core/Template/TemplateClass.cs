/*
 * Checks and carries out the creation of one or more classes from a template text inside the
 * current container. CanApply and Apply both take the element text and find the container's SCI
 * counterpart. They then have the project's generic factory turn that text into classes. CanApply
 * only asks whether each class could be pasted, while Apply pastes them, binds the results back to
 * model elements and publishes the first one. Failures are recorded through AddError, as validator
 * errors in CanApply and executor errors in Apply.
 */
using System;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;

namespace Elrevia.Together.DesignPatterns.Core.Template {
	public class TemplateClass : TemplatePattern {
		public TemplateClass(string name, string template, string property, string language)
			: base(name, template, property, language)
        {            
        }

        /// <summary>
        /// Runs the base checks first, then requires every class the factory builds from the
        /// template to be pastable into the container. An empty class list passes, since the loop
        /// never runs and true is returned. A container that is not a SciContainer falls through to
        /// the class-create error at the end.
        /// </summary>
        public override bool CanApply() {
            if (!base.CanApply()) {
                return false;
            }
            string sTemplate = this.GetElementText();
            try {
                SciContainer sciParent = SciModelBridge.FindSciElement(this.Container) as SciContainer;
                if (sciParent != null) {
                    SciGenericFactory sciFactory = ((SciObject)sciParent).Project.GetGenericFactory();
                    foreach (SciClass sciClass in sciFactory.NewClasses(sTemplate)) {
                        if (!sciParent.CanPaste(sciClass, null, false)) {
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) {
                                Tracer.Trace(Tracer.INFO, "Class cannot be pasted in SciContainer.", sTemplate);
                            }
                            return false;
                        }
                    }
                    return true;
                }
                else if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                    if (sciParent == null) {
                        Tracer.Trace(Tracer.WARNING, "SciContainer cannot be found.");
                    }
                    else {
                        Tracer.Trace(Tracer.WARNING, "SciGenericFactory cannot be found.");
                    }
                }
            }
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                    Tracer.Trace(Tracer.WARNING, ex);
                }
                this.AddError(TempletErrorType.Validator, ex.Message, "");
                return false;
            }
            this.AddError(TempletErrorType.Validator, DPResources.GetString("$error_template_class_create", sTemplate), "");
            return false;
        }

        /// <summary>
        /// Pastes each class in factory order and stops at the first paste that returns null;
        /// nothing here undoes classes pasted before it. The first pasted class that binds to a
        /// model Entity becomes the result.
        /// </summary>
        public override bool Apply() {
            try {
                Entity entity = null;
                string sTemplate = this.GetElementText();
                SciContainer sciParent = SciModelBridge.FindSciElement(this.Container) as SciContainer;
                if (sciParent != null) {
                    SciGenericFactory sciFactory = ((SciObject)sciParent).Project.GetGenericFactory();
                    foreach (SciClass sciClass in sciFactory.NewClasses(sTemplate)) {
                        SciObject sciPasted = sciParent.Paste(sciClass, null, false);
                        if (sciPasted == null) {
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                                Tracer.Trace(Tracer.WARNING, "Class cannot be pasted in SciContainer.", sTemplate);
                            }
                            this.AddError(TempletErrorType.Executor, DPResources.GetString("$error_template_class_create", sTemplate), "");
                            return false;
                        }
                        Entity pastedElement = (SciModelBridge.BindSciObject(sciPasted, this.Container) as Entity);
                        if (entity == null && pastedElement != null) {
                            entity = pastedElement;
                        }
                    }
                }
                // The result's unique ID is written to the "$out_element" property. When the
                // container's metaclass is Package or Project, the new class is also added as a
                // reference. If the container was not found or no pasted class bound to an Entity,
                // entity stays null and the else branch reports failure.
                if (entity != null) {
                    this.GetProperties()["$out_element"] = entity.getUniqueName().getID();
                    String sParentType = this.Container.getUniqueName().getMetaclass();
                    if ("Package".Equals(sParentType) || "Project".Equals(sParentType)) {
                        this.addReference(entity);
                    }
                }
                else {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                        Tracer.Trace(Tracer.WARNING, "Result model element cannot be found.");
                    }
                    this.AddError(TempletErrorType.Executor, DPResources.GetString("$error_template_class_create", sTemplate), "");
                    return false;
                }
            }
            catch (Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
                this.AddError(TempletErrorType.Executor, ex.Message, "");
                return false;
            }

            return true;
        }
	}
}
