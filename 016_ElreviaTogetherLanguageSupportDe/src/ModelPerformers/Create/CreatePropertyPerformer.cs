/*
 * Creates property members. DelphiCreatePropertyPerformer reads the template into a parameter
 * table and has the project's language helper paste a PROPERTY into the parent class. The table
 * holds the name, the getter and setter flags and the accessor references.
 * DispinterfaceCreatePropertyPerformer overrides only createProperty and passes just the name.
 * Both variants trace exceptions and return null instead of throwing, and a parent that is not a
 * SciClass gets a null descriptor.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Create;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.LanguageSupport.Delphi.ModelPerformers.Create
{
	public class DelphiCreatePropertyPerformer : NamedElementCreateTier, MemberTrait
	{
		public DelphiCreatePropertyPerformer() : base()
		{
		}

		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciClass lfSciClass = parentElement as SciClass;
            // When the parent is not a class or the paste gives null, no descriptor is built and
            // the template is not applied.
            if (lfSciClass != null)
            {
                SciElement createdElement = this.createProperty(lfSciClass, template);
                if (createdElement != null)
                {
                    this.afterCreateSciElement(createdElement, template);
                    result = SciUtils.CreateUNDescriptor(createdElement);
                }
            }

			return result;
		}

		protected virtual SciElement createProperty(SciClass parent, Entity template)
		{
			SciCompoundMember createdElement = null;
			try
			{
				// Both accessors default to on. A template value turns one off unless it equals
				// bool.TrueString exactly: "True" keeps it, while "true" or "yes" turns it off,
				// because string.Equals compares ordinally.
				bool createGetter = true;
				bool createSetter = true;
                if ( template != null )
                {
                    // The requested name is held in NameCash.ExpectedPropertyName while the paste
                    // runs.
                    NameCash.ExpectedPropertyName = SciUtils.getElementProperty(template, "$name");
					String getter = SciUtils.getElementProperty(template, "$Getter");
					String setter = SciUtils.getElementProperty(template, "$Setter");
					if (getter != null)
					{
						createGetter = bool.TrueString.Equals(getter);
					}
					if (setter != null)
					{
						createSetter = bool.TrueString.Equals(setter);
					}
                }
			
				String getterReference = SciUtils.getElementProperty(template, "getterReference");
				String setterReference = SciUtils.getElementProperty(template, "setterReference");

				Hashtable lfSciParameters = new Hashtable();

                // Accessor flags travel as the presence of a key with an empty value; an absent
                // key means that accessor is not created.
                if (createGetter)
				lfSciParameters.Add("createGetter"	,"");
                if (createSetter)
                lfSciParameters.Add("createSetter"		,"");

                lfSciParameters.Add("getterReference"	,getterReference);
				lfSciParameters.Add("setterReference"	,setterReference);

				lfSciParameters.Add("name"				,NameCash.ExpectedPropertyName);

				// Only interface parents get the getterIsMethod key.
				if ( parent.Kind == SciElementKind.INTERFACE )
				lfSciParameters.Add("getterIsMethod"	,String.Empty);
				
				SciLanguageHelper lfSciLanguageHelper = parent.Project.GetLanguageHelper();
				createdElement = lfSciLanguageHelper.PasteNewMember(SciElementKind.PROPERTY, parent, lfSciParameters) as SciCompoundMember;
          
			}
			catch (Exception e) 
			{
				DebugMonitor.TraceException(e, e);
			}
			finally
			{
				// This runs even after an exception, so the staged name does not carry over into
				// the next creation.
				NameCash.ExpectedPropertyName = null;
			}
			return createdElement;
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.PROPERTY;
		}
	}

    public class DispinterfaceCreatePropertyPerformer : DelphiCreatePropertyPerformer
    {
        public DispinterfaceCreatePropertyPerformer()
            : base()
        {
        }

        /// <summary>
        /// Passes only the name. No accessor flags, references or getterIsMethod are sent, and
        /// NameCash is not touched.
        /// </summary>
        protected override SciElement createProperty(SciClass parent, Entity template)
        {
            SciCompoundMember createdElement = null;

            try
            {
                Hashtable lfSciParameters = new Hashtable();
                lfSciParameters.Add("name", SciUtils.getElementProperty(template, "$name"));
                SciLanguageHelper lfSciLanguageHelper = parent.Project.GetLanguageHelper();
                createdElement = lfSciLanguageHelper.PasteNewMember(SciElementKind.PROPERTY, parent, lfSciParameters) as SciCompoundMember;

            }
            catch (Exception e)
            {
                DebugMonitor.TraceException(e, e);
            }

            return createdElement;
        }

    }
}
