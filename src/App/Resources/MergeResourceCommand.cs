/*
 * When executed, replaces a dictionary's merged resources with one dictionary loaded from a
 * relative URI, then runs the base command.
 */
using System;
using System.Windows;
using Devart.Shell;
using Devart.Shell.Common;

namespace App.Resources
{
	internal class MergeResourceCommand : Devart.Shell.Common.CommandBase
	{
		private string resourcePath;

		public MergeResourceCommand(ResourceDictionary resources, string commandPath)
		{
            Resources = resources;
			resourcePath = commandPath;
		}

		private ResourceDictionary Resources;

		public override void Execute(object arg)
		{
			ResourceDictionary resCommand = new ResourceDictionary();
			resCommand.Source = new Uri(resourcePath, UriKind.Relative);
			// Clearing first leaves exactly one merged dictionary and drops any earlier one.
			this.Resources.MergedDictionaries.Clear();
			this.Resources.MergedDictionaries.Add(resCommand);
			base.Execute(arg);
		}
	}
}
