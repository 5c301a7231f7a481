namespace ContamBase
{
    /// <summary>Kinds of node an AFNode can name.</summary>
    public enum nodeType
    {
    }

    /// <summary>Kinds of link a LinkNode can name.</summary>
    public enum linkType
    {
    }

    /// <summary>One time step's weather results.</summary>
    public class WRES_DAT
    {
    }

    /// <summary>One time step's results for one zone.</summary>
    public class ZRES_DAT
    {
    }

    /// <summary>One time step's results for one flow path.</summary>
    public class FRES_DAT
    {
    }
}
