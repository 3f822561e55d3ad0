/*
 * Starts an external migration program that sits next to the application, passing it a Mandant
 * name and a connection string. The feature counts as available exactly when that executable
 * exists. The program runs without a window, its output streams are captured, and any nonzero exit
 * code or exception is shown to the user and reported as false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Web;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    internal static class MigrateToCloudFacade
    {
        public static bool IsAvailable()
        {
            return  TryGetExecutionPath(out _);
        }

        static bool TryGetExecutionPath(out string executionPath)
        {
            executionPath = Path.Combine(Application.StartupPath, "OfficeFreundGoesCloud.exe");

			return File.Exists(executionPath);
		}

        public static bool CmdMigrateToCloud_Execute(string ConnectionString, string Name)
        {
            if (!TryGetExecutionPath(out var executionPath))
            {
                return false;
            }

            // Both values are URL-encoded, so spaces or quotes cannot break the quoted arguments;
            // a space becomes "+" and a quote becomes "%22".
            string args = "--name \"" + HttpUtility.UrlEncode(Name) + "\" --connection \"" + HttpUtility.UrlEncode(ConnectionString) + "\"";
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = executionPath,
                    Arguments = args,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true, // Enable capturing of standard error
                    CreateNoWindow = true
                };

                using (Process process = new Process())
                {
                    process.StartInfo = startInfo;
                    process.Start();

                    // Read the output from the standard error (for error handling) concurrently
                    var errorTask = process.StandardError.ReadToEndAsync();
                    // Read the output from the standard output
                    string output = process.StandardOutput.ReadToEnd();
                    // Standard output is read to its end before waiting on the error task, so
                    // neither pipe can fill up and stall the child process.
                    string error = errorTask.Result;

                    process.WaitForExit();

                    // Only the exit code decides success; standard output is read but not used.
                    if (process.ExitCode != 0)
                    {
                        MessageBox.Show("Error: " + error, "Process Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while starting the process or reading its streams is shown to the
                // user and reported as false.
                MessageBox.Show("Failed to execute: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
    }
}
