/*
 * Shows the add-in's registration window as a single shared form. On load it restores the serial
 * number and MAC address from the registry, shows the license or trial status in a one-line rich
 * text box, and builds a plain-text system report for support requests. Each license button
 * disables the five license buttons, calls a MyLicense operation (trial, activate, check or
 * deactivate), writes the returned MyData into the status box, and re-enables the buttons in a
 * finally block. Closing the form writes the trimmed serial and MAC text back to the registry, so
 * the next load shows them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using MegaPart.Properties;

namespace MegaPart
{
	/// <summary>
	/// Only one live window is meant to exist, reached through GetInstance; the designer fields
	/// below are created and laid out by InitializeComponent.
	/// </summary>
	internal class Form1 : Form
	{
		/// <summary>
		/// Shared by GetInstance and CloseInstance; after the window closes it still points to the
		/// disposed form, which GetInstance detects through IsDisposed.
		/// </summary>
		private static Form1 instance;

		/// <summary>
		/// Disposed together with the form when not null; InitializeComponent does not create it.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// InitializeComponent leaves this null; Form1_Load creates it the first time it runs.
		/// </summary>
		private ToolTip toolTip1;
		private TableLayoutPanel tableLayoutPanel1;
		private Label label2;
		private Label label1;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Panel panel1;
		private Panel panel2;
		private Label label5;
		private Label label4;
		private Label label3;
		private Label label6;
		private Button button9;
		private TextBox textBox3;
		private Button button5;
		private Button button10;
		private Button button6;
		private TextBox textBox2;
		private Button button7;
		private Button button11;
		private Button button12;
		private TextBox textBox1;
		private Panel panel3;
		private Button button13;
		private Button button4;
		private Button button3;
		private Button button8;
		private Button button1;
		/// <summary>
		/// Status line filled by MyData.UpdateCount; LoadSystemInfo copies its current text into
		/// the registration section of the report.
		/// </summary>
		private RichTextBox richTextBox1;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Form1()
		{
			// Must run first, because label2 and the other controls do not exist until this call.
			InitializeComponent();
			this.Text = string.Format("MegaPart {0} (.NET Framework)", MyAddin.Version);
			label2.Text = MyAddin.Version;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static Form1 GetInstance()
		{
			// A new form is built when none exists or the previous one was closed, because a
			// disposed form cannot be shown again.
			if (instance == null || instance.IsDisposed)
			{
				instance = new Form1();
			}
			// Visible is set to false on every call, so a form already on screen is hidden until
			// the caller shows it again.
			instance.Visible = false;
			instance.BringToFront();
			return instance;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void CloseInstance()
		{
			// Nothing to do when no form was ever created. The field is not cleared afterwards, so
			// GetInstance later sees IsDisposed and builds a fresh form.
			if (instance == null)
			{
				return;
			}
			// For an open form, Close raises FormClosing, which stores the serial and MAC text in
			// the registry before Dispose runs.
			instance.Close();
			instance.Dispose();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private async void Form1_Load(object A_0, EventArgs A_1)
		{
			// Hides the trial-delete button on every load, including a refresh.
			button8.Visible = false;
			// One tooltip serves the window; Refresh runs this handler again and reuses it.
			ToolTip toolTip = toolTip1 ?? (toolTip1 = new ToolTip
			{
				InitialDelay = 500,
				ReshowDelay = 100,
				AutoPopDelay = 5000
			});
			// SetToolTip replaces any earlier text for the same control, so repeated refreshes do
			// not stack tooltips.
			toolTip.SetToolTip(button9, "Nhấn vào đây để sao chép thông tin hệ thống");
			toolTip.SetToolTip(button1, "Thông tin chi tiết tình trạng giấy phép của bạn");
			toolTip.SetToolTip(button7, "Nhấn vào đây để kiểm tra tình trạng active");
			toolTip.SetToolTip(textBox1, "Địa chỉ MAC được sử dụng để kích hoạt phần mềm này");
			toolTip.SetToolTip(button3, "Nhấn vào đây để dùng thử phần mềm");
			toolTip.SetToolTip(button5, "Nhấn vào đây để thực hiện active");
			toolTip.SetToolTip(button6, "Nhấn vào đây để huỷ kích hoạt");
			// A null result is replaced by a placeholder object, so UpdateCount always has data to
			// render into the status box.
			MyData myData = await MyLicense.GetCurrentData();
			if (myData == null)
			{
				myData = new MyData
				{
					Status = "Didn't get trial information."
				};
			}
			myData.UpdateCount(richTextBox1);
			// Restores the values saved by Form1_FormClosing. The MAC box falls back to the
			// machine's own MAC only when the stored value is empty or whitespace.
			textBox2.Text = MyRegistry.GetValue("SerialNumber");
			textBox1.Text = MyRegistry.GetValue("MacAddress");
			if (textBox1.Text.Trim().Length == 0)
			{
				textBox1.Text = MyUtil.GetMacAddress();
			}
			// Runs last, so the report's registration section sees the serial, MAC and status
			// loaded just above.
			await LoadSystemInfo();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private async Task LoadSystemInfo()
		{
			textBox3.Text = "";
			StringBuilder sb = new StringBuilder();

			// Writes one line per MAC straight into sb and returns only a message for the caller
			// to append; when MACs are found the message is empty, so a blank line follows them.
			// It runs on a pool thread, but the caller awaits it, so nothing else touches sb
			// meanwhile.
			string GetMacAddressInfo()
			{
				string message = "";
				try
				{
					List<string> macAddresses = MyUtil.GetMacAddresses();
					if (macAddresses.Any())
					{
						foreach (string mac in macAddresses)
						{
							sb.AppendLine("(Primary) MAC address: " + mac);
						}
					}
					else
					{
						message += "Không tìm thấy địa chỉ MAC phù hợp.";
					}
					return message;
				}
				catch
				{
					// Any failure while listing MACs becomes a fixed message instead of aborting
					// the report.
					return "Không thể lấy thông tin mạng";
				}
			}

			sb.AppendLine(MyAddin.Version);
			sb.AppendLine();
			sb.AppendLine("=== Thông tin hệ thống ===");
			sb.AppendLine(string.Format("Hệ điều hành    : {0}", Environment.OSVersion));
			sb.AppendLine("Kiến trúc hệ điều hành : " + (Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit"));
			sb.AppendLine("Phiên bản .NET      : " + MyTool.GetDotNetVersion());
			sb.AppendLine(string.Format("CLR Version        : {0}", Environment.Version));
			// Both framework lines read the same AppDomain value. Only the second line falls back
			// to the assembly's TargetFrameworkAttribute before using the fixed default.
			string targetFramework = AppDomain.CurrentDomain.SetupInformation.TargetFrameworkName;
			if (string.IsNullOrEmpty(targetFramework))
			{
				targetFramework = ".NET Framework";
			}
			sb.AppendLine("Target Framework    : " + targetFramework);
			string assemblyTargetFramework = AppDomain.CurrentDomain.SetupInformation.TargetFrameworkName;
			if (string.IsNullOrEmpty(assemblyTargetFramework))
			{
				TargetFrameworkAttribute targetFrameworkAttribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(TargetFrameworkAttribute), false).FirstOrDefault() as TargetFrameworkAttribute;
				if (targetFrameworkAttribute != null)
				{
					assemblyTargetFramework = targetFrameworkAttribute.FrameworkName;
				}
			}
			if (string.IsNullOrEmpty(assemblyTargetFramework))
			{
				assemblyTargetFramework = ".NET Framework";
			}
			sb.AppendLine("Assembly TargetFw   : " + assemblyTargetFramework);
			// Checks the current Windows identity against the built-in Administrators role; under
			// UAC this is false for an admin account when the process is not elevated.
			bool isAdministrator = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			sb.AppendLine("Administrator       : " + (isAdministrator ? "Có" : "Không"));
			sb.AppendLine();
			sb.AppendLine("=== Thông tin phần cứng ===");
			// GetCpuInfo ends every field with a line break, and AppendLine adds one more, so the
			// block is followed by a blank line.
			sb.AppendLine(await Task.Run(() => GetCpuInfo()));
			sb.AppendLine();
			sb.AppendLine("=== Thông tin bộ nhớ ===");
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory"))
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementBaseObject memory = enumerator.Current;
						double capacity = Convert.ToDouble(memory["Capacity"]) / 1024.0 / 1024.0;
						// Speed and clock are in MHz, voltage in millivolts.
						double speed = Convert.ToDouble(memory["Speed"]);
						double clockSpeed = Convert.ToDouble(memory["ConfiguredClockSpeed"]);
						double voltage = Convert.ToDouble(memory["ConfiguredVoltage"]);
						sb.AppendLine(string.Format("Dung lượng : {0:F2} MB - Tốc độ : {1:F2}", capacity, speed));
						sb.AppendLine(string.Format("Xung nhịp cấu hình : {0:F2} - Điện áp cấu hình : {1:F2}", clockSpeed, voltage));
					}
				}
			}
			using (ManagementObjectSearcher searcher2 = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
			{
				// Disks are numbered from 1 in the order WMI returns them.
				int diskNumber = 0;
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher2.Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementBaseObject disk = enumerator.Current;
						diskNumber++;
						// Size is in bytes, divided three times by 1024: a 512110190592-byte disk
						// shows as 476.94 GB. A null Size gives 0.
						double size = Convert.ToDouble(disk["Size"]) / 1024.0 / 1024.0 / 1024.0;
						string model = disk["Model"]?.ToString() ?? "";
						sb.AppendLine(string.Format("Đĩa {0} : {1:F2} GB ({2})", diskNumber, size, model));
					}
				}
			}
			sb.AppendLine();
			sb.AppendLine("=== Thông tin mạng ===");
			// Runs the adapter query on a pool thread; GetNetworkInfo catches its own failures and
			// returns text either way.
			sb.AppendLine(await Task.Run(() => GetNetworkInfo()));
			sb.AppendLine("=== Thông tin ngôn ngữ và khu vực ===");
			sb.AppendLine("Ngôn ngữ giao diện : " + CultureInfo.CurrentUICulture.NativeName + " (" + CultureInfo.CurrentUICulture.Name + ")");
			sb.AppendLine("Định dạng vùng     : " + CultureInfo.CurrentCulture.NativeName + " (" + CultureInfo.CurrentCulture.Name + ")");
			sb.AppendLine("Khu vực            : " + RegionInfo.CurrentRegion.DisplayName + " (" + RegionInfo.CurrentRegion.TwoLetterISORegionName + ")");
			sb.AppendLine("Múi giờ            : " + TimeZoneInfo.Local.DisplayName);
			sb.AppendLine();
			sb.AppendLine("Định dạng ngày     : " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
			sb.AppendLine("Ngày hiện tại      : " + DateTime.Now.ToShortDateString());
			sb.AppendLine();
			sb.AppendLine(string.Format("Giờ địa phương     : {0}", DateTime.Now));
			sb.AppendLine(string.Format("Giờ UTC            : {0}", DateTime.UtcNow));
			sb.AppendLine();
			// GetMonitorInfo appends its own lines into the same builder, so it must run before
			// the next heading is added.
			MyTool.GetMonitorInfo(sb);
			sb.AppendLine("=== Thông tin AutoCAD ===");
			// The host application's version and install path come from MyAddin.Application.
			sb.AppendLine("Phiên bản       : " + MyAddin.Application.SoftwareVersion.DisplayVersion);
			sb.AppendLine("Chế độ          : " + (Environment.Is64BitProcess ? "64-bit" : "32-bit"));
			string hostFramework = AppDomain.CurrentDomain.SetupInformation.TargetFrameworkName;
			if (string.IsNullOrEmpty(hostFramework))
			{
				// Unlike the two earlier fallbacks, this one includes the runtime version, for
				// example ".NET Framework 4.0.30319.42000".
				hostFramework = $".NET Framework {Environment.Version}";
			}
			sb.AppendLine("Target Framework: " + hostFramework);
			sb.AppendLine("Đường dẫn      : " + MyAddin.Application.InstallPath);
			sb.AppendLine();
			sb.AppendLine("=== Thông tin addin ===");
			sb.AppendLine("Đường dẫn       : " + MyAddin.Folder);
			sb.AppendLine("File dll        : " + Assembly.GetExecutingAssembly().Location);
			// Shows Yes only when the add-in folder starts with C:\ProgramData, using a
			// case-sensitive current-culture comparison, so a path written as c:\programdata shows
			// No.
			bool hasInstall = MyAddin.Folder.StartsWith("C:\\ProgramData");
			sb.AppendLine("Has install     : " + (hasInstall ? "Yes" : "No"));
			sb.AppendLine();
			sb.AppendLine("=== Thông tin máy ===");
			sb.AppendLine("Tên máy         : " + Environment.MachineName);
			sb.AppendLine("Tên người dùng  : " + Environment.UserName);
			sb.AppendLine(await Task.Run(() => GetMacAddressInfo()));
			sb.AppendLine();
			sb.AppendLine("=== Thông tin đăng ký ===");
			// Copies whatever the boxes show at this moment, which may differ from the registry
			// values if the user has typed since loading.
			sb.AppendLine("Serial Number       : " + textBox2.Text);
			sb.AppendLine("Cung cấp mac    : " + textBox1.Text);
			sb.AppendLine("Status         : " + richTextBox1.Text);
			sb.AppendLine();
			sb.AppendLine("=== Thông tin liên hệ ===");
			sb.AppendLine("Website        : https://www.addin-home.example");
			sb.AppendLine("Email          : support@vendor.example");
			sb.AppendLine("- Gửi kèm nội dung này khi yêu cầu hỗ trợ");
			sb.AppendLine("- Mô tả ngắn gọn vấn đề gặp phải");
			sb.AppendLine("- Đính kèm ảnh chụp màn hình lỗi (nếu có)");
			sb.AppendLine("- Ghi rõ Serial Number đang sử dụng");
			sb.AppendLine("");
			sb.AppendLine("=== Thông tin khởi tạo ===");
			// The field order is fixed as day, month, year with 24-hour time, but '/' and ':' are
			// still replaced by the current culture's separators.
			sb.AppendLine("Giờ địa phương : " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
			sb.AppendLine();
			sb.AppendLine("Ghi chú:");
			sb.AppendLine("- Vui lòng cung cấp thông tin bên trên");
			sb.AppendLine("- Chụp ảnh màn hình hoặc sao chép và dán nội dung này vào email mail để yêu cầu hỗ trợ");
			sb.AppendLine();
			sb.AppendLine("Xin cảm ơn!");
			sb.AppendLine();
			// The report reaches the box in this single assignment.
			textBox3.Text = sb.ToString();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetCpuInfo()
		{
			try
			{
				string text = "";
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor"))
				{
					foreach (ManagementBaseObject cpu in searcher.Get())
					{
						string name = cpu["Name"]?.ToString() ?? "Không rõ CPU";
						string manufacturer = cpu["Manufacturer"]?.ToString() ?? "";
						string caption = cpu["Caption"]?.ToString() ?? "";
						// MaxClockSpeed is in MHz, so 3600 shows as 3.60 GHz. L2CacheSize is in
						// KB, so 1024 shows as "1.0 MB". A null value converts to 0.
						double clockSpeed = Convert.ToDouble(cpu["MaxClockSpeed"]) / 1000.0;
						string cache = (Convert.ToUInt32(cpu["L2CacheSize"]) / 1024.0).ToString("F1") + " MB";
						string cores = cpu["NumberOfCores"]?.ToString() ?? "";
						text = text + "CPU             : " + name.Trim() + "\r\n";
						text = text + "Số nhân         : " + cores + "\r\n";
						text += string.Format("Tốc độ          : {0:F2} GHz - L2 Cache : {1}\r\n", clockSpeed, cache);
						text = text + "Hãng            : " + manufacturer + " (" + caption + ")\r\n";
						// string.Format prints a missing thread count as empty text.
						text += string.Format("Số luồng        : {0}\r\n", cpu["NumberOfLogicalProcessors"]);
					}
					return text;
				}
			}
			catch
			{
				return "Không thể lấy thông tin CPU. " + string.Format("Số bộ xử lý logic: {0}", Environment.ProcessorCount);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string GetNetworkInfo()
		{
			string text = "";
			try
			{
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter = True"))
				{
					foreach (ManagementBaseObject adapter in searcher.Get())
					{
						try
						{
							string name = adapter.Properties["Name"]?.Value?.ToString() ?? "Không rõ";
							string macAddress = adapter.Properties["MACAddress"]?.Value?.ToString() ?? "Không có MAC";
							string adapterType = adapter.Properties["AdapterType"]?.Value?.ToString() ?? "";
							string connectionId = adapter.Properties["NetConnectionID"]?.Value?.ToString() ?? "N/A";
							long speed = 0L;
							PropertyData speedProperty = adapter.Properties["Speed"];
							if (speedProperty != null && speedProperty.Value != null)
							{
								speed = Convert.ToInt64(speedProperty.Value);
							}
							// Speed is in bits per second.
							double speedValue = Math.Abs(speed) / 1000000000.0;
							text = text + "Card mạng       : " + name + "\r\n";
							text = text + "MAC             : " + macAddress + "\r\n";
							text += string.Format("Tốc độ          : {0:F2} Gbps\r\n", speedValue);
							text = text + "Loại            : " + adapterType + "\r\n";
							// Only adapters with a connection ID get the connection line and the
							// blank separator line after it.
							if (connectionId != "N/A")
							{
								text = text + "Kết nối         : " + connectionId + "\r\n\r\n";
							}
						}
						catch (Exception ex)
						{
							text = text + "Lỗi đọc card mạng: " + ex.Message + "\r\n";
						}
					}
					return text;
				}
			}
			catch
			{
				return "Không thể lấy thông tin card mạng";
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Form1_FormClosing(object A_0, FormClosingEventArgs A_1)
		{
			MyRegistry.SetValue("SerialNumber", textBox2.Text.Trim());
			MyRegistry.SetValue("MacAddress", textBox1.Text.Trim());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button3_Click(object A_0, EventArgs A_1)
		{
			button5.Enabled = false;
			button6.Enabled = false;
			button7.Enabled = false;
			button1.Enabled = false;
			button3.Enabled = false;
			richTextBox1.Text = "Xin vui lòng chờ ...";
			try
			{
				MyData myData = MyLicense.GetTrialData();
				if (myData == null)
				{
					myData = MyLicense.StartTrial();
					// The expiry message appears only for a newly started trial. A valid new trial
					// then also gets the status message below, so it shows two message boxes.
					if (myData != null && myData.IsValid)
					{
						MessageBox.Show("Đã bắt đầu dùng thử. Hạn dùng: " + myData.ExpiryTime.ToString("dd/MM/yyyy"), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				myData?.UpdateCount(richTextBox1);
				if (myData != null && myData.IsValid)
				{
					MessageBox.Show("Trạng thái: " + myData.Status, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("Không thể bắt đầu dùng thử.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				// Runs after success, failure or an exception, re-enabling the same five buttons
				// that were disabled at the start.
				button5.Enabled = true;
				button6.Enabled = true;
				button7.Enabled = true;
				button1.Enabled = true;
				button3.Enabled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private async void button5_Click(object A_0, EventArgs A_1)
		{
			string serialNumber = textBox2.Text.Trim();
			string macAddress = textBox1.Text.Trim();
			if (string.IsNullOrEmpty(serialNumber))
			{
				MessageBox.Show("Xin vui lòng nhập Serial Number.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				textBox2.Focus();
				return;
			}
			if (string.IsNullOrEmpty(macAddress))
			{
				MessageBox.Show("Xin vui lòng nhập UUID.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				textBox1.Focus();
				return;
			}
			button5.Enabled = false;
			button6.Enabled = false;
			button7.Enabled = false;
			button1.Enabled = false;
			button3.Enabled = false;
			richTextBox1.Text = "Xin đợi trong giây lát...";
			try
			{
				MyData myData = await MyLicense.Activate(serialNumber, macAddress);
				if (myData != null && myData.IsValid)
				{
					myData.UpdateCount(richTextBox1);
					MyData.Serialize(myData, false);
					MessageBox.Show(myData.Status + " Tới hạn sau " + myData.ToString(), "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					richTextBox1.Text = "Thất bại.";
					MessageBox.Show(myData?.Status ?? "Xin vui lòng kiểm tra mac address hoặc serial number > Ấn nút 'Kích hoạt' hoặc chọn check 'Test Internet' để kiểm tra.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				button5.Enabled = true;
				button6.Enabled = true;
				button7.Enabled = true;
				button1.Enabled = true;
				button3.Enabled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private async void button7_Click(object A_0, EventArgs A_1)
		{
			string serialNumber;
			string macAddress;
			serialNumber = textBox2.Text.Trim();
			macAddress = textBox1.Text.Trim();
			if (string.IsNullOrEmpty(serialNumber))
			{
				MessageBox.Show("Xin vui lòng nhập Serial Number.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				textBox2.Focus();
				return;
			}
			if (string.IsNullOrEmpty(macAddress))
			{
				MessageBox.Show("Xin vui lòng nhập UUID.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				textBox1.Focus();
				return;
			}
			button5.Enabled = false;
			button6.Enabled = false;
			button7.Enabled = false;
			button1.Enabled = false;
			button3.Enabled = false;
			richTextBox1.Text = "Hệ thống đang kiểm tra thông tin activate...";
			try
			{
				MyData myData = await MyLicense.GetActiveLicense(serialNumber, macAddress);
				if (myData != null && myData.IsValid)
				{
					myData.Status = "Thông tin đã được kích hoạt hợp lệ! Thời hạn: " + macAddress;
					MyData.Serialize(myData, false);
					myData.UpdateCount(richTextBox1);
					MessageBox.Show("Thông tin đã được kích hoạt hợp lệ! Thời hạn: " + macAddress + ".", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MyData myData2 = await MyLicense.GetLicenseData(serialNumber) ?? new MyData();
					myData2.IsValid = false;
					myData2.Status = "Không có thông tin về giấy phép nào liên quan đến: " + macAddress;
					myData2.UpdateCount(richTextBox1);
					MessageBox.Show("Không có thông tin về giấy phép nào liên quan đến thông tin đã nhập.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception: " + ex.Message, "Network error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				button5.Enabled = true;
				button6.Enabled = true;
				button7.Enabled = true;
				button1.Enabled = true;
				button3.Enabled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private async void button6_Click(object A_0, EventArgs A_1)
		{
			string serialNumber;
			string macAddress;
			serialNumber = textBox2.Text.Trim();
			macAddress = textBox1.Text.Trim();
			button5.Enabled = false;
			button6.Enabled = false;
			button7.Enabled = false;
			button1.Enabled = false;
			button3.Enabled = false;
			richTextBox1.Text = "Hệ thống đang kiểm tra thông tin activate...";
			try
			{
				MyData activeData = await MyLicense.GetActiveLicense(serialNumber, macAddress);
				MyData myData = activeData;
				if (myData == null)
				{
					myData = await MyLicense.GetLicenseData(serialNumber);
					myData.UpdateCount(richTextBox1);
					MessageBox.Show("Phần mềm này chưa kích hoạt.\n. Xin vui lòng kiểm tra mac address hoặc serial number > ấn nút 'Remaining Time' để kiểm tra thông tin trên server.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else if (activeData.CurrentTime < activeData.ActiveTime.AddHours(1.0))
				{
					// Minutes are rounded up, and both times come from the returned data rather
					// than the local clock. With ActiveTime 10:00 and CurrentTime 10:20:30, the
					// gap to 11:00 is 39.5 minutes, so the message shows 40.
					int num = (int)Math.Ceiling((activeData.ActiveTime.AddHours(1.0) - activeData.CurrentTime).TotalMinutes);
					MessageBox.Show("Thời gian Vui lòng chờ " + $"{num} phút để tiếp tục thao tác.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					// Uses the key, instance and MAC from the returned record, not from the text
					// boxes.
					MyData deactivateData = await MyLicense.Deactivate(activeData.LicenseKey, activeData.InstanceKey, activeData.MacAddress);
					myData = await MyLicense.GetLicenseData(activeData.LicenseKey);
					myData.IsValid = deactivateData.IsValid;
					myData.UpdateCount(richTextBox1);
					// An invalid result is treated as a successful release: the saved local data
					// is cleared with Serialize(null, false) and the status is shown as
					// information. A result that is still valid is shown with an error icon.
					if (deactivateData != null && !deactivateData.IsValid)
					{
						MyData.Serialize(null, false);
						MessageBox.Show(deactivateData.Status, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show(deactivateData?.Status ?? "Có lỗi cụ thể nào đó xảy ra", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Exception: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				button5.Enabled = true;
				button6.Enabled = true;
				button7.Enabled = true;
				button1.Enabled = true;
				button3.Enabled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button9_Click(object A_0, EventArgs A_1)
		{
			button9.Enabled = false;
			try
			{
				string text = textBox3.Text;
				if (!string.IsNullOrEmpty(text))
				{
					Clipboard.SetText(text);
					MessageBox.Show("Đã sao chép thông tin vào clipboard.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				MessageBox.Show("Không có thông tin để sao chép.", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			finally
			{
				button9.Enabled = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button12_Click(object A_0, EventArgs A_1)
		{
			string fileName = "https://www.addin-home.example";
			try
			{
				Process.Start(new ProcessStartInfo
				{
					FileName = fileName,
					UseShellExecute = true
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show("Không thể mở ứng dụng email: " + ex.Message);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button11_Click(object A_0, EventArgs A_1)
		{
			string fileName = "https://www.addin-home.example";
			try
			{
				Process.Start(new ProcessStartInfo
				{
					FileName = fileName,
					UseShellExecute = true
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show("Không thể mở ứng dụng email: " + ex.Message);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenLatestPdf_Click(object A_0, EventArgs A_1)
		{
			string folder = MyAddin.Folder + "\\Output";
			string searchPattern = "*.pdf";
			try
			{
				if (!Directory.Exists(folder))
				{
					MessageBox.Show("Thư mục \"Output\" chưa tồn tại.", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				DirectoryInfo directoryInfo = new DirectoryInfo(folder);
				FileInfo fileInfo = (from f in directoryInfo.GetFiles(searchPattern)
				where f.Extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase)
				orderby f.LastWriteTime descending
				select f).FirstOrDefault();
				if (fileInfo == null)
				{
					MessageBox.Show("Không tìm thấy file phù hợp với loại file " + searchPattern + " trong thư mục \"Output\".", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				Process.Start(new ProcessStartInfo
				{
					FileName = fileInfo.FullName,
					UseShellExecute = true
				});
			}
			catch (Win32Exception)
			{
				MessageBox.Show("Exception: Không tìm thấy ứng dụng phù hợp để mở file. Hãy cài đặt trình đọc PDF\nContact: mailto:support@vendor.example", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show("Không có đủ quyền để mở tệp. Hãy chạy trình ứng dụng bằng quyền admin để có thể mở file.", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Đã xảy ra lỗi: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button13_Click(object A_0, EventArgs A_1)
		{
			Form1_Load(null, null);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button10_Click(object A_0, EventArgs A_1)
		{
			Close();
			Dispose();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button8_Click(object A_0, EventArgs A_1)
		{
			if (MessageBox.Show("Bạn có muốn xoá dữ liệu trial không?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				MyLicense.DeleteTrial();
				MessageBox.Show("Dữ liệu trial đã bị xoá thành công!");
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button4_Click(object A_0, EventArgs A_1)
		{
			string address = "info@vendor.example";
			string subject = Uri.EscapeDataString("Đề nghị cung cấp phần mềm MegaPart");
			string body = Uri.EscapeDataString("Mục tiêu sử dụng phần mềm");
			string fileName = "mailto:" + address + "?subject=" + subject + "&body=" + body;
			try
			{
				Process.Start(new ProcessStartInfo
				{
					FileName = fileName,
					UseShellExecute = true
				});
			}
			catch (Exception ex)
			{
				MessageBox.Show("Không thể mở ứng dụng email: " + ex.Message);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void button1_Click(object A_0, EventArgs A_1)
		{
			Form5 form5 = Form5.GetInstance();
			form5.LicenseKey = textBox2.Text.Trim();
			form5.groupBox1.Text = "License: " + form5.LicenseKey;
			form5.Show();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
			tableLayoutPanel1 = new TableLayoutPanel();
			panel2 = new Panel();
			button11 = new Button();
			button12 = new Button();
			button10 = new Button();
			groupBox2 = new GroupBox();
			textBox3 = new TextBox();
			panel3 = new Panel();
			button4 = new Button();
			button9 = new Button();
			button13 = new Button();
			label1 = new Label();
			label2 = new Label();
			groupBox1 = new GroupBox();
			richTextBox1 = new RichTextBox();
			button1 = new Button();
			button8 = new Button();
			button3 = new Button();
			textBox2 = new TextBox();
			textBox1 = new TextBox();
			button6 = new Button();
			button7 = new Button();
			button5 = new Button();
			label6 = new Label();
			label3 = new Label();
			label4 = new Label();
			label5 = new Label();
			panel1 = new Panel();
			tableLayoutPanel1.SuspendLayout();
			panel2.SuspendLayout();
			groupBox2.SuspendLayout();
			panel3.SuspendLayout();
			groupBox1.SuspendLayout();
			SuspendLayout();
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tableLayoutPanel1.Controls.Add(panel2, 0, 5);
			tableLayoutPanel1.Controls.Add(groupBox2, 0, 4);
			tableLayoutPanel1.Controls.Add(label1, 0, 2);
			tableLayoutPanel1.Controls.Add(label2, 0, 1);
			tableLayoutPanel1.Controls.Add(groupBox1, 0, 3);
			tableLayoutPanel1.Controls.Add(panel1, 0, 0);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(10, 11);
			tableLayoutPanel1.Margin = new Padding(4);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 6;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 100f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 137f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31f));
			tableLayoutPanel1.Size = new Size(544, 459);
			tableLayoutPanel1.TabIndex = 0;
			panel2.Controls.Add(button11);
			panel2.Controls.Add(button12);
			panel2.Controls.Add(button10);
			panel2.Dock = DockStyle.Fill;
			panel2.Location = new Point(3, 431);
			panel2.Name = "panel2";
			panel2.Size = new Size(538, 25);
			panel2.TabIndex = 29;
			button11.Dock = DockStyle.Left;
			button11.ForeColor = Color.Blue;
			button11.Location = new Point(150, 0);
			button11.Name = "button11";
			button11.Padding = new Padding(4, 0, 0, 0);
			button11.Size = new Size(150, 25);
			button11.TabIndex = 6;
			button11.Text = "Hướng dẫn";
			button11.UseVisualStyleBackColor = true;
			button11.Click += new EventHandler(button11_Click);
			button12.Dock = DockStyle.Left;
			button12.ForeColor = Color.Blue;
			button12.Location = new Point(0, 0);
			button12.Name = "button12";
			button12.Size = new Size(150, 25);
			button12.TabIndex = 5;
			button12.Text = "Website";
			button12.UseVisualStyleBackColor = true;
			button12.Click += new EventHandler(button12_Click);
			button10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button10.Location = new Point(435, 0);
			button10.Name = "button10";
			button10.Size = new Size(100, 25);
			button10.TabIndex = 4;
			button10.Text = "Đóng";
			button10.UseVisualStyleBackColor = true;
			button10.Click += new EventHandler(button10_Click);
			groupBox2.Controls.Add(textBox3);
			groupBox2.Controls.Add(panel3);
			groupBox2.Dock = DockStyle.Fill;
			groupBox2.ForeColor = Color.Blue;
			groupBox2.Location = new Point(3, 290);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(538, 135);
			groupBox2.TabIndex = 27;
			groupBox2.TabStop = false;
			groupBox2.Text = "Thông tin hệ thống";
			textBox3.Dock = DockStyle.Fill;
			textBox3.ForeColor = SystemColors.ControlText;
			textBox3.Location = new Point(3, 18);
			textBox3.Multiline = true;
			textBox3.Name = "textBox3";
			textBox3.ReadOnly = true;
			textBox3.ScrollBars = ScrollBars.Both;
			textBox3.Size = new Size(532, 85);
			textBox3.TabIndex = 0;
			textBox3.TabStop = false;
			textBox3.Text = "";
			panel3.Controls.Add(button4);
			panel3.Controls.Add(button9);
			panel3.Controls.Add(button13);
			panel3.Dock = DockStyle.Bottom;
			panel3.Location = new Point(3, 103);
			panel3.Name = "panel3";
			panel3.Padding = new Padding(0, 4, 0, 0);
			panel3.Size = new Size(532, 29);
			panel3.TabIndex = 2;
			button4.Dock = DockStyle.Right;
			button4.Font = new Font("Tahoma", 9.75f, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
			button4.ForeColor = SystemColors.ControlText;
			button4.Location = new Point(332, 4);
			button4.Name = "button4";
			button4.Size = new Size(200, 25);
			button4.TabIndex = 11;
			button4.Text = "ĐĂNG KÝ CUNG CẤP";
			button4.UseVisualStyleBackColor = true;
			button4.Click += new EventHandler(button4_Click);
			button9.Dock = DockStyle.Left;
			button9.ForeColor = SystemColors.ControlText;
			button9.Location = new Point(100, 4);
			button9.Name = "button9";
			button9.Size = new Size(160, 25);
			button9.TabIndex = 1;
			button9.Text = "Sao chép";
			button9.UseVisualStyleBackColor = true;
			button9.Click += new EventHandler(button9_Click);
			button13.Dock = DockStyle.Left;
			button13.ForeColor = SystemColors.ControlText;
			button13.Location = new Point(0, 4);
			button13.Name = "button13";
			button13.Size = new Size(100, 25);
			button13.TabIndex = 2;
			button13.Text = "Làm mới";
			button13.UseVisualStyleBackColor = true;
			button13.Click += new EventHandler(button13_Click);
			label1.Dock = DockStyle.Fill;
			label1.Location = new Point(7, 125);
			label1.Margin = new Padding(7, 0, 4, 0);
			label1.MaximumSize = new Size(0, 21);
			label1.Name = "label1";
			label1.Size = new Size(533, 21);
			label1.TabIndex = 21;
			label1.Text = "Phần mềm bổ trợ cho AutoCAD";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			label2.Dock = DockStyle.Fill;
			label2.Location = new Point(7, 100);
			label2.Margin = new Padding(7, 0, 4, 0);
			label2.MaximumSize = new Size(0, 21);
			label2.Name = "label2";
			label2.Size = new Size(533, 21);
			label2.TabIndex = 19;
			label2.Text = "Version";
			label2.TextAlign = ContentAlignment.MiddleLeft;
			groupBox1.Controls.Add(richTextBox1);
			groupBox1.Controls.Add(button1);
			groupBox1.Controls.Add(button8);
			groupBox1.Controls.Add(button3);
			groupBox1.Controls.Add(textBox2);
			groupBox1.Controls.Add(textBox1);
			groupBox1.Controls.Add(button6);
			groupBox1.Controls.Add(button7);
			groupBox1.Controls.Add(button5);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(label5);
			groupBox1.Dock = DockStyle.Fill;
			groupBox1.ForeColor = Color.Blue;
			groupBox1.Location = new Point(3, 153);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(538, 131);
			groupBox1.TabIndex = 25;
			groupBox1.TabStop = false;
			groupBox1.Text = "Thông tin đăng ký";
			richTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			richTextBox1.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			richTextBox1.Location = new Point(98, 101);
			richTextBox1.Multiline = false;
			richTextBox1.Name = "richTextBox1";
			richTextBox1.Size = new Size(321, 24);
			richTextBox1.TabIndex = 14;
			richTextBox1.Text = "";
			button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button1.Font = new Font("Tahoma", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			button1.ForeColor = Color.Blue;
			button1.Image = Resources.format_justify_fill_3;
			button1.Location = new Point(503, 101);
			button1.Name = "button1";
			button1.Size = new Size(32, 25);
			button1.TabIndex = 13;
			button1.TextImageRelation = TextImageRelation.ImageAboveText;
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(button1_Click);
			button8.Location = new Point(319, 15);
			button8.Name = "button8";
			button8.Size = new Size(100, 23);
			button8.TabIndex = 12;
			button8.Text = "Xoá trial";
			button8.UseVisualStyleBackColor = true;
			button8.Click += new EventHandler(button8_Click);
			button3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button3.Location = new Point(425, 14);
			button3.Name = "button3";
			button3.Size = new Size(110, 25);
			button3.TabIndex = 11;
			button3.Text = "Dùng thử";
			button3.UseVisualStyleBackColor = true;
			button3.Click += new EventHandler(button3_Click);
			textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBox2.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			textBox2.ForeColor = SystemColors.ControlText;
			textBox2.Location = new Point(98, 46);
			textBox2.Name = "textBox2";
			textBox2.Size = new Size(321, 21);
			textBox2.TabIndex = 6;
			textBox2.Text = "";
			textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textBox1.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			textBox1.ForeColor = SystemColors.ControlText;
			textBox1.Location = new Point(98, 74);
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(321, 21);
			textBox1.TabIndex = 10;
			textBox1.Text = "";
			button6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button6.ForeColor = Color.Blue;
			button6.Location = new Point(425, 73);
			button6.Name = "button6";
			button6.Size = new Size(110, 25);
			button6.TabIndex = 6;
			button6.Text = "Huỷ kích hoạt";
			button6.UseVisualStyleBackColor = true;
			button6.Click += new EventHandler(button6_Click);
			button7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button7.ForeColor = Color.Blue;
			button7.Location = new Point(425, 101);
			button7.Name = "button7";
			button7.Size = new Size(75, 25);
			button7.TabIndex = 9;
			button7.Text = "Kiểm tra";
			button7.UseVisualStyleBackColor = true;
			button7.Click += new EventHandler(button7_Click);
			button5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			button5.ForeColor = Color.Blue;
			button5.Location = new Point(425, 45);
			button5.Name = "button5";
			button5.Size = new Size(110, 25);
			button5.TabIndex = 5;
			button5.Text = "Kích hoạt";
			button5.UseVisualStyleBackColor = true;
			button5.Click += new EventHandler(button5_Click);
			label6.AutoSize = true;
			label6.ForeColor = SystemColors.ControlText;
			label6.Location = new Point(9, 105);
			label6.Name = "label6";
			label6.Size = new Size(45, 16);
			label6.TabIndex = 3;
			label6.Text = "Status:";
			label3.AutoSize = true;
			label3.ForeColor = SystemColors.ControlText;
			label3.Location = new Point(9, 18);
			label3.Name = "label3";
			label3.Size = new Size(201, 16);
			label3.TabIndex = 0;
			label3.Text = "Nhập thông tin để kích hoạt";
			label4.AutoSize = true;
			label4.ForeColor = SystemColors.ControlText;
			label4.Location = new Point(9, 49);
			label4.Name = "label4";
			label4.Size = new Size(79, 16);
			label4.TabIndex = 1;
			label4.Text = "Serial Number:";
			label5.AutoSize = true;
			label5.ForeColor = SystemColors.ControlText;
			label5.Location = new Point(9, 77);
			label5.Name = "label5";
			label5.Size = new Size(83, 16);
			label5.TabIndex = 2;
			label5.Text = "Mac Address:";
			panel1.BackColor = SystemColors.Window;
			panel1.BackgroundImage = (Image)resources.GetObject("panel1.BackgroundImage");
			panel1.BackgroundImageLayout = ImageLayout.Zoom;
			panel1.Dock = DockStyle.Fill;
			panel1.Location = new Point(3, 3);
			panel1.Name = "panel1";
			panel1.Size = new Size(538, 94);
			panel1.TabIndex = 26;
			AcceptButton = button10;
			AutoScaleDimensions = new SizeF(7f, 16f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(564, 481);
			Controls.Add(tableLayoutPanel1);
			Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			Margin = new Padding(4);
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(580, 520);
			Name = "Form1";
			Padding = new Padding(10, 11, 10, 11);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Form1";
			FormClosing += new FormClosingEventHandler(Form1_FormClosing);
			Load += new EventHandler(Form1_Load);
			tableLayoutPanel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			panel3.ResumeLayout(false);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
