/*
 * Checks that Logger writes only messages at or above the level given to Init, and that each
 * written line carries the caller's method name and source file.
 */
using System.IO;
using VirtualWebcamDriverForRemote.Model;
using Xunit;

namespace VirtualWebcamDriverForRemote.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void Write_FromInitLevelUpWithCallerPlace()
        {
            var file = Path.Combine(Path.GetTempPath(), "VirtualWebcamDriverForRemote.Tests.log");
            File.Delete(file);

            // WARN as the level: Info falls below it and must be dropped, while Error is written.
            Logger.Init(Logger.LogLevel.WARN, file);
            Logger.Info("below the level");
            Logger.Error("at the level");

            var text = File.ReadAllText(file);
            Assert.Contains("at the level", text);
            Assert.Contains(nameof(Write_FromInitLevelUpWithCallerPlace), text);
            Assert.Contains("LoggerTests.cs", text);
            Assert.DoesNotContain("below the level", text);
        }
    }
}
