/*
 * Provides abstract performers that turn a PerformerAction code plus a positional object array
 * into calls on typed virtual or abstract hooks, and property adapters that expose one generic
 * parameter of a design element as editable sub-properties. Each Perform casts fixed array slots
 * with "as", so a slot of the wrong type reaches the hook as null, and actions a class does not
 * handle fall through to a default return value. The create performers for nodes, links and
 * auxiliary nodes pass unhandled actions to BasicCreatePerformer, which binds the new entity and
 * copies template properties on commit. On the adapter side, GenericDesignParameterPropertyAdapter
 * builds a PropertyMapAdapter of GenericPropertyAdapter entries whose reads and writes route back
 * to it. Those writes end up editing the element's "$generic_parameters_text" string, and
 * PropertyEnumerationAdapter walks the map's values.
 */
namespace Elrevia.Together.ModelBasics.BasicPerformers
{
    using System;
    using System.Collections;
    using Elrevia.Together.DesignModel.DSModel;
    using static Elrevia.Together.DesignModel.DSModel.DSUtils;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
    using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
    using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.OpenAPI3.Resources;

	/// <summary>
	/// Handles only CommitCreateModelElement, with data[0] as the new entity and data[1] as the
	/// template; every other action is ignored and Perform returns true.
	/// </summary>
	public abstract class BasicCreatePerformer : IPerformer
	{
	
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			// Process perform-action:
			switch (nAction)
			{
			case PerformerAction.CommitCreateModelElement:
				BeforeCommit(data[0] as Entity, data[1] as Entity);
                break;
			}

            return true;
		}
		
		/// <summary>
		/// Binding runs before template properties are copied, so the property writes land on an
		/// entity that bindModelElement has already processed.
		/// </summary>
		protected virtual void BeforeCommit(Entity newEntity, Entity template) {
			bindModelElement(newEntity);
			setPropertiesFromTemplate(newEntity, template);
		}

		protected abstract void bindModelElement(Entity entity);

		protected virtual bool isReadonly(Entity parent)
		{
			// The string comparison is ordinal and case-sensitive, so only "True" counts; "true"
			// or a missing property (null) reads as not read-only.
			string roValue = parent.getPropertyValue("$ReadOnly");   
			return Boolean.TrueString.Equals(roValue);
		}

		protected virtual bool CanCreate(Entity parent)
		{            
			return !isReadonly(parent);
		}

		/// <summary>
		/// Copies the template's "ElementProperties" Hashtable onto the entity. A string value
		/// becomes setPropertyValue, a string[] value becomes one addProperty call per element, and
		/// any other value type is skipped. A VetoException only drops that one property or value,
		/// so the rest are still applied. The property cache is cleared at the end, and an entity
		/// that is not a PropertyCache makes that cast throw InvalidCastException.
		/// </summary>
		protected virtual void setPropertiesFromTemplate(Entity entity, Entity template)
		{
			if (template == null)
			{
				return;
			}

			Hashtable elementProperties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
			if (elementProperties == null)
			{
				return;
			}

			IDictionaryEnumerator enumerator = elementProperties.GetEnumerator();
			while (enumerator.MoveNext())
			{
				string propertyName = enumerator.Key as string;

				// Null, empty or whitespace-only keys are skipped, so a key such as "  " never
				// reaches the entity.
				if (propertyName == null || propertyName.Trim().Length <= 0)
				{
					continue;                    
				}

				string propertyValue = enumerator.Value as string;
				if (propertyValue != null)
				{
					try
					{
						entity.setPropertyValue(propertyName, propertyValue);
					}
					catch (VetoException)
					{
					}
				}
				else
				{
					string[] values = enumerator.Value as string[];
					if (values != null)
					{
						foreach (string value in values)
						{
							try
							{
								entity.addProperty(propertyName, value);
							}
							catch (VetoException)
							{
							}
						}
					}
				}
			}
			((PropertyCache)entity).ClearPropertyCache(null, true);
		}

