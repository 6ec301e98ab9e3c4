/*
 * Static entry point that returns the templates folder through a registry-backed IConfig created
 * once.
 */
using Pamela.Logic.Configurations.Base;

namespace Pamela.Logic.Configurations
{
    public static class Config
    {
        private static IConfig config = new RegistryConfig();

        public static string GetTemplatesPath()
        {
            return config.GetTemplatesPath();
        }
    }
}
