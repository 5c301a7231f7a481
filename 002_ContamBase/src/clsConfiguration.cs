namespace ContamBase
{
    /// <summary>
    /// The settings a project is opened with.
    /// </summary>
    public class clsConfiguration
    {
    }
}
