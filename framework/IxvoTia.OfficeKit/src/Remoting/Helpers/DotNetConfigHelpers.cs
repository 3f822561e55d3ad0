/*
 * Runs a configuration-reading delegate and recovers once from a broken configuration file, by
 * moving the file aside and reloading the settings before trying again.
 */
using System;
using System.Configuration;
using IxvoTia.OfficeKit.Remoting.Properties;
using System.IO;

namespace IxvoTia.OfficeKit.Remoting.Helpers
{


    public static class DotNetConfigHelpers
    {
        public static retType Encapsule<retType>(Func<retType> call, bool throwException = false)
        {

            // On the first ConfigurationErrorsException the call is simply retried. The second one
            // moves the faulty file aside and retries, and the third throws. Any other exception
            // type propagates at once.
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    return call();
                }
                catch (ConfigurationErrorsException ex)
                {
                    var configEx = ex;
                    if (i == 1)
                    {
                        // Walks nested configuration errors until one of them names a file. If
                        // none does, nothing is moved, but the call is still retried.
                        while (string.IsNullOrEmpty(configEx.Filename) && configEx.InnerException is ConfigurationErrorsException)
                        {
                            configEx = (ConfigurationErrorsException)configEx.InnerException;
                        }
                        if (!string.IsNullOrEmpty(configEx.Filename))
                        {
                            if (File.Exists(configEx.Filename))
                            {
                                // An older .error copy is deleted first, because File.Move fails
                                // when the target already exists.
                                string borked = configEx.Filename + ".error";
                                if (File.Exists(borked)) File.Delete(borked);
                                File.Move(configEx.Filename, borked);
                                Settings.Default.Reload();
                            }
                        }
                    }
                    else if (i > 1)
                    {
                        throw new ConfigurationErrorsException(
                            "Es liegt ein Fehler in den Konfigurationsdateien für office freund vor.\r\nDer Fehler wurde korrigiert, benötigt jedoch einen Neustart von office freund\r\n\r\nBitte starten Sie jetzt neu!", ex);
                    }
                }
            }
            return default(retType);
        }
    }
}
