/*
 * Routes element operations to performers that it looks up in the model's registry, using a
 * category string and a descriptor array. The descriptor usually holds the element's metainfo, its
 * parent's metainfo and the owning entity's "$language" value. Most operations come as a pair. A
 * private Can method finds the performer, builds the argument array and asks the performer's
 * permission. The matching public method then reuses that same performer and array to do the work.
 * Create, move and reload run a primary performer first and then auxiliary ones, which also
 * receive the primary's descriptor. Post methods notify every suitable performer after a change.
 * Two sets of in-progress keys stop recursive lookups.
 */
using System;
using System.Collections;
using System.Diagnostics;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.Model3.Elements
{
	/// <summary>
	/// This class is responsible for invoking TogetherJ registry performers.
	/// </summary>
	internal class PerformerLauncher
	{
		#region Constructor

		/// <summary>
		/// Every performer lookup goes through this model's ModelRegistry, and each property this
		/// class returns is wrapped with it in PropertyImpl.
		/// </summary>
		internal PerformerLauncher(IModelEx model)
		{
			myModel = model;
		}

		#endregion Constructor

		#region PropertyOperations

		/// <summary>
		/// A deleted element yields null at once. "$registrationClass" is answered by the
		/// registration-class performer for the owning entity's metaclass. Every other name goes to
		/// the property performer. The performer's result is cast with "as string", so a non-string
		/// result also yields null.
		/// </summary>
		internal string GetPropertyValue(Element element, string propName)
		{
			if(element.isDeleted())
			{
				return null;
			}

			string result = null;
			if("$registrationClass" == propName)
			{
				Entity entity = ModelSearchHelper.GetEntity( element );
				// If the same entity is already being resolved further up the call stack, the bare
				// metaclass is returned instead. This stops a performer that calls back into this
				// method for the same entity from recursing without end.
				if(myCircleResolver.Contains( entity ))
				{
					return entity.getUniqueName().getMetaclass();
				}

				IPerformer regClassPerformer = 
					GetRegistrationClassPerformer(entity.getUniqueName().getMetaclass());
				if(regClassPerformer != null)
				{
					// The entity is marked before Perform and unmarked in finally, so an exception
					// from the performer cannot leave it marked and cut later lookups short.
					myCircleResolver.Add(entity);
					try
					{
						result = regClassPerformer.Perform(
							PerformerAction.GET_REGISTRATION_CLASS,
							new object [] {entity}) as string;
					}
					finally
					{
						myCircleResolver.Remove(entity);
					}
				}
			}
			else
			{
				// When no performer matches the element kind, name, metainfo and language, the
				// result stays null.
				IPerformer performer = GetPropertyPerformer(element, propName);
				if(performer != null)
				{
					result = performer.Perform(
						PerformerAction.GET_PROPERTY_VALUE, 
						new object [] {element, propName}) as string;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false when no property performer is registered. Otherwise the performer's answer
		/// is unboxed, and a result that is not a bool throws InvalidCastException.
		/// </summary>
		internal bool HasProperty(Element element, string propName)
		{
			bool result = false;
			IPerformer performer = 
				GetPropertyPerformer(element, propName);
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.HAS_PROPERTY, 
					new object[]{element, propName});
			}

			return result;
		}

		/// <summary>
		/// There are two modes. With a name, it uses the one matching performer's enumeration. With
		/// a null name, it merges the enumerations of every suitable performer, which is matched on
		/// "*". In both modes each Property is finally wrapped in a PropertyImpl bound to myModel
		/// and returned as a new enumeration, which is empty when nothing matched.
		/// </summary>
		internal PropertyEnumeration GetProperties(Element element, string propName)
		{
			PropertyEnumeration result = null;
			if(propName != null)
			{
				IPerformer performer = GetPropertyPerformer(element, propName);
				if(performer != null)
				{
					// return iterator
					result = performer.Perform(PerformerAction.GET_PROPERTIES, element, propName) as 
						PropertyEnumeration;
				}
			}
			else
			{
				// Keeps the Property objects in the order they first appear across performers;
				// allLoaded holds the names already taken from earlier performers.
				ArrayList allProps = new ArrayList();

				// get property names (load)
				Hashset allLoaded = new Hashset();

				// get property names (create)
				Hashset createLoaded = new Hashset();

				IPerformer imperformer;

				ICollection allPropNames;
				if(element is Entity)
				{
					// propName is always null in this branch, so GetSuitablePropertyPerformers
					// turns it into "*" and all property performers for the category match.
					allPropNames = GetSuitablePropertyPerformers(
						"CProperty", element, propName);
				}
				else
				{
					allPropNames = GetSuitablePropertyPerformers(
						"ReferenceProperty", element, propName);

				}
				foreach(IPerformer p in allPropNames)
				{
					imperformer = p as IPerformer;
					try
					{

						// Names from the current performer are merged into allLoaded only after
						// its enumeration ends. So a performer's own repeated names are all kept,
						// and only names given by earlier performers are dropped. For example, if
						// A yields x and B yields x and y, the result is A's x and B's y.
						Hashset currentAllLoadedSess = new Hashset();

						PropertyEnumeration currentAllEnum = imperformer.Perform(PerformerAction.GET_PROPERTIES, 
							element, propName) as PropertyEnumeration;
		
						// A null enumeration or a non-enumeration result is treated as empty.
						while(currentAllEnum != null && currentAllEnum.hasMoreElements())
						{
							Property property = currentAllEnum.next();
					
							string propertyName = property.getName();
					
							if(propertyName != null && !allLoaded.Contains(propertyName))
							{
								allProps.Add(property);
								currentAllLoadedSess.Add(propertyName);
							}
						}

						allLoaded.AddRange(currentAllLoadedSess);
						currentAllLoadedSess.Clear();

						// Creation-order names are collected from every performer, whether or not
						// it contributed any properties.
						createLoaded.AddRange(imperformer.Perform(
							PerformerAction.GET_CREATION_ORDER_PROPERTY_NAMES, 
							element) as ICollection);

					}
					catch(Exception ex)
					{
						// A failing performer is logged and the loop goes on. Properties it added
						// before failing stay in allProps, but their names never reach allLoaded,
						// so later performers may add the same names again.
						Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
							"Model", 
							this,
							ex);
					}
				}

				// filter out properties returned by the creation order performers
				ArrayList tempProps;
				// With no creation-order names, the merged list is used as it is and no copy is
				// made.
				if (createLoaded.Count == 0)
				{
					tempProps = allProps;
				}
				else
				{
					tempProps = new ArrayList();
					foreach(Property thisElem in allProps)
					{
						// Drops each property whose name some performer listed as a creation-order
						// name. For example, names a, b, c with createLoaded {b} leave a and c.
						if (!createLoaded.Contains(thisElem.getName()))
						{
							tempProps.Add(thisElem);
						}
					}
				}

				result = EnumerationConverter.CreatePropertyEnumeration(tempProps);
			}

			// The raw enumeration from either mode is drained here into PropertyImpl wrappers, so
			// result is consumed and then replaced.
			ArrayList tpProps = new ArrayList();
			if(result != null)
			{
				while(result.hasMoreElements())
				{
					tpProps.Add( new PropertyImpl(result.next(), myModel) );
				}
			}

			result = EnumerationConverter.CreatePropertyEnumeration(tpProps);

			return result;
		}

		/// <summary>
		/// This shared empty list is what GetPropertySetAuxPerformers returns for non-entity
		/// elements, so the aux-performer loops run zero times for references. Callers here only
		/// iterate it.
		/// </summary>
		private static ICollection EMPTY_COLLECTION = new ArrayList();

		/// <summary>
		/// Returns the union of GET_PROPERTY_NAMES from all property performers matched on "*",
		/// minus every creation-order name. A performer that throws is logged and skipped. Names it
		/// returned before a failing creation-order call remain in the result.
		/// </summary>
		internal ICollection GetPropertyNames(Element element)
		{
			// get property names
			Hashset nament = new Hashset();
			
			// get property names (create)
			Hashset createdNames = new Hashset();

			ICollection props = GetSuitablePropertyPerformers(element, null);
			ICollection propNames = null;

			foreach (IPerformer performer in props)
			{
				try
				{					    
					propNames = performer.Perform(PerformerAction.GET_PROPERTY_NAMES, 
						element) as ICollection;
					nament.AddRange(propNames);

					createdNames.AddRange(performer.Perform(PerformerAction.GET_CREATION_ORDER_PROPERTY_NAMES, element) as ICollection);
				}
				catch(Exception ex)
				{
					Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
						"Model", 
						this,
						ex);
				}
			}

			// Removal happens after all performers have answered. So a creation-order name from
			// any performer removes that name even when another performer listed it as an ordinary
			// property.
			foreach(string s in createdNames)
			{
				nament.Remove(s);
			}

			return nament;
		}

		/// <summary>
		/// Checks whether the element canset the property with the specified name to the specified value.
		/// </summary>
		internal bool CanSetPropertyValue(Element element, string propName,
			string propValue, Element template)
		{
			// The performer and aux collection that the private overload finds are discarded; only
			// the combined answer is returned.
			IPerformer performer = null;
			ICollection auxPerformers = null;
			return CanSetPropertyValue(element, propName, propValue, 
				ref performer, ref auxPerformers, template); 
		}

		/// <summary>
		/// Sets the element new value for the speciified property.
		/// </summary>
		/// <param name="element">The element</param>
		/// <param name="propName">The property name.</param>
		/// <param name="propValue">The property new value.</param>
		internal Property SetPropertyValue(Element element, string propName,
			string propValue, Element template)
		{
			// The check also finds the primary and aux performers. The primary then sets the
			// value. Only when it returns a non-null Property does each aux performer get
			// POST_SET_PROPERTY_VALUE with the same four arguments. The method returns null if the
			// check fails or the primary returns null.
			Property property = null;
			IPerformer performer = null;
			ICollection auxPerformers = null;
			if(CanSetPropertyValue(element, propName, propValue, ref performer,
				ref auxPerformers, template))
			{
				property = performer.Perform(PerformerAction.SET_PROPERTY_VALUE,
					new object[]{element, propName, propValue, template}) as Property;
				if (property != null) 
				{
					// For references auxPerformers is the shared empty collection, so this loop
					// runs only for entities.
					foreach(IPerformer aux in auxPerformers)
					{
						aux.Perform(PerformerAction.POST_SET_PROPERTY_VALUE,
							new object[]{element, propName, propValue, template});
					}
				}
			}
			return property;
		}
		
		/// <summary>
		/// Both ref outputs are set even when the result is false. The result is true only when the
		/// primary and every aux performer agree that the value can be set.
		/// </summary>
		private bool CanSetPropertyValue(Element element, string propName,
			string propValue, ref IPerformer performer, ref ICollection auxPerformers, Element template)
		{
			bool result = false;
			performer = GetPropertyPerformer(element, propName);
			// Aux performers are looked up before the null check on performer, so auxPerformers is
			// always assigned when this returns.
			auxPerformers = GetPropertySetAuxPerformers(element, propName);
			if (performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.CAN_SET_PROPERTY_VALUE,
					new object[] {element, propName, propValue, template});

				if(result)
				{
					//when a property is changed, the method POST_SET_PROPERTY_VALUE is called for each performer of GetPropertySetAuxPerformers
					foreach(IPerformer aux in auxPerformers)
					{
						// Because of "&=", every aux performer is still asked after one refuses,
						// and a single refusal makes the result false. For example, primary true
						// and aux answers true then false gives false.
						result &= (bool)aux.Perform(PerformerAction.CAN_SET_PROPERTY_VALUE,
						new object[] {element, propName, propValue, template});
					}
				}
				
			}
			return result;
		}

		/// <summary>
		/// Checks whether a property can be added to the specified element.
		/// </summary>
		internal bool CanAddProperty(Element element, string propName,
			string propValue)
		{
			IPerformer performer = null;
			// The performer found during the check is discarded; AddProperty calls the private
			// overload itself so it can reuse that performer.
			return CanAddProperty(element, propName, propValue, ref performer);
		}

		/// <summary>
		/// Adds a new property to the specified element.
		/// </summary>
		internal Property AddProperty(Element element, string propName, string propValue)
		{
			// ADD_PROPERTY is sent only to the same performer that answered CAN_ADD_PROPERTY with
			// true. Otherwise the method returns null.
			Property property = null;
			IPerformer performer = null;
			if(CanAddProperty(element, propName, propValue, ref performer))
			{
				property = performer.Perform(PerformerAction.ADD_PROPERTY,
					new object[]{element, propName, propValue}) as Property;
			}
			return property;
		}
		
		private bool CanAddProperty(Element element, string propName,
			string propValue, ref IPerformer performer)
		{
			bool result = false;
			performer = GetPropertyPerformer(element, propName);
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.CAN_ADD_PROPERTY,
					new object[] {element, propName, propValue});
			}
			return result;
		}

		/// <summary>
		/// When no property performer is registered, the property is reported as writable (false).
		/// </summary>
		internal bool IsPropertyReadOnly(Element element, string propName)
		{
			bool result = false;
			IPerformer performer = 
				GetPropertyPerformer(element, propName);
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.IS_READONLY_PROPERTY, 
					new object[]{element, propName});
			}
			return result;
		}

		/// <summary>
		/// All "PostProperty" or "PostReferenceProperty" performers are notified with
		/// SET_PROPERTY_VALUE. The old value goes in the fourth slot, where SetPropertyValue passes
		/// the template. Their return values are ignored. With no matching performers nothing
		/// happens.
		/// </summary>
		internal void PostSetPropertyValue(Element element, string propName,
			string newValue, string oldValue)
		{
			string category = element is Entity ? "PostProperty" : "PostReferenceProperty";
			ICollection performers = GetSuitablePropertyPerformers(category, element, propName);
			if(performers != null && performers.Count > 0)
			{
				foreach(IPerformer performer in performers)
				{
					performer.Perform(PerformerAction.SET_PROPERTY_VALUE,
						new object[] {element, propName, newValue, oldValue});
				}
			}
		}
		
		/// <summary>
		/// Each performer matching the entity's metainfo is told both the new and the old unique
		/// names.
		/// </summary>
		internal void PostUniqueNameChange(Entity element, string newPuin, string oldPuin)
		{
			const string category = "PostUniqueNameChange";
			foreach(IPerformer performer in GetAllSuitablePerformers(category, element.getMetaInfo()))
			{
				performer.Perform(PerformerAction.POST_UNIQUE_NAME_CHANGE, 
					new object [] {element, newPuin, oldPuin});
			}
		}

		/// <summary>
		/// For a reference only the referenced entity's new name is passed, and under a separate
		/// action from the entity overload.
		/// </summary>
		internal void PostUniqueNameChange(Reference reference, string newEntityPuin)
		{
			const string category = "PostUniqueNameChange";
			foreach(IPerformer performer in GetAllSuitablePerformers(category, reference.getMetaInfo()))
			{
				performer.Perform(PerformerAction.POST_UNIQUE_NAME_CHANGE_FOR_REFERENCE, 
					new object [] {reference, newEntityPuin});
			}
		}
		#endregion PropertyOperations
		#region Element Perfomers support

		/// <summary>
		/// The category is chosen by element kind: "CProperty" for an Entity and
		/// "ReferenceProperty" for anything else. The descriptor comes from
		/// GetPropertyPerformerData.
		/// </summary>
		private IPerformer GetPropertyPerformer(Element element, string propName)
		{
			IPerformer performer = null;
			object[] propData = GetPropertyPerformerData(element, propName);
			if(element is Entity)
			{
				performer = GetPerformer ("CProperty", propData);
			}
			else
			{
				performer = GetPerformer ("ReferenceProperty", propData);
			}
			return performer;
		}

		/// <summary>
		/// Aux performers exist only for entities. They are the high-priority "PropertySetAux"
		/// performers matched on the same descriptor as the primary property performer.
		/// </summary>
		private ICollection GetPropertySetAuxPerformers(Element element, string propName)
		{
			ICollection performers = EMPTY_COLLECTION;
			if (element is Entity)
			{
				object[] propData = GetPropertyPerformerData(element, propName);
				performers = GetHighPriorityPerformers("PropertySetAux", propData);
			}
			return performers;
		}

		/// <summary>
		/// The descriptor is a one-element array holding only the metaclass.
		/// </summary>
		private IPerformer GetRegistrationClassPerformer( string metaclass )
		{
			IPerformer performer = null;

			ArrayList tmpPropData = new ArrayList();
			tmpPropData.Add(metaclass);
			object[] propData = tmpPropData.ToArray();
	
			performer = GetPerformer("GetRegistrationClass", propData);

			return performer;
		}

		/// <summary>
		/// Falls back to the given metaclass when no performer is found or it returns null or a
		/// non-string. For example, with no performer for "X" the result is "X".
		/// </summary>
		private string GetRegistrationClass(string metaclass, Element template, Entity parent)
		{   
			string result = null;

			IPerformer performer = GetRegistrationClassPerformer(metaclass);
			if(performer != null)
			{
				result = performer.Perform(PerformerAction.GET_REGISTRATION_CLASS_NAME,
						metaclass, template, parent) as string;
			}

			if(result == null)
			{
				result = metaclass;
			}

			return result;
		}

		/// <summary>
		/// Picks the category by element kind, the same way GetPropertyPerformer does.
		/// </summary>
		private ICollection GetSuitablePropertyPerformers(Element element, string propName)
		{
			ICollection performers = null;
			if(element is Entity)
			{
				performers = GetSuitablePropertyPerformers("CProperty", element, propName);
			}
			else
			{
				performers = GetSuitablePropertyPerformers("ReferenceProperty", 
					element, propName);
			}
			return performers;
		}

		private ICollection GetSuitablePropertyPerformers(string performerCategory,
			Element element, string propName)
		{
			// A null name becomes "*", so the lookup matches performers for any property name.
			string propName_norm = propName == null ? "*" : propName;

			object[] propData = GetPropertyPerformerData(
				element, propName_norm);

			return GetAllSuitablePerformers(performerCategory, propData);
		}

		/// <summary>
		/// The descriptor layout depends on the element kind. An entity gives [name, metainfo,
		/// parent metainfo or null, language]. A reference gives [name, its metainfo, parent
		/// reference metainfo, reference collection metainfo, language]. Registry matching relies
		/// on these positions.
		/// </summary>
		private object[] GetPropertyPerformerData(Element element, string propName)
		{
			object[] result = null;

			// For a reference the language is taken from the referenced entity.
			Entity entity = element is Reference ? 
				(element as Reference).getEntity() : 
				element as Entity;

			string language = GetLanguage(entity);

			if (element is Entity)
			{
				Entity parent = (element as Entity).getParent();
				MetaInfo parentMetaInfo = (parent != null ? 
					parent.getMetaInfo() : null);

				result = new object[] {
										  propName,
										  element.getMetaInfo(),
										  parentMetaInfo,
										  language};
			}
			else
			{
				// Any element that is not an Entity is treated as a Reference from here on.
				Reference reference = (Reference)element;
				MetaInfo parentMetaInfo= (reference.getParentReference().getMetaInfo());

				result = new object[] {
										  propName,
										  reference.getMetaInfo(),
										  parentMetaInfo,
										  reference.getReferenceCollection().getMetaInfo(),
										  language };
			}

			return result;
		}
		#endregion Element Perfomers support

		#region refCollection perfomers support

		internal UinDescriptorTable GetChildNodes(Entity parent, bool onlyNew)
		{
			// GetChildNodes and GetChildLinks share the "ChildEntities" category and differ only
			// in the action sent.
			return GetChildEntities("ChildEntities", PerformerAction.GET_CHILD_ENTITIES1, 
				parent, onlyNew);
		}

		internal UinDescriptorTable GetChildLinks(Entity parent, bool onlyNew)
		{
			return GetChildEntities("ChildEntities", PerformerAction.GET_CHILD_ENTITIES2, 
				parent, onlyNew);
		}

		internal UinDescriptorTable GetChildReferenceCollections(Entity parent, bool onlyNew)
		{
			return GetChildEntities("ChildRefCollections", PerformerAction.GET_CHILD_REFERENCE_COLLECTIONS, 
				parent, onlyNew);
		}

		private UinDescriptorTable GetChildEntities(string category, PerformerAction action, 
			Entity parent, bool onlyNew)
		{
			// Asks every high-priority performer matching the parent's metainfo and language. Each
			// descriptor goes into the table paired with the performer that produced it, and then
			// the table is fixed up. A performer that throws is traced and contributes nothing.
			UinDescriptorTable result = new UinDescriptorTable();
			string language = GetLanguage(parent);
			ICollection performers = GetHighPriorityPerformers(category, 
				parent.getMetaInfo(), language);
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{				
					// The uin set is created anew for each performer, so duplicates are dropped
					// only within one performer's results. Two performers may both add the same
					// uin.
					Hashset addedUins = new Hashset();
					IPerformer performer = enumerator.Current as IPerformer;
					IUniqueNameDescriptorEnumerator descriptors = null;
					try
					{
						// On an exception descriptors stays null, so the loop below is skipped for
						// this performer.
						descriptors = performer.Perform(action,
							parent, onlyNew) as IUniqueNameDescriptorEnumerator;
					}
					catch(Exception ex)
					{
						Elrevia.Together.InternalAPI.Diagnostics.DebugMonitor.TraceException(this, ex);
					}
					while(descriptors != null && descriptors.MoveNext())
					{
						UniqueNameDescriptor d = descriptors.CurrentDescriptor;
						// Null descriptors are skipped here, while GetChildReferences does not
						// check for them.
						if(d != null)
						{
							string uin = d.getUin();
							if(!addedUins.Contains(uin))
							{
								addedUins.Add(uin);
								result.addDescriptor(d, performer);
							}
						}
					}
				}
			}
			// fixup runs even when no performer matched, on an empty table.
			result.fixup();
			return result;
		}
		#endregion

		#region create perfomers support

		internal bool CanCreateEntity(Entity parent, string elementMetaclass, Entity template)
		{
			ICollection performers = null;
			object[] paramData = null;
			// The performers and argument array found by the check are thrown away.
			return CanCreateEntity(parent, elementMetaclass, template, out performers, ref paramData);
		}

		/// <summary>
		/// Instructs the model to create new element.
		/// </summary>
		internal DescriptorPerformerPair[] CreateEntity(Entity parent, 
			string elementMetaclass, Entity template)
		{
			object[] data = null;

			ICollection performers = null;

			ArrayList results = new ArrayList();

			// The check resolves the registration class and the performer list, which has the
			// primary first. It also builds data as [parent, regclass, template, client,
			// supplier].
			if(CanCreateEntity(parent, elementMetaclass,
				template, out performers, ref data))
			{
				IEnumerator enumer = performers.GetEnumerator();
				// CanCreateEntity returns true only after MoveNext succeeded, so at least the
				// primary is present here.
				enumer.MoveNext();
				IPerformer primary = (IPerformer)enumer.Current;
				UniqueNameDescriptor result = (UniqueNameDescriptor)primary.Perform(
					PerformerAction.CreateElement, data);
				// When the primary returns null, no aux performer runs and an empty array is
				// returned.
				if(result != null)
				{
					results.Add(new DescriptorPerformerPair(result, primary));

					while(enumer.MoveNext())
					{
						IPerformer aux = (IPerformer)enumer.Current;
						// Each aux gets a fresh copy of data with the primary's descriptor
						// appended. For example, five slots become six, with slot 5 holding that
						// descriptor.
						object[] auxData = new object[data.Length + 1];
						Array.Copy(data, 0, auxData, 0, data.Length);
						auxData[auxData.Length-1] = result;
						UniqueNameDescriptor auxResult = 
							aux.Perform(PerformerAction.CreateElement, auxData) as UniqueNameDescriptor;
						if(auxResult != null)
						{
							results.Add(new DescriptorPerformerPair(auxResult, aux));
						}
					}
				}
			}

			return (DescriptorPerformerPair[])results.ToArray(typeof(DescriptorPerformerPair));
		}

		/// <summary>
		/// The template's "Destination" and "Source" elements become supplier and client. Only the
		/// primary is asked CanCreateElement; aux performers are not consulted. When no performer
		/// is found, data keeps the caller's value and the result is false.
		/// </summary>
		private bool CanCreateEntity(Entity parent, string elementMetaclass, 
			Entity template, out ICollection performers, ref object[] data)
		{
			bool result = false;

			Element supplier = null;
			Element client = null;

			// GetRegistrationClass will check if the RegistrationClass defined on MetaInfo level overrides the given metaclass
			string elementRegclass = GetRegistrationClass(elementMetaclass, template, parent);

			performers = findCreatePerformers(parent,
				elementRegclass,
				template,
				out supplier,
				out client);

			if(performers != null)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				if(enumerator.MoveNext())
				{
					IPerformer p = (IPerformer)enumerator.Current;
					data = new object[] {parent,
											elementRegclass,
											template,
											client,
											supplier};
					result = (bool)p.Perform(PerformerAction.CanCreateElement, 
						data);
				}
			}

			return result;
		}

		/// <summary>
		/// All "PostCreate" performers matching the child, the parent and the parent's language get
		/// CreateElement with parent, child and template. Their results are ignored.
		/// </summary>
		internal void PostCreateEntity(Entity parent, Entity child, Entity template)
		{
			const string category = "PostCreate";
			ICollection performers = 
				GetAllSuitablePerformers(category, 
				child.getMetaInfo(), parent.getMetaInfo(), GetLanguage(parent));
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					performer.Perform(PerformerAction.CreateElement,
						parent, child, template);
				}
			}
		}

		/// <summary>
		/// Works like PostCreateEntity but uses the "PostFetch" category, still sending
		/// CreateElement.
		/// </summary>
		internal void PostFetchEntity(Entity parent, Entity child, Entity template)
		{
			const string category = "PostFetch";
			ICollection performers = 
				GetAllSuitablePerformers(category, 
				child.getMetaInfo(), parent.getMetaInfo(), GetLanguage(parent));
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					performer.Perform(PerformerAction.CreateElement,
						parent, child, template);
				}
			}
		}

		/// <summary>
		/// Uses the metaclass as given, without the registration-class step that CanCreateEntity
		/// applies. It returns the primary-plus-aux list, or null when there is no primary.
		/// </summary>
		internal ICollection GetCreateEntityBeforeCommitPerformer(Entity parent, 
			string elementMetaclass, Entity template)
		{
			Element client = null;
			Element supplier = null;

			return findCreatePerformers(parent,
				elementMetaclass,
				template,
				out client,
				out supplier);
		}
		
		private ICollection findCreatePerformers(Entity parent,
			string elementRegclass,
			Entity template,
			out Element supplier,
			out Element client)
		{
			// The out values are reset first, so they are null whenever there is no template or it
			// lacks those elements.
			client = null;
			supplier = null;
			MetaInfo supplierMetaInfo = null;
			MetaInfo clientMetaInfo = null;
			if(template != null)
			{
				supplier = TemplateHelper.GetElement(template, "Destination");
				if(supplier != null)
				{
					supplierMetaInfo = supplier.getMetaInfo();
				}
				client = TemplateHelper.GetElement(template, "Source");
				if(client != null)
				{
					clientMetaInfo = client.getMetaInfo();
				}
			}
			string language = GetLanguage(parent);

			// Converts the registration class into metainfo in the parent's model and language;
			// that metainfo is the first key for both lookups.
			MetaInfo metaInfo = parent.getModel().getMetaInfo(elementRegclass, language);

			// The primary "Create" performer also gets the parent entity itself as a sixth key;
			// the auxiliary lookup below omits it.
			IPerformer primary = GetPerformer(
				"Create",
				metaInfo,
				parent.getMetaInfo(), 
				clientMetaInfo,
				supplierMetaInfo, 
				language, 
				parent);

			// A null return, not an empty list, means no primary was found; CanCreateEntity then
			// reports false.
			ArrayList performers = null;
			if(primary != null)
			{
				performers = new ArrayList();
				performers.Add(primary);
				ICollection aux = GetAllSuitablePerformers(
					"CreateAuxiliary",
					metaInfo,
					parent.getMetaInfo(), 
					clientMetaInfo,
					supplierMetaInfo, 
					language);
				performers.AddRange(aux);
			}
			return performers;
		}

		/// <summary>
		/// Works like findCreatePerformers but always returns a list, which is empty when there is
		/// no primary. The primary is first, followed by any auxiliaries; a null aux collection is
		/// tolerated.
		/// </summary>
		private ICollection findPairedPerformers(string category_primary, string category_auxiliary, Element element, Element parent, string language)
		{
			MetaInfo metaInfo = element.getMetaInfo();
			MetaInfo parentMetaInfo = parent != null ? parent.getMetaInfo() : null;
			IPerformer primary = GetPerformer(
				category_primary,
				metaInfo,
				parentMetaInfo,
				language);
			
			ArrayList performers = new ArrayList();
			if(primary != null)
			{
				performers.Add(primary);
				ICollection aux = GetAllSuitablePerformers(
					category_auxiliary,
					metaInfo,
					parentMetaInfo,
					language);
				if(aux != null)
				{
					performers.AddRange(aux);
				}
			}

			return performers;
		}
		
		#endregion create perfomers support

		#region RefCollection perfomers support

		internal bool CanCreateReferenceCollection(Entity parent, string elementMetaclass, Entity template)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data found by the check are discarded.
			return CanCreateReferenceCollection(parent, elementMetaclass, template, ref performer, ref data);
		}

		/// <summary>
		/// Instructs the model to create new element.
		/// </summary>
		internal UniqueNameDescriptor CreateReferenceCollection(Entity parent, 
			string elementMetaclass, Entity template, ref IPerformer performer)
		{
			UniqueNameDescriptor result = null;

			object[] data = null;

			// performer is a ref parameter, so the caller receives the performer that was used. It
			// is set even when the check fails, and may be null.
			if(CanCreateReferenceCollection(parent, elementMetaclass, template, 
				ref performer, ref data))
			{
				result = performer.Perform(PerformerAction.CreateElement,
					data) as UniqueNameDescriptor;
			}

			return result;
		}

		/// <summary>
		/// Resolves the registration class, finds a single performer with no auxiliaries, and
		/// builds data as [parent, regclass, template].
		/// </summary>
		private bool CanCreateReferenceCollection(Entity parent, string elementMetaclass, Entity template,
			ref IPerformer performer, ref object[] data)
		{
			bool result = false;

			// GetRegistrationClass will check if the RegistrationClass defined on MetaInfo level overrides the given metaclass
			string elementRegclass = GetRegistrationClass(elementMetaclass, template, parent);

			performer = findCreateReferenceCollectionPerformer(parent, elementRegclass, template);
			if(performer != null)
			{
				data = new object[] {parent,
										elementRegclass,
										template};
				result = (bool)performer.Perform(PerformerAction.CanCreateElement, 
					data);
			}

			return result;
		}

		/// <summary>
		/// Every "PostCreateReferenceCollection" performer matching the child, the parent and the
		/// language gets CreateElement; results are ignored.
		/// </summary>
		internal void PostCreateReferenceCollection(Entity parent, ReferenceCollection child, 
			Entity template)
		{
			const string category = "PostCreateReferenceCollection";
			ICollection performers = 
				GetAllSuitablePerformers(category, 
				child.getMetaInfo(), parent.getMetaInfo(), GetLanguage(parent));
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					performer.Perform(PerformerAction.CreateElement,
						parent, child, template);
				}
			}
		}

		/// <summary>
		/// Skips registration-class resolution and uses the metaclass as given.
		/// </summary>
		internal IPerformer GetCreateReferenceCollectionBeforeCommitPerformer(Entity parent, 
			string elementMetaclass, Entity template)
		{
			return findCreateReferenceCollectionPerformer(
				parent,
				elementMetaclass,
				template);
		}
		
		private IPerformer findCreateReferenceCollectionPerformer(Entity parent,
			string elementRegclass,
			Entity template)
		{
			string language = GetLanguage(parent);

			// Looks up the metainfo for the class name in the parent's model and language; it is
			// the first key for the "CreateReferenceCollection" lookup.
			MetaInfo metaInfo = parent.getModel().getMetaInfo(elementRegclass, language);

			IPerformer performer = GetPerformer(
				"CreateReferenceCollection",
				metaInfo,
				parent.getMetaInfo(),
				language);

			return performer;
		}
		#endregion RefCollection perfomers support

		#region delete perfomers support

		internal bool CanDeleteEntity(Entity entity)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and descriptor found by the check are discarded.
			return CanDeleteEntity(entity, ref performer, ref data);
		}

		/// <summary>
		/// After the check passes, every "PreDelete" performer matching the same descriptor gets
		/// DeleteElement before the primary. Their return values are ignored; the result is the
		/// primary's bool.
		/// </summary>
		internal bool DeleteEntity(Entity entity)
		{
			bool result = false;

			IPerformer performer = null;
			object[] data = null;
			if(CanDeleteEntity(entity, ref performer, ref data))
			{
				const string preDeleteCategory = "PreDelete";
				ICollection conEntityPerformers = GetAllSuitablePerformers(preDeleteCategory, data);
				if(conEntityPerformers != null && conEntityPerformers.Count > 0)
				{
					foreach(IPerformer conEntityPerformer in conEntityPerformers)
					{
						conEntityPerformer.Perform(PerformerAction.DeleteElement, entity);
					}
				}

				result = (bool)performer.Perform(PerformerAction.DeleteElement,
					entity);
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the delete descriptor from the entity's current parent and language. All
		/// "PostDelete" performers get DeleteElement, and their results are ignored.
		/// </summary>
		internal void PostDeleteEntity(Entity entity)
		{
			object[] data = null;
			FillDataForEntityDelete(entity, ref data);
			const string category = "PostDelete";

			ICollection performers = GetAllSuitablePerformers(
				category, data);
			if(performers != null && performers.Count > 0)
			{
				foreach(IPerformer performer in performers)
				{
					performer.Perform(PerformerAction.DeleteElement, 
						entity);
				}
			}
		}

		/// <summary>
		/// data is filled before the lookup, so it is set even when no "Delete" performer exists. A
		/// VetoException reaches the caller; any other exception is logged and yields false.
		/// </summary>
		private bool CanDeleteEntity(Entity entity, ref IPerformer performer, ref object[] data)
		{
			bool result = false;
			try
			{
				FillDataForEntityDelete(entity, ref data);

				performer = GetPerformer("Delete", data);
				if(performer != null)
				{
					result = (bool)performer.Perform(
						PerformerAction.CanDeleteElement, entity);
				}
			}
			catch(VetoException veto)
			{
				throw veto;
			}
			catch(Exception ex)
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
					"Model", this, ex);
			}

			return result;
		}

		/// <summary>
		/// Builds [metainfo, parent metainfo or null, language]. The "Delete", "PreDelete" and
		/// "PostDelete" lookups all use this one shape.
		/// </summary>
		private void FillDataForEntityDelete(Entity entity, ref object[] data)
		{
			MetaInfo parentMetaInfo = null;
			Entity parent = ((Element)entity).getParent();
			if(parent != null)
			{
				parentMetaInfo = parent.getMetaInfo();
			}

			string language = GetLanguage(entity);

			data = new object[] {entity.getMetaInfo(), parentMetaInfo, language};
		}
		#endregion delete perfomers support

		#region set participants perfomers support

		internal bool CanSetParticipants(Entity link, Entity source, Entity dest)
		{
			IPerformer performer = null;
			// The link performer found by the check is discarded.
			return CanSetParticipants(link, source, dest, 
				out performer);
		}

		/// <summary>
		/// Sends SetParticipants only to the link performer that allowed it, and returns false
		/// otherwise.
		/// </summary>
		internal bool SetParticipants(Entity link, Entity source, Entity dest)
		{
			bool result = false;
			IPerformer performer = null;
			if(CanSetParticipants(link, source, dest, 
				out performer))
			{
				result = (bool)performer.Perform(PerformerAction.SetParticipants,
					link, source, dest);
			}
			return result;
		}

		private bool CanSetParticipants(Entity link, Entity source, Entity dest,
			out IPerformer performer)
		{
			bool result = false;
			performer = GetLinkPerformer(link);
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.CanSetParticipants,
					link, source, dest);
			}
			return result;
		}

		/// <summary>
		/// Every "PostSetParticipants" performer matching the link, its parent and the link's
		/// language gets SetParticipants; results are ignored.
		/// </summary>
		internal void PostSetParticipants(Entity link, Entity source, Entity dest)
		{
			MetaInfo parentMetaInfo = null;
			Entity parent = ((Element)link).getParent();
			if(parent != null)
			{
				parentMetaInfo = parent.getMetaInfo();
			}

			const string category = "PostSetParticipants";
			ICollection performers = 
				GetAllSuitablePerformers(category, 
				link.getMetaInfo(), parentMetaInfo, GetLanguage(link));
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					performer.Perform(PerformerAction.SetParticipants,
						link, source, dest);
				}
			}
		}

		/// <summary>
		/// Returns the source id string from the link performer, or null when none is found or it
		/// returns a non-string.
		/// </summary>
		internal string GetSource(Element link)
		{
			string sourceUin = null;
			IPerformer performer = GetLinkPerformer(link);
			if(performer != null)
			{
				sourceUin = performer.Perform(PerformerAction.GetSourceID, link) as 
					string;
			}
			return sourceUin;
		}

		internal string GetDestination(Element link)
		{
			string destUin = null;
			IPerformer performer = GetLinkPerformer(link);
			if(performer != null)
			{
				destUin = performer.Perform(PerformerAction.GetDestinationID, link) as 
					string;
			}
			return destUin;
		}

		/// <summary>
		/// No permission step runs here; the link performer is asked to set the participants
		/// directly.
		/// </summary>
		internal bool SetReferenceParticipants(Reference link, Reference sourceRef, 
			Reference destRef)
		{
			IPerformer performer = GetLinkPerformer(link);
			if(performer == null)
			{
				return false;
			}
			return (bool)performer.Perform(PerformerAction.SetParticipants,
					link, sourceRef, destRef);
		}

		/// <summary>
		/// Resolves the owning entity, and returns null when there is none. The category is "Link"
		/// for entities and "LinkReference" otherwise. The descriptor always uses the entity's
		/// metainfo, its parent's metainfo and its language.
		/// </summary>
		private IPerformer GetLinkPerformer(Element link)
		{
			MetaInfo parentMetaInfo = null;
			Entity entity = ModelSearchHelper.GetEntity(link);
			if(entity == null)
			{
				return null;
			}
			Entity parent = entity.getParent();
			if(parent != null)
			{
				parentMetaInfo = parent.getMetaInfo();
			}
			string language = GetLanguage(entity);
			return GetPerformer(
				link is Entity ? "Link" : "LinkReference", 
				entity.getMetaInfo(),
				parentMetaInfo, 
				language);
		}

		#endregion

		#region Reference Perfomers support

		internal UinDescriptorTable GetChildReferences(Reference parent, ReferenceCollectionImpl refCollection)
		{
			return GetChildReferences(PerformerAction.GET_CHILD_REFERENCES, parent, refCollection);
		}

		internal UinDescriptorTable GetChildPropertyReferences(Reference parent, ReferenceCollectionImpl refCollection)
		{
			return GetChildReferences(PerformerAction.GET_CHILD_REFERENCES_OF_PROP, parent, refCollection);
		}

		private UinDescriptorTable GetChildReferences(PerformerAction action, Reference parent, ReferenceCollectionImpl refCollection)
		{
			// Works like GetChildEntities but matches high-priority "ChildReferences" performers
			// on parent reference and collection metainfo, with no language. Exceptions from
			// performers are not caught here and reach the caller.
			UinDescriptorTable result = new UinDescriptorTable();
			const string category = "ChildReferences";
			ICollection performers = GetHighPriorityPerformers(category, 
				parent.getMetaInfo(), refCollection.getMetaInfo());
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{				
					Hashset addedUins = new Hashset();
					IPerformer performer = enumerator.Current as IPerformer;
					IUniqueNameDescriptorEnumerator descriptors = performer.Perform(action,
						parent, refCollection) as IUniqueNameDescriptorEnumerator;
					while(descriptors != null && descriptors.MoveNext())
					{
						string uin = descriptors.CurrentDescriptor.getUin();
						// The uin set is per performer, as in GetChildEntities.
						if(!addedUins.Contains(uin))
						{
							addedUins.Add(uin);
							UniqueNameDescriptor d = descriptors.CurrentDescriptor;
							result.addDescriptor(d, performer);
						}
					}
				}
			}
			result.fixup();
			return result;
		}

		/// <summary>
		/// performer is set by the check even when creation is refused, so the caller always learns
		/// which performer was consulted.
		/// </summary>
		internal UniqueNameDescriptor CreateAutoReference(Entity origin, 
			Reference container, ReferenceCollection refCollection, 
			Reference template, ref IPerformer performer)
		{
			UniqueNameDescriptor result = null;
			if(CanCreateReference(origin, container, refCollection, template, 
				out performer))
			{
				result = performer.Perform(PerformerAction.CreateElement, 
					origin, container, refCollection, template) as UniqueNameDescriptor;
			}
			return result;
		}

		internal bool CanCreateReference(Entity origin, 
			Reference container, ReferenceCollection refCollection, Reference template)
		{
			IPerformer performer = null;
			// The performer found by the check is discarded.
			return CanCreateReference(origin, container, refCollection, template, 
				out performer);
		}

		/// <summary>
		/// The origin is the child's entity and the destination is the container's entity.
		/// Performers are matched on both, the collection and the destination's language. Any
		/// exception, including one from a performer, is logged and swallowed.
		/// </summary>
		internal void PostCreateReference(Reference container, Reference child, 
			ReferenceCollection refCollection)
		{
			try
			{
				Entity origin = child.getEntity();
				Entity destination = container.getEntity();
				const string category = "PostCreateReference";
				ICollection performers = 
					GetAllSuitablePerformers(category, 
					origin.getMetaInfo(), 	destination.getMetaInfo(), refCollection.getMetaInfo(), 
						GetLanguage(destination));
				if(performers != null && performers.Count > 0)
				{
					IEnumerator enumerator = performers.GetEnumerator();
					while(enumerator.MoveNext())
					{
						IPerformer performer = (IPerformer)enumerator.Current;
						performer.Perform(PerformerAction.CreateElement,
							container, child, refCollection);
					}
				}
			}
			catch(Exception ex)
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException(
					"Model", this, ex);
			}
		}

		/// <summary>
		/// The language comes from the origin entity. The descriptor is [origin metainfo, container
		/// metainfo, collection metainfo, language].
		/// </summary>
		private bool CanCreateReference(Entity origin, 
			Reference container, ReferenceCollection refCollection, Reference template,
			out IPerformer performer)
		{
			bool result = false;
			string language = GetLanguage(origin);
			performer = GetPerformer (
				"CreateReference",
				origin.getMetaInfo(),
				container.getMetaInfo(),
				refCollection.getMetaInfo(),
				language);
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.CanCreateElement,
					origin, container, refCollection, template);
			}
			return result;
		}

		/// <summary>
		/// No permission step runs. The collection's metainfo comes before the reference's in the
		/// descriptor, and false is returned when no performer matches.
		/// </summary>
		internal bool DeleteReference(Reference reference, ReferenceCollection refCollection)
		{
			bool result = false;
			const string category = "DeleteReference";
			IPerformer performer = GetPerformer (
				category,
				refCollection.getMetaInfo(),
				reference.getMetaInfo());
			if(performer != null)
			{
				result = (bool)performer.Perform(PerformerAction.DeleteElement,
					reference, refCollection);
			}
			return result;
		}

		
		internal bool CanPasteShortcut(Element[] elements, Entity container,
			bool copying, Entity template) 
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanPasteShortcut(elements, container, copying,
				template, ref performer, ref data);
		}

		/// <summary>
		/// After the check, every "PrePasteShortcut" performer for the container gets PasteShortcut
		/// with the same data array before the primary. Their results are ignored.
		/// </summary>
		internal bool PasteShortcut(Element[] elements, Entity container,
			bool copying, Entity template) 
		{
			bool result = false;
			object[] data = null;
			IPerformer performer = null;
			if(CanPasteShortcut(elements, container, copying,
				template, ref performer, ref data))
			{
				const string prePasteCategory = "PrePasteShortcut";
				ICollection prePasteEntityPerformers = GetAllSuitablePerformers(prePasteCategory, 
				container.getMetaInfo(), GetLanguage(container));
				if(prePasteEntityPerformers != null && prePasteEntityPerformers.Count > 0)
				{
					IEnumerator enumerator = prePasteEntityPerformers.GetEnumerator();
					while(enumerator.MoveNext())
					{
						IPerformer prePasteEntityPerformer = (IPerformer)enumerator.Current;
						prePasteEntityPerformer.Perform(PerformerAction.PasteShortcut, data);
					}
				}

				result = (bool)performer.Perform(PerformerAction.PasteShortcut, 
					data);
			}

			return result;
		}

		/// <summary>
		/// The performer is keyed on the container's metainfo and language only. data is [elements,
		/// container, copying, template] and is left unset when no performer exists.
		/// </summary>
		bool CanPasteShortcut(Element[] elements, Entity container,
			bool copying, Entity template, ref IPerformer performer, ref object[] data) 
		{
			bool result = false;

			string language = GetLanguage(container);			

			performer = GetPerformer("PasteShortcut",
				container.getMetaInfo(), 
				language);
			if(performer != null)
			{
				data = new object[] {elements, container, copying,
									   template};
				result = (bool)performer.Perform(PerformerAction.CanPasteShortcut, 
					data);
			}

			return result;
		}

		/// <summary>
		/// The descriptor is [reference metainfo, metainfo of the referenced entity's parent,
		/// collection metainfo]. False is returned when no performer matches.
		/// </summary>
		internal bool MoveReference(Reference reference, Reference parentRef)
		{
			const string category = "MoveReference";
			IPerformer performer = GetPerformer(
				category, 
				reference.getMetaInfo(),
				reference.getEntity().getParent().getMetaInfo(),
				reference.getReferenceCollection().getMetaInfo());
			if(performer == null)
			{
				return false;
			}
			return (bool)performer.Perform(
				PerformerAction.MOVE_ELEMENT, 
				reference,
				parentRef);
		}
		#endregion

		#region move perfomers support

		internal bool CanMoveElement(Element element, Entity parent, Entity template)
		{
			ICollection performers;
			object[] data;
			// The performers and data built by the check are discarded.
			return CanMoveElement(element, parent, template, out performers, out data);
		}

		/// <summary>
		/// Instructs the model to move the element to another place.
		/// </summary>
		internal DescriptorPerformerPair[] MoveElement(Element element, 
			ref Entity container, Entity template)
		{
			ArrayList results = null;

			object[] data;
			ICollection performers;

			// CanMoveElement always builds data, so it can be read below even when the move is
			// refused.
			if(CanMoveElement(element, container, template, out performers, out data) &&
				performers != null)
			{
				IEnumerator enumer = performers.GetEnumerator();
				enumer.MoveNext();
				IPerformer primary = (IPerformer)enumer.Current;
				UniqueNameDescriptor result = (UniqueNameDescriptor)primary.Perform(
					PerformerAction.MOVE_ELEMENT, data);
				if(result != null)
				{
					results = new ArrayList();

					results.Add(new DescriptorPerformerPair(result, primary));

					// Unlike CreateEntity, one auxData array holding the primary's descriptor in
					// its last slot is shared by every aux performer.
					object[] auxData = new object[data.Length + 1];
					Array.Copy(data, 0, auxData, 0, data.Length);
					auxData[data.Length] = result;
					while(enumer.MoveNext())
					{
						IPerformer aux = (IPerformer)enumer.Current;
						UniqueNameDescriptor auxResult = 
							(UniqueNameDescriptor)aux.Perform(PerformerAction.MOVE_ELEMENT, auxData);
						if(auxResult != null)
						{
							results.Add(new DescriptorPerformerPair(auxResult, aux));
						}
					}
				}
			}

			// The container handed back is read from slot 1 of the data array that was passed to
			// the primary, and not from the original parameter.
			container = data[1] as Entity;

			if (results != null)
			{
				return (DescriptorPerformerPair[])results.ToArray(typeof(DescriptorPerformerPair));
			}

			// When the check fails or the primary returns null, the shared empty pair array is
			// returned.
			return UinDescriptorTable.EMPTY_UINPAIR_ARRAY;
		}

		/// <summary>
		/// Uses "PasteElement" and "PasteElementAuxiliary" performers for the element's entity and
		/// the target container. data is [element, container, null, template], with the buffer slot
		/// empty. Only the primary answers CAN_MOVE_ELEMENT.
		/// </summary>
		bool CanMoveElement(Element element, Entity container, Entity template,
			out ICollection performers, out object[] data)
		{
			bool result = false;

			Entity entity = ModelSearchHelper.GetEntity(element);
			string language = GetLanguage(entity);

			performers = findPairedPerformers("PasteElement", "PasteElementAuxiliary", entity, 
				container, language);
			data = new object[] {element, container, null, template};
			if(performers != null)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				if(enumerator.MoveNext())
				{
					IPerformer p = (IPerformer)enumerator.Current;
					result = (bool)p.Perform(PerformerAction.CAN_MOVE_ELEMENT, 
						data);
				}
			}

			return result;
		}

		/// <summary>
		/// Every "PostMove" performer matching the moved entity and its language gets MOVE_ELEMENT
		/// with the old uin, the old parent and the parent reference.
		/// </summary>
		internal void PostMoveElement(Entity movedEntity, string oldUin, Entity oldParent, Reference parentReference)
		{
			const string category = "PostMove";
			ICollection performers = 
				GetAllSuitablePerformers(category, movedEntity.getMetaInfo(), GetLanguage(movedEntity));
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					performer.Perform(PerformerAction.MOVE_ELEMENT,
						movedEntity, oldUin, oldParent, parentReference);
				}
			}
		}
		#endregion move perfomers support

		#region copy perfomers support

		internal bool CanCopyElement(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanCopyElement(element, container, buffer, template,
				out performer, out data);
		}

		/// <summary>
		/// Instructs the model to copy the element to another place.
		/// </summary>
		internal Element CopyElement(Element element, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			// A single "PasteElement" performer copies the element; no auxiliaries run. The result
			// is null when the check fails.
			Element result = null;
			object[] data = null;
			IPerformer performer = null;
			if(CanCopyElement(element, container, buffer, template,
				out performer, out data))
			{
				result = (Element)performer.Perform(PerformerAction.COPY_ELEMENT,
					data);
			}

			return result;
		}

		/// <summary>
		/// data is [element, container, buffer, template]. It is explicitly set to null when no
		/// performer exists, because it is an out parameter.
		/// </summary>
		bool CanCopyElement(Element element, Entity container,
			IClipboardBuffer buffer, Entity template, out IPerformer performer, out object[] data)
		{
			bool result = false;

			Entity entity = ModelSearchHelper.GetEntity(element);
			string language = GetLanguage(entity);

			performer = GetPerformer("PasteElement",
				entity.getMetaInfo(), 
				container.getMetaInfo(),
				language);
			if(performer != null)
			{
				data = new object[] {element, container, buffer, template};
				result = (bool)performer.Perform(PerformerAction.CAN_COPY_ELEMENT, 
					data);
			}
			else
			{
				data = null;
			}

			return result;
		}

		internal bool CanCopyToClipboard(Element element)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanCopyToClipboard(element, out performer, out data);
		}

		internal bool CopyToClipboard(Element element)
		{
			bool result = false;
			object[] data = null;
			IPerformer performer = null;
			if(CanCopyToClipboard(element, out performer, out data))
			{
				result = (bool)performer.Perform(PerformerAction.COPY_TO_CLIPBOARD,
					data);
			}

			return result;
		}
		/// <summary>
		/// Copy and cut both look up the "PASTE_TO_CLIPBOARD" category for the element's entity;
		/// they differ only in the actions sent.
		/// </summary>
		bool CanCopyToClipboard(Element element, out IPerformer performer, out object[] data)
		{
			bool result = false;

			Entity entity = ModelSearchHelper.GetEntity(element);
			string language = GetLanguage(entity);

			performer = GetPerformer("PASTE_TO_CLIPBOARD",
				entity.getMetaInfo(), 
				language);
			if(performer != null)
			{
				data = new object[] {element};
				result = (bool)performer.Perform(PerformerAction.CAN_COPY_TO_CLIPBOARD, 
					data);
			}
			else
			{
				data = null;
			}

			return result;
		}

		internal bool CanCutToClipboard(Element element)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanCutToClipboard(element, out performer, out data);
		}

		internal bool CutToClipboard(Element element)
		{
			bool result = false;
			object[] data = null;
			IPerformer performer = null;
			if(CanCutToClipboard(element, out performer, out data))
			{
				result = (bool)performer.Perform(PerformerAction.CUT_TO_CLIPBOARD,
					data);
			}

			return result;
		}
		/// <summary>
		/// Uses the same lookup as CanCopyToClipboard but asks CAN_CUT_TO_CLIPBOARD.
		/// </summary>
		bool CanCutToClipboard(Element element, out IPerformer performer, out object[] data)
		{
			bool result = false;

			Entity entity = ModelSearchHelper.GetEntity(element);
			string language = GetLanguage(entity);

			performer = GetPerformer("PASTE_TO_CLIPBOARD",
				entity.getMetaInfo(), 
				language);
			if(performer != null)
			{
				data = new object[] {element};
				result = (bool)performer.Perform(PerformerAction.CAN_CUT_TO_CLIPBOARD, 
					data);
			}
			else
			{
				data = null;
			}

			return result;
		}

		internal bool CanCopy(Element[] elements, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanCopy(elements, container, buffer, template,
				out performer, out data);
		}

		/// <summary>
		/// After the check, every "PrePaste" performer for the container gets COPY_ELEMENT with the
		/// same data before the primary. The primary's result is cast to Element[].
		/// </summary>
		internal Element[] Copy(Element[] elements, Entity container,
			IClipboardBuffer buffer, Entity template)
		{
			Element[] result = null;
			object[] data = null;
			IPerformer performer = null;
			if(CanCopy(elements, container, buffer, template,
				out performer, out data))
			{
				const string prePasteCategory = "PrePaste";
				ICollection prePasteEntityPerformers = GetAllSuitablePerformers(prePasteCategory, 
				container.getMetaInfo(), GetLanguage(container));
				if(prePasteEntityPerformers != null && prePasteEntityPerformers.Count > 0)
				{
					IEnumerator enumerator = prePasteEntityPerformers.GetEnumerator();
					while(enumerator.MoveNext())
					{
						IPerformer prePasteEntityPerformer = (IPerformer)enumerator.Current;
						prePasteEntityPerformer.Perform(PerformerAction.COPY_ELEMENT, data);
					}
				}

				result = (Element[])performer.Perform(PerformerAction.COPY_ELEMENT,
					data);
			}

			return result;
		}

		/// <summary>
		/// The "Paste" performer is keyed on the container only. data is [elements, container,
		/// buffer, template].
		/// </summary>
		bool CanCopy(Element[] elements, Entity container,
			IClipboardBuffer buffer, Entity template, out IPerformer performer, out object[] data)
		{
			bool result = false;

			string language = GetLanguage(container);
			performer = GetPerformer("Paste",
				container.getMetaInfo(), language);
			
			if(performer != null)
			{
				data = new object[] {elements, container, buffer, template};
				result = (bool)performer.Perform(PerformerAction.CAN_COPY_ELEMENT, 
					data);
			}
			else
			{
				data = null;
			}

			return result;
		}

		internal bool CanMove(Element[] elements, Entity container,
			Entity template)
		{
			IPerformer performer = null;
			object[] data = null;
			// The performer and data built by the check are discarded.
			return CanMove(elements, container, template,
				out performer, out data);
		}

		/// <summary>
		/// Uses the same "PrePaste" pre-step as Copy but sends MOVE_ELEMENT, with a null buffer
		/// slot in data.
		/// </summary>
		internal Element[] Move(Element[] elements, Entity container, 
			Entity template)
		{
			Element[] result = null;
			object[] data = null;
			IPerformer performer = null;
			if(CanMove(elements, container, template,
				out performer, out data))
			{
				const string prePasteCategory = "PrePaste";
				ICollection prePasteEntityPerformers = GetAllSuitablePerformers(prePasteCategory, 
				container.getMetaInfo(), GetLanguage(container));
				if(prePasteEntityPerformers != null && prePasteEntityPerformers.Count > 0)
				{
					IEnumerator enumerator = prePasteEntityPerformers.GetEnumerator();
					while(enumerator.MoveNext())
					{
						IPerformer prePasteEntityPerformer = (IPerformer)enumerator.Current;
						prePasteEntityPerformer.Perform(PerformerAction.MOVE_ELEMENT, data);
					}
				}

				result = (Element[])performer.Perform(PerformerAction.MOVE_ELEMENT,
					data);
			}

			return result;
		}

		bool CanMove(Element[] elements, Entity container, Entity template, 
			out IPerformer performer, out object[] data)
		{
			bool result = false;

			string language = GetLanguage(container);
			performer = GetPerformer("Paste",
				container.getMetaInfo(), language);
			
			if(performer != null)
			{
				data = new object[] {elements, container, null, template};
				result = (bool)performer.Perform(PerformerAction.CAN_MOVE_ELEMENT, 
					data);
			}
			else
			{
				data = null;
			}

			return result;
		}

		#endregion copy perfomers support

		#region refcollection events performers support

		/// <summary>
		/// Only the initialized and modified events report the combined answer; reload and unload
		/// ignore it.
		/// </summary>
		internal bool RefCollectionInitialized(ReferenceCollection refCollection)
		{
			return invokeRefCollectionPerformers(refCollection, null, 
				PerformerAction.OBJECT_INITIALIZED);
		}

		internal void RefCollectionReloaded(ReferenceCollection refCollection)
		{
			invokeRefCollectionPerformers(refCollection, null, 
				PerformerAction.OBJECT_RELOADED);
		}

		internal void RefCollectionUnloaded(ReferenceCollection refCollection)
		{
			invokeRefCollectionPerformers(refCollection, null, 
				PerformerAction.OBJECT_UNLOADED);
		}

		internal bool RefCollectionModified(ReferenceCollection refCollection, 
			ElementDelta delta)
		{
			return invokeRefCollectionPerformers(refCollection, delta, 
				PerformerAction.ReferenceListChanged);
		}

		/// <summary>
		/// Stops at the first performer that returns false. With no performers it returns false;
		/// otherwise it returns the last answer given. For example, answers true, false, true mean
		/// the third is never called and the result is false.
		/// </summary>
		internal bool invokeRefCollectionPerformers(ReferenceCollection refCollection, 
			ElementDelta delta, PerformerAction action)
		{
			bool result = false;
			const string category = "RefCollection";
			ICollection performers = GetHighPriorityPerformers(category, 
				refCollection.getMetaInfo());
			if(performers != null && performers.Count > 0)
			{
				IEnumerator enumerator = performers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					IPerformer performer = (IPerformer)enumerator.Current;
					result = (bool)performer.Perform(action,
						refCollection, delta);
					if(!result)
					{
						break;
					}
				}
			}

			return result;
		}
		#endregion

		#region missing perfomers support

		/// <summary>
		/// Finds an element with the specified fully qualified name.
		/// </summary>
		/// <param name="fqn"></param>
		/// <param name="scopes"></param>
		/// <returns></returns>
		internal DescriptorPerformerPair[] FindElementByFqn(string fqn, params Element [] scopes)
		{
			// A null fqn gives an empty array. Otherwise every "FindElement" performer matched on
			// "*" is asked, and each non-null descriptor is kept with its performer.
			ArrayList results = new ArrayList();
			if( fqn != null )
			{
				const string category = "FindElement";
				ICollection performers = GetAllSuitablePerformers(category, new object[]{"*"});
				if( performers.Count > 0)
				{
					foreach(IPerformer performer in performers)
					{
						UniqueNameDescriptor descr = 
							(UniqueNameDescriptor)performer.Perform(PerformerAction.FIND_ELEMENT_BY_FQN,
							fqn, scopes);
						if(descr != null)
						{
							results.Add(new DescriptorPerformerPair(descr, performer));
						}
					}
				}
			}
			return (DescriptorPerformerPair[])results.ToArray(typeof(DescriptorPerformerPair));
		}

		internal DescriptorPerformerPair[] FindElementByUin(string uin)
		{
			// A recursive lookup of a uin already in progress returns null, not an empty array, so
			// callers must handle both.
			if(myFindElementWatcher.Contains(uin))
			{
				return null;
			}

			ArrayList results = new ArrayList();

			try
			{
				myFindElementWatcher.Add(uin);

				// The text before the first ':' selects the performers. For example, "abc:123"
				// matches on ["abc"]. A uin with no ':' gives an empty array.
				if(uin != null && uin.IndexOf(":") != -1)
				{
					const string category = "FindElement";
					ICollection performers = GetAllSuitablePerformers(category, 
						new object[]{uin.Substring(0, uin.IndexOf(":"))});
					if(performers.Count > 0)
					{
						foreach(IPerformer performer in performers)
						{
							UniqueNameDescriptor descr = 
								(UniqueNameDescriptor)performer.Perform(PerformerAction.FIND_ELEMENT_BY_UIN,
								uin);
							if(descr != null)
							{
								results.Add(new DescriptorPerformerPair(descr, performer));
							}
						}
					}
				}
			}
			finally
			{
				// Removal happens in finally, so a throwing performer does not leave the uin
				// blocked.
				myFindElementWatcher.Remove(uin);
			}

			return (DescriptorPerformerPair[])results.ToArray(typeof(DescriptorPerformerPair));
		}

		/// <summary>
		/// Instructs the model to reload the element.
		/// </summary>
		internal DescriptorPerformerPair[] ReloadElement(Entity entity)
		{
			// Uses "ReloadElement" and "ReloadElementAuxiliary" performers for the entity and its
			// parent. The primary gets [entity], and each aux gets [entity, primary descriptor]. A
			// null primary result or a missing performer is logged and gives an empty array.
			ArrayList result = null;

			string language = GetLanguage(entity);
			ICollection performers = findPairedPerformers("ReloadElement", "ReloadElementAuxiliary", entity,
				entity.getParent(), language);
			// findPairedPerformers never returns null, so enumerating without a check is fine
			// here.
			IEnumerator enumerator = performers.GetEnumerator();

			result = new ArrayList();
			if(enumerator.MoveNext())
			{
				object[] data = new object[] {entity};
				IPerformer primary = (IPerformer)enumerator.Current;
				UniqueNameDescriptor descr = 
					(UniqueNameDescriptor)primary.Perform(PerformerAction.RESTORE_ELEMENT,
					data);
				if(descr != null)
				{
					DescriptorPerformerPair pair = new DescriptorPerformerPair(descr, primary);
					result.Add(pair);

					object[] auxData = new object[data.Length + 1];
					Array.Copy(data, 0, auxData, 0, data.Length);
					auxData[auxData.Length-1] = descr;

					while(enumerator.MoveNext())
					{
						IPerformer aux = (IPerformer)enumerator.Current;
						UniqueNameDescriptor auxDescr = (UniqueNameDescriptor)aux.Perform(PerformerAction.RESTORE_ELEMENT,
							auxData);
						if(auxDescr != null)
						{
							result.Add(new DescriptorPerformerPair(auxDescr, aux));
						}
					}
				}
				else
				{
					
					Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(
						Elrevia.Together.InternalAPI.Diagnostics.Log.Level.HighSeverityError, 
						"Logic error", 
						"Model", 
						this, 
						"PerformerLauncher.ReloadElement Null descriptor from ReloadElement", 
						"Entity being reloaded: {0}", entity
						);
				}
			}
			else
			{
				Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(
					Elrevia.Together.InternalAPI.Diagnostics.Log.Level.MediumSeverityError, 
					"Logic error", 
					"Model", 
					this, 
					"PerformerLauncher.ReloadElement: no performer found", 
					"Entity being reloaded: {0}", entity
					);
			}

			return (DescriptorPerformerPair[])result.ToArray(typeof(DescriptorPerformerPair));
		}

		/// <summary>
		/// What each descriptor position means is settled by the registry and by how performers are
		/// registered; these three methods only pass them on.
		/// </summary>
		internal IPerformer GetPerformer(string category, params object[] descr)
		{
			return myModel.ModelRegistry.getPerformer(category, descr);
		}

		internal ICollection GetAllSuitablePerformers(string category, params object[] descr)
		{
			return myModel.ModelRegistry.getAllSuitablePerformers(category, descr);
		}

		internal ICollection GetHighPriorityPerformers(string category, params object[] descr)
		{
			return myModel.ModelRegistry.getHighPriorityPerformers(category, descr);
		}

		#endregion missing ops. support

		#region Data member

		private IModelEx myModel;
		/// <summary>
		/// Holds the uins whose FindElementByUin lookup is currently in progress.
		/// </summary>
		private Hashset myFindElementWatcher = new Hashset();
		/// <summary>
		/// Holds the entities whose "$registrationClass" value is currently being computed by
		/// GetPropertyValue.
		/// </summary>
		private Hashset myCircleResolver = new Hashset();

		#endregion

		/// <summary>
		/// Reads the entity's "$language" property, which most descriptors carry as a key. A null
		/// entity gives null.
		/// </summary>
		private string GetLanguage(Entity entity)
		{
			string language = null;
			if(entity != null)
			{
				language = entity.getPropertyValue("$language");
			}
			return language;
		}
	}
}
