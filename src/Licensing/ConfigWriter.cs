using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Licensing
{
	internal partial class ConfigWriter : LicenseProvider
	{
		/// <summary>
		/// The AES key and IV that the usage record is encrypted with wherever it is stored.
		/// </summary>
		internal static byte[] CipherKey = new byte[]
		{
			204, 231, 113, 71, 227, 197, 74, 61, 29, 83, 68, 95, 88, 53, 37, 62,
			19, 182, 48, 215, 116, 1, 45, 13, 114, 108, 173, 252, 12, 119, 219, 122
		};

		internal static byte[] CipherIV = new byte[]
		{
			239, 55, 159, 75, 155, 63, 136, 244, 69, 202, 94, 31, 217, 147, 177, 198
		};

		internal static string DefaultName = LicenseStorePaths.Path03;

		internal static string SubKeyPrefix = LicenseStorePaths.Path04;

		/// <summary>
		/// Stores the encrypted license record in every location below. Each location has its own
		/// catch, so a failure in one never stops the rest.
		/// </summary>
		internal static void WriteConfiguration(ref LicenseData c, Type e, bool o, string s)
		{
			// A non-null, non-empty s replaces DefaultName. The chosen name sets the registry
			// subkey and the file name used everywhere below.
			string text = ConfigWriter.DefaultName;
			if (s != null && s.Length > 0)
			{
				text = s;
			}
			// When o is set, an extra copy goes under the SubKeyPrefix key as well as the
			// name-based key.
			if (o)
			{
				for (int i = 0; i < 4; i++)
				{
					try
					{
						string str = ConfigWriter.LicenseStorePaths.Path01;
						string str2 = ConfigWriter.SubKeyPrefix + k.Utilities.ayk(290);
						RegistryKey registryKey;
						switch (i)
						{
							case 0:
								registryKey = Registry.CurrentUser;
								break;
							case 1:
								registryKey = Registry.ClassesRoot;
								break;
							case 2:
								registryKey = Registry.Users;
								break;
							case 3:
								registryKey = Registry.LocalMachine;
								break;
							default:
								registryKey = Registry.CurrentUser;
								break;
						}
						// The key is opened read-only first and created only if it is missing. It
						// is then reopened writable below for the write.
						RegistryKey registryKey2 = registryKey.OpenSubKey(str + str2, false);
						if (registryKey2 == null)
						{
							switch (i)
							{
								case 0:
									registryKey = Registry.CurrentUser;
									break;
								case 1:
									registryKey = Registry.ClassesRoot;
									break;
								case 2:
									registryKey = Registry.Users;
									break;
								case 3:
									registryKey = Registry.LocalMachine;
									break;
								default:
									registryKey = Registry.CurrentUser;
									break;
							}
							registryKey2 = registryKey.CreateSubKey(str + str2);
						}
						RegistryKey registryKey3;
						switch (i)
						{
							case 0:
								registryKey = Registry.CurrentUser;
								break;
							case 1:
								registryKey = Registry.ClassesRoot;
								break;
							case 2:
								registryKey = Registry.Users;
								break;
							case 3:
								registryKey = Registry.LocalMachine;
								break;
							default:
								registryKey = Registry.CurrentUser;
								break;
						}
						registryKey3 = registryKey.OpenSubKey(str + str2, true);
						if (registryKey3 != null)
						{
							string value = c.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
							registryKey3.SetValue(k.Utilities.ayk(296), value);
							registryKey3.Close();
						}
					}
					catch
					{
					}
				}
			}
			for (int i = 0; i < 4; i++)
			{
				try
				{
					string str = ConfigWriter.LicenseStorePaths.Path01;
					string str2 = text + k.Utilities.ayk(290);
					RegistryKey registryKey;
					switch (i)
					{
						case 0:
							registryKey = Registry.CurrentUser;
							break;
						case 1:
							registryKey = Registry.ClassesRoot;
							break;
						case 2:
							registryKey = Registry.Users;
							break;
						case 3:
							registryKey = Registry.LocalMachine;
							break;
						default:
							registryKey = Registry.CurrentUser;
							break;
					}
					RegistryKey registryKey4 = registryKey.OpenSubKey(str + str2, false);
					if (registryKey4 == null)
					{
						switch (i)
						{
							case 0:
								registryKey = Registry.CurrentUser;
								break;
							case 1:
								registryKey = Registry.ClassesRoot;
								break;
							case 2:
								registryKey = Registry.Users;
								break;
							case 3:
								registryKey = Registry.LocalMachine;
								break;
							default:
								registryKey = Registry.CurrentUser;
								break;
						}
						registryKey4 = registryKey.CreateSubKey(str + str2);
					}
					RegistryKey registryKey5;
					switch (i)
					{
						case 0:
							registryKey = Registry.CurrentUser;
							break;
						case 1:
							registryKey = Registry.ClassesRoot;
							break;
						case 2:
							registryKey = Registry.Users;
							break;
						case 3:
							registryKey = Registry.LocalMachine;
							break;
						default:
							registryKey = Registry.CurrentUser;
							break;
					}
					registryKey5 = registryKey.OpenSubKey(str + str2, true);
					if (registryKey5 != null)
					{
						string value = c.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
						registryKey5.SetValue(k.Utilities.ayk(296), value);
						registryKey5.Close();
					}
				}
				catch
				{
				}
			}
			try
			{
				if (k.Utilities.ayo(e.Assembly).ToString().Length > 0 && System.IO.File.Exists(k.Utilities.ayo(e.Assembly).ToString()))
				{
					ConfigWriter.bep(System.IO.Path.GetDirectoryName(k.Utilities.ayo(e.Assembly).ToString()), text, c.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV));
				}
			}
			catch
			{
			}
			try
			{
				// Picks a start letter from the first UTF-8 byte of the name. Above 26, only the
				// low 4 bits are kept, then 64 is added. For example, 'Q' (81) gives 81 & 15 = 1,
				// so 65.
				int num = (int)System.Text.Encoding.UTF8.GetBytes(text)[0];
				num &= 255;
				bool flag = num > 26;
				if (flag)
				{
					num &= 15;
				}
				num += 64;
				string text2 = c.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
				ConfigWriter.WriteToMatchingFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal), text, text2, num);
				// Each drive has its own catch, so one unreadable drive does not skip the others.
				foreach (DriveInfo driveInfo in ConfigWriter.GetFixedDrives())
				{
					try
					{
						ConfigWriter.WriteToMatchingFolder(driveInfo.Name, text, text2, num);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			try
			{
				// FileMode.Create overwrites any earlier file. Unicode encoding writes the text as
				// UTF-16 bytes.
				System.IO.FileStream fileStream = new System.IO.FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ConfigWriter.LicenseStorePaths.Path02 + text, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes(c.Encrypt(ConfigWriter.CipherKey, ConfigWriter.CipherIV));
				fileStream.Write(bytes, 0, bytes.Length);
				fileStream.Close();
			}
			catch
			{
			}
		}

		private static void WriteToMatchingFolder(string c, string e, string o, int s)
		{
			try
			{
				byte b = (byte)s;
				// Tries all 26 letters, starting one past s and wrapping from 'Z' (90) back to 'A'
				// (65). With s = 65 the order is B..Z, then A. Only the first folder that matches
				// and is written gets a copy. A failed write moves on to the next letter.
				for (int i = 0; i < 26; i++)
				{
					b += 1;
					bool flag = b > 90;
					if (flag)
					{
						b = 65;
					}
					string[] array = System.IO.Directory.GetDirectories(c, System.Text.Encoding.ASCII.GetString(new byte[] { b }) + k.Utilities.ayk(328));
					bool flag2 = array != null && array.Length > 0;
					if (flag2)
					{
						try
						{
							ConfigWriter.bep(array[0], e, o);
							break;
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes the text as UTF-16 to the named file in the folder, replacing any earlier file. A
		/// failure throws, so WriteToMatchingFolder moves on to the next folder.
		/// </summary>
		internal static void bep(string folder, string name, string content)
		{
			File.WriteAllBytes(Path.Combine(folder, name), Encoding.Unicode.GetBytes(content));
		}

		internal static DriveInfo[] GetFixedDrives()
		{
			return Array.FindAll(DriveInfo.GetDrives(), drive => drive.DriveType == DriveType.Fixed);
		}
	}
}
