namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils.Properties;

    /// <summary>
    /// A class for easy Enumeration creation.
    /// </summary>
    /// 
    /// <date>1/28/2002</date>
    public class EnumerationConverter
	{
		/// <summary>
		/// Shared by every empty element enumeration made from EmptyElementEnumeration, so nothing
		/// may add to it; a change would show up in all of them.
		/// </summary>
		private static ArrayList EMPTY = new ArrayList();

		/// <summary>
		///  This class has only static members
		/// </summary>
		public EnumerationConverter()
		{
		}

		/// <summary>
		/// Each Impl class only adds a typed next() over the EnumerationAdapter base; the cast in
		/// next() fails if the source holds an item of another type.
		/// </summary>
		private class StringEnumerationImpl : EnumerationAdapter, StringEnumeration
		{
			public StringEnumerationImpl (ICollection arrSource) : base (arrSource) {}

			public string next () 
			{
				return (string)nextElement();
			}
		}

		private class PropertyEnumerationImpl : EnumerationAdapter, PropertyEnumeration
		{
			public PropertyEnumerationImpl (ArrayList arrSource) : base (arrSource) {}

			/// <summary>
			/// Only the values of the table are enumerated and its keys are dropped. The order
			/// follows Hashtable enumeration, not insertion.
			/// </summary>
			public PropertyEnumerationImpl (Hashtable htSource) 
			{
				IDictionaryEnumerator enumeration = htSource.GetEnumerator();
				while (enumeration.MoveNext())
				{
					Add(enumeration.Value);
				}
			}

			/// <summary>
			/// Each key and value must be a string or the cast throws. Every pair becomes a new
			/// PropertyAdapter owned by objElement, so the enumerator is used up once this returns.
			/// </summary>
			public PropertyEnumerationImpl (Element objElement, IDictionaryEnumerator objPairs) 
			{
				while (objPairs.MoveNext())
				{
					string key = (string)objPairs.Key;
					string value = (string)objPairs.Value;

					PropertyAdapter property = new PropertyAdapter(key, value, objElement);

					Add(property);
				}
			}

			public Property next () 
			{
				return (Property)nextElement();
			}
		}

		private class ElementEnumerationImpl : EnumerationAdapter, ElementEnumeration
		{
			public ElementEnumerationImpl (ArrayList arrSource) : base (arrSource) {}

			public Element next () 
			{
				return (Element)nextElement();
			}
		}

		private class EntityEnumerationImpl : EnumerationAdapter, EntityEnumeration
		{
			public EntityEnumerationImpl (ArrayList arrSource) : base (arrSource) {}
			public Entity next () 
			{
				return (Entity)nextElement();
			}
		}

		private class ReferenceCollectionEnumerationImpl : EnumerationAdapter, ReferenceCollectionEnumeration
		{
			public ReferenceCollectionEnumerationImpl (ArrayList arrSource) : base (arrSource) {}
			public ReferenceCollection next () 
			{
				return (ReferenceCollection)nextElement();
			}
		}

		private class ReferenceEnumerationImpl : EnumerationAdapter, ReferenceEnumeration
		{
			public ReferenceEnumerationImpl (ICollection arrSource) : base (arrSource) {}
			/// <summary>
			/// Wraps one reference as an enumeration of exactly one item.
			/// </summary>
			public ReferenceEnumerationImpl (Reference reference) 
			{
				Add(reference);
			}

			public Reference next () 
			{
				return (Reference)nextElement();
			}
		}

		private class UniqueNameDescriptorEnumerationImpl : EnumerationAdapter, UniqueNameDescriptorEnumeration
		{
			public UniqueNameDescriptorEnumerationImpl (ArrayList arrSource) : base (arrSource) {}
			public UniqueNameDescriptor next () 
			{
				return (UniqueNameDescriptor)nextElement();
			}
		}

		/// <summary>
		/// creates {@link PropertyEnumeration} from a sequence of
		/// {@link com.elreviaUniqueName.modeling.openapi3.Property Property}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link com.elreviaUniqueName.modeling.openapi3.Property Property}
		/// instances
		/// </param>
		/// <returns> a new instance of PropertyEnumeration </returns>
		public static PropertyEnumeration CreatePropertyEnumeration(ArrayList arrSource)
		{
			return new PropertyEnumerationImpl(arrSource);
		}

		/// <summary>
		/// creates {@link PropertyEnumeration} from a Hashtable containing 
		/// value pairs of
		/// {@link com.elreviaUniqueName.modeling.openapi3.Property Property}
		/// instances.
		/// </summary>
		
		/// <param name="htSource">
		/// a sequence of
		/// {@link com.elreviaUniqueName.modeling.openapi3.Property Property}
		/// instances
		/// </param>
		/// <returns> a new instance of PropertyEnumeration </returns>
		public static PropertyEnumeration CreatePropertyEnumeration(Hashtable htSource)
		{
			return new PropertyEnumerationImpl(htSource);
		}

		/// <param name="objElement">
		/// the owner of the property
		/// </param>
		/// <param name="objPairs">
		/// <code>IDictionaryEnumerator</code>
		/// from a Hashtable containing 
		/// value pairs of
		/// {@link com.elreviaUniqueName.modeling.openapi3.Property Property}
		/// instances.
		/// </param>
		/// <returns> a new instance of PropertyEnumeration </returns>
		public static PropertyEnumeration CreatePropertyEnumeration(Element objElement, IDictionaryEnumerator objPairs)
		{
			return new PropertyEnumerationImpl(objElement, objPairs);
		}

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link Element Element}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link Element Element}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static ElementEnumeration CreateElementEnumeration (ArrayList arrSource) 
		{
			return new ElementEnumerationImpl(arrSource);
		}

		/// <summary>
		/// gets empty {@link ElementEnumeration}.
		/// </summary>
		
		/// <returns> a new instance of Enumeration </returns>
		public static ElementEnumeration EmptyElementEnumeration => new ElementEnumerationImpl(EMPTY);

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link Entity Entity}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link Entity Entity}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static EntityEnumeration CreateEntityEnumeration (ArrayList arrSource) 
		{
			return new EntityEnumerationImpl(arrSource);
		}

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link ReferenceCollection ReferenceCollection}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link ReferenceCollection ReferenceCollection}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static ReferenceCollectionEnumeration CreateReferenceCollectionEnumeration (ArrayList arrSource) 
		{
			return new ReferenceCollectionEnumerationImpl(arrSource);
		}

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link Reference Reference}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link Reference Reference}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static ReferenceEnumeration CreateReferenceEnumeration (ICollection arrSource) 
		{
			return new ReferenceEnumerationImpl(arrSource);
		}

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link Reference Reference}
		/// instances.
		/// </summary>
		
		/// <param name="reference">
		/// a  
		/// {@link Reference Reference}
		/// instance
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static ReferenceEnumeration CreateReferenceEnumeration (Reference reference) 
		{
			return new ReferenceEnumerationImpl(reference);
		}

		/// <summary>
		/// creates {@link Enumeration} from a sequence of
		/// {@link String String}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link String String}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static StringEnumeration CreateStringEnumeration (ICollection arrSource) 
		{
			return new StringEnumerationImpl(arrSource);
		}

		/// <summary>
		/// creates {@link UniqueNameDescriptorEnumeration} from a sequence of
		/// {@link UniqueNameDescriptor UniqueNameDescriptor}
		/// instances.
		/// </summary>
		
		/// <param name="arrSource">
		/// a sequence of
		/// {@link UniqueNameDescriptor UniqueNameDescriptor}
		/// instances
		/// </param>
		/// <returns> a new instance of Enumeration </returns>
		public static UniqueNameDescriptorEnumeration CreateUniqueNameDescriptorEnumeration (ArrayList arrSource) 
		{
			return new UniqueNameDescriptorEnumerationImpl(arrSource);
		}

		/// <summary>
		/// converts {@link Enumeration}  to {@link Collection}.
		/// </summary>
		/// <param name="source">
		/// Enumeration to convert
		/// </param>
		/// <returns> a new instance of Collection </returns>
		public static ICollection toCollection (Enumeration source) 
		{
			// Drains the source, so afterwards it has no more elements unless it is reset.
			ArrayList list = new ArrayList();
			while (source.hasMoreElements())
			{
				list.Add(source.nextElement());
			}
			return list;
		}

		/// <summary>
		/// converts {@link EntityEnumeration} to a read-only collection of entities.
		/// </summary>
		/// <param name="source">
		/// {@link EntityEnumeration} to convert
		/// </param>
		/// <returns> a new instance of ICollection<Entity> </returns>
		/// <date>11/21/2003</date>
		public static ICollection<Entity> toCollection (EntityEnumeration source) 
		{
			// A read-only wrapper, so callers cannot add to or remove from the returned list.
			List<Entity> list = new List<Entity>();
			while (source.hasMoreElements())
			{
				list.Add(source.next());
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// converts {@link ReferenceEnumeration} to a read-only collection of references.
		/// </summary>
		/// <param name="source">
		/// {@link ReferenceEnumeration} to convert
		/// </param>
		/// <returns> a new instance of ICollection<Reference> </returns>
		/// <date>11/21/2003</date>
		public static ICollection<Reference> toCollection (ReferenceEnumeration source) 
		{
			List<Reference> list = new List<Reference>();
			while (source.hasMoreElements())
			{
				list.Add(source.next());
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// converts {@link ReferenceCollectionEnumeration} to 
		/// a read-only collection of reference collections.
		/// </summary>
		/// <param name="source">
		/// {@link ReferenceCollectionEnumeration} to convert
		/// </param>
		/// <returns> a new instance of ICollection<ReferenceCollection> </returns>
		/// <date>11/21/2003</date>
		public static ICollection<ReferenceCollection> toCollection (ReferenceCollectionEnumeration source) 
		{
			List<ReferenceCollection> list = new List<ReferenceCollection>();
			while (source.hasMoreElements())
			{
				list.Add(source.next());
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// converts {@link Enumeration} to 
		/// a read-only collection of elements.
		/// </summary>
		/// <param name="source">
		/// {@link Enumeration} to convert
		/// </param>
		/// <returns> a new instance of ICollection<Element> </returns>
		/// <date>11/21/2003</date>
		public static ICollection<Element> toElementCollection (Enumeration source) 
		{
			List<Element> list = new List<Element>();
			while (source.hasMoreElements())
			{
				// The as cast turns both a null item and a non-Element item into null, so either
				// one ends the conversion with an exception.
				Element element = source.nextElement() as Element;
				if (element == null)
				{
					throw new InvalidOperationException("Source Enumeration contains non-Element or null");
				}
				list.Add(element);
			}
			return list.AsReadOnly();
		}
	}
}
