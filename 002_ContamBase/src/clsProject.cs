namespace ContamBase
{
    /// <summary>
    /// A project: the building model read from a project file.
    /// </summary>
    public class clsProject
    {
        /// <summary>Collects the errors raised by every reader and converter.</summary>
        public static clsMessagePasser MessagePasser = new clsMessagePasser();
    }
}
