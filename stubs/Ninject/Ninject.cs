// Stand-in for Ninject, which no package registry serves: only the members ComTalkModule and the
// bootstrapper call. A module's bindings are registered in Caliburn.Micro.Core's SimpleContainer,
// which builds each class through its constructor with the most parameters, asking for each one.
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Ninject.Modules;

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        internal readonly List<Syntax.BindingSyntax> Bindings = new List<Syntax.BindingSyntax>();

        public abstract void Load();

        public Syntax.BindingSyntax Bind<T>()
        {
            var binding = new Syntax.BindingSyntax(typeof(T));
            Bindings.Add(binding);
            return binding;
        }
    }
}

namespace Ninject.Syntax
{
    public class BindingSyntax
    {
        internal readonly Type Service;
        internal Type Implementation;
        internal bool Singleton;

        internal BindingSyntax(Type service) { Service = service; }

        public BindingSyntax ToSelf() { Implementation = Service; return this; }

        public BindingSyntax To<TImplementation>() { Implementation = typeof(TImplementation); return this; }

        public void InSingletonScope() { Singleton = true; }
    }
}

namespace Ninject
{
    public class StandardKernel
    {
        readonly SimpleContainer container = new SimpleContainer();

        public StandardKernel(params NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Load();
                foreach (var binding in module.Bindings)
                {
                    if (binding.Singleton)
                        container.RegisterSingleton(binding.Service, null, binding.Implementation);
                    else
                        container.RegisterPerRequest(binding.Service, null, binding.Implementation);
                }
            }
        }

        public object Get(Type service)
        {
            object instance = container.GetInstance(service, null);
            // Ninject itself throws its own ActivationException here, not
            // InvalidOperationException, and it builds an unbound concrete class through implicit
            // self-binding; this stub throws for any type that no module registered, because
            // SimpleContainer gives null for it.
            if (instance == null)
                throw new InvalidOperationException("No binding for " + service);
            return instance;
        }

        public IEnumerable<object> GetAll(Type service) { return container.GetAllInstances(service, null); }

        public void Inject(object instance) { container.BuildUp(instance); }
    }
}
