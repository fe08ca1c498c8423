/*
 * Checks that an error logged through LogService reaches a registered FileLogger, which writes it
 * to the temporary file named by WriteLocationToken with the "FEHLER: " prefix.
 */
using System.IO;
using Lanvarex.Wfa.LogService;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class LogServiceTests
    {
        [Fact]
        public void ErrorMessageReachesTheLogFile()
        {
            var path = Path.GetTempFileName();
            var logger = new FileLogger("file") { WriteLocationToken = path };
            var logService = new LogService.LogService();
            logService.AddLogger(logger);

            logService.LogErrorMessage("Typ", "Methode", "etwas ging schief");
            // The file is read only after the logger releases its resources.
            logger.ReleaseResources();

            var content = File.ReadAllText(path);
            Assert.Contains("FEHLER: ", content);
            Assert.Contains("etwas ging schief", content);
        }
    }
}
