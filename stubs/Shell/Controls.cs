// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the shell's small controls
// (scalable user control, transparent button, collapse button, styled bar controller) and its
// generic event arguments.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace Devart.Shell
{
	/// <summary>Event arguments that carry one value.</summary>
	public class EventArgs<T> : EventArgs
	{
		public EventArgs(T value)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}

	/// <summary>Tells which property of a control changed.</summary>
	public class PropertyChangedEventArgs<T> : EventArgs
	{
		public PropertyChangedEventArgs(T propertyId)
		{
			PropertyId = propertyId;
		}

		public T PropertyId { get; private set; }
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>A busy indicator; its look (spokes, radii, speed) is held only, it shows as an empty control.</summary>
	public class LoadingCircle : Control
	{
		public bool Active { get; set; }
		public int InnerCircleRadius { get; set; }
		public int OuterCircleRadius { get; set; }
		public int NumberSpoke { get; set; }
		public int SpokeThickness { get; set; }
		public int RotationSpeed { get; set; }
	}

	/// <summary>A user control of the shell. Its scaling flags are held only: the stand-in leaves scaling to WinForms.</summary>
	public class ScalableControl : UserControl
	{
		public bool ScaleControls { get; set; }
		public bool UseCustomActiveControlTracking { get; set; }
	}

	/// <summary>The shell's look for bar managers.</summary>
	public class StyledBarAndDockingController : BarAndDockingController
	{
		public StyledBarAndDockingController(IContainer container)
			: base(container)
		{
		}
	}

	/// <summary>A flat button with an image and a tooltip.</summary>
	public class TransparentButton : Button
	{
		private readonly ToolTip toolTip = new ToolTip();

		public TransparentButton()
		{
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
		}

		/// <summary>False keeps Tab from reaching the button; it stays selectable, as PerformClick needs.</summary>
		public bool AllowFocus
		{
			get { return TabStop; }
			set { TabStop = value; }
		}

		/// <summary>Held only: the image alone shows what the button does.</summary>
		public CalcButtonType ButtonType { get; set; }
		public ButtonPredefines Kind { get; set; }

		public ImageLocation ImageLocation
		{
			get { return ImageAlign == ContentAlignment.MiddleCenter ? ImageLocation.MiddleCenter : ImageLocation.Default; }
			set { ImageAlign = value == ImageLocation.MiddleCenter ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft; }
		}

		/// <summary>A pushed button shows sunken.</summary>
		public bool Pushed
		{
			get { return FlatAppearance.BorderSize > 0; }
			set { FlatAppearance.BorderSize = value ? 1 : 0; }
		}

		/// <summary>The colour of the text; Empty keeps the default.</summary>
		public Color TextColor
		{
			get { return ForeColor; }
			set { ForeColor = value.IsEmpty ? DefaultForeColor : value; }
		}

		public bool Transparent
		{
			get { return BackColor == Color.Transparent; }
			set { BackColor = value ? Color.Transparent : DefaultBackColor; }
		}

		public string ToolTip
		{
			get { return toolTip.GetToolTip(this); }
			set { toolTip.SetToolTip(this, value); }
		}

		/// <summary>Held only: the button draws as WinForms draws it.</summary>
		public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
	}

	/// <summary>A small button that asks its owner to collapse or expand a panel; it shows the state it is in.</summary>
	public class PanelWithCollapseButton : Panel
	{
		private readonly Button button = new Button { Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat, TabStop = false };
		private bool collapsed;

		public PanelWithCollapseButton()
		{
			button.FlatAppearance.BorderSize = 0;
			button.Click += (s, e) => ExpandCollapseClick?.Invoke(this, new HandledEventArgs());
			Controls.Add(button);
			Collapsed = false;
		}

		public event HandledEventHandler ExpandCollapseClick;

		public bool Collapsed
		{
			get { return collapsed; }
			set
			{
				collapsed = value;
				button.Text = value ? "\u25B2" : "\u25BC";
			}
		}
	}
}