		/// <summary>
		/// Looks up the "MetaclassName" string resource for the given registration class.
		/// </summary>
		protected string getLocalizedMetaclassName(string regClass)
		{
			return ResourcesAccess.ResManager.GetStringResource("MetaclassName", regClass);
		}

		protected string getTemplateElementProperty(Entity template, string propertyName)
		{  
			return getTemplateElementProperty(template, propertyName, false);
		}

		/// <summary>
		/// With destructive set, the entry is removed after it is read, so a later
		/// setPropertiesFromTemplate will not copy it again. The entry is removed even when its
		/// value is not a string and the method returns null.
		/// </summary>
		protected string getTemplateElementProperty(Entity template, string propertyName, bool destructive)
		{
			string value = null;
			if (template != null && propertyName != null)
			{
				Hashtable elementProperties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
				if (elementProperties != null)
				{
					value = elementProperties[propertyName] as string;
					if (destructive)
					{
						elementProperties.Remove(propertyName);
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Creates and attaches an empty "ElementProperties" table when the template has none. A
		/// null propertyValue is stored as an entry, and setPropertiesFromTemplate later skips it
		/// because it is neither a string nor a string[].
		/// </summary>
		protected void setTemplateElementProperty(Entity template, string propertyName, string propertyValue)
		{
			if (template != null && propertyName != null)
			{
				Hashtable elementProperties = template.getObjectPropertyValue("ElementProperties") as Hashtable;
				if (elementProperties == null)
				{
					elementProperties = new Hashtable();
					template.setObjectPropertyValue("ElementProperties", elementProperties);
				}
				elementProperties[propertyName] = propertyValue;
			}
		}
	}

	/// <summary>
	/// Allows creation whenever asked. CreateModelElement reads data[0], data[1], data[2] and
	/// data[5], so the array needs at least six slots or indexing throws.
	/// </summary>
	public abstract class BasicAuxiliaryCreateNodePerformer : BasicCreatePerformer
	{
		public override Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object ret = true;

			// Process perform-action:
			switch (nAction)
			{
				case PerformerAction.IsCreateModelElementAllowed:
					ret = true;
				    break;

				case PerformerAction.CreateModelElement:
					ret = CreateAuxiliary(data[0] as Entity, data[1] as string, data[2] as Entity, data[5] as UniqueNameDescriptor);
				    break;

				default:
					// The base result is discarded, so unhandled actions still return true from
					// this override.
					base.Perform(nAction, data);
				    break;
			}
			return ret;
		}

		protected abstract UniqueNameDescriptor CreateAuxiliary(Entity parent, string childMetaclass, Entity template, UniqueNameDescriptor createdDescriptor);
	}

	/// <summary>
	/// Unhandled actions return false. Copy reads slots 0 to 4, while Move reads slots 0, 1, 3 and
	/// 4.
	/// </summary>
	public abstract class BasicAuxiliaryPasteElementPerformer : IPerformer
	{
		public virtual object Perform(PerformerAction action, params object[] data)
		{
			object ret = false;
			switch (action)
			{
				case PerformerAction.CopyAuxiliaryPasteElement:
					ret = CopyAuxiliary(data[0] as Element, data[1] as Entity, data[2] as IClipboardBuffer, data[3] as Entity, data[4] as UniqueNameDescriptor);
				    break;

				case PerformerAction.MoveAuxiliaryPasteElement:
					Entity entity = data[1] as Entity;
					// The container is passed by ref and written back into data[1], so the caller
					// sees a container that MoveAuxiliary replaced through the same array.
					ret = MoveAuxiliary(data[0] as Element, ref entity, data[3] as Entity, data[4] as UniqueNameDescriptor);
					data[1] = entity;
				    break;
			}
			return ret;
		}

		/// <summary>
		/// A Reference resolves to the entity it points to; any other element is returned only if
		/// it is itself an Entity, otherwise null.
		/// </summary>
		protected Entity GetEntity(Element element)
		{
			if (element == null)
			{
				return null;
			}
			if (element is Reference)
			{
				return (element as Reference).getEntity();
			}
			return element as Entity;
		}

		protected abstract Element CopyAuxiliary(Element element, Entity container, IClipboardBuffer buffer, Entity template, UniqueNameDescriptor original);

		protected abstract UniqueNameDescriptor MoveAuxiliary(Element element, ref Entity container, Entity template, UniqueNameDescriptor primaryDescriptor);
	}

	/// <summary>
	/// Any action other than ReloadModelElement returns null.
	/// </summary>
	public abstract class BasicAuxiliaryReloadElementPerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			object result = null;

			// Process perform-action:
			switch (nAction)
			{
				case PerformerAction.ReloadModelElement:
					result = Reload(data[0] as Entity, data[1] as UniqueNameDescriptor);
					break;
			}
			return result;
		}

		protected abstract UniqueNameDescriptor Reload(Entity entity, UniqueNameDescriptor primaryDescriptor);
	}

