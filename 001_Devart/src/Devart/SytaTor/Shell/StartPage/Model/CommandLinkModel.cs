using System;
using System.Drawing;
using Devart.Shell;
using StartPage.Commands;

namespace Devart.SytaTor.Shell.StartPage.Model
{
	/// <summary>
	/// A link of the start page: it runs a shell command or an action. A link whose feature the
	/// product's edition lacks shows the editions that offer it and runs nothing.
	/// </summary>
	internal class CommandLinkModel
	{
		private readonly Action action;

		/// <summary>
		/// Creates a link that runs a shell command.
		/// </summary>
		/// <param name="name">The name of the link.</param>
		/// <param name="text">The text of the link.</param>
		/// <param name="description">The description of the link.</param>
		/// <param name="image">The image of the link.</param>
		/// <param name="commandGroup">The group of the command.</param>
		/// <param name="commandName">The name of the command.</param>
		/// <param name="minimalEdition">The lowest edition that offers the link, or null when this edition offers it.</param>
		/// <param name="maximalEdition">The highest edition that offers the link.</param>
		public CommandLinkModel(string name, string text, string description, Image image, string commandGroup, string commandName, string minimalEdition, string maximalEdition)
			: this(name, text, description, image, () => new RunNamedCommand(commandName, commandGroup).Execute(null), minimalEdition, maximalEdition)
		{
			CommandGroup = commandGroup;
			CommandName = commandName;
		}

		/// <summary>
		/// Creates a link that runs an action, e.g. opens a URL.
		/// </summary>
		public CommandLinkModel(string name, string text, string description, Image image, Action action, string minimalEdition, string maximalEdition)
		{
			Name = name;
			Text = text;
			Description = description;
			Image = image;
			this.action = action;
			MinimalEdition = minimalEdition;
			MaximalEdition = maximalEdition;
		}

		public string Name { get; private set; }

		public string Text { get; private set; }

		public string Description { get; private set; }

		public Image Image { get; private set; }

		public string CommandGroup { get; private set; }

		public string CommandName { get; private set; }

		public string MinimalEdition { get; private set; }

		public string MaximalEdition { get; private set; }

		/// <summary>
		/// Gets the edition label shown while this edition lacks the link's feature, e.g. "Pro"
		/// or "Std - Ent"; null when the link is available.
		/// </summary>
		public string EditionLabel
		{
			get
			{
				if (MinimalEdition == null)
					return null;
				return MinimalEdition == MaximalEdition || MaximalEdition == null ? MinimalEdition : MinimalEdition + " - " + MaximalEdition;
			}
		}

		/// <summary>
		/// Runs the link, or tells which editions offer it when this one doesn't.
		/// </summary>
		public void Execute()
		{
			if (EditionLabel != null)
			{
				ServiceManager.Messages.ShowMessage(null, string.Format(StudioSR.StartPageEditionRequired, Text, EditionLabel));
				return;
			}

			action();
		}

		/// <summary>
		/// Gets the shell's image with the id.
		/// </summary>
		public static Image CreateImage(int imageId)
		{
			return ServiceManager.Images.GetImage(imageId);
		}
	}
}
