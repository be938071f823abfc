/*
 * Defers setting entity properties. AddProperty queues an entity, a statement property and a
 * property name, and Fix later applies every queued entry in insertion order through
 * PropertyFactory, tracing each outcome.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignPatterns.InternalAPI.Templet;
using Elrevia.Together.DesignPatterns.Core.Code;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Engine
{
	/// <summary>
	/// Summary description for UnresolvedProperties.
	/// </summary>
	class UnresolvedProperties
	{
		/// <summary>
		/// The three lists are parallel: index i in each list belongs to the same AddProperty call.
		/// </summary>
		private ArrayList entities = new ArrayList();
		private ArrayList properties = new ArrayList();
		private ArrayList propNames = new ArrayList();

		internal UnresolvedProperties()
		{
		}

		public void AddProperty(Entity entity, ITempletStatementProperty prop, string propName)
		{
			entities.Add(entity);
			properties.Add(prop);
			propNames.Add(propName);
		}

		public void Fix()
		{
			for (int i=0; i<entities.Count; i++)
				Fix(entities[i] as Entity, properties[i] as ITempletStatementProperty, propNames[i] as string);
		}

		private void Fix(Entity entity, ITempletStatementProperty prop, string propName)
		{
			// Only string values are applied; a null or non-string operation value skips the entry
			// silently.
			string propVal = prop.Operation.Value.Value as string;
			if (propVal == null)
				return;

			try 
			{
				int result = PropertyFactory.SetPropertyValue(entity, propName, propVal);
				// A negative result becomes an exception that the catch below only traces, so one
				// failed property never stops the remaining entries.
				if (result < 0)
				    throw new Exception("Cannot set property "+propName+"="+propVal);
				if (result == 0)
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
						Tracer.Trace(Tracer.INFO, "PROP had set", propName+"="+propVal);
				}
				else
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
						Tracer.Trace(Tracer.INFO, "PROP set", propName+"="+propVal);
				}
			}
			catch (Exception exc)
			{
				if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
					Tracer.Trace(Tracer.ERROR, exc);
			}
		}
	}
}
