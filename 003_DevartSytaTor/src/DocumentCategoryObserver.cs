/*
 * Relays a connection's category-change event to its own subscribers, tagged with the connection's
 * current category id, and then asks the held document's window, if there is one, to refresh its
 * state. Subscribe replaces any earlier connection, and Dispose detaches from it and drops the
 * document.
 */
using System;
using Devart.Shell;

namespace Devart.SytaTor
{
    internal class DocumentCategoryObserver : IDisposable
    {
        public DocumentCategoryObserver(IDocument document)
        {
            this.document = document;
        }

        private IDocument document;
        private IDataConnection connection;

        public void Dispose()
        {
            Unsubscribe();
            document = null;
        }

        /// <summary>
        /// Ńîáűňčĺ čçěĺíĺíč˙ ęîíňĺęńňŕ äîęóěĺíňŕ
        /// </summary>
        public event EventHandler<EventArgs<Guid>> CategoryChanged;

        /// <summary>
        /// Ńîçäŕşň ęîíňĺęńň äîęóěĺíňŕ äë˙ çŕäŕííîăî ńîĺäčíĺíč˙.
        /// </summary>
        /// <param name="dataConnection">Ńîĺäčíĺíčĺ.</param>
        public void Subscribe(IDataConnection dataConnection)
        {
            // Detaching first means repeated calls leave the handler attached to one connection
            // only.
            Unsubscribe();

            connection = dataConnection;
            connection.CategoryChanged += dataConnection_CategoryChanged;
        }

        public void Unsubscribe()
        {
            if (connection != null)
            {
                connection.CategoryChanged -= dataConnection_CategoryChanged;
                connection = null;
            }
        }

        private void dataConnection_CategoryChanged(object sender, EventArgs e)
        {
            // The Guid is read from the stored connection at the moment the event fires, not from
            // sender.
            if (CategoryChanged != null)
                CategoryChanged(sender, new EventArgs<Guid>(connection.CategoryId));

            if (document.Window != null)
                document.Window.OnDocumentStateChanged();
        }
    }
}
