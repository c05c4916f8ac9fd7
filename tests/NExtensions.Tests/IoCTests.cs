/*
 * Tests the IoC facade over SimpleIoc.Default. They cover registration by factory and by type
 * mapping, resolution through generics and Type, lookup by short type name, Clear and Unregister.
 * The registrations are static and shared, so each test starts and ends by resetting both stores.
 */
namespace NExtensions.Tests
{
    using System;
    using GalaSoft.MvvmLight.Ioc;
    using NExtensions.InversionOfControl;
    using Xunit;

    public class IoCTests : IDisposable
    {
        public IoCTests()
        {
            // The constructor runs the same reset as Dispose, so registrations left by any earlier
            // test are cleared first.
            this.Dispose();
        }

        public interface IFoo
        {
        }

        public class Foo : IFoo
        {
        }

        public void Dispose()
        {
            SimpleIoc.Default.Reset();
            IoC.Clear();
        }

        [Fact]
        public void RegisteredTypesAreResolved()
        {
            var foo = new Foo();
            IoC.Register(() => foo);
            IoC.Register<IFoo, Foo>();
            // The factory returns the one captured instance, so resolving Foo by generic or by
            // Type must give that exact object.
            Assert.Same(foo, IoC.Get<Foo>());
            Assert.Same(foo, IoC.Get(typeof(Foo)));
            Assert.IsType<Foo>(IoC.Get<IFoo>());
            Assert.True(IoC.IsRegistered<IFoo>());
            Assert.True(IoC.IsRegistered("IFoo"));
            // A name lookup matches the short name "IFoo" but not the namespace-qualified full
            // name.
            Assert.False(IoC.IsRegistered(typeof(IFoo).FullName));
        }

        [Fact]
        public void ClearForgetsOnlyTheLocalTypeNames()
        {
            IoC.Register<IFoo, Foo>();
            IoC.Clear();
            // Clear forgets the name while the SimpleIoc registration remains, which is why
            // Dispose resets both.
            Assert.False(IoC.IsRegistered("IFoo"));
            Assert.True(IoC.IsRegistered<IFoo>());
        }

        [Fact]
        public void UnregisterRemovesTheTypeRegistration()
        {
            IoC.Register<IFoo, Foo>();
            // Resolving once first makes the test check that Unregister also removes a type that
            // has already built an instance.
            IoC.Get<IFoo>();
            IoC.Unregister(typeof(IFoo));
            Assert.False(IoC.IsRegistered<IFoo>());
            Assert.False(IoC.IsRegistered("IFoo"));
        }
    }
}
