using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Licensing {
	internal partial class ConfigWriter : LicenseProvider {
		internal partial class LicenseRecord {

			internal bool ReadPayload(byte[] c) {
				try {
					MemoryStream e = new MemoryStream(c);
					BinaryReader o = new BinaryReader(e);
					e.Position = 0;
					byte[] s = o.ReadBytes(o.ReadInt32());
					byte[] t = o.ReadBytes((int)(e.Length - 4 - s.Length));
					o.Close();
					string @as = Encoding.Unicode.GetString(t, 0, t.Length);
					Entries.Clear();
					Properties.Clear();
					string[] by = @as.Split('|');
					bool @do = false;
					for (int @if = 0; @if < (by.Length / 2); @if++) {
						switch(by[@if * 2]) {
							case "IsRemotingLicense": {
								Expired = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsRoyalty": {
								Valid = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "QRSKey": {
								Key = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "QRSData": {
								KeyAlias = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsQueryRouter": {
								Permanent = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsLegacyLicense": {
								Enabled = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsTrialPeriod": {
								Active = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "EncryptionMode": {
								Locked = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsCompactFramework": {
								Revoked = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsITaniumLicense": {
								Available = ParseBool(by[@if * 2 + 1]);
							} break;
							case "IsAspNetLicense": {
								Cached = ParseBool(by[@if * 2 + 1]);
							} break;
							case "IsUniqueSchema": {
								Verified = ParseBool(by[@if * 2 + 1]);
							} break;
							case "IsSingleProduct": {
								Ignored = ParseBool(by[@if * 2 + 1]);
							} break;
							case "NetworkRole": {
								Limited = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsSupportOnly": {
								Restricted = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "ProductEdition": {
								Owner = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsSasLicense": {
								Hidden = ParseBool(by[@if * 2 + 1]);
							} break;
							case "IsNonCorporate": {
								Networked = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsEducational": {
								Offline = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsG3": {
								Shared = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "LicenseAuthorizationScheme": {
								Tag = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "ExpirationWarned": {
								Paid = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "LicenseEvents": {
								Quota = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "AuthenticationCode": {
								Region = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Periods": {
								Seats = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "TrialPeriod": {
								Retries = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsNonExpiredTrial": {
								Beta = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsIsmgLicense": {
								Strict = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "SelfUpdateMode": {
								Days = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "HasAd": {
								Unlimited = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Expires": {
								ExpiresOn = ParseDate(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsSerializerEdition": {
								Sealed = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "AditionalDays": {
								Grace = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2FirebirdEditionActive": {
								Reported = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2MSSQLEditionActive": {
								Timeout = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2MySQLEditionActive": {
								Logged = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2OracleEditionActive": {
								Interval = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2SQLiteEditionActive": {
								Checked = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Converter2PostgreSQLEditionActive": {
								Limit = ParseInt(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsServer": {
								Pending = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "NetworkUser": {
								Enforced = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "NetworkServer": {
								Exempt = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "ComposedLicense": {
								Upgraded = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsTrusted": {
								ShowNotice = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "SilverProLicense": {
								Prompted = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsLocal": {
								Deferred = ParseBool(by[@if * 2 + 1]);
							} break;
							case "IsServerExpressEditionActive": {
								Archived = ParseBool(by[@if * 2 + 1]);
							} break;
							case "ProductVersion": {
								Migrated = ParseBool(by[@if * 2 + 1]);
								@do = true;
								@do = true;
							} break;
							case "IsTerminalServices": {
								Sampled = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "ShownAd": {
								Synced = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "AdPoints": {
								Bound = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "RemoteQuerying": {
								Flagged = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "XtndConn": {
								Notified = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsRDS": {
								Reset = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "IsInternetQueryRouter": {
								Alert = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "HostID": {
								Trusted = ParseBool(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Domain": {
								Title = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Host": {
								Message = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "SendError": {
								Footer = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "Alias": {
								Caption = DecodeText(by[@if * 2 + 1]);
							} break;
							case "MachineName": {
								Link = DecodeText(by[@if * 2 + 1]);
							} break;
							case "CustomerKey": {
								Url = DecodeText(by[@if * 2 + 1]);
							} break;
							case "IPAddress": {
								Banner = DecodeText(by[@if * 2 + 1]);
							} break;
							case "UserName": {
								Signature = DecodeText(by[@if * 2 + 1]);
							} break;
							case "UserID": {
								Contact = DecodeText(by[@if * 2 + 1]);
							} break;
							case "RequestID": {
								Notice = DecodeText(by[@if * 2 + 1]);
							} break;
							case "Culture": {
								Support = DecodeText(by[@if * 2 + 1]);
							} break;
							case "EvaluationMode": {
								Verbose = ParseBool(by[@if * 2 + 1]);
							} break;
							case "CheckInterval": {
								Attempts = ParseInt(by[@if * 2 + 1]);
							} break;
							case "SerialNumber": {
								Label = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "LicenseID": {
								Suffix = DecodeText(by[@if * 2 + 1]);
								@do = true;
							} break;
							case "GlobalKey":
								@do = true;
								string @in = DecodeText(by[@if * 2 + 1]);
								string[] @is = @in.Split('|');
								for (int on = 0; on < (@is.Length / 2); on++) {
									Properties.Add(@is[on * 2].Replace("___", "_").Replace("~", "_"), @is[on * 2 + 1].Replace("___", "_").Replace("~", "_"));
								}
								break;
						}
					}
					if (@do == false) {
						return false;
					}
					if (Strict || Unlimited || Sealed || Reported || Logged || Checked) {
						Pending = false;
					}
					if (Permanent) {
						Key = KeyAlias;
					}
				} catch {
					return false;
				}
				return true;
			}

			internal bool ParseBool(string c) {
				if (c == "1") {
					return true;
				} else {
					return false;
				}
			}

			internal int ParseInt(string c) {
				return Convert.ToInt32(c);
			}

			internal string DecodeText(string c) {
				if (c.Length != 0) {
					byte[] e = Convert.FromBase64String(c);
					return Encoding.Unicode.GetString(e, 0, e.Length).Trim();
				} else {
					return "";
				}
			}

			internal DateTime ParseDate(string c) {
				string e = c.Substring(0, 4);
				string o = c.Substring(4, 2);
				string s = c.Substring(6, 2);
				string t = "00";
				string @as = "00";
				if (c.Length > 8) {
					t = c.Substring(8, 2);
					@as = c.Substring(10, 2);
				}
				bool by = c.EndsWith("Z");
				if (by) {
					return new DateTime(Convert.ToInt32(e), Convert.ToInt32(o), Convert.ToInt32(s), Convert.ToInt32(t), Convert.ToInt32(@as), 0, DateTimeKind.Utc).ToLocalTime();
				} else {
					return new DateTime(Convert.ToInt32(e), Convert.ToInt32(o), Convert.ToInt32(s), Convert.ToInt32(t), Convert.ToInt32(@as), 0);
				}
			}

			internal static bool AlwaysTrue() {
				return true;
			}

			internal static bool AlwaysFalse() {
				return false;
			}
		}

#if LICENSE_RUNTIME
		private class TimerGuard {
			internal static System.Threading.Timer checkTimer;
			private static bool initialized = false;
			private static object syncRoot = new object();
			internal static void OnTimerTick(object c) {
				bool e = false;
				object o = null;
				try {
					Monitor.Enter(o = syncRoot, ref e);
					if (!initialized && ConfigWriter.shutdownHandled) {
						initialized = true;
						ConfigWriter.RefreshLicenseState(true);
						StopTimer();
					}
				}finally
				{
					if (e) {
						Monitor.Exit(o);
					}
				}
			}

			public static void StopTimer() {
				if (checkTimer != null) {
					checkTimer.Dispose();
				}
				checkTimer = null;
			}
		}
#endif

		[GeneratedCode("wsdl", "2.0.50727.42"), DebuggerStepThrough, DesignerCategory("code"), WebServiceBindingAttribute(Name="ActivationServiceSoap", Namespace="http://tempuri.org/")]
		internal class ActivationService : SoapHttpClientProtocol {
			private SendOrPostCallback activateCompleted;
			private ActivateCompletedHandler activateCompletedHandler;
			public ActivationService(string c) {
				this.Url = c;
			}

			public event ActivateCompletedHandler ActivateCompleted {
				add {
					ActivateCompletedHandler c = activateCompletedHandler;
					ActivateCompletedHandler e;
					do {
						e = c;
						ActivateCompletedHandler o = (ActivateCompletedHandler)Delegate.Combine(e, value);
						c = Interlocked.CompareExchange(ref activateCompletedHandler, o, e);
					} while (c != e);
				}
				remove {
					ActivateCompletedHandler c = activateCompletedHandler;
					ActivateCompletedHandler e;
					do {
						e = c;
						ActivateCompletedHandler o = (ActivateCompletedHandler)Delegate.Remove(e, value);
						c = Interlocked.CompareExchange(ref activateCompletedHandler, o, e);
					} while (c != e);
				}
			}

			[SoapDocumentMethod("http://tempuri.org/Activate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
			[return: XmlElement(DataType="base64Binary")]
			public byte[] Activate([XmlElement(DataType="base64Binary")] byte[] license) {
				object[] c = Invoke("Activate", new object[] {
							license});
				return ((byte[])(c[0]));
			}

			public System.IAsyncResult BeginActivate(byte[] c, System.AsyncCallback e, object o) {
				return BeginInvoke("Activate", new object[] {
							c}, e, o);
			}

			public byte[] EndActivate(System.IAsyncResult c) {
				object[] e = EndInvoke(c);
				return ((byte[])(e[0]));
			}

			public void ActivateAsync(byte[] c) {
				ActivateAsync(c, null);
			}

			public void ActivateAsync(byte[] c, object e) {
				if ((activateCompleted == null)) {
					activateCompleted = new SendOrPostCallback(OnActivateOperationCompleted);
				}
				InvokeAsync("Activate", new object[] {
							c}, activateCompleted, e);
			}

			private void OnActivateOperationCompleted(object c) {
				if ((activateCompletedHandler != null)) {
					InvokeCompletedEventArgs e = ((InvokeCompletedEventArgs)(c));
					activateCompletedHandler(this, new ActivateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
				}
			}

			public void CancelActivate(object c) {
				this.CancelAsync(c);
			}
		}

		internal class ActivationClient {
			private ActivationService proxy;
			public ActivationClient(string c) {
				proxy = new ActivationService(c);
			}
			public byte[] ActivateLicense(byte[] c) {
				return proxy.Activate(c);
			}
		}

		internal delegate void ActivateCompletedHandler(object sender, ActivateCompletedEventArgs e);

		[GeneratedCode("wsdl", "2.0.50727.42"), DebuggerStepThrough, DesignerCategory("code")]
		internal class ActivateCompletedEventArgs : AsyncCompletedEventArgs {
			private object[] results;
			internal ActivateCompletedEventArgs(object[] c, Exception e, bool o, object s) : 
					base(e, o, s) {
				results = c;
			}

			public byte[] Result() {
				this.RaiseExceptionIfNecessary();
				return ((byte[])(results[0]));
			}
		}

#if LICENSE_RUNTIME
		internal class LicenseChecker {
			internal static LicenseChecker Instance = null;
			internal System.Threading.Timer checkTimer;
			private ulong productId;
			private byte[] licenseData;
			private int intervalDays;
			private string serverUrl;
			private System.DateTime lastCheck;
			private System.Guid machineId;
			private int graceDays;
			private ConfigWriter.LicenseRecord settings;
			internal static void HandleLicenseFailure(ConfigWriter.LicenseRecord c) {
				if (c.Alert) {
					string e = c.Notice;
					if (c.ShowNotice) {
						if (ConfigWriter.renewalEnabled) {
							ConfigWriter.ExpiryWatcher.watchTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ConfigWriter.ExpiryWatcher().OnTick), null, ConfigWriter.initialRenewalDelay, 30000);
						}
						try {
							ConfigWriter.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
						} catch {
						}
					}
					ConfigWriter.ShowMessage(e);
				}
				LicenseRuntime.ShutdownNotifier.Notify();
				if (c.ShowNotice) {
					try {
						ConfigWriter.TerminateProcess(ConfigWriter.GetCurrentProcess(), 1);
					} catch {
					}
				}
			}

			public LicenseChecker(ulong c, byte[] e, System.Guid o, int s, string t, int @as, ConfigWriter.LicenseRecord by) {
				productId = c;
				licenseData = e;
				machineId = o;
				intervalDays = s;
				serverUrl = t;
				graceDays = @as;
				settings = by;
				lastCheck = System.DateTime.Now;
			}

			public void Stop() {
				if (checkTimer != null) {
					try {
						checkTimer.Change(-1, -1);
						checkTimer.Dispose();
						checkTimer = null;
					} catch {
					}
				}
				Instance = null;
			}

			internal void Heartbeat() {
				try {
					byte[] c = System.BitConverter.GetBytes(productId);
					System.Security.Cryptography.RandomNumberGenerator e = System.Security.Cryptography.RandomNumberGenerator.Create();
					byte[] o = new byte[8];
					e.GetBytes(o);
					byte[] s = new byte[33 + licenseData.Length];
					s[0] = 2;
					System.Array.Copy(c, 0, s, 1, 8);
					System.Array.Copy(o, 0, s, 9, 8);
					System.Array.Copy(machineId.ToByteArray(), 0, s, 17, 16);
					System.Array.Copy(licenseData, 0, s, 33, licenseData.Length);
					ConfigWriter.ActivationClient t = new ConfigWriter.ActivationClient(serverUrl);
					byte[] @as = t.ActivateLicense(s);
					if ((@as != null) && (@as.Length >= 8)) {
						byte[] by = new byte[0];
						SymmetricAlgorithm @do = Tools.Utilities.CreateCipher();
						@do.Mode = CipherMode.CBC;
						ICryptoTransform @if = @do.CreateDecryptor(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
						System.IO.MemoryStream @in = new System.IO.MemoryStream();
						System.Security.Cryptography.CryptoStream @is = new System.Security.Cryptography.CryptoStream(@in, @if, System.Security.Cryptography.CryptoStreamMode.Write);
						@is.Write(@as, 0, @as.Length);
						@is.FlushFinalBlock();
						by = @in.ToArray();
						@in.Close();
						@is.Close();
						if (((by != null) && (by.Length == 8)) && ConfigWriter.MatchBytesAt(by, o, 0, 0, 8)) {
							lastCheck = System.DateTime.Now;
						}
					}
				} catch {
				}
			}

			internal void CheckLicense(object c) {
				if ((System.DateTime.Now - lastCheck).TotalSeconds > intervalDays) {
					if (LicenseRuntime.ShutdownNotifier.GetLicense().IsTemporary) {
						LicenseRuntime.ShutdownNotifier.GetLicense().Status = LicenseStatus.StatusCode.ConnectionLost;
					}
					else
					{
						if (LicenseRuntime.ShutdownNotifier.GetLicense().GetStorageLocation() == StorageKind.StorageLocation.HDD) {
							LicenseRuntime.ShutdownNotifier.GetLicense().SaveStatusToDisk(LicenseStatus.StatusCode.ConnectionLost);
						}
						if (LicenseRuntime.ShutdownNotifier.GetLicense().GetStorageLocation() == StorageKind.StorageLocation.ExternalAssembly) {
							LicenseRuntime.ShutdownNotifier.GetLicense().SaveStatusToAssembly(LicenseStatus.StatusCode.ConnectionLost);
						}
					}
					Stop();
					LicenseRuntime.ShutdownNotifier.ReleaseLicense();
					HandleLicenseFailure(settings);
					return;
				}
				try {
					byte[] e = System.BitConverter.GetBytes(productId);
					System.Security.Cryptography.RandomNumberGenerator o = System.Security.Cryptography.RandomNumberGenerator.Create();
					byte[] s = new byte[8];
					o.GetBytes(s);
					byte[] t = new byte[33 + licenseData.Length];
					t[0] = 1;
					System.Array.Copy(e, 0, t, 1, 8);
					System.Array.Copy(s, 0, t, 9, 8);
					System.Array.Copy(machineId.ToByteArray(), 0, t, 17, 16);
					System.Array.Copy(licenseData, 0, t, 33, licenseData.Length);
					ConfigWriter.ActivationClient @as = new ConfigWriter.ActivationClient(serverUrl);
					byte[] by = @as.ActivateLicense(t);
					if ((by != null) && (by.Length >= 8)) {
						byte[] @do = new byte[0];
						SymmetricAlgorithm @if = Tools.Utilities.CreateCipher();
						@if.Mode = CipherMode.CBC;
						ICryptoTransform @in = @if.CreateDecryptor(ConfigWriter.CipherKey, ConfigWriter.CipherIV);
						System.IO.MemoryStream @is = new System.IO.MemoryStream();
						System.Security.Cryptography.CryptoStream on = new System.Security.Cryptography.CryptoStream(@is, @in, System.Security.Cryptography.CryptoStreamMode.Write);
						on.Write(by, 0, by.Length);
						on.FlushFinalBlock();
						@do = @is.ToArray();
						@is.Close();
						on.Close();
						if (((@do != null) && (@do.Length == 8)) && ConfigWriter.MatchBytesAt(@do, s, 0, 0, 8)) {
							lastCheck = System.DateTime.Now;
						}
					}
				} catch {
				}
			}
		}
#endif

#if LICENSE_RUNTIME
		internal partial class ServiceRenewal {
			private static System.Collections.Generic.Dictionary<string, ServiceRenewal> sessions; 
			internal System.Threading.Timer refreshTimer;
			private ulong productId;
			private byte[] licenseData;
			private int intervalDays;
			private string serverUrl;
			private System.DateTime lastCheck;
			private System.Guid machineId;
			private int graceDays;
			private ActivationContract service;
			private ConfigWriter.LicenseRecord settings;
			private System.ServiceModel.ChannelFactory<ActivationContract> channelFactory;
			internal System.ServiceModel.NetTcpBinding binding;
			internal System.Net.NetworkCredential credential;
			internal string serviceAddress;
			internal string serviceName;
			private bool disposed;
			private static void NotifyChecker(ConfigWriter.LicenseRecord c) {
				ConfigWriter.LicenseChecker.HandleLicenseFailure(c);
			}
			internal static void RefreshAll() {
				bool e = false;
				System.Collections.Generic.Dictionary<string, ServiceRenewal> o = null;
				try {
					Monitor.Enter(o = sessions, ref e);
					foreach(System.Collections.Generic.KeyValuePair<string, ServiceRenewal> c in sessions) {
						c.Value.Refresh();
					}
				}finally
				{
					if (e) {
						Monitor.Exit(o);
					}
				}
			}
		}
#endif
	}
}
