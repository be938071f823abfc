/*
 * Holds one or more string values for a named property of an owner element, all kept in one field
 * that is null, a single DSProperty, or an ArrayList of them. Set replaces the contents with one
 * value or clears them, and Add appends distinct values, turning a single value into a list. Both
 * report changes to the design model through registerChanged. The readers check the field's
 * runtime type to tell which of the three shapes is present.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
    internal class DSMultiProperty : IDSMultiProperty
    {
        /// <summary>
        /// Every member branches on whether this is null, one IDSProperty, or an IList.
        /// </summary>
        private Object myVault;
        private IDSElement myOwner;
        private readonly string  myName;

        public DSMultiProperty(string name, string value,IDSElement owner)
        {
            // Interning lets equal names share one string instance.
            this.myName = (name == null) ? null : string.Intern(name);
            this.myOwner = owner;
            // A new instance always starts in the single-value shape.
            this.myVault = new DSProperty(value, this);
        }

        public string Name
        {
            get
            {
                return this.myName;
            }
        }

        public string Value
        {
            get
            {
                // With a list this is the first added value, and null when the list is empty.
                IDSProperty property = this[0];
                if (property != null)
                    return property.Value;

                return null;
            }
            set
            {
                Set(value);    
            }
        }

        public IDSProperty this[int index]
        {
            get
            {
                if (this.myVault is IList)
                {
                    // An index past the end gives null rather than an exception.
                    if (index >= ((IList)this.myVault).Count)
                        return null;
                    return ((IList)this.myVault)[index] as IDSProperty;
                }
                // In the single-value shape only index 0 exists.
                if ((index == 0) && (this.myVault is IDSProperty))
                    return (IDSProperty)this.myVault;
                return null;
            }
        }

        public IDSProperty Set(string value)
        {
            bool  changed = false;
            IDSProperty result = null;

            // Null drops every value, including a whole list.
            if (value == null)
            {
                this.myVault = null;
                changed = true;
            }
            else
            {
                // An equal single value is reused and nothing is registered, but a list is always
                // replaced by a new single property, even when it holds the value.
                if ((this.myVault is IDSProperty) && (((IDSProperty)this.myVault).Value == value))
                    result = (IDSProperty)this.myVault;

                if (result == null)
                {
                    this.myVault = result = new DSProperty(value, this);
                    changed = true;
                }
            }

            // The owner is marked changed, passing its IsReference flag, and so is its storage
            // unless the owner is that storage itself.
            if (changed)
            {
                ((DSModelImpl)DesignModelAccess.Model).registerChanged(this.myOwner, this.myOwner.IsReference);
                IDSStorage store = DSUtils.getStorage(this.myOwner);
                if (store != this.myOwner)
                    ((DSModelImpl)DesignModelAccess.Model).registerChanged(store, false);
            }

            return result;
        }

        public IDSProperty Add(string value)
        {
            IDSProperty result = null;

            if (value != null)
            {
                // Null and duplicate values are ignored and give null.
                if (!HasValue(value))
                {
                    result = new DSProperty(value, this);
                    if (this.myVault is IList)
                        ((IList)this.myVault).Add(result);
                    else
                    {
                        // Keeps any existing single property first, so single "x" followed by
                        // Add("y") gives [x, y].
                        IList list = new System.Collections.ArrayList();
                        if (myVault != null)
                            list.Add(myVault);
                        list.Add(result);
                        this.myVault = list;
                    }
                    ((DSModelImpl)DesignModelAccess.Model).registerChanged(this.myOwner, this.myOwner.IsReference);
                }
            }

            return result;
        }

        public void Remove(IDSProperty properta)
        {
            if (this.myVault is IList)
                ((IList)this.myVault).Remove(properta);
            else if (this.myVault is IDSProperty)
                this.myVault = null;
        }

        public IDSElement DSElement
        {
            get
            {
                return this.myOwner;
            }
        }

        public IList AsList()
        {
            // A new list is returned, so changing it does not change this property's values.
            System.Collections.ArrayList result = new System.Collections.ArrayList();            
            if (this.myVault != null)
            {
                if (this.IsMultiple)
                {
                    result.AddRange((IList)this.myVault);
                } else {
                    result.Add(this.myVault);
                }
            }

            return result;
        }

        public bool HasValue(string value)
        {
            bool result = false;

            if (this.myVault is IList)
            {
                foreach (DSProperty p in ((IList)this.myVault))
                {
                    if (p.Value == value)
                    {
                        result = true;
                        break;
                    }
                }
            }
            else if (this.myVault is IDSProperty)
                result = ((IDSProperty)this.myVault).Value == value;

            return result;
        }

        public bool IsMultiple
        {
            get
            {
                // A list left empty by Remove still counts as multiple.
                return (this.myVault != null) && (this.myVault is IList);
            }
        }
    }
}
