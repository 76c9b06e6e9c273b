using Devart.Shell;
using App.SqlEditor;

namespace App
{
	internal static class Program
	{
		/// <summary>
		/// Registers the SQL editor commands, bars and handlers with the shell, then lets the
		/// shell print its bars and run each command named on the command line.
		/// </summary>
		internal static void Main(string[] args)
		{
			CommandShell shell = CommandShell.Start();
			SqlEditorCommands.RegisterCommands();
			SqlEditorCommands.RegisterCommandHandlers(shell);
			shell.Run(args);
		}
	}
}
