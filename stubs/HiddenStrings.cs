// Stand-in for the program's hidden string table. The strings are not decoded: each id stands
// for itself, as invariant decimal text (418 -> "418").
using System.Globalization;

namespace App.Resources
{
	internal static class StringResources
	{
		internal static string KxbTJueZIR(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}

namespace k
{
	internal static partial class Utilities
	{
		internal static string GetString(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}

		internal static string ayk(int id)
		{
			return GetString(id);
		}
	}
}
