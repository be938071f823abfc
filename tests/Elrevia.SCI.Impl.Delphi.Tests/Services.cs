using System;
using System.Collections.Generic;
using System.Reflection;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.SCI.Impl.Delphi.Tests
{
    // The core's part and no more: a service provider filled from the formatter's [assembly: TogetherService] line,
    // as the program registers it from Plugins.config.
    class Services : ServiceProvider
    {
        readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

        public Services()
        {
            foreach (TogetherServiceAttribute service in Assembly.Load("Branetec.Modeling.Formatter").GetCustomAttributes(typeof(TogetherServiceAttribute), false))
            {
                object implementer = Activator.CreateInstance(service.Description.ImplementerType);
                foreach (Type t in service.Interfaces)
                    myServices[t] = implementer;
            }
        }

        public override object GetService(Type serviceType)
        {
            object service;
            return myServices.TryGetValue(serviceType, out service) ? service : null;
        }
    }
}
