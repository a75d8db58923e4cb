namespace ItemStatuses
{
    /// <summary>
    /// States of a source control task. The tasks report Running, Complete and Faulted; the
    /// progress view reads them as Active, Done and Conflict, the same values under its names.
    /// </summary>
    internal enum ItemStatus
    {
        None = 0,
        Running = 1,
        Complete = 2,
        Faulted = 3,
        Active = Running,
        Done = Complete,
        Conflict = Faulted,
    }
}
