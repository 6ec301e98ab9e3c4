/*
 * IConfig that reads the install folder from a machine-wide registry value and derives the
 * templates folder beneath it.
 */
using System;
using Microsoft.Win32;

using Pamela.Logic.Configurations.Base;

namespace Pamela.Logic.Configurations
{
    internal class RegistryConfig : IConfig
    {
        public string GetInstallPath()
        {
            string result = 
                (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyteDex\", 
                    @"InstallPath", 
                    null);
            return result;
        }

        public string GetTemplatesPath()
        {
            string result = GetInstallPath();
            // A missing key or value gives null, which formats as empty text, so the result
            // becomes \pamela\templates.
            return String.Format("{0}\\pamela\\templates", result);
        }
    }
}
