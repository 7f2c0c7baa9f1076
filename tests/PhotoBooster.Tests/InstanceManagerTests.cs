/*
 * Checks that a second CreateSingleInstance call under the same name returns false and hands this
 * process's command-line arguments to the first caller's callback.
 */
using System;
using Ralbevel.InstanceManager;
using Xunit;

namespace PhotoBooster.Tests
{
    public class InstanceManagerTests
    {
        [Fact]
        public void SecondInstanceHandsItsArgumentsToTheFirst()
        {
            // The GUID suffix keeps the name from clashing with other runs.
            string name = "PhotoBoosterTest" + Guid.NewGuid().ToString("N");
            string[] received = null;

            Assert.True(ApplicationInstanceManager.CreateSingleInstance(name, (s, e) => received = e.CommandLineArgs));
            Assert.False(ApplicationInstanceManager.CreateSingleInstance(name, (s, e) => { throw new InvalidOperationException("the second instance is called back"); }));

            Assert.Equal(Environment.GetCommandLineArgs(), received);
        }
    }
}
