namespace DalsaVio.VelraBex.Xslt.Mig
{
    /// <summary>
    /// Selects the list of a database XML script to run: the schema or the stored procedures.
    /// </summary>
    public enum EXmlNodeType
    {
        Schema,
        Procedure
    }
}
