using System;
using System.IO;
using System.Linq;
using Devart.DbForge;
using Devart.Shell;
using App.SqlEditor;
using Xunit;

// The shell stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
	public class SqlEditorCommandsTests
	{
		// As Program.Main joins them, with the given edition features made available first.
		private static CommandShell Register(params string[] features)
		{
			CommandShell shell = CommandShell.Start();
			foreach (string feature in features)
			{
				// Features must be available before RegisterCommands, which adds the feature-bound
				// commands, bars and items only for available features.
				ServiceManager.Features.MakeAvailable(feature);
			}
			SqlEditorCommands.RegisterCommands();
			SqlEditorCommands.RegisterCommandHandlers(shell);
			return shell;
		}

		private static BarItem Item(CommandShell shell, string command, string bar)
		{
			return shell.Items.SingleOrDefault(item => item.Command == command && item.Bar == bar);
		}

		private static ISqlDocument Active()
		{
			return (ISqlDocument)ServiceManager.Documents.ActiveDocument;
		}

		[Fact]
		public void NewSqlEditorCommandOpensSqlDocumentWindow()
		{
			CommandShell shell = Register();

			// Execute returns true only when a handler is registered for the command.
			Assert.True(shell.Execute("418"));

			ISqlDocument document = Assert.IsAssignableFrom<ISqlDocument>(ServiceManager.Documents.ActiveDocument);
			Assert.Same(ServiceManager.Windows.ActiveWindow, document.Window);
		}

		[Fact]
		public void WithNoFeatureOnlyTheBaseCommandsBarsAndItemsAreAdded()
		{
			CommandShell shell = Register();

			Assert.Equal(new[] { "418", "514" }, shell.Commands.Keys.OrderBy(name => name));
			// Each bar is listed as name, type and position. Order follows registration.
			Assert.Equal(new[] { "554 Standard 10", "1016 DropDown 540" }, shell.Bars.Select(bar => bar.Name + " " + bar.Type + " " + bar.Position));

			BarItem newEditor = Item(shell, "418", "554");
			Assert.Equal(510, newEditor.Position);
			Assert.Equal(CommandBarItemFlags.BeginGroup, newEditor.Argument);
			BarItem textBox = Item(shell, "1228", "554");
			Assert.Equal(CommandBarControlType.TextBox, textBox.Type);
			Assert.Equal("1240", textBox.Argument);
			Assert.Equal(new[] { "1342 2010 1354", "1384 2020 1396" }, shell.Items.Where(item => item.Type == CommandBarControlType.PopupMenu).Select(item => item.Command + " " + item.Position + " " + item.Argument));
			Assert.Equal(1010, Item(shell, "1558", "1582").Position);
			Assert.Equal(510, Item(shell, "980", "1016").Position);
			Assert.Equal(505, Item(shell, "980", "1048").Position);
			Assert.Equal(new[] { 1010, 3020, 3025, 3030 }, shell.Items.Where(item => item.Bar == "616").Select(item => item.Position));
			// Without features, none of the feature-bound commands or bars appear.
			Assert.DoesNotContain(shell.Items, item => item.Command == "494" || item.Command == "1210" || item.Command == "1604" || item.Command == "1088" || item.Bar == "1534" || item.Bar == "816");
		}

		[Fact]
		public void QueryBuilderFeatureAddsItsCommandAndItems()
		{
			CommandShell shell = Register("466");

			Assert.Contains("494", shell.Commands.Keys);
			BarItem queryBuilder = Item(shell, "494", "554");
			Assert.Equal(520, queryBuilder.Position);
			Assert.Equal(CommandBarItemFlags.BeginGroup, queryBuilder.Argument);
			Assert.Equal(1020, Item(shell, "1604", "1582").Position);
			// 1210 also needs 1150 or 1178 besides 466.
			Assert.Null(Item(shell, "1210", "554"));
		}

		[Theory]
		[InlineData(new[] { "1150" }, false)]
		[InlineData(new[] { "466", "1150" }, true)]
		[InlineData(new[] { "466", "1178" }, true)]
		public void Item1210NeedsQueryBuilderAndEitherOfTwoFeatures(string[] features, bool added)
		{
			CommandShell shell = Register(features);

			Assert.Equal(added, Item(shell, "1210", "554") != null);
		}

		[Theory]
		[InlineData("1426")]
		[InlineData("1478")]
		public void EitherFeaturePutsNewEditorInBar1534InsteadOfItem1558(string feature)
		{
			CommandShell shell = Register(feature);

			Assert.Equal(420, Item(shell, "418", "1534").Position);
			Assert.DoesNotContain(shell.Items, item => item.Command == "1558");
		}

		[Fact]
		public void Feature1088PutsItsCommandIntoBothBarsAt520()
		{
			CommandShell shell = Register("1088");

			Assert.Equal(520, Item(shell, "1088", "1016").Position);
			Assert.Equal(520, Item(shell, "1088", "1048").Position);
		}

		[Fact]
		public void NewSqlEditorCopiesConnectionOnlyFromTheActiveDocumentsOwnWindow()
		{
			CommandShell shell = Register();
			object connection = new object();
			shell.Execute("418");
			ISqlDocument first = Active();
			first.ConnectionSupport = connection;
			first.DatabaseName = "sales";

			shell.Execute("418");
			ISqlDocument second = Active();
			Assert.NotSame(first, second);
			Assert.Same(connection, second.ConnectionSupport);
			Assert.Equal("sales", second.DatabaseName);

			// A tool window has the focus: the document behind it passes nothing on.
			ServiceManager.Windows.ActiveWindow = new ShellWindow();
			shell.Execute("418");
			Assert.NotSame(second, Active());
			Assert.Null(Active().ConnectionSupport);
			Assert.Null(Active().DatabaseName);
		}

		[Fact]
		public void QueryBuilderHasAHandlerOnlyWithItsFeature()
		{
			CommandShell shell = Register();
			// Without 466, command 494 has no handler, so Execute gives false and opens nothing.
			Assert.False(shell.Execute("494"));
			Assert.Null(ServiceManager.Documents.ActiveDocument);

			shell = Register("466");
			Assert.True(shell.Execute("494"));
			Assert.NotNull(Active());
		}

		[Fact]
		public void NotSupportedCommandShowsTheMessage()
		{
			CommandShell shell = Register();
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// The not-supported message is written to the console here, so output is captured and
			// restored in finally even if the assert fails.
			Console.SetOut(output);
			try
			{
				Assert.True(shell.Execute("514"));
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Contains(ErrorsRes.FeatureNotSupported, output.ToString());
			Assert.Null(ServiceManager.Documents.ActiveDocument);
		}
	}
}
