using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Principal;

class Program
{
    private const string APP_FOLDER = "Application";
    private const string ZIP_FILE_NAME = "Nasher.zip";
    private const string EXE_FILE_NAME = "Al-Bratanor\u00A0Nashr.exe";
    private const string APP_NAME = "Al-Bratanor\u00A0Nashr"; // Exact app name
    private const string INSTALL_STATUS_NAME = "install_status.txt";
    static void Main()
    {
        string appDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, APP_FOLDER);
        string zipPath = Path.Combine(appDir, ZIP_FILE_NAME);
        string installStatusFilePath = Path.Combine(appDir, INSTALL_STATUS_NAME);
        string exePath = Path.Combine(appDir, EXE_FILE_NAME);

        bool forceExtraction = false;

        // Without the application folder, nothing is extracted or launched.
        if (Directory.Exists(appDir))
        {
            // Check if the install_status.txt file exists
            if (File.Exists(installStatusFilePath))
            {
                // Check if the uninstallation has happened
                string installStatus = File.ReadAllText(installStatusFilePath);
                // The comparison is exact, so any other content, including a trailing newline,
                // counts as installed and skips extraction.
                if (installStatus == "uninstalled")
                {
                    // Force extraction if the app was uninstalled
                    forceExtraction = true;
                }
            }
            else
            {
                // Create the install_status.txt with default value "uninstalled"
                try
                {
                    File.WriteAllText(installStatusFilePath, "uninstalled");
                }
                catch (UnauthorizedAccessException)
                {
                    // A protected folder is written only after elevation.
                }
                // The elevated instance finds the status file reading "uninstalled", or finds none
                // if this instance could not write it, and still extracts.
                forceExtraction = true;
            }

            // Check if we need to extract
            if (forceExtraction && File.Exists(zipPath))
            {
                if (!IsRunningAsAdmin())
                {
                    RestartAsAdmin();  // Restart the launcher with admin privileges
                    return;  // Exit current process to prevent duplicate execution
                }

                // Clear everything except the ZIP file and install_status.txt
                foreach (string file in Directory.GetFiles(appDir))
                {
                    // The archive and status file are kept so extraction has a source and the
                    // install state survives the cleanup.
                    if (Path.GetFileName(file) != ZIP_FILE_NAME && Path.GetFileName(file) != INSTALL_STATUS_NAME)
                    {
                        File.Delete(file);
                    }
                }
                foreach (string dir in Directory.GetDirectories(appDir))
                {
                    // Subfolders are deleted recursively, so nothing from an earlier install stays
                    // mixed with the new files.
                    Directory.Delete(dir, true);
                }

                // Extract the ZIP
                Console.WriteLine("Extracting Al-Bratanor\u00A0Nashr...");
                try
                {
                    ZipFile.ExtractToDirectory(zipPath, appDir, overwriteFiles: true);

                    // Update the install_status.txt to "installed"
                    File.WriteAllText(installStatusFilePath, "installed");

                    Console.WriteLine("Extraction complete.");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error extracting file: {ex.Message}");
                    // The status is only set to "installed" after extraction succeeds, so a failed
                    // extraction is retried on the next run.
                    return;
                }
            }

            // Now, launch the app
            if (File.Exists(exePath))
            {
                Console.WriteLine("Launching Al-Bratanor\u00A0Nashr...");
                Process.Start(new ProcessStartInfo
                {
                    FileName = exePath,
                    UseShellExecute = true,
                    WorkingDirectory = appDir
                });
            }
            else
            {
                Console.WriteLine("Error: Al-Bratanor\u00A0Nashr.exe not found!");
            }
        }

    }

    private static bool IsRunningAsAdmin()
    {
        using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
        {
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }

    private static void RestartAsAdmin()
    {
        try
        {
            Process.Start(new ProcessStartInfo
            {
                FileName = Environment.ProcessPath,
                UseShellExecute = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                Verb = "runas"
            });
        }
        catch (System.ComponentModel.Win32Exception ex)
        {
            // For example, the elevation prompt was declined.
            Console.WriteLine($"Error restarting as administrator: {ex.Message}");
        }

        // Exit ends the process here, so only the elevated instance goes on to extract.
        Environment.Exit(0); // Close the current instance
    }
}