	/// <summary>
	/// The collection returned for GetChildNodes or GetChildLinks is wrapped in a
	/// UniqueNameDescriptorEnumerator. The commit action and unknown actions return null.
	/// </summary>
	public abstract class BasicChildEntitiesPerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			ICollection childs = null;
			switch(nAction)
			{
				case PerformerAction.GetChildNodes:
					// The unboxing cast throws if data[1] is null or not a bool, unlike the "as"
					// casts.
					childs = GetChildNodes(data[0] as Entity, (bool)data[1]);
					break;
				case PerformerAction.GetChildLinks:
					childs = GetChildLinks(data[0] as Entity, (bool)data[1]);
					break;
				case PerformerAction.CommitCreateModelElement:
					BeforeCommit(data[0] as Entity);
					break;
			}
			
			// A null collection yields null, not an empty enumerator.
			return childs == null
				? null
				: new UniqueNameDescriptorEnumerator(childs);
		}

		protected virtual ICollection GetChildNodes(Entity parent, bool onlyNew)
		{
			return null;
		}

		protected virtual ICollection GetChildLinks(Entity parent, bool onlyNew)
		{
			return null;
		}

		protected virtual void BeforeCommit(Entity newEntity)
		{
			bindModelElement(newEntity);
		}

		protected abstract void bindModelElement(Entity entity);

		protected void ResolveLinkParticipants(IDSDiagramElement dsElement) {
			string source = dsElement.getSource(); 
			string destination = dsElement.getDestination();
			if (source != null)
			{
				Element element = ModelAccess.getInstance().findElement(UinHelper.getUin(source));
			}
			if (destination != null)
			{
				string uin = null;
				// When the element names a referenced entity type, the destination UIN is built
				// with that type; otherwise it is built from the destination string alone.
				if(dsElement.getReferencedEntityType() != null)
					uin = UinHelper.getUin(destination,dsElement.getReferencedEntityType());
				else
					uin = UinHelper.getUin(destination);

				Element destinationElement = ModelAccess.getInstance().findElement(uin);
			}
		}
	}

	/// <summary>
	/// Any action other than the four can/do pairs returns false.
	/// </summary>
	public abstract class BasicCopyCutPerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			bool result = false;

			// Process perform-action:
			switch (nAction)
			{
				case PerformerAction.CanCopyModelElement:
					result = CanCopy(data[0] as Element);
					break;

				case PerformerAction.CopyModelElement:
					result = Copy(data[0] as Element);
					break;

				case PerformerAction.CanCutModelElement:
					result = CanCut(data[0] as Element);
					break;

				case PerformerAction.CutModelElement:
					result = Cut(data[0] as Element);
					break;
			}
			return result;
		}

		protected abstract bool CanCopy(Element element);

		protected abstract bool Copy(Element element);

		protected abstract bool CanCut(Element element);

		protected abstract bool Cut(Element element);
	}
	
	/// <summary>
	/// Link creation reads data[0] as parent, data[1] as metaclass, data[2] as template, data[3] as
	/// source and data[4] as destination. Other actions go to the base commit handling and return
	/// true.
	/// </summary>
	public abstract class BasicCreateLinkPerformer : BasicCreatePerformer
	{
		public override Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object ret = true;

			// Process perform-action:
			switch (nAction)
			{
				case PerformerAction.IsCreateModelElementAllowed:
					ret = CanCreate(data[0] as Entity, data[1] as string, data[2] as Entity, data[3] as Entity, data[4] as Entity);
				    break;

				case PerformerAction.CreateModelElement:
					ret = Create(data[0] as Entity, data[1] as string, data[2] as Entity, data[3] as Entity, data[4] as Entity);
				    break;

				default:
					base.Perform(nAction, data);
				    break;
			}
			return ret;
		}

		protected abstract UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination);

		/// <summary>
		/// Requires a source that has metainfo, a parent that is not read-only, and a source
		/// metaclass that allows being the source of childMetaclass. A null destination skips the
		/// remaining checks. Otherwise the destination's "$registrationClass" must be linkable, and
		/// a link from an entity to itself also needs canBeSelfLinked. For example, with source ==
		/// destination, canBeLinked true and canBeSelfLinked false, the result is false.
		/// </summary>
		protected virtual bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
		{
			if (source == null)
			{
				return false;
			}
			MetaInfo meta = ModelAccess.getInstance().getMetaInfo(source);
			if (meta == null)
			{
				return false;
			}

			bool result = CanCreate(parent)
				&& meta.canBeLinkSource(childMetaclass);
			if (result && destination != null)
			{
				result = meta.canBeLinked(childMetaclass, destination.getPropertyValue("$registrationClass"));
				if (result && destination == source && !meta.canBeSelfLinked(childMetaclass))
				{
					result = false;
				}
			}
			return result;
		}
	}
	
	public abstract class BasicCreateNodePerformer : BasicCreatePerformer
	{
		public override object Perform(PerformerAction nAction, params object[] data)
		{
			object ret = true;

			// Process perform-action:
			switch (nAction)
			{
				case PerformerAction.IsCreateModelElementAllowed:
					ret = CanCreate(data[0] as Entity, data[1] as string, data[2] as Entity);
				    break;

				case PerformerAction.CreateModelElement:
					ret = Create(data[0] as Entity, data[1] as string, data[2] as Entity);
				    break;

				default:
					base.Perform(nAction, data);
				    break;
			}
			return ret;
		}

		protected abstract UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template);

		/// <summary>
		/// A template that carries a "SciElement" object allows creation at once and skips the
		/// read-only and metainfo checks. Otherwise a parent without metainfo refuses creation.
		/// </summary>
		protected virtual bool CanCreate(Entity parent, string childMetaclass, Entity template)
		{
            // What's in a template? Is it a SCIElement?
			if (template != null && template.getObjectPropertyValue("SciElement") != null)
			{
				return true;
			}
			    			
			MetaInfo meta = ModelAccess.getInstance().getMetaInfo(parent);
			
			if (meta == null)
			{
				return false;
			}

			return CanCreate(parent) && meta.canHaveChildNode(childMetaclass);
		}
	}
	
	/// <summary>
	/// CommitDeleteModelElement asks CanDelete (default true), and DeleteModelElement calls Delete
	/// (default false). Unhandled actions return true.
	/// </summary>
	public abstract class BasicDeletePerformer : IPerformer
	{
		public virtual object Perform(PerformerAction nAction, params object[] data)
		{
			object ret = true;
			switch (nAction)
			{
				case PerformerAction.CommitDeleteModelElement:
					ret = CanDelete(data[0] as Entity);
					break;

				case PerformerAction.DeleteModelElement:
					ret = Delete(data[0] as Entity);
					break;
			}

			return ret;
		}

		protected virtual bool CanDelete(Entity entity)
		{
			return true;
		}

		protected virtual bool Delete(Entity entity)
		{
			return false;
		}
	}

	/// <summary>
	/// Only DeleteModelElement triggers the hook, and Perform returns null whatever the action.
	/// </summary>
	public abstract class BasicPreDeletePerformer : IPerformer
	{
		public virtual object Perform(PerformerAction nAction, params object[] data)
		{
			switch (nAction)
			{
				case PerformerAction.DeleteModelElement:
					PreDelete(data[0] as Entity);
					break;
			}
			return null;
		}

		protected abstract void PreDelete(Entity entity);
	}

	/// <summary>
	/// Mirrors the pre-delete performer: only DeleteModelElement calls the hook, and the result is
	/// null.
	/// </summary>
	public abstract class BasicPostDeletePerformer : IPerformer
	{
		public virtual object Perform(PerformerAction nAction, params object[] data)
		{
			switch (nAction)
			{
				case PerformerAction.DeleteModelElement:
					PostDelete(data[0] as Entity);
					break;
			}
			return null;
		}

		protected abstract void PostDelete(Entity entity);
	}
}

