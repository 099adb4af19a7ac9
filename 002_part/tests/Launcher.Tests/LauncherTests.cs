/*
 * Runs the built launcher as its own dotnet process from a throwaway temp folder and checks what
 * it does to the Application subfolder. On a first run it clears that folder except Nasher.zip,
 * extracts the zip, writes "installed" to install_status.txt and starts the extracted exe; a later
 * run only launches. Each test builds its zip with WriteZip, calls RunLauncher, which requires
 * exit code 0 within 30 seconds and returns stdout, and then inspects the files. The fake exe is a
 * shell script that writes started.marker, which WaitForMarker polls for.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using Xunit;

public class LauncherTests : IDisposable
{
    /// <summary>
    /// The name holds a no-break space (U+00A0), so the tests cover a non-ASCII, space-containing
    /// file name.
    /// </summary>
    const string ExeName = "Al-Bratanor\u00A0Nashr.exe";
    /// <summary>
    /// Set in a field initializer, and xUnit builds a new instance per test, so each test gets its
    /// own folder, which Dispose deletes recursively.
    /// </summary>
    readonly string _root = Directory.CreateTempSubdirectory("launcher-test-").FullName;
    string AppDir => Path.Combine(_root, "Application");
    string StatusFile => Path.Combine(AppDir, "install_status.txt");
    string Marker => Path.Combine(AppDir, "started.marker");

    public LauncherTests()
    {
        // Run the built launcher from a fresh folder, as a user would.
        foreach (string name in new[] { "Launcher.dll", "Launcher.runtimeconfig.json", "Launcher.deps.json" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(_root, name));
    }

    public void Dispose() => Directory.Delete(_root, true);

    [Fact]
    public void FirstRunInstallsAndLaunches_SecondRunOnlyLaunches()
    {
        WriteZip();
        // Leftovers, including a nested folder, show that a first run wipes everything but
        // Nasher.zip.
        File.WriteAllText(Path.Combine(AppDir, "old.txt"), "old");
        Directory.CreateDirectory(Path.Combine(AppDir, "oldDir"));
        File.WriteAllText(Path.Combine(AppDir, "oldDir", "x.txt"), "old");

        string output = RunLauncher();

        Assert.Contains("Extraction complete.", output);
        Assert.False(File.Exists(Path.Combine(AppDir, "old.txt")));
        Assert.False(Directory.Exists(Path.Combine(AppDir, "oldDir")));
        Assert.True(File.Exists(Path.Combine(AppDir, "Nasher.zip")));
        Assert.True(File.Exists(Path.Combine(AppDir, "data", "readme.txt")));
        Assert.Equal("installed", File.ReadAllText(StatusFile));
        Assert.True(WaitForMarker(), "the extracted exe was not started");

        // Second run: status is "installed", so nothing is cleared or extracted.
        File.Delete(Marker);
        // Each change is a probe: a wipe would remove extra.txt, and a new extraction would bring
        // back readme.txt.
        File.WriteAllText(Path.Combine(AppDir, "extra.txt"), "mine");
        File.Delete(Path.Combine(AppDir, "data", "readme.txt"));

        output = RunLauncher();

        Assert.DoesNotContain("Extracting", output);
        Assert.Contains("Launching", output);
        Assert.True(File.Exists(Path.Combine(AppDir, "extra.txt")));
        Assert.False(File.Exists(Path.Combine(AppDir, "data", "readme.txt")));
        Assert.True(WaitForMarker(), "the exe was not started on the second run");
    }

    [Fact]
    public void BrokenZipReportsErrorAndStaysUninstalled()
    {
        Directory.CreateDirectory(AppDir);
        // Extraction fails here, yet the launcher must still exit with 0, since RunLauncher
        // asserts it.
        File.WriteAllBytes(Path.Combine(AppDir, "Nasher.zip"), Encoding.ASCII.GetBytes("this is not a zip file"));

        string output = RunLauncher();

        Assert.Contains("Error extracting file", output);
        Assert.Equal("uninstalled", File.ReadAllText(StatusFile));
    }

    [Fact]
    public void UnelevatedFirstRunInAProtectedFolderRestartsForElevation()
    {
        WriteZip();
        // Readable by an ordinary user, writable by root alone.
        File.SetUnixFileMode(_root, (UnixFileMode)Convert.ToInt32("755", 8));

        string output = RunLauncher("nobody");

        // Only the absence of extraction and of a status file is checked; the restart itself is
        // not observed.
        Assert.DoesNotContain("Extracting", output);
        Assert.False(File.Exists(StatusFile));
    }

    [Fact]
    public void WithoutApplicationFolderDoesNothing()
    {
        string output = RunLauncher();

        Assert.Equal("", output);
        Assert.Equal(3, Directory.GetFileSystemEntries(_root).Length); // only the copied launcher files
    }

    void WriteZip()
    {
        Directory.CreateDirectory(AppDir);
        using ZipArchive zip = ZipFile.Open(Path.Combine(AppDir, "Nasher.zip"), ZipArchiveMode.Create);
        ZipArchiveEntry exe = zip.CreateEntry(ExeName);
        // The Unix mode sits in the upper 16 bits, so an extractor that honours it keeps the
        // script executable.
        exe.ExternalAttributes = Convert.ToInt32("100755", 8) << 16; // regular file, rwxr-xr-x
        // The script writes the marker into its working directory, so Marker finds it only if the
        // exe is started from AppDir.
        using (var w = new StreamWriter(exe.Open()))
            w.Write("#!/bin/sh\necho started > started.marker\n");
        using (var w = new StreamWriter(zip.CreateEntry("data/readme.txt").Open()))
            w.Write("data");
    }

    string RunLauncher(string user = null)
    {
        var psi = new ProcessStartInfo("dotnet", "Launcher.dll")
        {
            WorkingDirectory = _root,
            UserName = user,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        using Process p = Process.Start(psi);
        // Reading starts before the wait, so a full output pipe cannot block the child until the
        // timeout.
        var stdout = p.StandardOutput.ReadToEndAsync();
        Assert.True(p.WaitForExit(30_000), "launcher timed out");
        Assert.Equal(0, p.ExitCode);
        return stdout.Result;
    }

    bool WaitForMarker()
    {
        for (int i = 0; i < 100 && !File.Exists(Marker); i++)
            Thread.Sleep(50);
        return File.Exists(Marker);
    }
}
