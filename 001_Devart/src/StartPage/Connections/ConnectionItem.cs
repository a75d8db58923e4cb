/*
 * Wraps one data connection as a bindable list entry with a display name and an image. The
 * connection is fixed at construction and read back through GetDataConnection, while Name and
 * Image raise property-change notifications only when the assigned value differs from the stored
 * one.
 */
using System.Windows.Media.Imaging;
using Devart.SytaTor;
using Devart.Shell.Common;

namespace StartPage.Connections
{
    internal class ConnectionItem : ViewModelBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ConnectionItem(IDataConnection connection)
        {
            this.SetDataConnection(connection); 
        }

        /// <summary>
        /// Returns the data connection
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDataConnection GetDataConnection() => dataConnection;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDataConnection(IDataConnection connection) => dataConnection = connection;

        /// <summary>
        /// Set only by the constructor. The start page view model compares this reference to
        /// restore the selection after its connection list is rebuilt, so the object must stay the
        /// same one that was passed in.
        /// </summary>
        private IDataConnection dataConnection; 

        /// <summary>
        /// Property Name
        /// </summary>
        public string Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => name; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { if (name != value) { name = value;OnPropertyChanged("Name"); } } }

        /// <summary>
        /// Property Image
        /// </summary>
        public BitmapSource Image { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => image; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { if (image != value) { image = value;OnPropertyChanged("Image"); } } }

        /// <summary>
        /// Name is compared by string value and Image by reference, so assigning an equal name or
        /// the same bitmap raises no notification.
        /// </summary>
        private string name;
        private BitmapSource image;
    }
}
