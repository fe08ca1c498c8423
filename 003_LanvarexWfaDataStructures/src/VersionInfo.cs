/*
 * Holder for three path and version strings, exported through MEF so that importers can receive
 * it.
 */
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.DataStructures {
    [Export]
    public class VersionInfo {
        public string FileLoggerDirectory { get; set; }
        public string StartupPath { get; set; }
        public string ShellVersion { get; set; }
    }
}
