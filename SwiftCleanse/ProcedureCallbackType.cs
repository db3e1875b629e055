namespace SydaVan.SwiftCleanse
{
    /// <summary>
    /// A call back into the main window, such as stopping and restarting its service monitor
    /// around a cleanse.
    /// </summary>
    public delegate void ProcedureCallbackType();
}
