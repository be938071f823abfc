/*
 * Handles the model properties of constructor elements by working on the SciMethod that
 * SciUtils.FindCodeElement resolves for each element, and passes any property it does not handle
 * to OperationPropertyPerformer. The constructor initializer is read and written through the
 * language helper for the method's language. CanSetValue enforces the static-constructor rules
 * against the sibling constructors under the same parent: a static constructor takes no
 * parameters, and a change to @Static is refused if the parent would then hold a second static
 * constructor or a second parameterless instance constructor. The two Find helpers scan the
 * parent's children for these checks, and broken rules are reported as a VetoException carrying a
 * resource message.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.SCI;

using Elrevia.Together.ModelPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Properties;

namespace Elrevia.Together.ModelPerformers.Properties
{
    /// <summary>
    /// Its own property list leaves out operation-only names such as $abstract, $Virtual and the
    /// return-type entries, and adds $constructorInitializer and $Constructor.
    /// </summary>
    public class ConstructorPropertyPerformer : OperationPropertyPerformer
    {
        /// <summary>
        /// This list is separate from the base class's private list of the same name. It is filled
        /// once in the static constructor and only read after that.
        /// </summary>
        private static ArrayList ourPropertyNames;
        /// <summary>
        /// The three messages are loaded from the core resource provider once, when the type
        /// initializes. The two "already exists" formats are filled with the parent's $name through
        /// String.Format.
        /// </summary>
        private static string STATIC_CONSTRUCTOR_ALREADY_EXISTS_FORMAT =
            Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString("static_constructor_already_exists");
        private static string DEFAULT_CONSTRUCTOR_ALREADY_EXISTS_FORMAT =
            Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString("default_constructor_already_exists");
        private static string STATIC_CONSTRUCTOR_CANT_HAVE_PARAMS =
            Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString("static_constructor_cant_have_params");

        /// <summary>
        /// The order of the names here is the order that PropertyNames reports them, ahead of the
        /// element's tag names.
        /// </summary>
        static ConstructorPropertyPerformer()
        {
            ourPropertyNames = new ArrayList();
			ourPropertyNames.Add("Alias");
			ourPropertyNames.Add("@Associates");
			ourPropertyNames.Add("$Body");
			ourPropertyNames.Add("@docComment");
			ourPropertyNames.Add("$constructorInitializer");
			ourPropertyNames.Add("$Extern");
			ourPropertyNames.Add("@input");
			ourPropertyNames.Add("$language");
			ourPropertyNames.Add("$name");
			ourPropertyNames.Add("@output");
			ourPropertyNames.Add("$Params");
			ourPropertyNames.Add("@postconditions");
			ourPropertyNames.Add("@preconditions");
			ourPropertyNames.Add("$ReadOnly");
			ourPropertyNames.Add("@semantics");
			ourPropertyNames.Add("@Static");
			ourPropertyNames.Add("@stereotype");
			ourPropertyNames.Add("@time");
			ourPropertyNames.Add("@visibility");
			ourPropertyNames.Add("$attributesectionText");
			ourPropertyNames.Add("@Since");
			ourPropertyNames.Add("$Constructor");
}

        /// <summary>
        /// Resolves the code element without a template. If the lookup or the helper call throws,
        /// the exception is logged and null is returned instead of being propagated.
        /// </summary>
        protected override string GetValue(Element element, string propName)
        {
            string val = null;

            SciMethod method = SciUtils.FindCodeElement(element) as SciMethod;

            try
            {
                switch (propName)
                {
                    case "$constructorInitializer":
                        {
                            // The initializer list comes from the language-specific helper. If the
                            // constructor has no initializer the list is null, and the property
                            // then reads as null rather than an empty string.
                            SciLanguageHelper helper = SciModelAccess.Model.GetLanguageHelper(method.Language);
                            SciExpressionList exprList = helper.GetConstructorInitializerList(method);

                            if (exprList != null)
                            {
                                val = exprList.Text;
                            }
                        }
                        break;
                    case "$Constructor":
                        // This name always reads as an empty string, never null, so it works as a
                        // present marker on every constructor.
                        val = string.Empty;
                        break;

                    default:
                        val = base.GetValue(element, propName);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            return val;
        }

        /// <summary>
        /// A false result never returns normally. Every path that ends with val false throws a
        /// VetoException, either a specific one or the generic one built by GetErrorMessage at the
        /// end.
        /// </summary>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            bool val = false;

            SciMethod method = SciUtils.FindCodeElement(element, template) as SciMethod;

            try
            {
                switch (propName)
                {
                    case "$constructorInitializer":
                        val = ((SciElement)method).Kind == SciElementKind.METConstructor && 
                            !((SciObject)method).ReadOnly;
                        break;
                    case "$Params":
                        // The base call either returns true or throws a VetoException, because
                        // OperationPropertyPerformer.CanSetValue throws on false. The catch below
                        // rethrows that veto, so the break is reached only if the base returns
                        // false.
                        if (!base.CanSetValue(element, propName, propValue, template))
                        {
                            break;
                        }

                        // @Static is compared with Boolean.TrueString ("True"). Any other stored
                        // text, null included, counts as non-static, and parameters may then be
                        // edited.
                        if (((PropertyMap)element).getPropertyValue("@Static") == Boolean.TrueString)
                        {
                            val = false;
                            throw new VetoException(STATIC_CONSTRUCTOR_CANT_HAVE_PARAMS);
                        }
                        
                        Entity entity = ModelSearchHelper.GetEntity(element);
                        MetaInfo minfo = ModelAccess.getInstance().getMetaInfo(entity.getParent());

                        // Parameters can be edited only when the code element is not flagged
                        // IsNotImplemented and the owning entity's parent is not of meta type
                        // "mt:Module".
                        val = 
                            (
                            !method.SciProperties[SciProperty.IsNotImplemented]) &&
                            (minfo.TheMetaType != "mt:Module");
                        break;

                    case "@Static":
                        if (!base.CanSetValue(element, propName, propValue, template))
                        {
                            break;
                        }                        

                        // Both values are read before the checks, so a constructor that currently
                        // has parameters cannot become static. For example, a $Params of "int x"
                        // gives a veto before propValue is even looked at.
                        string paramsText = ((PropertyMap)element).getPropertyValue("$Params");
                        string parentName = ((PropertyMap)element.getParent()).getPropertyValue("$name");

                        if (paramsText != null && paramsText.Trim().Length > 0)
                        {
                            val = false;
                            throw new VetoException(STATIC_CONSTRUCTOR_CANT_HAVE_PARAMS);
                        }

                        // Turning @Static on is allowed only when FindStaticConstructor finds no
                        // static constructor under the parent. Otherwise the veto names the
                        // parent.
                        if (propValue == Boolean.TrueString)
                        {
                            val = FindStaticConstructor(element.getParent()) == null;
                            if (val)
                            {
                                break;
                            }
                            throw new VetoException(String.Format(STATIC_CONSTRUCTOR_ALREADY_EXISTS_FORMAT, parentName));
                        }
                        else
                        {
                            // Turning @Static off makes this constructor a parameterless instance
                            // one. That is allowed when no such sibling exists, or when the one
                            // found is this element itself.
                            Entity ctorEntity = FindDefaultConstructor(element.getParent());
                            val = ctorEntity == null || ctorEntity == element;
                            if (val)
                            {
                                break;
                            }
                            throw new VetoException(String.Format(DEFAULT_CONSTRUCTOR_ALREADY_EXISTS_FORMAT, parentName));
                        }

                    default:
                        val = base.CanSetValue(element, propName, propValue, template);
                        break;
                }
            }
            catch (VetoException ex)
            {
                // A veto is passed on to the caller unchanged. Any other exception is only logged,
                // which leaves val false and leads to the generic veto below.
                throw ex;
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            if (!val)
            {
                throw new VetoException(GetErrorMessage(element, propName, propValue));
            }

            return val;
        }

        /// <summary>
        /// The value is trimmed before use. Only $constructorInitializer is written here, and all
        /// other names go to OperationPropertyPerformer, whose Property is returned as it is.
        /// </summary>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            bool set = false;
            bool isModifiedByBase = false;
            Property resultProperty = null;

            string realPropValue = propValue == null ? null : propValue.Trim();

            SciMethod method = SciUtils.FindCodeElement(element, template) as SciMethod;

            try
            {
                switch (propName)
                {
                    case "$constructorInitializer":
                        {
                            SciLanguageHelper helper = SciModelAccess.Model.GetLanguageHelper(method.Language);
                            SciExpressionList exprList = helper.GetConstructorInitializerList(method);

                            // Setting the text replaces the whole initializer through the same
                            // helper list that GetValue reads.
                            exprList.Text = realPropValue;

                            set = true;
                        }

                        break;

                    default:
                        resultProperty = base.SetValue(element, propName, realPropValue, template);
                        set = true;
                        isModifiedByBase = true;

                        break;
                }
            }
            catch (VetoException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                GlobalLog.Instance.TraceException("ModelPerformers", this, ex);
            }

            // If an exception was logged before set became true, the caller gets null instead of a
            // Property.
            if (!set)
            {
                return null;
            }

            if (isModifiedByBase)
            {
                return resultProperty;
            }

            // The adapter carries the trimmed value, so a value of "  base(x) " is reported as
            // "base(x)".
            return new PropertyAdapter(propName, realPropValue, element);
        }

		/// <summary>
		/// A new list is built on each call, so callers cannot change the shared static list
		/// through the result.
		/// </summary>
		protected override ICollection PropertyNames(Element element)
		{
			ArrayList arr = new ArrayList();
			arr.AddRange(ourPropertyNames);
			arr.AddRange(getTagPropertyNames(element));
			return arr;
		}

		private Entity FindStaticConstructor(Entity parent)
		{
			Entity ctorEntity = null;
			EntityEnumeration enumeration = ((Container)parent).childEntities();
			while (enumeration.hasMoreElements())
			{
				Entity child = (Entity)enumeration.next();

				if (child.getMetaInfo().TheRegistrationClass == "rc:Constructor")
				{
					string val = ((PropertyMap)child).getPropertyValue("@Static");

					if (val == Boolean.TrueString)
					{
						ctorEntity = child;
						break;
					}
				}
			}

			return ctorEntity;
		}

		/// <summary>
		/// Returns the first constructor child that is not static and whose $Params is null or only
		/// whitespace, or null if there is none.
		/// </summary>
		private Entity FindDefaultConstructor(Entity parent)
		{
			Entity ctorEntity = null;
			EntityEnumeration enumeration = ((Container)parent).childEntities();
			while (enumeration.hasMoreElements())
			{
				Entity child = (Entity)enumeration.next();

				if (child.getMetaInfo().TheRegistrationClass == "rc:Constructor")
				{
					string paramsText = ((PropertyMap)child).getPropertyValue("$Params");
					// Whitespace-only parameter text counts as no parameters, so "  " is treated
					// the same as null here.
					if (paramsText == null || paramsText.Trim().Length == 0)
					{
						string val = ((PropertyMap)child).getPropertyValue("@Static");

						if (val != Boolean.TrueString)
						{
							ctorEntity = child;
							break;
						}
					}
				}
			}

			return ctorEntity;
		}

		protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            if (propName == "$Parameters")
            {
                string val = ((PropertyMap)element).getPropertyValue("@Static");
                if (val == Boolean.TrueString)
                {
                    throw new VetoException(STATIC_CONSTRUCTOR_CANT_HAVE_PARAMS);
                }
            }

            return base.CanAddProperty(element, propName, propValue);
        }
    }
}
