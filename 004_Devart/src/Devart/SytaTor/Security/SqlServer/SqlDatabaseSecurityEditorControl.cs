/*
 * Hosts the security editor for a SQL Server database inside the shared security editor control.
 * CreateObjectEditor, overridden from the base, supplies a SqlDatabaseSecurityEditor that is
 * linked back to this control and to the security manager given to the constructor.
 * SelectCollectionNode lets callers raise NodeCollectionSelected so subscribers learn which
 * collection node was picked.
 */
namespace Devart.SytaTor.Security.SqlServer {
    using System.Drawing;
    using Devart.SytaTor.DbObjects;
    using System;    using Devart.Shell;
    using Devart.SytaTor;
    using Devart.Shell.Common;
    using Devart.SytaTor.SqlServer;
    using App.Security.DatabaseEditors;    /// <summary>
    /// Represents the principal's security editor.
    /// </summary>
    public class SqlDatabaseSecurityEditorControl : DbSecurityEditorControl {
        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlDatabaseSecurityEditorControl"/> class.
        /// </summary>
        /// <param name="securityManager">The security manager.</param>
        public SqlDatabaseSecurityEditorControl(Devart.Shell.IIocContainer container, ISecurityManager securityManager) : base(container, securityManager) {

            InitializeComponent();
        }
        /// <summary>
        /// Gives the new editor the security manager held by the base and a back-reference to this
        /// control before returning it.
        /// </summary>
        protected override DbObjectEditor CreateObjectEditor() {
            SqlDatabaseSecurityEditor editor = new SqlDatabaseSecurityEditor(IocContainer);
            editor.SecurityManager = securityManager;
            editor.EditorControl = this;
            return editor;
        }

        public event EventHandler<NodeEventArgs> NodeCollectionSelected;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes null as the first
        /// NodeEventArgs argument, together with the chosen node.
        /// </summary>
        public void SelectCollectionNode(INode node) {
            if (NodeCollectionSelected != null)
                NodeCollectionSelected(this, new NodeEventArgs(null, node));
        }

        /// <summary>
        /// Releases the component container only on explicit disposal, then lets the base release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();			
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.SuspendLayout();            
			this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "SqlDatabaseSecurityEditor";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
