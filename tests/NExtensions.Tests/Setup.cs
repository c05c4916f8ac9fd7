using System;
using Xunit;

// SimpleIoc.Default, IoC, the plug-in's params, focus and the dispatcher are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NExtensions.Tests
{
    internal static class Wait
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);
    }
}
