/*
 * Builds license key strings of six groups for a LicenseProvider subclass. Each group is either
 * derived from bytes of the k.Utilities.ayi result over the UTF-16 bytes of a machine or process
 * value, or is a filler derived the same way from the key assembled so far. Three builders share
 * this layout and differ only in which value feeds the third and fifth groups. Each builder holds
 * SyncRoot while it works and can reformat a cached string through FormatKeyGroups instead of
 * recomputing it. GetLicenseKey chooses a builder by key mode, and GetModulePath resolves the
 * entry module location once and caches it for the fifth group of the primary builder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Licensing
{

    [DesignTimeVisible(false)]
    internal partial class ConfigWriter : LicenseProvider
    {
        #region Declarations

        /// <summary>
        /// Lock taken by every builder, so a check of a cached key and the assembly of a new key
        /// never run at the same time on two threads.
        /// </summary>
        internal static object SyncRoot = new object();
        /// <summary>
        /// One cached key per builder. A builder reuses its cache only when the string is non-null
        /// and at least 29 characters long.
        /// </summary>
        private static string cachedKeyPrimary = null;
        private static string cachedKeySecondary = null;
        private static string cachedKeyTertiary = null;
        /// <summary>
        /// Null until GetModulePath succeeds. If resolution throws, the field stays null and the
        /// next call tries again.
        /// </summary>
        private static string cachedModulePath;

        /// <summary>
        /// Win32 call. With IntPtr.Zero as the module handle it writes the path of the current
        /// process executable into the buffer and returns the number of characters copied,
        /// truncating at the size given.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr module, [Out] StringBuilder fileName, [In][MarshalAs(UnmanagedType.U4)] int size);
        #endregion
        #region Helpers

        /// <summary>
        /// Returns one descriptive value of the assembly for the requested attribute type, or an
        /// empty string for an unhandled type or any failure.
        /// </summary>
        private string GetAssemblyAttribute(Assembly assembly, Type attributeType)
        {
            try
            {
                AssemblyCompanyAttribute company;
                AssemblyCopyrightAttribute copyright;
                AssemblyDescriptionAttribute description;
                AssemblyProductAttribute product;
                AssemblyTitleAttribute title;
                AssemblyTrademarkAttribute trademark;
                Version version;
                // Each branch takes element [0] of the non-inherited attributes of that type. If
                // the assembly lacks the attribute, the array is empty, the index throws, and the
                // catch turns that into "".
                if (attributeType == typeof(AssemblyCompanyAttribute))
                {
                    company = (AssemblyCompanyAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return company.Company.ToString();
                }
                if (attributeType == typeof(AssemblyCopyrightAttribute))
                {
                    copyright = (AssemblyCopyrightAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return copyright.Copyright.ToString();
                }
                if (attributeType == typeof(AssemblyDescriptionAttribute))
                {
                    description = (AssemblyDescriptionAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return description.Description.ToString();
                }
                if (attributeType == typeof(AssemblyProductAttribute))
                {
                    product = (AssemblyProductAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return product.Product.ToString();
                }
                if (attributeType == typeof(AssemblyTitleAttribute))
                {
                    title = (AssemblyTitleAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return title.Title.ToString();
                }
                if (attributeType == typeof(AssemblyTrademarkAttribute))
                {
                    trademark = (AssemblyTrademarkAttribute)assembly.GetCustomAttributes(attributeType, false)[0];
                    return trademark.Trademark.ToString();
                }
                // This case does not read AssemblyFileVersionAttribute. It uses the assembly
                // name's Version, formats it as text, and removes two k.Utilities.ayk strings from
                // that text.
                if (attributeType == typeof(AssemblyFileVersionAttribute))
                {
                    version = assembly.GetName().Version;
                    return version.ToString().Replace(k.Utilities.ayk(1552), "").Replace(k.Utilities.ayk(1560), "");
                }
                if (attributeType == typeof(AssemblyTitleAttribute))
                {
                    return assembly.GetName().Name;
                }
            }
            catch
            {
                return "";
            }
            return "";
        }

        internal static void ShowMessage(string message) {
        }

        internal static void LogMessage(string message) {
        }

        /// <summary>
        /// Returns the location of the entry module as a local path or URI text, computed once
        /// under the cache field. Returns "" if anything throws.
        /// </summary>
        private static string GetModulePath() {
            try
            {
                if (ConfigWriter.cachedModulePath == null)
                {
                    Assembly entryAssembly = Assembly.GetEntryAssembly();
                    // GetEntryAssembly returns null when the process did not start from a managed
                    // executable, so the path comes from the native module name instead.
                    if (entryAssembly == null)
                    {
                        try
                        {
                            // 260 matches the classic Windows MAX_PATH. The buffer's capacity is
                            // passed as the size, so longer paths come back truncated.
                            StringBuilder buffer = new StringBuilder(260);
                            ConfigWriter.GetModuleFileName(IntPtr.Zero, buffer, buffer.Capacity);
                            // GetFullPath normalises the returned text into an absolute path
                            // before caching it.
                            ConfigWriter.cachedModulePath = Path.GetFullPath(buffer.ToString());
                        }
                        catch
                        {
                            string fallbackCodeBase = entryAssembly.EscapedCodeBase;
                            Uri fallbackUri = new Uri(fallbackCodeBase);
                            if (fallbackUri.Scheme == k.Utilities.ayk(1566))
                            {
                                ConfigWriter.cachedModulePath = UriToLocalPath(fallbackCodeBase);
                            }
                            else
                            {
                                ConfigWriter.cachedModulePath = fallbackUri.ToString();
                            }
                        }
                    }
                    else
                    {
                        // EscapedCodeBase is a URI, so it is parsed before deciding how to store
                        // it.
                        string codeBase = entryAssembly.EscapedCodeBase;
                        Uri codeBaseUri = new Uri(codeBase);
                        // A scheme equal to k.Utilities.ayk(1566) is turned into a local path. Any
                        // other scheme is stored as the full URI text.
                        if (codeBaseUri.Scheme == k.Utilities.ayk(1566))
                        {
                            ConfigWriter.cachedModulePath = UriToLocalPath(codeBase);
                        }
                        else
                        {
                            ConfigWriter.cachedModulePath = codeBaseUri.ToString();
                        }
                    }
                }
                return ConfigWriter.cachedModulePath;
            }
            catch
            {
                // The "" result is not cached. A caller that hashes it, such as the fifth group of
                // the primary builder, gets the same group on every failing call.
                return "";
            }
        }
        internal static string UriToLocalPath(string uriString) {
            Uri uri;
            uri = new Uri(uriString);
            return uri.LocalPath + uri.Fragment;
        }

        #endregion
        #region License info 

        /// <summary>
        /// Parameters arrive in the order second, third, fourth, fifth, first, sixth, so positional
        /// callers must follow that order. Each flag picks between a machine-derived group and a
        /// filler group. The fifth group here is taken from GetModulePath.
        /// </summary>
        internal static string BuildKeyFromPrimaryCache(bool second, bool third, bool fourth, bool fifth, bool first, bool sixth, bool useCache) {
            lock (SyncRoot) {
                string key;
                // FormatKeyGroups reads six four-character groups at offsets 0, 5, 10, 15, 20 and
                // 25, ending at index 28. That is why 29 is the minimum cache length.
                if (useCache && cachedKeyPrimary != null && cachedKeyPrimary.Length >= 29) {
                    return FormatKeyGroups(cachedKeyPrimary, second, third, fourth, fifth, first, sixth);
                }
                key = "";
                // The first group either comes from GetUserName or is the constant
                // k.Utilities.ayk(1586). It is the only group that never depends on earlier text.
                if (first)
                {
                    // Bytes 3 and 11 of the ayi result are each formatted with
                    // k.Utilities.ayk(1578), and the separator k.Utilities.ayk(60) follows. Every
                    // enabled group uses these same two indexes.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetUserName()));
                    key = hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    key = k.Utilities.ayk(1586);
                }
                if (second)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetHardwareSignature()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    // The filler hashes the key built so far and takes bytes 6 and 7. Any change
                    // to an earlier group, or to its format, therefore changes this filler and
                    // every filler after it.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (third)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdapterMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    // Fillers use different byte pairs per position: (15,7) here, then (2,14),
                    // (1,9) and (6,8). Two disabled groups in a row still produce different text.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[15].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fourth)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetConfiguredMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[2].ToString(k.Utilities.ayk(1578));
                    key += hash[14].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fifth)
                {
                    // GetModulePath may return "" on failure, and that empty input is still
                    // hashed, so the group is produced rather than skipped.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetModulePath()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[1].ToString(k.Utilities.ayk(1578));
                    key += hash[9].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                // The sixth group gets no trailing separator, so the key ends right after its
                // formatted bytes. FormatKeyGroups reads the sixth group the same way.
                if (sixth)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdaptersInfoAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578));
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[8].ToString(k.Utilities.ayk(1578));
                }
                return key;
            }
        }

        /// <summary>
        /// Returns a fixed k.Utilities.ayk string.
        /// </summary>
        internal static string GetProviderName() {
            return k.Utilities.ayk(230);
        }

        /// <summary>
        /// Returns the fixed mode string that GetLicenseKey compares against k.Utilities.ayk(1608).
        /// </summary>
        internal static string GetKeyMode() {
            return k.Utilities.ayk(1600);
        }

        /// <summary>
        /// Picks the secondary builder when the mode matches k.Utilities.ayk(1608) and the tertiary
        /// builder otherwise. It always allows cache reuse, and it never calls the primary builder.
        /// </summary>
        internal static string GetLicenseKey(bool second, bool third, bool fourth, bool fifth, bool first, bool sixth) {
            if (ConfigWriter.GetKeyMode() == k.Utilities.ayk(1608))
            {
                return BuildKeyFromSecondaryCache(second, third, fourth, fifth, first, sixth, true);
            }
            return BuildKeyFromTertiaryCache(second, third, fourth, fifth, first, sixth, true);
        }

        /// <summary>
        /// Same group layout as BuildKeyFromPrimaryCache, except the fifth group hashes
        /// GetPhysicalMacAddress instead of GetModulePath. A key built by one builder will not
        /// match the other when the fifth flag is set.
        /// </summary>
        internal static string BuildKeyFromSecondaryCache(bool second, bool third, bool fourth, bool fifth, bool first, bool sixth, bool useCache)
        {
            lock (SyncRoot) {
                string key;
                // Same reuse rule as the primary builder. A cached secondary key of at least 29
                // characters is only regrouped according to the flags.
                if (useCache && cachedKeySecondary != null && cachedKeySecondary.Length >= 29)
                {
                    return FormatKeyGroups(cachedKeySecondary, second, third, fourth, fifth, first, sixth);
                }
                key = "";

                // From here on, every group except the fifth repeats the primary builder's sources
                // and byte indexes exactly.
                if (first)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetUserName()));
                    key = hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    key = k.Utilities.ayk(1586);
                }
                if (second)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetHardwareSignature()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (third)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdapterMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[15].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fourth)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetConfiguredMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[2].ToString(k.Utilities.ayk(1578));
                    key += hash[14].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fifth)
                {
                    // Because the fillers chain, a different fifth group here also changes the
                    // sixth group whenever sixth is false.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetPhysicalMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[1].ToString(k.Utilities.ayk(1578));
                    key += hash[9].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (sixth)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdaptersInfoAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578));
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[8].ToString(k.Utilities.ayk(1578));
                }
                return key;
            }
        }

        /// <summary>
        /// Rebuilds a key from an existing 29-plus character string. Each enabled group copies four
        /// characters from the source, and each disabled group computes the same filler as the
        /// builders over the text assembled so far in this method. For example, with first and
        /// third set, the key is source[0..3], a separator, a filler, a separator, source[10..13],
        /// and so on.
        /// </summary>
        internal static string FormatKeyGroups(string source, bool second, bool third, bool fourth, bool fifth, bool first, bool sixth) {
            string key = "";
            if (first)
            {
                // Copies characters 0 to 3 and adds the separator. The source's own separator at
                // index 4 is never read, and neither are those at 9, 14, 19 and 24.
                key = source.Substring(0, 4) + k.Utilities.ayk(60);
            }
            else
            {
                key = k.Utilities.ayk(1586);
            }
            if (second)
            {
                key += source.Substring(5, 4) + k.Utilities.ayk(60);
            }
            else
            {
                // The filler hashes the key as rebuilt here, not the source. A disabled group's
                // value depends on whatever earlier groups this call produced.
                byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                key += hash[6].ToString(k.Utilities.ayk(1578));
                key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
            }
            if (third)
            {
                key += source.Substring(10, 4) + k.Utilities.ayk(60);
            }
            else
            {
                byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                key += hash[15].ToString(k.Utilities.ayk(1578));
                key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
            }
            if (fourth)
            {
                key += source.Substring(15, 4) + k.Utilities.ayk(60);
            }
            else
            {
                byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                key += hash[2].ToString(k.Utilities.ayk(1578));
                key += hash[14].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
            }
            if (fifth)
            {
                key += source.Substring(20, 4) + k.Utilities.ayk(60);
            }
            else
            {
                byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                key += hash[1].ToString(k.Utilities.ayk(1578));
                key += hash[9].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
            }
            if (sixth)
            {
                // Characters 25 to 28 close the key without a separator, matching the builders'
                // sixth group.
                key += source.Substring(25, 4);
            }
            else
            {
                byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                key += hash[6].ToString(k.Utilities.ayk(1578));
                key += hash[8].ToString(k.Utilities.ayk(1578));
            }
            return key;
        }

        /// <summary>
        /// Differs from the other builders in the third group (GetPhysicalMacAddress) and the fifth
        /// group (GetAdapterMacAddress). Both must stay as they are for keys this builder produced
        /// earlier to still match.
        /// </summary>
        internal static string BuildKeyFromTertiaryCache(bool second, bool third, bool fourth, bool fifth, bool first, bool sixth, bool useCache)
        {
            // Same locking and group layout as the other builders. Only the sources of the third
            // and fifth groups differ.
            lock (SyncRoot) {
                string key;
                if (useCache && cachedKeyTertiary != null && cachedKeyTertiary.Length >= 29)
                {
                    FormatKeyGroups(cachedKeyTertiary, second, third, fourth, fifth, first, sixth);
                }
                key = "";
                // The first, second, fourth and sixth groups use the same sources and indexes as
                // the other builders. Because fillers chain, a different third group still changes
                // a disabled fourth, fifth or sixth group.
                if (first)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetUserName()));
                    key = hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    key = k.Utilities.ayk(1586);
                }
                if (second)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetHardwareSignature()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (third)
                {
                    // Here GetPhysicalMacAddress feeds the third group, where the other builders
                    // use GetAdapterMacAddress.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetPhysicalMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[15].ToString(k.Utilities.ayk(1578));
                    key += hash[7].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fourth)
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetConfiguredMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[2].ToString(k.Utilities.ayk(1578));
                    key += hash[14].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (fifth)
                {
                    // GetAdapterMacAddress moves to the fifth group here, so it still contributes
                    // to the key, but at a different offset than in the other builders.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdapterMacAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[1].ToString(k.Utilities.ayk(1578));
                    key += hash[9].ToString(k.Utilities.ayk(1578)) + k.Utilities.ayk(60);
                }
                if (sixth)
                {
                    // GetAdaptersInfoAddress feeds the sixth group in all three builders, and the
                    // last group never has a trailing separator.
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(GetAdaptersInfoAddress()));
                    key += hash[3].ToString(k.Utilities.ayk(1578));
                    key += hash[11].ToString(k.Utilities.ayk(1578));
                }
                else
                {
                    byte[] hash = k.Utilities.ayi(Encoding.Unicode.GetBytes(key));
                    key += hash[6].ToString(k.Utilities.ayk(1578));
                    key += hash[8].ToString(k.Utilities.ayk(1578));
                }
                return key;
            }
        }

        #endregion
    }

}
