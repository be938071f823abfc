/*
 * Implements a model element as a wrapper around a unique-name registry item and the model that
 * owns it. Identity, equality and the text shown by ToString come from the registry item. String
 * properties are read through a per-element cache backed by the model's launcher. Property writes
 * run inside a model transaction and, when the element's UIN changes, trigger a registry rehash,
 * cache clearing for this element and for entities whose source or destination is this element,
 * and change notifications. Deletion, cut state and metadata are left to subclasses through the
 * protected Do* and reset hooks.
 */
namespace Elrevia.Together.Model3.Elements
{
	using System;
	using System.Text;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
	using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
	using Elrevia.Together.InternalAPI.Diagnostics;
	using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
	using Elrevia.Together.Model3.Uniquename;
	using Elrevia.Together.InternalAPI.Util.Persistence;

	/// <summary>
	/// Equality, hashing and Id all go through the registry item, so an element needs one before it
	/// is compared or hashed.
	/// </summary>
	class ElementImpl : Element, PropertyMap, PropertyCache, IComparable
	{
		/// <summary>
		/// The chained this() runs first and creates the property cache. The registry item is then
		/// given a back-link to this element, which is what lets getParent and ParentElement turn a
		/// parent registry item back into its element.
		/// </summary>
		internal ElementImpl (Elrevia.Together.Model3.Uniquename.IUINRegistryItem objRegistryItem, IModelEx objModel):this()
		{
			myRegistryItem = objRegistryItem;
			myModel = objModel;
			if (myRegistryItem != null)
				myRegistryItem.setModelElement(this);
		}

		/// <summary>
		/// Creates the weak-reference cache sized by InitialPropertyCacheSize, a virtual member
		/// read here while the object is still being constructed.
		/// </summary>
		protected ElementImpl()
		{
			this.myProperties = new WeakRefPropertyCache(this, this.InitialPropertyCacheSize);
		}

		/// <summary>
		/// An override runs before the subclass constructor body, so it must not depend on fields
		/// that body sets.
		/// </summary>
		protected virtual int InitialPropertyCacheSize
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Two ElementImpl objects are equal when their registry IDs match, even if they are
		/// different instances. Any other object falls back to reference equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool bRes = false;
			ElementImpl element = obj as ElementImpl;
			if(element != null)
			{
				bRes = (Id == element.Id);
			}
			else
			{
				bRes = base.Equals (obj);
			}
			return bRes;
		}

