/*
 * Contract for a log target: activation flag, target name, logging, read-back, cleanup.
 */
using System;

namespace Lanvarex.Wfa.LogService
{
    public interface ILogger
    {
        bool IsActive { get; set; }
        string WriteLocationToken { get; set; }
        string Dump();
        void Log(String message);
        void ReleaseResources();
    }
}
