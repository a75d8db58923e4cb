/*
 * Gives the shell its notification entry points: registering commands through the command
 * integration, registering handlers through the registrar, raising a notification by number, and
 * twenty-one menu steps. None of them keeps state, so they can be called in any order and more
 * than once.
 */
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;

namespace ShellApp
{
	/// <summary>
	/// The product's notification menus. No file of the program holds their entries or texts, so
	/// each step adds nothing.
	/// </summary>
	internal static class Notifications
	{
		public static void RegisterCommands(ICommandsIntegration commandsIntegration) { }

		public static void RegisterCommandHandlers(ICommandHandlerRegistrator registrator) { }

		/// <summary>
		/// Any int is accepted; none is checked or rejected.
		/// </summary>
		public static void Notify(int notification) { }

		/// <summary>
		/// The menu steps take no arguments and return nothing, so no items can be passed in or
		/// read back through them.
		/// </summary>
		public static void AddMenuItems1() { }
		public static void AddMenuItems2() { }
		public static void AddMenuItems3() { }
		public static void AddMenuItems4() { }
		public static void AddMenuItems5() { }
		public static void AddMenuItems6() { }
		public static void AddMenuItems7() { }
		public static void AddMenuItems8() { }
		public static void AddMenuItems9() { }
		public static void AddMenuItems10() { }
		public static void AddMenuItems11() { }
		public static void AddMenuItems12() { }
		public static void AddMenuItems13() { }
		public static void AddMenuItems14() { }
		public static void AddMenuItems15() { }
		public static void AddMenuItems16() { }
		public static void AddMenuItems17() { }
		public static void AddMenuItems18() { }
		public static void AddMenuItems19() { }
		public static void AddMenuItems20() { }
		public static void AddMenuItems21() { }
	}
}