		/// <summary>
		/// Returns the registry ID, so the hash stays consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return Id;
		}

		/// <summary>
		/// Builds a debug line such as "E42: m=&lt;metaclass&gt;; n=&lt;name&gt;; descr=d1,d2" for
		/// an entity with ID 42. Any exception is swallowed, so partial text or an empty string may
		/// come back.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder ();
			try
			{
				if (this.myRegistryItem != null)
				{
					string sType = "?";
					// The checks run in this order, so an object that is both a
					// ReferenceCollection and an Entity is tagged "RC".
					if (this is ReferenceCollection)
						sType = "RC";
					else if(this is Entity)
						sType = "E";
					else if(this is Reference)
						sType = "R";
					builder.AppendFormat ("{0}{1}: m={2}; n={3}; ", sType,
						myRegistryItem.getID(), myRegistryItem.getMetaclass(),
						(isDeleted()) ? "<DELETED>" : myRegistryItem.getName());
					UniqueNameDescriptor[] arrDesc = this.RegistryItem.getDescriptors();
					if (arrDesc != null)
					{
						builder.Append ("descr=");
						for (int i = 0; i < arrDesc.Length; i++)
						{
							builder.Append (arrDesc[i].ToString());
							if (i + 1 < arrDesc.Length)
							{
								builder.Append (",");
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return builder.ToString();
		}

		/// <summary>
		/// Every pair of elements compares as equal here. Subclasses override this to give a real
		/// ordering.
		/// </summary>
		public virtual int CompareTo (object obj)
		{
			return 0; 
		}

		public virtual UniqueName getUniqueName()
		{
			return this.myRegistryItem;
		}

		/// <summary>
		/// Only a parent whose model element is an Entity is returned. Any other kind of parent
		/// gives null. This throws if the registry item is null.
		/// </summary>
		public Entity getParent()
		{
			Entity entity = null;
			Elrevia.Together.Model3.Uniquename.IUINRegistryItem objParent = this.myRegistryItem.getParent();

			if (objParent != null)
			{
				entity = objParent.getModelElement () as Entity;		
			}
			return entity;
		}

		public Model getModel()
		{
			return this.myModel;
		}

		/// <summary>
		/// Stores whatever DoDelete reports. The base hook returns false, so unless it is
		/// overridden, calling delete clears the flag rather than setting it.
		/// </summary>
		public void delete()
		{
			this.m_blnDeleted = this.DoDelete();
		}
		
		public bool canDelete()
		{
			return this.DoCanDelete();
		}

		public bool isDeleted()
		{
			return this.DoIsDeleted();
		}

		/// <summary>
		/// Reads the map without creating it, so an element with no object properties returns null.
		/// </summary>
		public Object getObjectPropertyValue(String propertyName)
		{
			Object objValue = null;

			if (this.myObjectProperties != null)
			{
				objValue = this.myObjectProperties[propertyName];
			}
			return objValue;
		}

		public Enumeration objectPropertyValues (String propertyName)
		{
			return null;
		}

		/// <summary>
		/// Only a null name is rejected, which makes setObjectPropertyValue ignore null names
		/// silently.
		/// </summary>
		public bool canSetObjectPropertyValue(String propertyName, object propertyValue)
		{
			return (propertyName != null);
		}

		/// <summary>
		/// The ObjectProperties getter creates the backing Hashtable on first write.
		/// </summary>
		public void setObjectPropertyValue(String propertyName, Object propertyValue)
		{
			if (canSetObjectPropertyValue(propertyName, propertyValue))
			{
				this.ObjectProperties[propertyName] = propertyValue;
			}
		}

		public bool IsCut()
		{
			return this.DoIsCut();
		}

		/// <summary>
		/// Core properties are computed on every read and never enter the cache. All other
		/// properties go through InternalGetProperty.
		/// </summary>
		public virtual String getPropertyValue(String propertyName)
		{
            // Core properties are resolved first of all
			if (CorePropertySupport.IsCoreProperty(propertyName))
            {
                return CorePropertySupport.GetPropertyValue(propertyName, this);
            }
			return this.InternalGetProperty(propertyName);
		}

		/// <summary>
		/// On a cache miss, the launcher is asked for the value and the result is stored. The weak
		/// cache never reports a null value as present, so a property whose value is null is
		/// fetched from the launcher on every read.
		/// </summary>
		internal String InternalGetProperty(string sPropertyName)
		{
			bool bContains = false;
			string sPropertyValue = this.PropertyCache.GetValue(sPropertyName, ref bContains);
			if (! bContains)
			{
				sPropertyValue = this.ModelRef.Launcher.GetPropertyValue(this, sPropertyName);
				this.PropertyCache.SetValue(sPropertyName, sPropertyValue);
			}
			return sPropertyValue;
		}

		/// <summary>
		/// The adapter holds the value read at this moment and does not update when the property
		/// changes later.
		/// </summary>
		public Property getProperty (String propertyName)
		{
			String sPropertyValue = getPropertyValue(propertyName);
			return new PropertyAdapter(propertyName, sPropertyValue , this);
		}

		public virtual PropertyEnumeration properties()
		{
			return properties(null);
		}

		public virtual PropertyEnumeration properties (String propertyName)
		{
			return this.ModelRef.Launcher.GetProperties (this, propertyName);
		}

		public virtual ICollection propertyNames()
		{
			return this.ModelRef.Launcher.GetPropertyNames(this);
		}

		/// <summary>
		/// Core properties and deleted elements always refuse the change. Anything else is decided
		/// by the launcher.
		/// </summary>
		public virtual bool canSetPropertyValue(string propertyName, string propertyValue, Element template)
		{
			bool result;

            if (CorePropertySupport.IsCoreProperty(propertyName) || isDeleted())
            {
                result = false;
            }
            else
            {
			    result = this.ModelRef.Launcher.CanSetPropertyValue (this, propertyName, propertyValue, template);
            }
			return result;
		}

		public virtual bool canSetPropertyValue (String propertyName, String propertyValue)
		{
			return canSetPropertyValue (propertyName, propertyValue, null);
		}

		public virtual Property setPropertyValue (String propertyName, String propertyValue)
		{
			return setPropertyValue (propertyName, propertyValue, null);
		}

		/// <summary>
		/// Returns null for core properties, when the transaction does not begin, or when the
		/// launcher rejects the change. Otherwise it returns the launcher's property.
		/// </summary>
		public virtual Property setPropertyValue (String propertyName, String propertyValue, Element template)
        {
            Property property = null;

            if (CorePropertySupport.IsCoreProperty(propertyName))
            {
                return null;
			}

			// The UIN is captured before the change so the code can detect whether it was renamed.
			string currentUin = this.RegistryItem.getUin (); // Get current UIN
			bool isShared = false;
			bool ignoreUIN = false;
			if (template != null)
			{
				// A template that carries a SciElement or DSElement object property marks the
				// change as shared. Shared changes still commit but skip the post-change
				// notifications.
				isShared  = (true == (template.getObjectPropertyValue("SciElement") != null)
					|| (template.getObjectPropertyValue("DSElement") != null));
			}

            try
            {
                // When BeginTransaction returns false, nothing is changed and null is returned.
                if (this.ModelRef.BeginTransaction())
                {
					// The old value must be read before the set, because InternalSetProperty drops
					// the cached entry.
					string oldPropertyValue = getPropertyValue(propertyName);
                    property = this.InternalSetProperty(propertyName, propertyValue, template);

					// Compare new UIN with initial. Notification needed only for real changes. 
					string newUin = this.RegistryItem.getUin (); 
					// A real $name change normally produces a new UIN. If it does not, and the UIN
					// does not start with "design", the descriptors' cached UINs are cleared and
					// the UIN is read again.
					if (! isShared && newUin == currentUin &&  oldPropertyValue != propertyValue && propertyName == "$name"
						&& (!((string)currentUin).StartsWith ("design")))
					{
						GlobalLog.Instance.Trace (Log.Level.LowSeverityError, "Logic error", "Model", this, "Name changed, UIN did not", "UIN WAS NOT CHANGED AT NAME CHANGING, uin: {0}, old name: {1}, new name: {2}",
							newUin, oldPropertyValue, propertyValue);
						// we need to clear UIN in all descriptors
						UniqueNameDescriptor[] uinDescriptors = RegistryItem.getDescriptors ();
						foreach (UniqueNameDescriptor descriptor in uinDescriptors)
							descriptor.ClearUinCache ();
						newUin =  this.RegistryItem.getUin (); 
						// If the UIN still matches, ignoreUIN forces the rehash branch anyway so
						// the registry is refreshed after the rename.
						if (newUin == currentUin) // Still not changed
						{
							GlobalLog.Instance.Trace (Log.Level.LowSeverityError, "Logic error", "Model", this, "UIN not changed after UIN cache cleanup", "During name change, after clearing of UIN cache UIN is still not changed; uin: {0}, old name: {1}, new name: {2}",
							newUin, oldPropertyValue, propertyValue);
							ignoreUIN = true;
						}
					}

					// Update runs first so subclass state is refreshed. The cache is then cleared,
					// and only after that is the registry rehashed under the new UIN.
					if (newUin != currentUin || ignoreUIN)
					{
						this.Update ();
                        // clearing the property caches is done just after updating. When editing a name, the $qualifiedName cache should be empty
                        // after renaming the method (not only editing the name, but also confirming with ENTER or focus lost)
						this.PropertyCache.Clear (); 
                        GlobalLog.Instance.Trace (Log.Level.Info, "Info", "Model", this, "Rename: before rehash", "Before rehash: olduin={0}, newuin={1}", currentUin, newUin);
                        this.ModelRef.Registry.Rehash (this.RegistryItem);
                        GlobalLog.Instance.Trace (Log.Level.Info, "Info", "Model", this, "Rename: after rehash", "After rehash: olduin={0}, newuin={1}", currentUin, newUin);

						// Other entities whose source or destination is this element cache text
						// derived from its name, so their caches are cleared as well. The
						// unique-name notification is sent only if the set succeeded.
						if (this is EntityImpl)
						{
							this.clearParticipantsPropertyCaches (this as EntityImpl);
							if (property != null)
                                this.ModelRef.Launcher.PostUniqueNameChange (this as EntityImpl, newUin, currentUin); 
						}
					}
					
					// For a non-shared change, listeners receive the old and new values, the
					// transaction records the change, and dependent links are refreshed before the
					// commit.
					if (property != null)
                    {
                        if (!isShared)
                        {
                            string newPropertyValue = property.getValue();
                            this.ModelRef.Launcher.PostSetPropertyValue (this, propertyName, newPropertyValue, oldPropertyValue); 
                            this.ModelRef.TransactionHelper.PropertyChanged(this);

                            // now clearing all the property cache - this is needed so that the UML.Link.$qualifiedName is updated after
                            // renaming the participants.
                            this.ModelRef.LinkBooster.UpdateDependant(this);
                        }
                        // the transaction is commited only if some property was altered
                        this.ModelRef.CommitTransaction();
                    }
                    else
                    {
                        // A null property means nothing changed, so the transaction is rolled
                        // back.
                        this.ModelRef.RollbackTransaction();
                    }
                }
            }
            catch (VetoException e)
            {
                // A veto is rolled back and passed on to the caller.
                this.ModelRef.RollbackTransaction();
                throw e;
            }
            catch (Exception e)
            {
                // Any other failure is rolled back and logged without rethrowing. The property
                // obtained before the failure, which may be non-null, is still returned.
                this.ModelRef.RollbackTransaction();
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("Model", this, e);
            }
            return property;
        }

        /// <summary>
        /// Lets code that changed the UIN outside setPropertyValue run the same rehash and
        /// notification steps. Nothing happens when the UIN is unchanged.
        /// </summary>
        internal void ProcessUinChanges (string oldUin)
        {
            string currentUin = this.getUniqueName().getUin ();
            if (oldUin != currentUin)
            {
                // The result of BeginTransaction is not checked here, unlike in setPropertyValue.
                this.ModelRef.BeginTransaction();
                this.PropertyCache.Clear ();
                this.ModelRef.Registry.Rehash (this.RegistryItem);

                if (this is EntityImpl)
                {
                    this.clearParticipantsPropertyCaches (this as EntityImpl);
                    this.ModelRef.Launcher.PostUniqueNameChange (this as EntityImpl, currentUin, oldUin); 
                }

                string projectName;
		        // The old name is rebuilt from the old UIN. For a Project element, the project
		        // name returned through the out parameter is used instead of the qualified form.
		        string nameVal = UniqueNameUtil.convertUin2Qualified (oldUin, out projectName);
                if(this.getUniqueName().getMetaclass() == "Project")
                {
                    nameVal = projectName;
                }

                // if $name has changed, update it
                string newNameVal = this.getPropertyValue("$name");
                // $name listeners are notified only when the rebuilt old name differs from the
                // current $name.
                if(nameVal != newNameVal)
                {
                    this.ModelRef.Launcher.PostSetPropertyValue(this, "$name", newNameVal, nameVal);
                    this.ModelRef.TransactionHelper.PropertyChanged(this);
                    // now clearing all the property cache - this is needed so that the UML.Link.$qualifiedName is updated after
                    // renaming the participants.
                    this.ModelRef.LinkBooster.UpdateDependant(this);
                }

                this.ModelRef.CommitTransaction();
            }
        }

		/// <summary>
		/// The cached entry is removed after the launcher sets the value, so the next read fetches
		/// the new value.
		/// </summary>
		private Property InternalSetProperty(String propertyName, String propertyValue, Element template)
		{
			Property property = this.ModelRef.Launcher.SetPropertyValue (this, propertyName, propertyValue, template);
			this.PropertyCache.Remove (propertyName);
			return property;			
		}

		/// <summary>
		/// Removes the cached entry even when only a check is being made, so the next read goes
		/// back to the launcher.
		/// </summary>
		public virtual bool canAddProperty (String propertyName, String propertyValue)
		{
            if (CorePropertySupport.IsCoreProperty(propertyName) || isDeleted())
            {
                return false;
            }
            this.PropertyCache.Remove(propertyName);
            return this.ModelRef.Launcher.CanAddProperty(this, propertyName, propertyValue);
        }

		/// <summary>
		/// Follows the same transaction and rehash steps as setPropertyValue, but the UIN
		/// consistency check applies to "$Params". Listeners receive null as the old value. A core
		/// property name leaves property null, so the transaction is rolled back.
		/// </summary>
		public virtual Property addProperty (String propertyName, String propertyValue)
		{
			GlobalLog.Instance.Trace (Log.Level.Info, "Info", "Model", this, "Add property", "Add property: name={0}, val={1}, id={2}, this={3}", propertyName, propertyValue, this.Id, this);
            Property property = null;
			string currentUin = this.RegistryItem.getUin (); // Get current UIN

			bool ignoreUIN = false;
            try
            {
                // make the access atomic, as we want to use the updated UIN
                if (this.ModelRef.BeginTransaction())
                {
                    if (! CorePropertySupport.IsCoreProperty(propertyName))
                    {
                        property = this.InternalAddProperty(propertyName, propertyValue);

					    // Compare new UIN with initial. Notification needed only for real changes. 
					    string newUin = this.RegistryItem.getUin (); 
                        // Adding $Params is expected to change the UIN. If it does not, and the
                        // UIN does not start with "design", the descriptor UIN caches are cleared
                        // and the UIN is read again, as for $name in setPropertyValue.
                        if (newUin == currentUin && propertyName == "$Params"
							&& (!((string)currentUin).StartsWith ("design")))
						{
							GlobalLog.Instance.Trace (Log.Level.LowSeverityError, "Logic error", "Model", this, "Uin not changed after adding parameters", "Uin not changed after adding parameters. UIN={0}",
								newUin);
							// we need to clear UIN in all descriptors
							UniqueNameDescriptor[] uinDescriptors = RegistryItem.getDescriptors ();
							foreach (UniqueNameDescriptor descriptor in uinDescriptors)
								descriptor.ClearUinCache ();
							newUin =  this.RegistryItem.getUin (); 
							if (newUin == currentUin) // Still not changed
							{
								GlobalLog.Instance.Trace (Log.Level.LowSeverityError, "Logic error", "Model", this, "UIN not changed after UIN cache cleanup", "During name change, after clearing of UIN cache UIN is still not changed; uin: {0}",
									newUin);
								ignoreUIN = true;
							}
                        }

						// Unlike setPropertyValue, this branch does not call Update before
						// rehashing, and it sends the unique-name notification regardless of
						// whether property is null.
						if (newUin != currentUin || ignoreUIN)
						{
							this.PropertyCache.Clear ();
                            GlobalLog.Instance.Trace (Log.Level.Info, "Info", "Model", this, "Parameter change/rehash", "Before rehash olduin={0}, newUin={1}", currentUin, newUin);
                            this.ModelRef.Registry.Rehash (this.RegistryItem);

                            GlobalLog.Instance.Trace (Log.Level.Info, "Info", "Model", this, "Parameter change/rehash", "After rehash, mark.");

							if (this is EntityImpl)
							{
								this.clearParticipantsPropertyCaches (this as EntityImpl);
                                this.ModelRef.Launcher.PostUniqueNameChange (this as EntityImpl, newUin, currentUin); 
							}
						}
                    }

				    if (property != null)
				    {
				        // Here the transaction records the change before PostSetPropertyValue
				        // runs, which is the reverse of the order in setPropertyValue.
				        this.ModelRef.TransactionHelper.PropertyChanged(this);
                        string newPropertyValue = property.getValue();
                        this.ModelRef.Launcher.PostSetPropertyValue (this, propertyName, newPropertyValue, null); 

                        // now clearing all the property cache - this is needed so that the UML.Link.$qualifiedName is updated after
                        // renaming the participants.
                        this.ModelRef.LinkBooster.UpdateDependant(this);

				        // the transaction is commited only if some property was altered
				        this.ModelRef.CommitTransaction();
				    }
				    else
				    {
				        this.ModelRef.RollbackTransaction();
				    }
                }
            }
            catch (VetoException e)
            {
                this.ModelRef.RollbackTransaction();
                throw e;
            }
            catch (Exception e)
            {
                this.ModelRef.RollbackTransaction();
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("Model", this, e);
            }
            return property;
		}

		/// <summary>
		/// The cached entry is dropped before the launcher adds the property.
		/// </summary>
		private Property InternalAddProperty(String sPropertyName, String sPropertyValue)
		{
			this.PropertyCache.Remove (sPropertyName);
			return this.ModelRef.Launcher.AddProperty (this, sPropertyName, sPropertyValue);
		}

		/// <summary>
		/// Core properties always count as present. The launcher decides for all other names.
		/// </summary>
		public virtual bool hasProperty (String propertyName)
		{
			if (CorePropertySupport.IsCoreProperty(propertyName))
            {
                return true;
            }
            return this.ModelRef.Launcher.HasProperty(this, propertyName);
		}

		/// <summary>
		/// The static String.Equals treats two nulls as equal, so a null expected value matches an
		/// unset single value. Otherwise each value in the multi-valued enumeration is checked, and
		/// null values are skipped.
		/// </summary>
		public bool hasPropertyValue (String propertyName, string propertyValue)
		{
			bool bRes = false;

			string sValue = getPropertyValue (propertyName);
			if (!(bRes = System.String.Equals(propertyValue, sValue)))
			{
				PropertyEnumeration enumer = properties (propertyName);
				while (enumer.hasMoreElements())
				{
					Property property = enumer.next();
					if (property != null)
					{
						string sValue1 = property.getValue();
						if (sValue1 != null)
						{
							bRes = sValue1.Equals(propertyValue);
							if (bRes)
							{
								break;
							}
						}
					}
				}
			}
			return bRes;
		}

		public void ClearPropertyCache(String propertyName)
		{
			ClearPropertyCache(propertyName, false);
		}

        internal void ClearPropertyCache()
        {
            ClearPropertyCache(null, false);
        }

		/// <summary>
		/// A deleted element is left untouched and even resetMetaInfo is skipped. A null name
		/// clears the whole cache, and a non-null name removes just that entry.
		/// </summary>
		public void ClearPropertyCache(String propertyName, bool notify)
		{
			if (this.isDeleted())
				return;
			resetMetaInfo ();
			if (propertyName == null)
				this.PropertyCache.Clear ();
			else
				this.PropertyCache.Remove (propertyName);
			// When notify is set, a transaction is opened only to report a property change to
			// listeners. Any failure is rolled back and logged.
			if (notify)
			{
				try
				{
					this.ModelRef.BeginTransaction();
					this.ModelRef.TransactionHelper.PropertyChanged(this);
					this.ModelRef.CommitTransaction();
				}
				catch (Exception e)
				{
					this.ModelRef.RollbackTransaction();
					GlobalLog.Instance.TraceException ("Model", this, e);
				}
			}
		}

		/// <summary>
		/// A plain strong-reference cache. Unlike the weak cache, it reports a stored null value as
		/// present.
		/// </summary>
		private class SimpleCache : IPropertyCache
		{
			private Hashtable myStorage = new Hashtable();

			public string GetValue(string key, ref bool contains)
			{
				contains = myStorage.ContainsKey(key);
				return myStorage[key] as string;
			}

			public void SetValue(string key, string val)
			{
				myStorage[key] = val;
			}

			public void Remove(string key)
			{
				myStorage.Remove(key);
			}

			public void Clear()
			{
				myStorage.Clear();
			}
		}

		// cache added for optimization
		private class WeakRefPropertyCache : IPropertyCache
		{
			/// <summary>
			/// The queue is static, so it is shared by every element. It holds strong references to
			/// the last 10000 values set through any cache, which keeps recent values alive while
			/// the per-element weak references could otherwise be collected.
			/// </summary>
			private static int CACHE_SIZE = 10000;
			private static Queue ourQueue = new Queue(CACHE_SIZE);

			private Hashtable myStorage;

			public WeakRefPropertyCache(ElementImpl element, int initSize)
			{
				// A load factor of 1 keeps the table compact for the few properties an element
				// usually caches.
				myStorage = new Hashtable(initSize, 1f);
			}

			#region PropertyCache Members

			/// <summary>
			/// A hit requires both an entry and a live target. A collected value, or one stored as
			/// null, reads as a miss.
			/// </summary>
			public string GetValue(string key, ref bool contains)
			{
				string val = null;
				contains = false;
				WeakReference wr = myStorage[key] as WeakReference;
				if (wr != null)
				{
					val = wr.Target as string;
					if (val != null)
					{
						contains = true;
					}
				}
				return val;
			}

			public void SetValue(string key, string val)
			{
				WeakReference wr = myStorage[key] as WeakReference;

				// Enqueue first and then trim to CACHE_SIZE, so the oldest strongly held value is
				// released once the queue passes 10000 entries.
				ourQueue.Enqueue(val);
				if(ourQueue.Count > CACHE_SIZE)
				{
					ourQueue.Dequeue();
				}

				// An existing WeakReference is reused for the key instead of allocating a new one.
				if (wr != null)
				{
					wr.Target = val;
				}
				else
				{
					myStorage[key] = new WeakReference(val);
				}				
			}

			public void Remove(string key)
			{
				myStorage.Remove(key);
			}

			public void Clear()
			{
				myStorage.Clear();
			}

			#endregion
		}

		/// <summary>
		/// Key/value store for cached property strings. The contains flag lets a caller tell a miss
		/// apart from a hit.
		/// </summary>
		private interface IPropertyCache
		{
			string GetValue(string key, ref bool contains);

			void SetValue(string key, string val);

			void Remove(string key);

			void Clear();
		}

		/// <summary>
		/// Throws if no registry item has been assigned.
		/// </summary>
		public int Id
		{
			get
			{
				return this.myRegistryItem.getID();
			}
		}
		
		/// <summary>
		/// Delegates to Equals, so it compares registry IDs.
		/// </summary>
		public bool IsEqual (ElementImpl objElement)
		{
			return Equals(objElement);
		}

		public string MetaclassName
		{
			get
			{
				return this.getUniqueName().getMetaclass();
			}
		}

		internal string CachedRegClass
		{
			get
			{
				return this.myCachedRegClass;
			}
			set
			{
				this.myCachedRegClass = value;
			}
		}

		/// <summary>
		/// Deleted elements skip the subclass DoUpdate hook.
		/// </summary>
		public void Update()
		{
			if (! this.isDeleted())
			{
				this.DoUpdate();
			}
		}

		/// <summary>
		/// The base element has no metadata. Subclasses provide it and clear it in resetMetaInfo.
		/// </summary>
		public virtual MetaInfo getMetaInfo()
		{
			return (MetaInfo)null;
		}

		protected virtual void resetMetaInfo()
		{
		}

		protected virtual bool DoIsDeleted()
		{
			return this.m_blnDeleted;
		}

		protected virtual bool DoCanDelete()
		{
			return false;
		}

		protected virtual bool DoDelete()
		{
			return false;
		}

		protected virtual void DoUpdate()
		{
		}

		/// <summary>
		/// Setting this does not call setModelElement on the new item, unlike the constructor.
		/// </summary>
		protected internal Elrevia.Together.Model3.Uniquename.IUINRegistryItem RegistryItem
		{
			set
			{
				this.myRegistryItem = value;
			}
			get
			{
				return this.myRegistryItem;
			}
		}

		protected internal IModelEx ModelRef
		{
			set
			{
				this.myModel = value;
			}
			get
			{
				return this.myModel;
			}
		}

		/// <summary>
		/// Like getParent, but returns any ElementImpl parent rather than only Entity parents.
		/// </summary>
		public ElementImpl ParentElement
		{
			get
			{
				ElementImpl element = null;
				IUINRegistryItem iuinRegistryItem = this.myRegistryItem.getParent();
				if (iuinRegistryItem != null)
					element = iuinRegistryItem.getModelElement() as ElementImpl;
				return element;
			}
		}

		/// <summary>
		/// The only place in this class that sets the deleted flag directly.
		/// </summary>
		internal virtual void MarkAsDeleted()
		{
			this.m_blnDeleted = true;
		}

		/// <summary>
		/// The flag changes first. For entities, a transaction then reports the cut. If that
		/// transaction fails, it is rolled back and logged, but the flag keeps its new value.
		/// </summary>
		internal virtual void SetIsCut(bool blnOnOff)
		{
			m_blnCut = blnOnOff;
			if (this is Entity)
			{
                try
                {
                    this.ModelRef.BeginTransaction();
                    this.ModelRef.TransactionHelper.EntityCut(this as Entity);
                    this.ModelRef.CommitTransaction();
                }
                catch (Exception e)
                {
                    this.myModel.RollbackTransaction();
                    GlobalLog.Instance.TraceException ("Model", this, e);
                }
			}
		}

		internal virtual bool DoIsCut()
		{
			return m_blnCut;
		}

		/// <summary>
		/// Copies name/value pairs into owner-less adapters, giving a detached snapshot of the
		/// current properties.
		/// </summary>
		internal PropertyEnumeration GetPersistentPropertyValues()
		{
			ArrayList list = new ArrayList();
			PropertyEnumeration enumPropertyValues = this.properties();
			while (((Enumeration) enumPropertyValues).hasMoreElements())
			{
				Property objValue = enumPropertyValues.next();
				string sPropertyName = objValue.getName();
				string sPropertyValue = objValue.getValue();
				list.Add(new PropertyAdapter(sPropertyName, sPropertyValue,null));
			}
			return EnumerationConverter.CreatePropertyEnumeration(list);
		}

		/// <summary>
		/// Walks the model tree one level at a time, starting from the model object taken as an
		/// EntityImpl. Any child entity whose static source or destination is the target has its
		/// property cache cleared. The cached child entities and reference collections of each
		/// level form the next level, and the walk ends when a level adds nothing.
		/// </summary>
		private void clearParticipantsPropertyCaches(Entity target)
		{
			if (target == null) return;

			ArrayList set = new ArrayList();
			ArrayList nextLevel = new ArrayList();

			set.Add(this.ModelRef as EntityImpl);

			while (set.Count > 0)
			{
				for (int i = set.Count - 1; i >= 0; i--)
				{
					EntityImpl entity = set[i] as EntityImpl;

					EntityEnumeration convEnumEntity = entity.cachedChildEntities();
					while (convEnumEntity.hasMoreElements())
					{
						EntityImpl curEnumEnt = (EntityImpl) convEnumEntity.next();

						ElementImpl src = curEnumEnt.StaticSource as ElementImpl;
						if ((src != null) && (src == target))
						{
							curEnumEnt.ClearPropertyCache();
						}

						ElementImpl dst = curEnumEnt.StaticDestination as ElementImpl;
						if ((dst != null) && (dst == target))
						{
							curEnumEnt.ClearPropertyCache();
						}

						nextLevel.Add(curEnumEnt);
					}
					
					ReferenceCollectionEnumeration collectionEnum = entity.cachedChildReferenceCollections();
					while (collectionEnum.hasMoreElements())
					{
						nextLevel.Add(collectionEnum.next());
					}
				}

				// The current level is replaced with the next level, and nextLevel is emptied so
				// it can collect the level after that.
				set.Clear();
				set.AddRange(nextLevel);
				nextLevel.Clear();
			}
		}

		/// <summary>
		/// Hashtable.Clone is a shallow copy. Callers can add or remove keys without affecting this
		/// element, but the values themselves are shared.
		/// </summary>
		internal Hashtable getObjectProperties()
		{
			return this.ObjectProperties.Clone() as Hashtable;
		}

		/// <summary>
		/// Created lazily with room for two entries, because most elements carry few or no object
		/// properties.
		/// </summary>
		private Hashtable ObjectProperties
		{
			get
			{
				if (this.myObjectProperties == null)
				{
					this.myObjectProperties = new Hashtable(2, 1f);
				}

				return this.myObjectProperties;
			}
		}

		/// <summary>
		/// Keys already present on this element win, so the source only fills in missing entries.
		/// </summary>
		internal void copyObjectPropertiesFrom(ElementImpl source)
		{
			Hashtable objSrc = source.getObjectProperties();
			foreach (DictionaryEntry entry in objSrc)
			{
				if (!this.ObjectProperties.ContainsKey(entry.Key))
				{
					this.ObjectProperties.Add(entry.Key, entry.Value);
				}
			}
		}

		private IPropertyCache PropertyCache
		{
			get
			{
				return this.myProperties;
			}			
		}

		/// <summary>
		/// Set by delete and MarkAsDeleted and read through DoIsDeleted. Once set, it blocks
		/// property changes, cache clearing and updates.
		/// </summary>
		private bool m_blnDeleted;
		/// <summary>
		/// Provides the ID, name, UIN, descriptors and parent for this element.
		/// </summary>
		private IUINRegistryItem myRegistryItem;
		private IModelEx myModel;
		/// <summary>
		/// Created in the parameterless constructor and never replaced, so it is never null.
		/// </summary>
		private IPropertyCache myProperties;
		/// <summary>
		/// Set only by SetIsCut and read through DoIsCut.
		/// </summary>
		private bool m_blnCut;
		/// <summary>
		/// Stays null until the first write through ObjectProperties.
		/// </summary>
		private Hashtable myObjectProperties;
		private string myCachedRegClass;
	}
}
