using System;
using Microsoft.Win32;

using Pamela.Logic.Configurations.Base;

namespace Pamela.Logic.Configurations
{
    internal class RegistryConfig : IConfig
    {
        public string GetInstalPathPath()
        {
            string result = 
                (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyteDex\", 
                    @"InstallPath", 
                    null);
            return result;
        }

        public string GetTemplatesPath()
        {
            string result = GetInstalPathPath();
            return String.Format("{0}\\pamela\\templates", result);
        }
    }
}
