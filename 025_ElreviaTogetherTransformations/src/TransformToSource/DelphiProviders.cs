using System;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/// <summary>
	/// Registers the providers for the "delphi" target language in the pool; the module keeps no
	/// instance, the constructor does the work. Classes, interfaces and attributes come from the
	/// language-independent entries of ProvidersInitialize.
	/// </summary>
	internal class DelphiProviders
	{
		private const String DELPHI = "delphi";

		public DelphiProviders()
		{
			ProvidersPool pool = ProvidersPool.Instance;

			// a Delphi class stands in a unit, never at the project's root: the design project, the
			// root package of its elements, becomes a unit of its name, as its namespaces do, when it
			// holds elements
			pool.add(DELPHI, new ProjectWithElementsFilter(), new IgnoreExistanceEntityProvider("rc:Namespace", false, false));

			// attribute types
			IEntityFilter enumValueFilter = new ParentCheckEntityFilter(new EntityFilter("mt:design:Attribute"),
					new EntityFilter(new String[] { "mt:design:Class" }, "@stereotype", "enumeration", false));
			IEntityFilter attributeFilter = new CombinedEntityFilter(new EntityFilter("mt:design:Attribute"),
					new IEntityFilter[] { enumValueFilter });
			pool.add(DELPHI, new PropertyFilter(attributeFilter, "$typeName"), new CorrectNamePropertyProvider());

			// constructors keep their names (Create) in Delphi
			IEntityFilter constructorFilter = new EntityFilter(new String[] { "rc:design:Constructor", "rc:design:Constructor20" });
			pool.add(DELPHI, constructorFilter, new ParametrizedEntityProvider("rc:Constructor", "$UmlTextParams", null, true));

			// destructors
			IEntityFilter destructorFilter = new EntityFilter("mt:design:Operation", "@stereotype", "destructor", false);
			pool.add(DELPHI, destructorFilter, new SimpleEntityProvider("rc:Destructor", true));
			pool.add(DELPHI, new PropertyFilter(destructorFilter, "@stereotype"),
					new CopyExceptPropertyProvider(new String[] { "destructor" }));

			// operations become methods
			IEntityFilter operationFilter = new CombinedEntityFilter(new EntityFilter("mt:design:Operation"),
					new IEntityFilter[] { constructorFilter, destructorFilter });
			pool.add(DELPHI, operationFilter, new ParametrizedEntityProvider("rc:Operation", "$UmlTextParams", null, true));
			pool.add(DELPHI, new PropertyFilter(operationFilter, "$ReturnTypeName"), new CorrectNamePropertyProvider());
			foreach (String name in new String[] { "$abstract", "@Static", "@stereotype" })
				pool.add(DELPHI, new PropertyFilter(operationFilter, name), new CopyPropertyProvider());

			// visibility of methods, constructors and destructors
			IEntityFilter methodFilter = new EntityFilter(new String[] { "mt:design:Operation",
					"rc:design:Constructor", "rc:design:Constructor20" });
			pool.add(DELPHI, new PropertyFilter(methodFilter, "@visibility"), new VisibilityPropertyProvider());
		}

		/// <summary>
		/// A project that holds elements: an empty one has nothing to write.
		/// </summary>
		private class ProjectWithElementsFilter : IEntityFilter
		{
			private IEntityFilter myProjectFilter = new EntityFilter("Project");

			public bool test(Entity entity)
			{
				return myProjectFilter.test(entity) && entity.childEntities().hasMoreElements();
			}
		}
	}
}
