/*
 * Checks and carries out the creation of members from a template text inside a class. Both
 * CanApply and Apply look up the container's SCI class and let its project's generic factory build
 * members from the element text for that class. CanApply only tests each paste, while Apply
 * pastes, binds the results back to model entities and publishes the first. For Delphi attributes,
 * Apply also asks the Delphi language helper to ensure a forward declaration of the referenced
 * class.
 */
using Elrevia.Together.DesignPatterns.Core.Code;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.SCI;
using ModelElement = Elrevia.Together.OpenAPI3.Model.Elements.Element;

namespace Elrevia.Together.DesignPatterns.Core.Template {
	public class TemplateMember : TemplatePattern {
		public TemplateMember(string name, string template, string property, string language)
			: base(name, template, property, language)
        {            
        }

        /// <summary>
        /// Passes only if the base checks pass and every member built from the template can be
        /// pasted into the class; an empty member list passes. A container that is not a SciClass
        /// ends in the member-create validator error.
        /// </summary>
        public override bool CanApply() {
            if (!base.CanApply()) {
                return false;
            }
            string sTemplate = this.GetElementText();
            try {
                SciClass sciParent = SciModelBridge.FindSciElement(this.Container) as SciClass;
                if (sciParent != null) {
                    SciGenericFactory sciFactory = sciParent.Project.GetGenericFactory();
                    foreach (SciMember sciMember in sciFactory.NewMembers(sTemplate, sciParent)) {
                        if (!sciParent.CanPaste(sciMember, null, false)) {
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO) {
                                Tracer.Trace(Tracer.INFO, "Member cannot be pasted in SciClass.", sTemplate);
                            }
                            return false;
                        }
                    }
                    return true;
                }
                else if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                    if (sciParent == null) {
                        Tracer.Trace(Tracer.WARNING, "SciClass cannot be found.");
                    }
                    else {
                        Tracer.Trace(Tracer.WARNING, "SciGenericFactory cannot be found.");
                    }
                }
            }
            catch (System.Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
                    Tracer.Trace(Tracer.ERROR, "Error while creating (" + sTemplate + ")", ex);
                }
                this.AddError(TempletErrorType.Validator, ex.Message, "");
                return false;
            }
            this.AddError(TempletErrorType.Validator, DPResources.GetString("$error_template_member_create", sTemplate), "");
            return false;
        }

        /// <summary>
        /// Unlike the class template, a failed paste does not stop the loop. It records an executor
        /// error, makes the result false and moves on to the next member, so later members can
        /// still be created.
        /// </summary>
        public override bool Apply() {
            bool bReturn = true;
            Entity entity = null;
            try {
                string sTemplate = this.GetElementText();
                SciClass sciParentMember = SciModelBridge.FindSciElement(this.Container) as SciClass;
                if (sciParentMember != null) {
                    SciGenericFactory sciFactory = sciParentMember.Project.GetGenericFactory();
                    foreach (SciMember sciMember in sciFactory.NewMembers(sTemplate, sciParentMember)) {
                        SciObject sciPasted = sciParentMember.Paste(sciMember, null, false);
                        if (sciPasted == null) {
                            if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                                Tracer.Trace(Tracer.WARNING, "Member cannot be pasted in SciClass.", sTemplate);
                            }
                            this.AddError(TempletErrorType.Executor, DPResources.GetString("$error_template_member_create", sTemplate), "");
                            bReturn = false;
                            continue;
                        }
                        Entity pastedElement = (SciModelBridge.BindSciObject(sciPasted, this.Container) as Entity);
                        if (entity == null && pastedElement != null) {
                            entity = pastedElement;
                        }

                        // Forward declaration support member activities
                        try {
                            // Only pasted Delphi attributes with outgoing links get this step. Any
                            // exception inside it is caught by the empty catch, so this step never
                            // changes bReturn.
                            if (pastedElement != null && "delphi".Equals(pastedElement.getPropertyValue("$language"))) {
                                OpenAPI3.Model.Elements.MetaInfo meta = pastedElement.getMetaInfo();
                                if (meta.OutgoingLinks != null && meta.TheMetaclass == "Attribute") {
                                    SciDelphiHelper helper = SciModelAccess.Model.GetLanguageHelper("delphi") as SciDelphiHelper;
                                    string className = sciPasted.GetText();
                                    // The type name is the text after the last ':' of the pasted
                                    // declaration, trimmed of spaces, tabs, ';' and line breaks,
                                    // e.g. "FOwner: TOwner;" gives "TOwner". With no ':' the index
                                    // is -1 and the whole text is trimmed.
                                    int dp = className.LastIndexOf(':');

                                    // extract class name from Pascal declaration
                                    string sClassName = className.Substring(dp + 1).Trim(' ', '\t', ';', '\r', '\n');

                                    // The class is searched by that name from the model root, and
                                    // its SCI element is passed to EnsureForward together with the
                                    // pasted attribute.
                                    Entity entityClass = ModelAccess.getInstance().findElement(sClassName, new ModelElement[] { ModelAccess.getInstance() }) as Entity;
                                    SciElement sciClass = SciModelBridge.FindSciElement(entityClass);

                                    helper.EnsureForward(sciPasted, sciClass);
                                }
                            }
                        }
                        catch { }
                    }
                }
                // The first pasted member that bound to an Entity is published as "$out_element".
                // If none did, including when the container was not a SciClass, a member-create
                // error is added and false is returned.
                if (entity != null) {
                    this.GetProperties()["$out_element"] = entity.getUniqueName().getID();
                }
                else {
                    if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.WARNING) {
                        Tracer.Trace(Tracer.WARNING, "Result model element cannot be found.");
                    }
                    this.AddError(TempletErrorType.Executor, DPResources.GetString("$error_template_member_create", sTemplate), "");
                    bReturn = false;
                }
            }
            catch (System.Exception ex) {
                if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR) {
                    Tracer.Trace(Tracer.ERROR, ex);
                }
                this.AddError(TempletErrorType.Executor, ex.Message, "");
                bReturn = false;
            }

            return bReturn;
        }
	}
}
