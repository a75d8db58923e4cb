// Stand-in for the maker's IDE shell framework (Devart.Shell): the command line. The studio hands
// a command line such as "/activate /key:VALUE" to the provider registered for its argument.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	public enum CommandLineOutputFormatType
	{
		Console,
		Html
	}

	public interface ICommandLineOption
	{
		string Name { get; }
		string Value { get; }
	}

	public interface ICommandLine
	{
		string Argument { get; }
		IEnumerable<ICommandLineOption> Options { get; }
	}

	/// <summary>Runs the work of one command-line argument.</summary>
	public interface ICommandLineProvider
	{
		string OperationDescription { get; }
		void CancelAsync();
		int DoWork(ICommandLine commandLine);
		IDictionary<string, string> GetArgumentsDescription();
		IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType);
		string GetSamples(string argumentName, string optionName, CommandLineOutputFormatType formatType);
	}

	/// <summary>Registers a provider for a command-line argument.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CommandLineProviderAttribute : Attribute
	{
		public CommandLineProviderAttribute(string argument)
		{
			Argument = argument;
		}

		public string Argument { get; private set; }
	}

	/// <summary>A command line that does not fit its provider.</summary>
	public class CommandLineUsageException : Exception
	{
		public CommandLineUsageException(string message)
			: base(message)
		{
		}
	}

	/// <summary>"/argument /name:value /flag": the first switch is the argument, the others its options.</summary>
	internal sealed class CommandLine : ICommandLine
	{
		private sealed class Option : ICommandLineOption
		{
			public string Name { get; set; }
			public string Value { get; set; }
		}

		private readonly List<ICommandLineOption> options = new List<ICommandLineOption>();

		public CommandLine(IEnumerable<string> args)
		{
			foreach (string arg in args.Where(a => a.Length > 1 && (a[0] == '/' || a[0] == '-')))
			{
				string text = arg.TrimStart('/', '-');
				int colon = text.IndexOf(':');
				var option = new Option { Name = colon < 0 ? text : text.Substring(0, colon), Value = colon < 0 ? null : text.Substring(colon + 1) };
				if (Argument == null)
					Argument = option.Name;
				else
					options.Add(option);
			}
		}

		public string Argument { get; private set; }

		public IEnumerable<ICommandLineOption> Options
		{
			get { return options; }
		}
	}
}
