/*
 * Declares how to obtain the install and templates directory paths.
 */
namespace Pamela.Logic.Configurations.Base
{
    public interface IConfig
    {
        string GetInstallPath();
        string GetTemplatesPath();
    }
}
