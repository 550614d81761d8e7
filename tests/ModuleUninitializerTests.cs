/*
 * Checks that handlers added to ModuleUninitializer run in reverse order of adding when their
 * AppDomain unloads. The test makes a child domain, passes it a temp file path through SetData,
 * and registers two handlers inside it. Each handler appends a line to the file, and after
 * unloading the test reads back the order.
 */
using System;
using System.IO;
using CrtImplementationDetails;
using Xunit;

namespace FendeVel.Tests
{
    public class ModuleUninitializerTests
    {
        [Fact]
        public void HandlersRunNewestFirstWhenTheDomainUnloads()
        {
            string record = Path.GetTempFileName();
            // Reusing the current setup lets the child domain load this test assembly.
            AppDomain domain = AppDomain.CreateDomain("unload", null, AppDomain.CurrentDomain.SetupInformation);
            domain.SetData("record", record);
            domain.DoCallBack(AddTwoHandlers);

            AppDomain.Unload(domain);

            Assert.Equal(new[] { "second", "first" }, File.ReadAllLines(record));
            File.Delete(record);
        }

        private static void AddTwoHandlers()
        {
            // This runs inside the child domain, so it reads the path from that domain's data and
            // not from a local variable.
            string record = (string)AppDomain.CurrentDomain.GetData("record");
            ModuleUninitializer._ModuleUninitializer.AddHandler(delegate { File.AppendAllText(record, "first" + Environment.NewLine); });
            ModuleUninitializer._ModuleUninitializer.AddHandler(delegate { File.AppendAllText(record, "second" + Environment.NewLine); });
        }
    }
}
