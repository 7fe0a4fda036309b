/*
 * Starts the API stub built beside the tests as a child dotnet process on a fixed local port,
 * blocks until it answers, and kills it on Dispose. Each instance is a new process, so data
 * written in one test does not reach the next.
 */
using System.Diagnostics;

namespace Dalberen.Tests;

/// <summary>
/// A fresh stubs/DalberenApi process on the Test address (http://localhost:5080), freshly seeded,
/// stopped on Dispose.
/// </summary>
public sealed class TestServer : IDisposable
{
    private readonly Process _process;

    public TestServer()
    {
        // The test runs from tests/bin/<configuration>/net10.0/; the server is built beside it.
        var output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        // Four parents up from the output folder is the repository root; the stub's path reuses
        // the test output's configuration and framework folder names.
        var root = output.Parent!.Parent!.Parent!.Parent!.FullName;
        var dll = Path.Combine(root, "stubs", "DalberenApi", "bin", output.Parent.Name, output.Name, "DalberenApi.dll");
        var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(dll);
        start.ArgumentList.Add("--urls");
        start.ArgumentList.Add("http://localhost:5080");
        _process = Process.Start(start)!;
        // Both streams are read and discarded so the child never blocks on a full output pipe.
        _process.OutputDataReceived += (s, e) => { };
        _process.ErrorDataReceived += (s, e) => { };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();

        using var client = new HttpClient();
        for (var tries = 0; ; tries++)
        {
            try
            {
                client.GetAsync("http://localhost:5080/api/scanner/pickinglist").Result.EnsureSuccessStatusCode();
                return;
            }
            catch (Exception) when (tries < 100 && !_process.HasExited)
            {
                Thread.Sleep(100);
            }
        }
    }

    public void Dispose()
    {
        // Killing the whole tree and waiting frees the port before the next test starts its
        // server.
        _process.Kill(entireProcessTree: true);
        _process.WaitForExit();
        _process.Dispose();
    }
}
