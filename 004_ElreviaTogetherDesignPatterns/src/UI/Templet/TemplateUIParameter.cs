/*
 * Holds one template parameter built from a model entity and a reference. The name, display name,
 * default value, description and use-existent flag are editable, while the entity and reference
 * stay fixed. The constructor derives the first values from the entity's properties and from
 * localized strings.
 */
using System.ComponentModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.Core.Code;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	public class TemplateUIParameter
	{
		private Entity m_objEntity;
		private Reference m_objReference;
		private string m_sName;
		private string m_sDisplayName;
		private string m_sDefaultValue;
		private string m_sDescription;
		private bool m_bUseExistent;

		public TemplateUIParameter(Entity entity, Reference reference)
		{
			this.m_objEntity = entity;
			this.m_objReference = reference;
			this.m_sName = entity.getPropertyValue("$name");

			string sMetaclass = entity.getPropertyValue("$registrationClass");

			// An entity whose $name is null or empty is named after its $registrationClass and
			// gets an empty default. A named entity uses its name as the default, so a class named
			// Order gets both name and default Order.
			if (this.m_sName == null || this.m_sName.Length == 0)
			{
				this.m_sName = sMetaclass;
				this.m_sDefaultValue = "";
			}
			else
			{
				this.m_sDefaultValue = this.m_sName;
			}

			// Both display texts use the metaclass display name and the raw $name, not the
			// fallback name chosen above.
			sMetaclass = DPResources.getMetaclassDisplayName(sMetaclass);

			this.m_sDisplayName = DPResources.GetString("$dlg_save_template_col_display_new", sMetaclass, entity.getPropertyValue("$name"));
			this.m_sDescription = DPResources.GetString("$dlg_save_template_col_description_new", sMetaclass, entity.getPropertyValue("$name"));

			this.m_bUseExistent = false;

			// Entities that SourceMetaclasses reports as incremental start with UseExistent set.
			if (SourceMetaclasses.IsIncrementalNode(entity))
			{
				this.m_bUseExistent = true;
			}
		}

		public Entity Entity
		{
			get	{ return this.m_objEntity; }
		}

		public Reference Reference
		{
			get	{ return this.m_objReference; }
		}

		[CategoryAttribute("Gneral"), DescriptionAttribute("Parameter name")]
		public string Name
		{
			get	{ return this.m_sName; }
			set	{ this.m_sName = value; }
		}

		[CategoryAttribute("Gneral"), DescriptionAttribute("Parameter display name")]
		public string DisplayName
		{
			get	{ return this.m_sDisplayName; }
			set	{ this.m_sDisplayName = value; }
		}

		[CategoryAttribute("Gneral"), DescriptionAttribute("Parameter default value")]
		public string DefaultValue
		{
			get	{ return this.m_sDefaultValue; }
			set	{ this.m_sDefaultValue = value; }
		}

		[CategoryAttribute("Gneral"), DescriptionAttribute("Parameter description")]
		public string Description
		{
			get	{ return this.m_sDescription; }
			set	{ this.m_sDescription = value; }
		}

		[CategoryAttribute("Gneral"), DescriptionAttribute("Use existent")]
		public bool UseExistent
		{
			get	{ return this.m_bUseExistent; }
			set	{ this.m_bUseExistent = value; }
		}
	}
}
