/*
 * An IConfig that returns fixed local folder paths instead of reading the registry. Its templates
 * path is the install path plus one subfolder.
 */
using Microsoft.Win32;

using Pamela.Logic.Configurations.Base;

namespace Pamela.Logic.Configurations
{
    class FakeConfig : IConfig
    {
        public string GetInstallPath()
        {
            return @"c:\users\admin\documents\visual studio 2013\templates\cytedex templates";
        }

        public string GetTemplatesPath()
        {
            return @"c:\users\admin\documents\visual studio 2013\templates\cytedex templates\layered mvc";
        }
    }
}
