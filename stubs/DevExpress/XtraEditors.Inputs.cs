// Stand-in for the DevExpress WinForms suite: XtraEditors' memo box and containers as thin
// subclasses of the WinForms controls (MemoEdit, PanelControl, XtraScrollableControl; the split
// container is in XtraEditors.Split.cs), and the event of an editor's pressed button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			Multiline = true;
		}

		/// <summary>Held only: the box draws as WinForms draws it.</summary>
		public bool UseOptimizedRendering { get; set; }
	}

	public class PanelControl : Panel, ISupportInitialize
	{
		public new BorderStyles BorderStyle { get; set; }

		public void BeginInit() { }

		public void EndInit() { }
	}

	public class XtraScrollableControl : Panel
	{
		public XtraScrollableControl() { AutoScroll = true; }

		/// <summary>Held only: WinForms scrolls the active control into view itself.</summary>
		public bool AlwaysScrollActiveControlIntoView { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }

		public EditorButton Button { get; private set; }
	}
}
