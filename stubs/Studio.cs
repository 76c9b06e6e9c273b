// Stands in for the host shell's SQL editor part: SQL documents, their monikers, the
// not-supported message and the resource strings, each of which returns its own name.
using System;
using Devart.Shell;

namespace Devart.DbForge
{
	internal interface ISqlDocument : IDocument
	{
		object ConnectionSupport { get; set; }
		string DatabaseName { get; set; }
	}

	internal class SqlDocument : ISqlDocument
	{
		private string moniker;
		private string kind;

		internal SqlDocument(string moniker, string kind)
		{
			this.moniker = moniker;
			this.kind = kind;
		}

		public ShellWindow Window { get; internal set; }
		public object ConnectionSupport { get; set; }
		public string DatabaseName { get; set; }

		public override string ToString()
		{
			return String.Format("{0} document {1} (connection: {2}, database: {3})", kind, moniker, ConnectionSupport, DatabaseName);
		}
	}

	internal static class DocumentUtils
	{
		private static int count;

		internal static string GenerateSqlMoniker(string folder, string name)
		{
			count++;
			return folder + name + "-" + count;
		}
	}

	internal static class DbForgeUtils
	{
		internal static void ShowNotSupportedMessage(string text)
		{
			Console.WriteLine("Message: {0}", text);
		}
	}

	internal static class StudioSR
	{
		internal static string NewSqlEditorCmdText2 => nameof(NewSqlEditorCmdText2);
		internal static string NewSqlEditorCmdToolTip => nameof(NewSqlEditorCmdToolTip);
		internal static string NewQueryBuilderToolCmdTooltip => nameof(NewQueryBuilderToolCmdTooltip);
		internal static string Standard => nameof(Standard);
		internal static string DatabaseBar_DisplayName => nameof(DatabaseBar_DisplayName);
	}

	internal static class SR
	{
		internal static string NewQueryBuilderNewCmdText => nameof(NewQueryBuilderNewCmdText);
	}
}
