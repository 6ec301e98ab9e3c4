namespace Pamela.Logic.Configurations.Base
{
    public interface IConfig
    {
        string GetInstalPathPath();
        string GetTemplatesPath();
    }
}
