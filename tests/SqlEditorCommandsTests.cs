using Devart.DbForge;
using Devart.Shell;
using dBmrmtuQnELv6CmAbe;
using Xunit;

// The shell stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
	public class SqlEditorCommandsTests
	{
		[Fact]
		public void NewSqlEditorCommandOpensSqlDocumentWindow()
		{
			CommandShell shell = CommandShell.Start();
			SqlEditorCommands.RegisterCommands();
			SqlEditorCommands.RegisterCommandHandlers(shell);

			Assert.True(shell.Execute("418"));

			ISqlDocument document = Assert.IsAssignableFrom<ISqlDocument>(ServiceManager.Documents.ActiveDocument);
			Assert.Same(ServiceManager.Windows.ActiveWindow, document.Window);
		}
	}
}
