/*
 * Carries one grid row handle to RowEnabledChecking subscribers, who may clear IsRowEnabled; a row
 * stays enabled unless one does.
 */
using System;


namespace Devart.SytaTor.DbObjects.SqlServer
{
    public class CheckRowEnabledEventArgs : EventArgs
    {
        public CheckRowEnabledEventArgs(int rowHandle)
        {
            IsRowEnabled = true;
            RowHandle = rowHandle;
        }

        public bool IsRowEnabled { get; set; }
        public int RowHandle { get; private set; }
    }
}
