namespace NExtensions.InversionOfControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using GalaSoft.MvvmLight.Ioc;
    using NExtensions;
    
    /// <summary>
    /// A static front for SimpleIoc.Default. It also keeps its own list of type names for
    /// IsRegistered(string).
    /// </summary>
    public static class IoC   
    {
        /// <summary>
        /// Only types registered through this class appear here.
        /// </summary>
        static List<Type> registeredTypes = new List<Type>();

        static List<Assembly> registeredAssemblies = new List<Assembly>();

        public static void RegisterAssembly(Assembly assembly)
        {
            // The same assembly is never added twice.
            if (!registeredAssemblies.Contains(assembly))
            {
                registeredAssemblies.Add(assembly);
            }
        }
        /// <summary>
        /// Resets only the local type list. Registrations in SimpleIoc.Default remain, so
        /// IsRegistered&lt;T&gt; can still return true afterwards.
        /// </summary>
        public static void Clear()
        {
            registeredTypes = new List<Type>();
        }

        /// <summary>
        /// Get an instance of the type or a type that implements the interface that has already been registered
        /// </summary>
        public static T Get<T>() where T : class
        {
            
            return SimpleIoc.Default.GetInstance<T>();
        }
        /// <summary>
        /// Get an instance of the type or a type that implements the interface that has already been registered
        /// </summary>
        public static object Get(Type type)
        {
            return SimpleIoc.Default.GetInstance(type);
        }

       
        public static bool IsRegistered<T>() where T : class
        {
            return SimpleIoc.Default.IsRegistered<T>();
        }

        /// <summary>
        /// Registers a type with a default instance
        /// </summary>
        /// <param name="factory"></param>
        public static void Register<T>(Func<T> factory) where T : class
        {
            registeredTypes.Add(typeof(T));
            SimpleIoc.Default.Register<T>(factory);
        }

        /// <summary>
        /// Compares the short type name only, so types with the same name in different namespaces
        /// all match.
        /// </summary>
        public static bool IsRegistered(string typeName)
        {
            return registeredTypes.Any(a=>a.Name == typeName);
        }

        public static void Register<TFrom,TTo>() where TFrom : class where TTo : class, TFrom
        {
            registeredTypes.Add(typeof(TFrom));
            SimpleIoc.Default.Register<TFrom,TTo>();
        }

        public static void Unregister(Type interfaceType)
        {
            // The registered instance is resolved first and then unregistered under interfaceType
            // (Unregister<interfaceType>), and then the type itself (Unregister<interfaceType>()),
            // so both IsRegistered overloads turn false.
            var instance = SimpleIoc.Default.GetInstance(interfaceType);
            typeof(SimpleIoc).GetMethods()
                .Single(m => m.Name == "Unregister" && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsGenericParameter)
                .MakeGenericMethod(interfaceType)
                .Invoke(SimpleIoc.Default, new[] { instance });
            typeof(SimpleIoc).GetMethod("Unregister", Type.EmptyTypes)
                .MakeGenericMethod(interfaceType)
                .Invoke(SimpleIoc.Default, null);
            registeredTypes.RemoveAll(t => t == interfaceType);
        }
    }
}
