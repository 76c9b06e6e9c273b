// Stands in for the host shell: it keeps the commands, command bars, bar items and handlers that
// the program registers, prints the bars, and runs commands by name. Edition features are off
// unless a test's own call makes one available.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Devart.Shell
{
	internal enum CommandBehaviour
	{
		None
	}

	internal enum CommandStatus
	{
		None
	}

	internal enum CommandBarType
	{
		Standard,
		DropDown
	}

	internal enum CommandBarControlType
	{
		Command,
		TextBox,
		PopupMenu
	}

	[Flags]
	internal enum CommandBarItemFlags
	{
		BeginGroup = 1
	}

	internal enum SkinColors
	{
		Magenta,
		Yellow,
		Cyan,
		Red
	}

	internal enum ProductInfoString
	{
		ProductCode
	}

	internal delegate void CommandHandler(ICommand command, ref CommandStatus status, object value);

	internal interface ICommand
	{
		string Name { get; }
	}

	internal interface ICommandService
	{
		void AddCommand(string name, string group, string category, string text, string toolTip, int position, CommandBehaviour behaviour);
	}

	internal interface ICommandBarService
	{
		void AddCommandBar(CommandBarType type, string name, string displayName, string parent, int position, bool visible, object owner, object image, Guid id);

		void AddBarControl(CommandBarControlType type, string command, string group, string bar, int position, object argument);
	}

	internal interface ICommandTarget
	{
		void RegisterCommandHandlers(string name, string group, CommandHandler handler, CommandHandler statusHandler);
	}

	internal interface IDocument
	{
		ShellWindow Window { get; }
	}

	internal interface IProductInfo
	{
		string GetString(ProductInfoString id);
	}

	internal class Command : ICommand
	{
		public string Name { get; private set; }

		internal Command(string name)
		{
			Name = name;
		}
	}

	internal class CommandBar
	{
		internal CommandBarType Type;
		internal string Name;
		internal int Position;
	}

	internal class BarItem
	{
		internal CommandBarControlType Type;
		internal string Command;
		internal string Bar;
		internal int Position;
		internal object Argument;
	}

	/// <summary>
	/// The shell's command, bar and handler bookkeeping. Start makes a fresh shell and fresh
	/// services and hands them to ServiceManager.
	/// </summary>
	internal class CommandShell : ICommandService, ICommandBarService, ICommandTarget
	{
		internal Dictionary<string, ICommand> Commands = new Dictionary<string, ICommand>();
		internal List<CommandBar> Bars = new List<CommandBar>();
		internal List<BarItem> Items = new List<BarItem>();
		private Dictionary<string, CommandHandler> handlers = new Dictionary<string, CommandHandler>();

		internal static CommandShell Start()
		{
			CommandShell shell = new CommandShell();
			ServiceManager.Commands = shell;
			ServiceManager.CommandBars = shell;
			ServiceManager.Features = new FeatureService();
			ServiceManager.Documents = new DocumentService();
			ServiceManager.Windows = new WindowService();
			return shell;
		}

		public void AddCommand(string name, string group, string category, string text, string toolTip, int position, CommandBehaviour behaviour)
		{
			Commands[name] = new Command(name);
		}

		public void AddCommandBar(CommandBarType type, string name, string displayName, string parent, int position, bool visible, object owner, object image, Guid id)
		{
			Bars.Add(new CommandBar { Type = type, Name = name, Position = position });
		}

		public void AddBarControl(CommandBarControlType type, string command, string group, string bar, int position, object argument)
		{
			Items.Add(new BarItem { Type = type, Command = command, Bar = bar, Position = position, Argument = argument });
		}

		public void RegisterCommandHandlers(string name, string group, CommandHandler handler, CommandHandler statusHandler)
		{
			handlers[name] = handler;
		}

		/// <summary>
		/// Calls the handler registered for the command with the command that AddCommand made.
		/// Returns false when no handler has that name.
		/// </summary>
		internal bool Execute(string name)
		{
			CommandHandler handler;
			if (!handlers.TryGetValue(name, out handler))
			{
				Console.WriteLine("No command named {0} has a handler.", name);
				return false;
			}
			ICommand command;
			Commands.TryGetValue(name, out command);
			CommandStatus status = CommandStatus.None;
			handler(command, ref status, null);
			return true;
		}

		/// <summary>
		/// Prints every bar, added ones by position and then those only named by an item, each
		/// with its items in position order; then runs each command named.
		/// </summary>
		internal void Run(string[] commandNames)
		{
			IEnumerable<string> barNames = Bars.OrderBy(bar => bar.Position).Select(bar => bar.Name).Union(Items.Select(item => item.Bar));
			foreach (string barName in barNames)
			{
				CommandBar bar = Bars.FirstOrDefault(b => b.Name == barName);
				Console.WriteLine(bar == null ? "Bar {0} (not added)" : "Bar {0} ({1}, position {2})", barName, bar?.Type, bar?.Position);
				foreach (BarItem item in Items.Where(i => i.Bar == barName).OrderBy(i => i.Position))
				{
					Console.WriteLine("  {0,5} {1} {2}{3}", item.Position, item.Type, item.Command, item.Argument == null ? "" : " " + item.Argument);
				}
			}
			foreach (string name in commandNames)
			{
				Execute(name);
			}
		}
	}

	internal class FeatureService
	{
		private HashSet<string> available = new HashSet<string>();

		internal bool IsAvailable(string feature)
		{
			return available.Contains(feature);
		}

		/// <summary>
		/// For tests only: the program never turns a feature on.
		/// </summary>
		internal void MakeAvailable(string feature)
		{
			available.Add(feature);
		}
	}

	internal class DocumentService
	{
		internal IDocument ActiveDocument;

		internal IDocument CreateDocument(string moniker, string kind, Guid editor, bool visible, object connection, object owner, object data)
		{
			return new Devart.DbForge.SqlDocument(moniker, kind);
		}
	}

	internal class ShellWindow
	{
		internal IDocument Document;
	}

	internal class WindowService
	{
		internal ShellWindow ActiveWindow;

		internal ShellWindow CreateDocumentWindow(IDocument document)
		{
			ShellWindow window = new ShellWindow { Document = document };
			((Devart.DbForge.SqlDocument)document).Window = window;
			ActiveWindow = window;
			ServiceManager.Documents.ActiveDocument = document;
			Console.WriteLine("Opened {0}", document);
			return window;
		}
	}

	internal class VisualStyleService
	{
		internal Color GetColor(SkinColors color)
		{
			return Color.FromName(color.ToString());
		}
	}

	internal class ProductInfo : IProductInfo
	{
		private string productCode;

		internal ProductInfo(string productCode)
		{
			this.productCode = productCode;
		}

		public string GetString(ProductInfoString id)
		{
			return productCode;
		}
	}

	internal static class ServiceManager
	{
		internal static ICommandService Commands { get; set; }
		internal static ICommandBarService CommandBars { get; set; }
		internal static FeatureService Features { get; set; }
		internal static DocumentService Documents { get; set; }
		internal static WindowService Windows { get; set; }
		internal static VisualStyleService VisualStyle { get; set; } = new VisualStyleService();
	}

	internal static class ErrorsRes
	{
		internal static string FeatureNotSupported => nameof(FeatureNotSupported);
	}
}

namespace Devart.Shell.Common
{
	internal class CommandBase
	{
		public virtual void Execute(object arg)
		{
		}
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>
	/// The XAML renderer is not rebuilt: Load gives a plain opaque bitmap of the size asked, with
	/// the source it was given in Tag.
	/// </summary>
	internal static class XamlImage
	{
		internal static Image Load(string source, int width, int height, bool option)
		{
			Bitmap image = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(image))
			{
				graphics.Clear(Color.Black);
			}
			image.Tag = source;
			return image;
		}

		internal static Image Load(string source, bool option)
		{
			return Load(source, 16, 16, option);
		}
	}
}
