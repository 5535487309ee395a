using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine's state (objects, time, PlayerPrefs, singletons) is one per process, so tests run one at a time,
// and each run keeps its PlayerPrefs in a folder of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// Runs when the assembly loads, before any test touches the engine, so the variable is
        /// already set when the data path is first read.
        /// </summary>
        [ModuleInitializer]
        internal static void PrivateDataPath()
        {
            // A new GUID folder on every run, so PlayerPrefs written by an earlier or parallel run
            // are never read back here.
            string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        }
    }
}
