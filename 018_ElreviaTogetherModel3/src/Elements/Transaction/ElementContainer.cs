/*
 * Keeps model elements in a LinkedHashtable keyed by their unique-name ID, holding at most one
 * element per ID. The first element added with a given ID is kept. The ID and element enumerators
 * run over ArrayList copies taken when they are created, while getIdCollection hands out the live
 * key collection.
 */
using System;
using System.Collections;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Model3.Elements.Transaction {
    class ElementContainer : IEnumerable {
        private LinkedHashtable myElements;

        public ElementContainer() {
            myElements = new LinkedHashtable();
        }
        
        public ElementContainer(ElementContainer original) : this(original.myElements) {}

        /// <summary>
        /// Builds the table by passing the given one to the LinkedHashtable constructor. Copy and
        /// the public copy constructor both go through here.
        /// </summary>
        private ElementContainer(LinkedHashtable elements) {
            myElements = new LinkedHashtable(elements);
        }
        
        public int Count {
            get {
                return myElements.Count;
            }
        }

        public IIdEnumerator GetIdEnumerator() {
            // The keys are copied into an ArrayList first, so later changes to the container do
            // not reach this enumerator.
            return new IdEnumerator(new ArrayList(myElements.Keys));
        }

        internal ICollection getIdCollection() {
            // The live key collection, not a copy.
            return myElements.Keys;
        }

        public IElementEnumerator GetElementEnumerator() {
            return new ElementEnumerator(new ArrayList(myElements.Values));
        }

        public ElementContainer Copy() {
            return new ElementContainer(myElements);
        }

        public void Add(Element element) {
            // Adding element A and then element B, both with ID 7, keeps A; the second call does
            // nothing.
            int id = element.getUniqueName().getID();
            if (!myElements.Contains(id)) {
                myElements.Add(id, element);
            }
        }

        public void Remove(int id) {
            myElements.Remove(id);
        }

        public Element GetElement(int id) {
            return myElements[id] as Element;
        }

        public bool Contains(int id) {
            return myElements.Contains(id);
        }

        public void Merge(ElementContainer other) {
            // Takes in the other container's entries through LinkedHashtable.AddAll.
            myElements.AddAll(other.myElements);
        }

        public void Clear() {
            myElements.Clear();
        }

        public IEnumerator GetEnumerator() {
            // Enumerating the container yields the elements, not the IDs.
            return GetElementEnumerator();
        }
    }
}
