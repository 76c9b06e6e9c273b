/*
 * Registers SQL editor commands and their toolbar and menu placements with the shell, and binds
 * handlers for three of those commands. RegisterCommands adds commands, command bars and bar
 * controls, many only when a named feature is available. RegisterCommandHandlers binds each
 * handler under the same name pair as its command, with the same feature check for the query
 * builder. The new-editor handler can copy the connection and database from the focused SQL
 * document.
 */
using System;

using Devart.Shell;
using Devart.DbForge;
using App.Resources;

namespace App.SqlEditor
{
	internal class SqlEditorCommands
	{
		/// <summary>
		/// The class has only static members, and the private constructor keeps it from being
		/// created.
		/// </summary>
		private SqlEditorCommands()
		{
		}

		public static void RegisterCommands()
		{
			ICommandService commands = ServiceManager.Commands;
			ICommandBarService toolbars = ServiceManager.CommandBars;
			// Each command is added under a pair of resource strings, and the second one recurs in
			// most calls below. The handler registrations further down must use the same pair to
			// reach the command.
			commands.AddCommand(StringResources.KxbTJueZIR(418),
				StringResources.KxbTJueZIR(434),
				StringResources.KxbTJueZIR(454),
				Devart.DbForge.StudioSR.NewSqlEditorCmdText2, 
				Devart.DbForge.StudioSR.NewSqlEditorCmdToolTip,
				800, default(CommandBehaviour));
			// This feature key gates the query builder command, its toolbar button and its handler
			// together, so they appear together or not at all.
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(466)))
			{
				commands.AddCommand(StringResources.KxbTJueZIR(494),
				StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(454),
				Devart.DbForge.SR.NewQueryBuilderNewCmdText,
				Devart.DbForge.StudioSR.NewQueryBuilderToolCmdTooltip, 1900, default(CommandBehaviour));
			}
			// This command is added with no text, no tooltip and position -1. Its handler only
			// shows a not-supported message.
			commands.AddCommand(StringResources.KxbTJueZIR(514), StringResources.KxbTJueZIR(434), null, null, null, -1, default(CommandBehaviour));
			// Creates the standard bar at position 10. Later controls that name the same bar
			// string are placed in it.
			toolbars.AddCommandBar(CommandBarType.Standard, 
				StringResources.KxbTJueZIR(554), 
				Devart.DbForge.StudioSR.Standard, 
				null, 
				10,
				true, 
				null, 
				null, 
				Guid.Empty);
			// The next four items go into the same bar, ordered by position: 1010, then 3020,
			// 3025 and 3030.
			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(588),
				StringResources.KxbTJueZIR(434),
				StringResources.KxbTJueZIR(616), 1010, null);
			toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(640),
				StringResources.KxbTJueZIR(434),
				StringResources.KxbTJueZIR(616), 3020, null);
			toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(660),
				StringResources.KxbTJueZIR(434),
				StringResources.KxbTJueZIR(616), 3025, null);
			toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(692),
				StringResources.KxbTJueZIR(434),
				StringResources.KxbTJueZIR(616), 3030, null);
			// This control goes into a different bar from the four above, though it reuses
			// position 1010.
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(720)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(756),
					StringResources.KxbTJueZIR(784), StringResources.KxbTJueZIR(816), 1010, null);
			}
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(840)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(870),
					StringResources.KxbTJueZIR(896),
					StringResources.KxbTJueZIR(816), 1040, null);
			}
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(914)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(948),
					StringResources.KxbTJueZIR(896),
					StringResources.KxbTJueZIR(816), 1530, null);
			}
			// One command is placed in two bars, at 510 and 505. The feature-gated pair below does
			// the same at 520 in both bars.
			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(980), StringResources.KxbTJueZIR(896), StringResources.KxbTJueZIR(1016), 510, null);
			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(980), StringResources.KxbTJueZIR(896), StringResources.KxbTJueZIR(1048), 505, null);
			// The resource string used as the feature key is also the command name placed in the
			// two bars.
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1088)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command,
					StringResources.KxbTJueZIR(1088), StringResources.KxbTJueZIR(896), StringResources.KxbTJueZIR(1016), 520, null);

				toolbars.AddBarControl(CommandBarControlType.Command,
					StringResources.KxbTJueZIR(1088), StringResources.KxbTJueZIR(896), StringResources.KxbTJueZIR(1048), 520, null);
			}

			// Creates the dropdown bar at position 540. The controls just above already name it as
			// their bar.
			toolbars.AddCommandBar(CommandBarType.DropDown,
				StringResources.KxbTJueZIR(1016),
				Devart.DbForge.StudioSR.DatabaseBar_DisplayName,
				StringResources.KxbTJueZIR(1126), 540, true, null, null, Guid.Empty);
			
			// write in toolbar
			int NewSqlEditorPosition = 510;
			// These two positions order the new-editor and query builder buttons in the standard
			// bar, and each button starts its own group.
			int NewQueryBuilderPosition = 520;

			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(418),
				StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), NewSqlEditorPosition, CommandBarItemFlags.BeginGroup);
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(466)))
			{
			    toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(494),
					StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), NewQueryBuilderPosition, CommandBarItemFlags.BeginGroup);

			    // This button is added only when the query builder feature and at least one of two
			    // further features are available. It sits at 540, after the query builder at 520.
			    if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1150)) ||
			        ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1178)))
			    {
			        toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1210),
			            StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 540, null);
			    }
			}

			// This text box passes a resource string as its last argument, where the command
			// entries pass null or flags.
			toolbars.AddBarControl(CommandBarControlType.TextBox, StringResources.KxbTJueZIR(1228),
				StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1010, StringResources.KxbTJueZIR(1240));

			toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1276), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1020, null);

			toolbars.AddBarControl(CommandBarControlType.Command,
					StringResources.KxbTJueZIR(1288), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1030, null);

			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(1306), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1510, null);

			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(1316), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1520, null);

			toolbars.AddBarControl(CommandBarControlType.Command,
				StringResources.KxbTJueZIR(1328), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 1530, null);

			// Both popup menus also take a resource string as their last argument, and they sit at
			// 2010 and 2020 in the standard bar.
			toolbars.AddBarControl(CommandBarControlType.PopupMenu, StringResources.KxbTJueZIR(1342), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 2010, StringResources.KxbTJueZIR(1354));

			toolbars.AddBarControl(CommandBarControlType.PopupMenu, StringResources.KxbTJueZIR(1384), StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(554), 2020, StringResources.KxbTJueZIR(1396));

			// With either feature, the new-editor command goes into another bar at 420. Otherwise
			// a different command goes into yet another bar at 1010.
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1426)) ||
				ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1478)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(418),
					StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(1534), 420, null);
			}
			else
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1558),
					StringResources.KxbTJueZIR(434), StringResources.KxbTJueZIR(1582), 1010, null);
			}
			// This gate uses the query builder key but places a different command, at 1020 in the
			// bar used by the else branch above.
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(466)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1604), StringResources.KxbTJueZIR(434),
					StringResources.KxbTJueZIR(1582), 1020, null);
			}

            if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1632)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1654), StringResources.KxbTJueZIR(434), 
					StringResources.KxbTJueZIR(816), 900, null);
			}

            if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(1684)))
			{
				toolbars.AddBarControl(CommandBarControlType.Command, StringResources.KxbTJueZIR(1700),
					StringResources.KxbTJueZIR(896), StringResources.KxbTJueZIR(1016), 2515, null);
			}
		}
        
		public static void RegisterCommandHandlers(ICommandTarget target)
		{
			target.RegisterCommandHandlers(StringResources.KxbTJueZIR(418),
				StringResources.KxbTJueZIR(434), OnNewSqlEditor, null);
			if (ServiceManager.Features.IsAvailable(StringResources.KxbTJueZIR(466)))
			{
				target.RegisterCommandHandlers(StringResources.KxbTJueZIR(494), 
					StringResources.KxbTJueZIR(434), 
					OnNewQueryBuilder, null);
			}
			target.RegisterCommandHandlers(StringResources.KxbTJueZIR(514), StringResources.KxbTJueZIR(434), OnNotSupported, null);
		}

        /// <summary>
        /// doc stays null when no document is active, when the active document's window is not the
        /// active window, or when the document is not an ISqlDocument. In those cases the new
        /// editor starts without a connection or database.
        /// </summary>
        private static void OnNewSqlEditor(ICommand command, ref CommandStatus status, object value)
		{
			ISqlDocument doc = null;
			if (ServiceManager.Documents.ActiveDocument != null && ServiceManager.Windows.ActiveWindow == ServiceManager.Documents.ActiveDocument.Window)
			{
				doc = ServiceManager.Documents.ActiveDocument as ISqlDocument;
			}

			// The moniker is built from an empty string and the same resource string that names
			// the document.
			IDocument sqlEditor = ServiceManager.Documents.CreateDocument(DocumentUtils.GenerateSqlMoniker(String.Empty, StringResources.KxbTJueZIR(1732)), StringResources.KxbTJueZIR(1732), Guid.Empty, true, null, null, null);
			if (doc != null)
			{
				((ISqlDocument)sqlEditor).ConnectionSupport = doc.ConnectionSupport;
				((ISqlDocument)sqlEditor).DatabaseName = doc.DatabaseName;
			}
			// The window is created only after the connection and database are copied, so it opens
			// with them already set.
			ServiceManager.Windows.CreateDocumentWindow(sqlEditor);
		}

		/// <summary>
		/// Unlike OnNewSqlEditor, this opens a document under another resource string and copies
		/// nothing from the active document.
		/// </summary>
		private static void OnNewQueryBuilder(ICommand command, ref CommandStatus status, object value)
		{
			IDocument sqlEditor = ServiceManager.Documents.CreateDocument(
				DocumentUtils.GenerateSqlMoniker(String.Empty, StringResources.KxbTJueZIR(1744)), StringResources.KxbTJueZIR(1744), Guid.Empty, true, null, null, null);			
			ServiceManager.Windows.CreateDocumentWindow(sqlEditor);
		}

		/// <summary>
		/// This handler ignores the command, status and value, and only shows the shell's
		/// feature-not-supported message.
		/// </summary>
		private static void OnNotSupported(ICommand command, ref CommandStatus status, object value)
		{
			DbForgeUtils.ShowNotSupportedMessage(Devart.Shell.ErrorsRes.FeatureNotSupported);
		}
	}
}