namespace Elrevia.Together.ModelBasics.DesignPerformers.Adapters
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Collections;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

	/// <summary>
	/// getValue renders every subproperty in the order its enumeration yields, for example
	/// "sub-map:{[$g$name:K][$g$spec:x1]}".
	/// </summary>
	public abstract class BaseGenericParameterPropertyAdapter : PropertyAdapter
	{
		public BaseGenericParameterPropertyAdapter(string name, string value, Element element)
			: base(name, value, element)
		{
		}

		public abstract bool canSetParameterName(string name);

		public abstract bool canSetParameterValue(string uin);

		public abstract bool canSetConstraintText(string text);

		public abstract bool canSetConstraintUin(string uin);

		public abstract string ParameterName
		{
			get;
			set;
		}

		public abstract string ParameterValue
		{
			get;
			set;
		}

		public abstract string ParameterConstraintText
		{
			get;
			set;
		}

		public abstract string ParameterConstraintUin
		{
			get;
			set;
		}

		public override string getValue()
		{
			StringBuilder buffer = new StringBuilder("sub-map:{");
			PropertyEnumeration subproperties = this.getSubproperties().properties();
			while (subproperties.hasMoreElements())
			{
				Property property = subproperties.next();
				buffer.AppendFormat("[{0}:{1}]", property.getName(), property.getValue());
			}
			buffer.Append("}");
			return buffer.ToString();
		}
	}

	public class GenericDesignParameterPropertyAdapter : BaseGenericParameterPropertyAdapter
	{
		/// <summary>
		/// Each match is a run of word characters followed by a braced run of non-'}' characters
		/// and an optional comma. For example, "K{x1},V{y2}" gives the pairs K to x1 and V to y2.
		/// </summary>
		private static readonly string param_pattern = "(?<param>\\w+)\\{(?<uin>([^}])+)\\},?";
		private static readonly Regex param_regex = new Regex(param_pattern);

		private readonly string parameter;
		private readonly IDSElement dsElement;

		/// <summary>
		/// The base receives the fixed name "$generic_parameters" with no value or element. The
		/// parameter text is reduced to the name in its first match, or null when nothing matches.
		/// </summary>
		internal GenericDesignParameterPropertyAdapter(IDSElement dsElement, string parameter)
			: base("$generic_parameters", null, null)
		{
			this.dsElement = dsElement;
			this.parameter = this.getParameterName(parameter);
		}

		/// <summary>
		/// Builds a new map on each call that holds only the name and spec entries, so the
		/// constraint entries handled by GenericPropertyAdapter are not exposed here.
		/// </summary>
		public override Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap getSubproperties()
		{
			Property name = new GenericPropertyAdapter("$g$name", this);
			Property spec = new GenericPropertyAdapter("$g$spec", this);
			string[] names = new string[] { "$g$name", "$g$spec" };
			return new PropertyMapAdapter(names, new Property[] { name, spec });
		}

		/// <summary>
		/// Every canSet method here returns false, so GenericPropertyAdapter.canSetValue reports
		/// false for each name. A direct ParameterValue assignment still rewrites the text.
		/// </summary>
		public override bool canSetConstraintText(string text)
		{
			return false;
		}

		public override bool canSetConstraintUin(string uin)
		{
			return false;
		}

		public override bool canSetParameterName(string name)
		{
			return false;
		}

		public override bool canSetParameterValue(string uin)
		{
			return false;
		}

		public override string ParameterConstraintText
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override string ParameterConstraintUin
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override string ParameterName
		{
			get
			{
				return this.parameter;
			}
			set
			{
			}
		}

		public override string ParameterValue
		{
			get
			{
				return this.getParameterValue();
			}
			set
			{
				this.setParameterValue(value);
			}
		}

		/// <summary>
		/// Returns the braced value of the first pair whose name equals this parameter. With
		/// "K{x1},V{y2}" and parameter "V" the result is "y2", and an unknown name gives null. A
		/// null text makes Regex.Match throw ArgumentNullException.
		/// </summary>
		protected virtual string getParameterValue()
		{
			string uinvalue = null;
			string text = dsElement.getProperty("$generic_parameters_text");
			for (Match m = param_regex.Match(text); m.Success; m = m.NextMatch())
			{
				string param = m.Result("${param}");
				if (param == this.parameter)
				{
					uinvalue = m.Result("${uin}");
					break;
				}
			}
			return uinvalue;
		}

		/// <summary>
		/// Re-parses all pairs, replaces the value of each pair named like this parameter, and
		/// rejoins them with commas. For example, setting V to "z3" on "K{x1},V{y2}" stores
		/// "K{x1},V{z3}". Text that the pattern does not match is dropped from the rewritten
		/// string, and the new string is both stored and returned.
		/// </summary>
		protected virtual string setParameterValue(string uinvalue)
		{
			ArrayList paramList = new ArrayList();
			ArrayList uinList = new ArrayList();

			string text = dsElement.getProperty("$generic_parameters_text");

			for (Match m = param_regex.Match(text); m.Success; m = m.NextMatch())
			{
				string param = m.Result("${param}");
				string uin = m.Result("${uin}");

				if (param != null && uin != null)
				{
					paramList.Add(param);
					if (param == this.parameter)
					{
						uinList.Add(uinvalue);
					}
					else
					{
						uinList.Add(uin);
					}
				}
			}

			StringBuilder buffer = new StringBuilder();
			for (int i = 0; i < paramList.Count; i++)
			{
				if (i > 0)
				{
					buffer.Append(",");
				}
				// Doubled braces in the format string emit literal braces around the value.
				buffer.AppendFormat("{0}{{{1}}}", paramList[i], uinList[i]);
			}

			string changedText = buffer.ToString();
			dsElement.setProperty("$generic_parameters_text", changedText);
            return changedText;
		}

		protected virtual string getParameterName(string propertyText)
		{
			string param = null;
			Match m = param_regex.Match(propertyText);
			if (m.Success)
			{
				param = m.Result("${param}");
			}
			return param;
		}
	}

	/// <summary>
	/// Routes reads, can-set checks and writes to the host by this property's own name. Unknown
	/// names read as null, cannot be set, and ignore writes.
	/// </summary>
	public class GenericPropertyAdapter : PropertyAdapter
	{
		private readonly BaseGenericParameterPropertyAdapter host;

		public GenericPropertyAdapter(string name, BaseGenericParameterPropertyAdapter host)
			: 
			base(name, null, null)
		{
			this.host = host;
		}

		public override string getValue()
		{
			switch (this.getName())
			{
				case "$g$name":
					return this.host.ParameterName;

				case "$g$constraint":
					return this.host.ParameterConstraintText;

				case "$g$constraint_refuin":
					return this.host.ParameterConstraintUin;

				case "$g$spec":
					return this.host.ParameterValue;
			}
			return null;
		}

		public override bool canSetValue(string newValue)
		{
			switch (this.getName())
			{
				case "$g$name":
					return this.host.canSetParameterName(newValue);

				case "$g$spec":
					return this.host.canSetParameterValue(newValue);

				case "$g$constraint":
					return this.host.canSetConstraintText(newValue);

				case "$g$constraint_refuin":
					return this.host.canSetConstraintUin(newValue);
			}
			return false;
		}

		public override void setValue(string newValue)
		{
			switch (this.getName())
			{
				case "$g$name":
					this.host.ParameterName = newValue;
					break;

				case "$g$spec":
					this.host.ParameterValue = newValue;
					break;

				case "$g$constraint":
					this.host.ParameterConstraintText = newValue;
					break;

				case "$g$constraint_refuin":
					// Only the constraint UIN setter has its exceptions swallowed; failures from
					// the other setters propagate to the caller.
					try
					{
						this.host.ParameterConstraintUin = newValue;
					}
					catch (Exception)
					{
						// OK, may not be settable
					}
					break;
			}
		}
	}

	/// <summary>
	/// A read-only map over a name-to-property dictionary. When a name repeats, the later property
	/// replaces the earlier one.
	/// </summary>
	public class PropertyMapAdapter : PropertyMap
	{
		Dictionary<string, Property> propertyDictionary = new Dictionary<string, Property>();

		public PropertyMapAdapter(string[] names, Property[] properties)
		{
			// Mismatched array lengths throw before any entry is stored, so a map is never
			// partially filled.
			if (names.Length != properties.Length)
			{
				throw new ArgumentOutOfRangeException("|names| must be equal to |properties|");
			}

			for (int i = 0; i < names.Length; ++i)
			{
				propertyDictionary[names[i]] = properties[i];
			}
		}

		public string getPropertyValue(string propertyName)
		{
			Property val = getProperty(propertyName);
			if (val != null)
			{
				return val.getValue();
			}
			return null;
		}

		public Property getProperty(string propertyName)
		{
			Property val;
			this.propertyDictionary.TryGetValue(propertyName, out val);
			return val;
		}

		/// <summary>
		/// A property that exists but has a null value reports false, because presence is judged by
		/// the value.
		/// </summary>
		public bool hasProperty(string propertyName)
		{
			return this.getPropertyValue(propertyName) != null;
		}

		/// <summary>
		/// The comparison uses string equality, so a missing property matches a null propertyValue.
		/// </summary>
		public bool hasPropertyValue(string propertyName, string propertyValue)
		{
			return this.getPropertyValue(propertyName) == propertyValue;
		}

		public PropertyEnumeration properties()
		{
			return new PropertyEnumerationAdapter(propertyDictionary);
		}

		public ICollection propertyNames()
		{
			return this.propertyDictionary.Keys;
		}

		public PropertyEnumeration properties(string propertyName)
		{
			return new PropertyEnumerationAdapter(propertyDictionary);
		}

		/// <summary>
		/// Writes are refused: canSetPropertyValue returns false, and setPropertyValue changes
		/// nothing and returns null.
		/// </summary>
		public bool canSetPropertyValue(string propertyName, string propertyValue)
		{
			return false;
		}

		public Property setPropertyValue(string propertyName, string propertyValue)
		{
			return null;
		}

		public bool canAddProperty(string propertyName, string propertyValue)
		{
			return false;
		}

		public Property addProperty(string propertyName, string propertyValue)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}

	/// <summary>
	/// A look-ahead enumerator: the constructor advances once, and next returns the current value
	/// and then advances again in finally. With two values A and B, next gives A, next gives B,
	/// hasMoreElements turns false, and any further next returns null.
	/// </summary>
	class PropertyEnumerationAdapter : PropertyEnumeration, Enumeration
	{
		System.Collections.Generic.IEnumerator<Property> enumerator;

		ICollection myCollection;
		
		bool hasMore;

		public PropertyEnumerationAdapter(Dictionary<string, Property> dict)
		{
			this.myCollection = dict.Values;
			// The boxed value-collection enumerator obtained through the non-generic interface
			// still implements IEnumerator<Property>, so the cast succeeds and MoveNext advances
			// that same boxed instance.
			this.enumerator = this.myCollection.GetEnumerator() as System.Collections.Generic.IEnumerator<Property>;
			hasMore = this.enumerator.MoveNext();
		}

		public Property next()
		{
			try
			{
				return hasMore ? enumerator.Current : null;
			}
			finally
			{
				hasMore = this.enumerator.MoveNext();
			}
		}

		public bool hasMoreElements()
		{
			return this.hasMore;
		}

		public object nextElement()
		{
			return next();
		}

		public void Reset() 
		{
			this.enumerator.Reset();
		}

		public int getCount()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ICollection Collection
		{
			get 
			{
				return this.myCollection;
			}
		}
	}
}
