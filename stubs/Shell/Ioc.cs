// Stand-in for the maker's IDE shell framework (Devart.Shell): the IoC container that the modules
// fill through their IIocModuleRegistration classes and read through ServiceManager.Container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>Marks a class whose registrations the container builder collects.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class IocRegistrationAttribute : Attribute
	{
	}

	/// <summary>A module's registrations.</summary>
	public interface IIocModuleRegistration
	{
		void Register(IIocContainerBuilder builder);
	}

	public interface IIocContainerBuilder
	{
		void Register<TImplementation, TService>() where TImplementation : TService;
		void RegisterSingletone<TImplementation, TService>() where TImplementation : TService;
		/// <summary>Registers an implementation under a name, beside the others of the service.</summary>
		void Register<TImplementation, TService>(string name) where TImplementation : TService;
		bool IsRegistered<T>();
	}

	/// <summary>Resolving through a container given as an argument.</summary>
	public static class IocContainerExtentions
	{
		public static T Resolve<T>(IIocContainer container, params object[] args)
		{
			return container.Resolve<T>(args);
		}
	}

	public interface IIocContainer
	{
		T Resolve<T>();
		/// <summary>A new implementation of the service, created with the arguments (the other parameters resolved).</summary>
		T Resolve<T>(params object[] args);
		/// <summary>A new implementation registered under the name, created with the arguments.</summary>
		T Resolve<T>(string name, params object[] args);
		bool IsRegistered<T>();
	}

	/// <summary>
	/// A plain container: a service type maps to an implementation type, created through its
	/// public constructor (parameters resolved from the container), once for singletons; or under a
	/// name, created with the arguments given.
	/// </summary>
	public sealed class IocContainer : IIocContainer, IIocContainerBuilder
	{
		private sealed class Entry
		{
			public Type Implementation;
			public bool Singleton;
			public object Instance;
		}

		private readonly Dictionary<Type, Entry> entries = new Dictionary<Type, Entry>();
		private readonly HashSet<string> names = new HashSet<string>();
		private readonly Dictionary<(Type, string), Type> named = new Dictionary<(Type, string), Type>();

		public void Register<TImplementation, TService>() where TImplementation : TService
		{
			entries[typeof(TService)] = new Entry { Implementation = typeof(TImplementation) };
		}

		public void RegisterSingletone<TImplementation, TService>() where TImplementation : TService
		{
			entries[typeof(TService)] = new Entry { Implementation = typeof(TImplementation), Singleton = true };
		}

		public void Register<TImplementation, TService>(string name) where TImplementation : TService
		{
			named[(typeof(TService), name)] = typeof(TImplementation);
		}

		/// <summary>Registers a name under a service, e.g. each feature of the edition under IFeature.</summary>
		internal void RegisterName(Type service, string name)
		{
			names.Add(service.FullName + "\n" + name);
		}

		/// <summary>The container of a data provider; here every provider shares this one.</summary>
		public IIocContainer this[Guid provider]
		{
			get { return this; }
		}

		public bool IsRegistered<T>(string name)
		{
			return names.Contains(typeof(T).FullName + "\n" + name);
		}

		public bool IsRegistered<T>()
		{
			return entries.ContainsKey(typeof(T));
		}

		public T Resolve<T>()
		{
			return (T)Resolve(typeof(T));
		}

		public T Resolve<T>(params object[] args)
		{
			Entry entry;
			if (!entries.TryGetValue(typeof(T), out entry))
				throw new InvalidOperationException(string.Format("The service '{0}' is not registered.", typeof(T).FullName));
			return (T)Create(entry.Implementation, args);
		}

		public T Resolve<T>(string name, params object[] args)
		{
			Type implementation;
			if (!named.TryGetValue((typeof(T), name), out implementation))
				throw new InvalidOperationException(string.Format("No '{0}' is registered as '{1}'.", typeof(T).FullName, name));
			return (T)Create(implementation, args);
		}

		/// <summary>Calls the constructor whose parameters take the arguments in order, the container itself and services.</summary>
		private object Create(Type implementation, object[] args)
		{
			foreach (ConstructorInfo ctor in implementation.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				var values = new List<object>();
				int next = 0;
				foreach (ParameterInfo parameter in ctor.GetParameters())
				{
					if (next < args.Length && (args[next] == null || parameter.ParameterType.IsInstanceOfType(args[next])))
						values.Add(args[next++]);
					else if (parameter.ParameterType.IsInstanceOfType(this))
						values.Add(this);
					else if (entries.ContainsKey(parameter.ParameterType))
						values.Add(Resolve(parameter.ParameterType));
					else
						break;
				}
				if (next == args.Length && values.Count == ctor.GetParameters().Length)
					return ctor.Invoke(values.ToArray());
			}
			throw new InvalidOperationException(string.Format("No constructor of '{0}' takes the arguments given.", implementation.FullName));
		}

		public object Resolve(Type service)
		{
			Entry entry;
			if (!entries.TryGetValue(service, out entry))
				throw new InvalidOperationException(string.Format("The service '{0}' is not registered.", service.FullName));
			if (entry.Instance != null)
				return entry.Instance;
			ConstructorInfo ctor = entry.Implementation
				.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.OrderBy(c => c.GetParameters().Length).First();
			object instance = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
			if (entry.Singleton)
				entry.Instance = instance;
			return instance;
		}

		/// <summary>Runs every IIocModuleRegistration class of the assembly.</summary>
		internal void RegisterModules(Assembly assembly)
		{
			foreach (Type type in AssemblyTypes.Of(assembly).Where(t => !t.IsAbstract && typeof(IIocModuleRegistration).IsAssignableFrom(t)))
				((IIocModuleRegistration)Activator.CreateInstance(type, true)).Register(this);
		}
	}
}
