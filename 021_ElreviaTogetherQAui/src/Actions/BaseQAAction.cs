/*
 * Shared base for the QA commands. It decides which languages QA supports, finds the project
 * behind an element or IDE document, and collects the elements a command works on. Only the exact
 * string "delphi" counts as supported, and every isSupportedLanguage check comes down to that
 * comparison. GetSelection2 has two paths: in the code editor it walks the parsed active file for
 * classes, and elsewhere it filters the context subjects by metatype and language. The subclasses
 * pass first as true in their availability checks and as false when running.
 */
using System;
using System.Collections.Generic;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.QAui.Core.Registry;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.SCI;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.License;

namespace Elrevia.Together.QAui.Actions
{
    internal abstract class BaseQAAction : AbstractAction
    {
        /// <summary>
        /// Resource provider of the calling module, which subclasses pass when loading their icons.
        /// </summary>
        protected IResProvider ResProvider
        {
            get { return ResourcesAccess.ResManager.CallerResourceProvider(); }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so null or any other spelling gives false.
        /// </summary>
        public static bool isSupportedLanguage(string language)
        {
            return "delphi".Equals(language);
        }

        /// <summary>
        /// A null argument, or one whose language getLanguage cannot find, gives false. For
        /// example, the IIdeProject from getActiveProject reaches this overload, goes through
        /// getLanguage, and then through the string check.
        /// </summary>
        public static bool isSupportedLanguage(Object anything)
        {
            return anything != null && isSupportedLanguage(BaseQAAction.getLanguage(anything));
        }

        /// <summary>
        /// True when the model holds at least one top-level project with no "$libraryImport"
        /// property and a supported language. False when there is no model or no such project. The
        /// loop stops at the first match.
        /// </summary>
        protected bool IsAvaliableProject()
        {
            Elrevia.Together.OpenAPI3.Model.Elements.Model model = ModelAccess.getInstance();
            if (model == null)
            {
                return false;
            }

            EntityEnumeration projectsEnum = model.childEntities();
            while (projectsEnum.hasMoreElements())
            {
                Entity project = projectsEnum.next();
                if (project.getPropertyValue("$libraryImport") == null &&
                    isSupportedLanguage(project))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the active document's project by name through the IDE group; null when no
        /// project name is known.
        /// </summary>
        protected IIdeProject getActiveProject()
        {
            string name = IdeService.Instance.GetActiveDocumentProjectName();
            if (name != null)
            {
                return ProjectManagerAccess.Instance.IdeGroup.GetProject(name);
            }
            return null;
        }

        /// <summary>
        /// Asks each IDE project for its code project with the flag set to true, so code-model data
        /// exists before selections are read.
        /// </summary>
        protected void trySCIPlugins()
        {
            getActiveProject();

            foreach (IIdeProject project in ProjectManagerAccess.Instance.IdeGroup.Projects)
            {
                project.GetSciProject(true);
            }
        }

        protected bool IsProjectOpen()
        {
            return getActiveProject() != null;
        }

        
        /// <summary>
        /// Lets one run of a QA command receive several subjects at once.
        /// </summary>
        public override bool CanProcessSeveralSubjects
        {
            get { return true; }
        }


        /// <summary>
        /// Looks only at the first subject. It is true when that subject resolves to an entity
        /// inside a project that is not a design project; later subjects are not checked.
        /// </summary>
        private bool checkSourceCode(IActionContext context)
        {
            IElementEnumerator subjects = context.GetSubjects();
            if (subjects.MoveNext())
            {
                Entity element = this.getEntity(subjects.CurrentElement);
                if (element != null)
                {
                    Entity project = ModelSearchHelper.FindParentByMetaclass(element, "Project", true);
                    if (project != null && !ProjectUtils.IsDesignProject(project))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Recursively collects classes from a code scope. Namespace declarations are walked, a
        /// class part contributes its corresponding class, and a class is added as is; a class
        /// reached through several parts is added once per part. With first set, each level returns
        /// once the list is non-empty. Nothing is collected when the helper is null.
        /// </summary>
        private void getClasses2(SciScope file, List<SciElement> list, bool first)
        {
                SciHelper helper = SciHelperAccess.SciHelper;
                if (helper != null)
                    foreach (SciObject so in file.Objects)
                    {
                        if (so is SciNamespaceDeclaration)
                            this.getClasses2((SciNamespaceDeclaration)so, list, first);
                        else if (so is SciClassPart)
                            list.Add(((SciClassPart)so).CorrespondingClass);
                        else if (so is SciClass)
                            list.Add(((SciClass)so));

                        if (first && list.Count > 0)
                            return;
                    }
        }

        /// <summary>
        /// Entities are returned as they are, references are resolved to their entity, and anything
        /// else gives null.
        /// </summary>
        private Entity getEntity(Element element)
        {
            if (element is Entity)
                return element as Entity;
            else if (element is Reference)
                return ((Reference)element).getEntity();
            return null;
        }

        /// <summary>
        /// Uses only the first selected item. A project entity is returned itself, any other entity
        /// gives its enclosing project, and a non-entity, null or empty list gives null.
        /// </summary>
        protected Entity getProject(List<object> selection)
        {
            if (selection != null && selection.Count > 0)
            {
                Entity element = selection[0] as Entity;
                if( element != null )
                {
                    if ("Project".Equals(element.getUniqueName().getMetaclass()))
                        return element;
                    else
                        return ModelSearchHelper.FindParentByMetaclass(element, "Project", true);
                }
            }
            return null;
		}
        /// <summary>
        /// Keeps the entity behind an element only when its metatype is one of the listed code
        /// kinds and its project's language is supported. Other elements are skipped silently, so
        /// the result can be shorter than the subject list.
        /// </summary>
        private void addElement(List<Element> list, Element element)
        {
            Entity entity = this.getEntity(element);
            if (entity != null)
            {
                string meta = ModelAccess.getInstance().getMetaInfo(entity).TheMetaType;
                if ("mt:Project".Equals(meta) ||
                    "mt:Namespace".Equals(meta) ||
                    "mt:Class".Equals(meta) ||
                    "mt:Module".Equals(meta) ||
                    "mt:Interface".Equals(meta) ||
                    "mt:Struct".Equals(meta) ||
                    "mt:Enum".Equals(meta) ||
                    "mt:Delegate".Equals(meta) ||
                    "mt:Constructor".Equals(meta) ||
                    "mt:Destructor".Equals(meta) ||
                    "mt:Attribute".Equals(meta) ||
                    "mt:Operation".Equals(meta) ||
                    "mt:Operator".Equals(meta) ||
                    "mt:Property".Equals(meta) ||
                    "mt:Indexer".Equals(meta) ||
                    "mt:Event".Equals(meta) ||
                    "mt:EnumValue".Equals(meta)
                    )
                {
                    if (isSupportedLanguage(entity))
                        list.Add(entity);

                }
            }
        }

        /// <summary>
        /// The elements a QA command works on. In the code editor these are the classes of the
        /// active file; elsewhere the selected code elements of supported-language projects, when
        /// the first subject belongs to a source project. With first set, the search stops at the
        /// first element found.
        /// </summary>
        protected List<Object> GetSelection2(IActionContext context, bool first)
        {
            List<Object> result = new List<Object>();
            if (context.UseArea == ActionUseArea.IDE)
            {
                string fileName;
                int start, end;
                IdeService.Instance.GetTextEditorContext(out fileName, out start, out end);
                // Without a file name no lookup happens. The code project is found by the active
                // document's project name and the file by path inside it, so either lookup failing
                // leaves the result empty.
                SciProject project = fileName == null ? null :
                    SciHelperAccess.SciHelper.FindSciProject(IdeService.Instance.GetActiveDocumentProjectName(), false);
                SciFile file = project == null ? null : project.FindFile(fileName);
                if (file != null)
                {
                    List<SciElement> classes = new List<SciElement>();
                    this.getClasses2(file, classes, first);
                    result.AddRange(classes.ToArray());
                }
            }
            else if (this.checkSourceCode(context))
            {
                List<Element> elements = new List<Element>();
                IElementEnumerator subjects = context.GetSubjects();
                // With first set, the loop stops once one element is kept. Subjects that
                // addElement skips do not end the loop, so the scan goes on until a match or the
                // end.
                while (subjects.MoveNext() && !(first && elements.Count > 0))
                {
                    this.addElement(elements, subjects.CurrentElement);
                }
                result.AddRange(elements.ToArray());
            }
            return result;
        }

        /// <summary>
        /// Finds the language by the object's kind. IDE projects report their own, entities take
        /// the "$language" property of their enclosing project, and code-model objects and code
        /// projects report theirs directly. Any other object, or an entity outside a project, gives
        /// null.
        /// </summary>
        public static String getLanguage(Object uh)
        {
            if (uh is IIdeProject)
            {
                return ((VFS.PlatformProject)uh).Language;
            }
            else if (uh is Entity)
            {
                Entity element = (Entity)uh;
                if (element == null)
                {
                    return null;
                }
                Entity project = ModelSearchHelper.FindParentByMetaclass(element, "Project", true);
                if (project == null)
                {
                    return null;
                }
                return project.getPropertyValue("$language");
            }
            else if (uh is SciObject)
            {
                return ((SciObject)uh).Language;
            }
            else if (uh is SciProject)
            {
                return ((SciProject)uh).Language;
            }
            return null;
        }
    }
}
