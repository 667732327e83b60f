using System;
using System.IO;
using EvroTro.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvroTro.Tests
{
    /// <summary>
    /// Points the app's data folder at a new temporary folder for one test.
    /// </summary>
    public sealed class TempDataFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evrotro-tests", Guid.NewGuid().ToString("N"));

        public TempDataFolder()
        {
            Directory.CreateDirectory(Path);
            AppConstants.MyDocumentsPath = Path;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
