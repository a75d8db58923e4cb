// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): the image combo box with an
// active item and buttons; and the shell's binding of control properties to view models.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.Shell.Controls
{
	public class ActiveItemPressedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// An image combo box: a list of items (their texts shown, their values the edit value), the
	/// buttons of its Properties beside it (each raises ButtonPressed), and an active item, last in
	/// the list, whose choice raises ActiveItemPressed instead of selecting it.
	/// </summary>
	public class ImageComboBoxWithActiveItem : UserControl, ISupportInitialize
	{
		private readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = new Padding(0) };
		private ImageComboBoxItem activeItem;
		private bool loading;

		public ImageComboBoxWithActiveItem()
		{
			Properties = new RepositoryItemImageComboBox();
			Height = combo.Height;
			Controls.Add(combo);
			Controls.Add(buttons);
			combo.SelectedIndexChanged += OnSelectedIndexChanged;
		}

		public RepositoryItemImageComboBox Properties { get; private set; }
		public event EventHandler<ActiveItemPressedEventArgs> ActiveItemPressed;
		public event ButtonPressedEventHandler ButtonPressed;
		public event EventHandler EditValueChanged;

		/// <summary>Held only: the box shows its items as they are given.</summary>
		public bool CanBeEmpty { get; set; }
		public bool ClearOnActiveItem { get; set; }
		public bool Initialized { get; set; }
		public bool UseBinding { get; set; }

		/// <summary>The item whose choice raises ActiveItemPressed; null for none.</summary>
		public ImageComboBoxItem ActiveItem
		{
			get { return activeItem; }
			set
			{
				activeItem = value;
				LoadItems();
			}
		}

		/// <summary>The value of the selected item, or null.</summary>
		public object EditValue
		{
			get { return combo.SelectedItem is ImageComboBoxItem && combo.SelectedItem != activeItem ? ((ImageComboBoxItem)combo.SelectedItem).Value : null; }
			set { combo.SelectedItem = Properties.Items.FirstOrDefault(i => Equals(i.Value, value)); }
		}

		public override string Text
		{
			get { return combo.Text; }
			set
			{
				ImageComboBoxItem item = Properties.Items.FirstOrDefault(i => i.Description == value);
				if (item != null)
					combo.SelectedItem = item;
				else if (string.IsNullOrEmpty(value))
					combo.SelectedIndex = -1;
			}
		}

		/// <summary>Shows the items of the Properties (and the active item).</summary>
		public void LoadItems()
		{
			object value = EditValue;
			loading = true;
			try
			{
				combo.Items.Clear();
				combo.Items.AddRange(Properties.Items.Cast<object>().ToArray());
				if (activeItem != null)
					combo.Items.Add(activeItem);
				EditValue = value;
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>Presses the editor's button of the kind.</summary>
		public void PressButton(ButtonPredefines kind)
		{
			EditorButton button = Properties.Buttons.FirstOrDefault(b => b.Kind == kind);
			if (button != null)
				ButtonPressed?.Invoke(this, new ButtonPressedEventArgs(button));
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			buttons.Controls.Clear();
			foreach (EditorButton editorButton in Properties.Buttons.Where(b => b.Kind != ButtonPredefines.Combo && b.Kind != ButtonPredefines.DropDown))
			{
				EditorButton pressed = editorButton;
				var button = new Button { Text = pressed.Kind == ButtonPredefines.Plus ? "+" : "...", Width = 24, Height = combo.Height, Margin = new Padding(1, 0, 0, 0), Name = pressed.Kind.ToString() };
				button.Click += (s, e) => ButtonPressed?.Invoke(this, new ButtonPressedEventArgs(pressed));
				buttons.Controls.Add(button);
			}
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading)
				return;
			if (activeItem != null && combo.SelectedItem == activeItem)
			{
				if (ClearOnActiveItem)
					combo.SelectedIndex = -1;
				ActiveItemPressed?.Invoke(this, new ActiveItemPressedEventArgs());
				return;
			}
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			OnTextChanged(EventArgs.Empty);
		}

		public void BeginInit() { }

		public void EndInit() { }
	}
}

namespace Devart.Shell.Mvvm
{
	using System.Linq.Expressions;

	/// <summary>Binds control properties to view model properties.</summary>
	public static class BindingExtensions
	{
		/// <summary>Binds the control's property to the model's, both ways, as the control's value changes.</summary>
		public static Binding Bind<TControl, TModel>(this TControl control, Expression<Func<TControl, object>> controlProperty, TModel model, Expression<Func<TModel, object>> modelProperty)
			where TControl : Control
		{
			return control.DataBindings.Add(BindingHelper.Name(controlProperty), model, BindingHelper.Name(modelProperty), false, DataSourceUpdateMode.OnPropertyChanged);
		}
	}

	public static class BindingHelper
	{
		/// <summary>The name of the property that the expression reads.</summary>
		public static string Name<T>(Expression<Func<T>> property)
		{
			return MemberName(property.Body);
		}

		internal static string Name(LambdaExpression property)
		{
			return MemberName(property.Body);
		}

		private static string MemberName(Expression body)
		{
			var unary = body as UnaryExpression;
			if (unary != null)
				body = unary.Operand;
			return ((MemberExpression)body).Member.Name;
		}
	}
}
