/*
 * Static helpers for a WinForms add-in, most of them extension methods. They cover
 * case-insensitive string tests, MAC address lookup, AES encryption of strings with a key held in
 * the class, and launching FlashDown.exe. They also cover XML serialization, building DataTables
 * that bind MyComp lists or any typed list to grids, DataGridView tweaks, file dialogs and file or
 * folder cleanup. GetMacAddresses feeds FindMacAddress, Encrypt and Decrypt share the key and IV
 * fields, and SaveLayout and ReadLayout find the same XML file through GetFilePath under
 * MyAddin.Local. The only fields are the readonly key and IV, so calls share no changing state
 * beyond the files and folders they touch. Failures mostly end as an empty string, null or
 * default, either after a MyLog entry or after a MessageBox shown on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace MegaPart
{


  /// <summary>
  /// Every member is static and most are extension methods on string, Control or DataGridView.
  /// Paths come from MyAddin, and errors go to MyLog or a MessageBox.
  /// </summary>
  public static class MyUtil
  {
    /// <summary>
    /// Native SendMessage, used only by SuspendDrawing and ResumeDrawing to post the same message
    /// with wParam 0 or 1 to a grid's window handle.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
    /// <summary>
    /// Key text for Encrypt and Decrypt. Only its first 32 characters are used, turned into bytes
    /// as UTF-8, so it must have at least 32 characters and those must encode to a key length that
    /// AES accepts.
    /// </summary>
    private static readonly string key = "KEY_PLACEHOLDER_0123456789ABCDEF";
    /// <summary>
    /// IV text. Only the first 16 characters are used, as UTF-8 bytes, which must come to the
    /// 16-byte AES block size.
    /// </summary>
    private static readonly string iv = "IV_PLACEHOLDER00";


    /// <summary>
    /// Treats null and "" as the same value, then compares ordinally while ignoring case. For
    /// example, Equals1(null, "") is true and "abc".Equals1("ABC") is true, but "ß" and "SS" are
    /// not equal, because no culture rules apply.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool Equals1(this string a, string b)
    {

      if (a == null) a = "";
      if (b == null) b = "";

      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Compares the ToString forms of two objects, so 5 and "5" are equal. A null object becomes a
    /// null string and then "", so null equals "".
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool Equals1(object a, object b)
    {
      // Both arguments are strings here, so this binds to the string overload above rather than
      // recursing.
      return Equals1(a?.ToString(), b?.ToString());
    }

    /// <summary>
    /// A null or empty prefix always gives true, because every string starts with "". For example,
    /// "abc".StartsWith1(null) is true.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool StartsWith1(this string a, string b)
    {
      // Same null handling as Equals1: null reads as "".
      return (a ?? "").StartsWith(b ?? "", StringComparison.OrdinalIgnoreCase);
    }
    // --------------------------   GetMacAddress
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetMacAddress()
    {
      // Skips loopback and tunnel interfaces, plus any whose description contains VIRTUAL or VMARE
      // in any case. It sorts Ethernet first, then by Id so the choice is repeatable, and takes
      // only the first remaining interface's address as a bare hex string.
      var ss = NetworkInterface.GetAllNetworkInterfaces()
        .Where(nic =>
            nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
            nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
            !nic.Description.ToUpper().Contains("VIRTUAL") &&
            !nic.Description.ToUpper().Contains("VMARE"))
        .OrderBy(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 0 : 1)
        .ThenBy(nic => nic.Id)
        .Select(nic => nic.GetPhysicalAddress().ToString())
        .FirstOrDefault();
      // If that first interface reports an empty address, the fallback below is returned. No later
      // interface is tried.
      if (!string.IsNullOrEmpty(ss))
      {
        // Splits the hex string into pairs joined by dashes. For example, "001A2B3C4D5E" becomes
        // "00-1A-2B-3C-4D-5E".
        return string.Join("-", Enumerable.Range(0, ss.Length / 2)
             .Select(i => ss.Substring(i * 2, 2)));
      }
      // Returned when no interface passes the filter or the chosen one has no address. This
      // fallback has the same dash layout, so callers cannot tell it apart by format.
      return "ERROR-000000";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<string> GetMacAddresses()
    {
      // Uses the same filter as GetMacAddress, but without ThenBy(Id), so inside the Ethernet and
      // non-Ethernet groups the order is whatever the system enumeration gives.
      var nics = NetworkInterface.GetAllNetworkInterfaces()
         .Where(nic =>
             nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
             nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
             !nic.Description.ToUpper().Contains("VIRTUAL") &&
             !nic.Description.ToUpper().Contains("VMARE"))
         .OrderBy(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? 0 : 1)
         .ToList();
      MyLog.Trace($"NetworkInterfaceCount : {nics.Count}");
      var macs = new List<string>();
      for (int i = 0; i < nics.Count; i++)
      {
        var nic = nics[i];
        var addres = nic.GetPhysicalAddress().ToString();
        // Interfaces with no hardware address are logged at Debug level and left out, rather than
        // stopping the scan.
        if (string.IsNullOrEmpty(addres))
        {
          MyLog.Debug($"{i} : MacAddress is Empty {nic.Name}");
          continue;
        }
        // Appends a dash after every two characters, then trims the last one. For example,
        // "001A2B" becomes "00-1A-2B-" and then "00-1A-2B". An odd-length string leaves a single
        // last character, so "ABC" becomes "AB-C".
        var macAddr = Regex.Replace(addres, "(..)", "$1-").TrimEnd('-');
        MyLog.Trace($"{i} : {nic.Name}[{nic.Description}][{nic.NetworkInterfaceType}] == {macAddr}");
        macs.Add(macAddr);
      }
      // Several interfaces can report the same address, so duplicates are dropped and each address
      // appears once.
      return macs.Distinct().ToList();
    }
    // ------------------------  FindMacAddress
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static string FindMacAddress(string addr)
    {
      // An empty or null query returns "" without touching the network APIs.
      if (string.IsNullOrEmpty(addr)) return "";

      try
      {
        var macs = MyUtil.GetMacAddresses();
        // The match ignores case but compares the whole string, dashes included. The caller must
        // therefore pass the dash-separated form, and gets back the stored spelling of the
        // matching address.
        var mac = macs.FirstOrDefault(a => a.Equals(addr.Replace("-", "-"), StringComparison.OrdinalIgnoreCase));
        if (mac != null) return mac;
      }
      catch (Exception ex)
      {
        // An enumeration failure is logged and falls through to "", the same result as finding no
        // match.
        MyLog.Error("[FindMacAddress] " + ex.Message, null);
      }

      return "";
    }
    // --------------------------   Encrypt
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Encrypt(string plainText)
    {
      // Empty input maps to an empty result, so Decrypt(Encrypt("")) is "" without running AES.
      if (string.IsNullOrEmpty(plainText)) return string.Empty;
      // These Substring and GetBytes calls sit outside the try block, so a key or IV shorter than
      // expected throws to the caller here, whereas Decrypt catches the same error.
      byte[] keyBytes = Encoding.UTF8.GetBytes(key.Substring(0, 32));
      byte[] ivBytes = Encoding.UTF8.GetBytes(iv.Substring(0, 16));
      try
      {
        using (var aes = Aes.Create())
        {
          aes.Key = keyBytes;
          aes.IV = ivBytes;

          // Creates a transform with the class-wide key and IV. Every call encrypts with the same
          // pair, so Decrypt can reverse any earlier output.
          var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
          using (var ms = new MemoryStream())
          {
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            using (var sw = new StreamWriter(cs))
            {
              // StreamWriter writes UTF-8 into the CryptoStream. The order matters: Flush pushes
              // buffered characters into the cipher, FlushFinalBlock writes the padded last block,
              // and only then does ms.ToArray hold the complete ciphertext. Reading the array
              // earlier would return truncated data that Decrypt rejects.
              sw.Write(plainText);
              sw.Flush();
              cs.FlushFinalBlock();
              // Base64 makes the bytes safe to store as text. This string is exactly what Decrypt
              // expects as input.
              return Convert.ToBase64String(ms.ToArray());
            }
          }
        }
      }
      catch
      {
        // Any cryptographic or stream error yields "", the same result as empty input.
        return "";
      }

    }

    // --------------------------   Decrypt
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Decrypt(string cipherText)
    {
      // Expects Base64 text produced by Encrypt with the same key and IV fields.
      if (string.IsNullOrEmpty(cipherText)) return string.Empty;
      try
      {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key.Substring(0, 32));
        byte[] ivBytes = Encoding.UTF8.GetBytes(iv.Substring(0, 16));
        // Invalid Base64 throws FormatException here, which the catch below turns into "".
        var cipherBytes = Convert.FromBase64String(cipherText);

        using (var aes = Aes.Create())
        {
          aes.Key = keyBytes;
          aes.IV = ivBytes;

          var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
          using (var ms = new MemoryStream(cipherBytes))
          using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
          using (var reader = new StreamReader(cs))
          {
            // Reads the decrypted bytes back as text, reversing the UTF-8 StreamWriter in Encrypt.
            // A wrong key or corrupted data usually fails on the padding check and returns "".
            return reader.ReadToEnd();
          }
        }
      }
      catch
      {
        // Callers cannot tell a failed decryption from empty input: both give "".
        return "";
      }
    }
    //-------------------------------   DisableTabStops
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DisableTabStops(Control root)
    {
      // Walks the control tree depth-first and sets TabStop to false on every descendant. The root
      // control itself is left as it is.
      foreach (Control c in root.Controls)
      {
        c.TabStop = false;
        if (c.HasChildren)
          DisableTabStops(c);
      }
    }
    // --------------------------   Execute
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Process Execute(string args)
    {

      // Runs AD\FlashDown.exe under MyAddin.Folder, with MyAddin.Work as the working directory. A
      // missing executable gives null without any message.
      string folder = MyAddin.Work;
      string exe = MyAddin.Folder + "\\AD\\FlashDown.exe";

      if (!File.Exists(exe))
      {
        return null;
      }

      // Uses the shell with a normal visible window and the system error dialog. Output is not
      // redirected, unlike the two-argument overload.
      ProcessStartInfo psi = new ProcessStartInfo
      {
        FileName = exe,
        Arguments = args,
        UseShellExecute = true,
        WorkingDirectory = folder,
        WindowStyle = ProcessWindowStyle.Normal,
        CreateNoWindow = false,
        ErrorDialog = true,
      };

      try
      {
        // Not disposed here: the caller gets the process, to read its exit code or handle.
        Process process = Process.Start(psi);
        {
          // Process.Start can return null when the shell reuses an existing process, so that case
          // is reported as null like a failure.
          if (process == null) return null;
          // Blocks the calling thread, often the UI thread, until FlashDown exits. The returned
          // Process has therefore already exited and its ExitCode can be read.
          process.WaitForExit(); // 可選：等待繼續執行
          Console.WriteLine($"ExitCode: {process.ExitCode}");
          return process;
        }
      }
      catch (Exception ex)
      {
        // Start failures, such as the user cancelling an elevation prompt, show a message box and
        // return null.
        MessageBox.Show(ex.Message);
        return null;
      }
    }
    // --------------------------   Execute
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static string Execute(string filePath, string args)
    {

      // Runs filePath if it exists, and otherwise falls back to FlashDown.exe. It returns the path
      // actually run, or "" when neither exists or starting fails.
      string folder = MyAddin.Work;
      var exe = filePath;
      if (!File.Exists(exe))
      {
        exe = MyAddin.Folder + "\\AD\\FlashDown.exe";
      }
      if (!File.Exists(exe))
      {
        return "";
      }
      try
      {
        using (Process process = new Process())
        {
          var startInfo = process.StartInfo;
          startInfo.FileName = exe;
          startInfo.Arguments = args;
          // UseShellExecute must be false for stdout and stderr redirection to work. Without it,
          // the redirect settings below make Start throw.
          startInfo.UseShellExecute = false;//关闭shell的使用
          startInfo.RedirectStandardOutput = true;//重定向标准输出
          startInfo.RedirectStandardError = true; //重定向标准错误

          // 写日志
          process.OutputDataReceived += (s, e) =>
          {
            // Each non-empty stdout line is appended to MyAddin.Local\LOG\FlashDown_STD.log. The
            // folder is created when missing, and the file is opened and closed per line, so the
            // log is complete even if the host stops later.
            if (e.Data == null || e.Data.Length == 0) return;
            var sLOG = MyAddin.Local + "\\LOG";
            if (!Directory.Exists(sLOG)) Directory.CreateDirectory(sLOG);
            using (var writer = new StreamWriter(Path.Combine(sLOG, "FlashDown_STD.log"), true, Encoding.UTF8))
            {
              writer.Write(e.Data + Environment.NewLine);
            }
          };
          // stderr lines go to FlashDown_ERR.log in the same way. This handler can run on a
          // different thread from the stdout one, but it writes to a different file.
          process.ErrorDataReceived += (s, e) =>
          {
            if (e.Data == null || e.Data.Length == 0) return;
            var sLOG = MyAddin.Local + "\\LOG";
            if (!Directory.Exists(sLOG)) Directory.CreateDirectory(sLOG);
            using (var writer = new StreamWriter(Path.Combine(sLOG, "FlashDown_ERR.log"), true, Encoding.UTF8))
            {
              writer.Write(e.Data + Environment.NewLine);
            }
          };
          // The event handlers are attached before Start, and BeginOutputReadLine and
          // BeginErrorReadLine may only be called after Start. Both streams are drained
          // asynchronously so the child cannot block on a full pipe.
          process.Start();
          //开始异步读取
          process.BeginOutputReadLine();//开始异步读取
          process.BeginErrorReadLine();//开始异步读取

          // WaitForExit with no timeout also waits for the asynchronous readers to reach end of
          // stream, so both log files are complete before the Process is disposed.
          process.WaitForExit();
        }
        // The exit code is not returned. Success here only means the process was started and has
        // ended.
        return exe;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        return "";
      }
    }

    // --------------------------   Serialize
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string Serialize<T>(T value)
    {
      // A null value gives null, not an empty XML string.
      if (value == null) return null;

      // With a TextWriter target, the XmlWriter ignores the Encoding setting. Since the
      // declaration is omitted, the result carries no encoding mark at all.
      XmlWriterSettings settings = new XmlWriterSettings
      {
        Encoding = new UnicodeEncoding(false, false),
        Indent = true,
        OmitXmlDeclaration = true,
      };
      try
      {
        // An empty default namespace together with the single empty XmlQualifiedName below stops
        // the xsi and xsd namespace declarations from appearing on the root element.
        XmlSerializer serializer = new
            XmlSerializer(typeof(T), "");
        using (StringWriter textWriter = new StringWriter())
        {
          using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
          {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
            serializer.Serialize(xmlWriter, value, ns);
            return textWriter.ToString();
          }
        }
      }
      catch (Exception ex)
      {
        // Errors, such as a type XmlSerializer cannot handle, show a message box with the stack
        // trace and return null.
        MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
        return null;
      }

    }
    // --------------------------   Deserialize
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T Deserialize<T>(string xml)
    {
      // Null or empty input returns default(T) without creating a serializer.
      if (string.IsNullOrEmpty(xml)) return default(T);
      try
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        using (StringReader textReader = new StringReader(xml))
        {
          using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
          {
            // The namespace must match the one used in Serialize, or elements written there would
            // not be recognised here.
            XmlSerializer serializer = new XmlSerializer(typeof(T), "");
            return (T)serializer.Deserialize(xmlReader);
          }
        }
      }
      catch (Exception ex)
      {
        // A parse failure shows the raw XML in a message box and returns default(T), so a null
        // result may mean bad input rather than an empty document.
        MessageBox.Show(@"[Deserialize] " + xml + "\n" + ex.StackTrace);
        return default(T);
      }
    }
    // --------------------------   SerializeToFile
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SerializeToFile<T>(T value, string filePath)
    {
      // Uses the same settings as Serialize but writes to a file, returning filePath on success
      // and null on a null value or an error.
      if (value == null) return null;

      XmlWriterSettings settings = new XmlWriterSettings
      {
        Encoding = new UnicodeEncoding(false, false),
        Indent = true,
        OmitXmlDeclaration = true,
      };
      try
      {
        XmlSerializer serializer = new
            XmlSerializer(typeof(T), "");
        // StreamWriter(path) replaces any existing file and writes UTF-8. As in Serialize, the
        // UnicodeEncoding in the settings does not apply to a TextWriter target.
        using (var textWriter = new StreamWriter(filePath))
        {
          using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
          {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
            serializer.Serialize(xmlWriter, value, ns);
            return filePath;
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
        return null;
      }

    }
    // --------------------------   DeserializeFromFile
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static T DeserializeFromFile<T>(string filePath)
    {
      // A missing file returns default(T) silently. Only read or parse failures show a message
      // box.
      if (!File.Exists(filePath)) return default(T);
      try
      {
        XmlReaderSettings settings = new XmlReaderSettings();
        using (var textReader = new StreamReader(filePath))
        {
          using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
          {
            XmlSerializer serializer = new XmlSerializer(typeof(T), "");
            return (T)serializer.Deserialize(xmlReader);
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(@"[Deserialize] " + filePath + "\n" + ex.StackTrace);
        return default(T);
      }
    }
    //-----------------------------------GetDataTable
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable GetDataTable(IList<MyComp> comps)
    {

      // Column order is fixed: the leading columns, then one column per visible attribute from
      // MyAttr.Attributes, then the trailing columns. Column names are read from MG and MC, and
      // the captions are the Chinese display labels.
      DataTable dt = new DataTable("Root");

      DataColumn col;
      col = new DataColumn(MG.Use, typeof(bool)); col.ReadOnly = true; col.Caption = " "; dt.Columns.Add(col);
      col = new DataColumn(MG.Name, typeof(string)); col.ReadOnly = true; col.Caption = "檔名"; dt.Columns.Add(col);
      col = new DataColumn(MG.PART_NO, typeof(string)); col.Caption = "PART_NO"; dt.Columns.Add(col);
      col = new DataColumn(MC.Icon, typeof(string)); col.ReadOnly = true; col.Caption = " "; dt.Columns.Add(col);
      col = new DataColumn(MG.QTY, typeof(int)); col.ReadOnly = true; col.Caption = "數量"; dt.Columns.Add(col);
      col = new DataColumn(MG.SUB_QTY, typeof(int)); col.ReadOnly = true; col.Caption = "SUB_QTY"; dt.Columns.Add(col);
      col = new DataColumn(MG.SET_QTY, typeof(int)); col.ReadOnly = true; col.Caption = "SET_QTY"; dt.Columns.Add(col);
      col = new DataColumn(MG.BOM, typeof(string)); col.Caption = "BOM"; dt.Columns.Add(col);
      col = new DataColumn(MG.MTRL, typeof(string)); col.Caption = "材質"; dt.Columns.Add(col);


      // Adds one column per attribute with Show set. The first attribute for a key wins, and an
      // attribute whose Type is null gets no column at all.
      foreach (var a in MyAttr.Attributes)
      {
        if (a.Show)
        {
          if (!dt.Columns.Contains(a.Key))
          {
            col = new DataColumn();
            col.ColumnName = a.Key;
            col.Caption = a.Name1;
            col.ReadOnly = a.ReadOnly;
            if (a.Type != null)
            {

              var tp = a.Type;
              // Maps the declared type to a column type. Any name containing LIST, and the names
              // System.Int32 and System.Double (ignoring case), become a double column. Other
              // names, such as System.String, go to Type.GetType unchanged.
              if (tp.ToUpper().Contains("LIST")) tp = typeof(double).ToString();
              if (tp.Equals1(typeof(int).ToString())) tp = typeof(double).ToString();
              if (tp.Equals1(typeof(double).ToString())) tp = typeof(double).ToString();

              // Type.GetType needs a full type name that it can resolve. For example,
              // "System.String" works, but a short name like "string" does not.
              col.DataType = Type.GetType(tp);
              dt.Columns.Add(col);
            }
          }
        }
      }

      col = new DataColumn(MG.Index, typeof(int)); col.ReadOnly = true; col.Caption = "總索引"; dt.Columns.Add(col);
      col = new DataColumn(MG.Name_B, typeof(string)); col.Caption = "檔名_B"; dt.Columns.Add(col);
      col = new DataColumn(MG.BOM_O, typeof(string)); col.ReadOnly = true; col.Caption = "BOM_O"; dt.Columns.Add(col);
      col = new DataColumn(MG.MTRL_O, typeof(string)); col.ReadOnly = true; col.Caption = "材質_O"; dt.Columns.Add(col);
      col = new DataColumn(MG.Path, typeof(string)); col.ReadOnly = true; col.Caption = "路徑"; dt.Columns.Add(col);
      col = new DataColumn(MG.Path1, typeof(string)); col.Caption = "路徑1"; dt.Columns.Add(col);
      col = new DataColumn(MC.Level, typeof(int)); col.ReadOnly = true; col.Caption = "層級"; dt.Columns.Add(col);
      col = new DataColumn(MG.Type, typeof(string)); col.ReadOnly = true; col.Caption = "類型"; dt.Columns.Add(col);
      col = new DataColumn(MG.Type1, typeof(string)); col.ReadOnly = true; col.Caption = "類型"; dt.Columns.Add(col);
      col = new DataColumn(MG.Clons, typeof(string)); col.ReadOnly = true; col.Caption = "複製"; dt.Columns.Add(col);
      col = new DataColumn(MG.IsConst, typeof(bool)); col.ReadOnly = true; col.Caption = "常數"; dt.Columns.Add(col);
      col = new DataColumn(MC.Component, typeof(object)); col.ReadOnly = true; col.Caption = "物件"; dt.Columns.Add(col);


      // With no components, the caller still gets the full column layout, so a grid can bind to an
      // empty table.
      if (comps.Count == 0) return dt;

      foreach (var comp in comps)
      {
        DataRow row = dt.NewRow();
        // Name, MTRL and BOM are each written twice: into their own column and into Name_B, MTRL_O
        // and BOM_O. Each pair starts equal, but only one column of each pair is marked read-only.
        row[MG.Use] = true;
        row[MG.Index] = comp.Index;
        row[MC.Icon] = comp.Icon;
        row[MC.Level] = comp.Level;
        row[MG.Name] = comp.Name;
        row[MG.Name_B] = comp.Name;
        row[MG.Path] = comp.Path;
        row[MG.Path1] = comp.Path1;
        row[MG.Type] = comp.Type;
        row[MG.Type1] = comp.Type1;
        row[MG.MTRL] = comp.Material;
        row[MG.MTRL_O] = comp.Material;
        row[MG.BOM] = comp.BOM;
        row[MG.BOM_O] = comp.BOM;
        row[MG.PART_NO] = comp.PART_NO;
        row[MG.QTY] = comp.QTY;
        row[MG.SUB_QTY] = comp.SUB_QTY;
        row[MG.SET_QTY] = comp.SET_QTY;
        row[MG.IsConst] = comp.IsConst;
        row[MG.Clons] = comp.Clons;
        // The source MyComp object is stored in the object column, so a selected grid row can be
        // mapped back to its component.
        row[MC.Component] = comp;
        // Copies each part attribute that has a column. The value is stored when its declared type
        // equals the column's type name, or when it is declared as int or double (which land in
        // double columns). Any other declared type stores DBNull. For example, an attribute
        // declared System.String in a double column ends up empty.
        foreach (var v in comp.Part.Attributes)
        {
          if (dt.Columns.Contains(v.Key))
          {
            DataColumn c = dt.Columns[v.Key];
            if (v.Type == c.DataType.FullName)
            {
              row[c.ColumnName] = v.Value;
            }
            else if (v.Type == typeof(int).ToString())
            {
              row[c.ColumnName] = v.Value;
            }
            else if (v.Type == typeof(double).ToString())
            {
              row[c.ColumnName] = v.Value;
            }
            else
            {
              row[c.ColumnName] = DBNull.Value;
            }
          }
        }
        // Every cell, including the read-only ones, is filled before Rows.Add puts the row into
        // the table.
        dt.Rows.Add(row);
      }
      return dt;
    }

    //-----------------------------------GetDataTableWithBoolDefaults
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable GetDataTableWithBoolDefaults(IList<MyComp> comps)
    {

      // Builds the same column layout and row values as GetDataTable(IList<MyComp>), with one
      // addition inside the row loop: the bool-column defaults below.
      DataTable dt = new DataTable("Root");

      DataColumn col;
      col = new DataColumn(MG.Use, typeof(bool)); col.ReadOnly = true; col.Caption = " "; dt.Columns.Add(col);
      col = new DataColumn(MG.Name, typeof(string)); col.ReadOnly = true; col.Caption = "檔名"; dt.Columns.Add(col);
      col = new DataColumn(MG.PART_NO, typeof(string)); col.Caption = "PART_NO"; dt.Columns.Add(col);
      col = new DataColumn(MC.Icon, typeof(string)); col.ReadOnly = true; col.Caption = " "; dt.Columns.Add(col);
      col = new DataColumn(MG.QTY, typeof(int)); col.ReadOnly = true; col.Caption = "數量"; dt.Columns.Add(col);
      col = new DataColumn(MG.SUB_QTY, typeof(int)); col.ReadOnly = true; col.Caption = "SUB_QTY"; dt.Columns.Add(col);
      col = new DataColumn(MG.SET_QTY, typeof(int)); col.ReadOnly = true; col.Caption = "SET_QTY"; dt.Columns.Add(col);
      col = new DataColumn(MG.BOM, typeof(string)); col.Caption = "BOM"; dt.Columns.Add(col);
      col = new DataColumn(MG.MTRL, typeof(string)); col.Caption = "材質"; dt.Columns.Add(col);


      foreach (var a in MyAttr.Attributes)
      {
        if (a.Show)
        {
          if (!dt.Columns.Contains(a.Key))
          {
            col = new DataColumn();
            col.ColumnName = a.Key;
            col.Caption = a.Name1;
            col.ReadOnly = a.ReadOnly;

            if (a.ReadOnly) col.ReadOnly = a.ReadOnly;

            if (a.Type != null)
            {

              var tp = a.Type;
              if (tp.ToUpper().Contains("LIST")) tp = typeof(double).ToString();
              if (tp.Equals1(typeof(int).ToString())) tp = typeof(double).ToString();
              if (tp.Equals1(typeof(double).ToString())) tp = typeof(double).ToString();

              col.DataType = Type.GetType(tp);
              dt.Columns.Add(col);
            }
          }
        }
      }

      col = new DataColumn(MG.Index, typeof(int)); col.ReadOnly = true; col.Caption = "總索引"; dt.Columns.Add(col);
      col = new DataColumn(MG.Name_B, typeof(string)); col.Caption = "檔名_B"; dt.Columns.Add(col);
      col = new DataColumn(MG.BOM_O, typeof(string)); col.ReadOnly = true; col.Caption = "BOM_O"; dt.Columns.Add(col);
      col = new DataColumn(MG.MTRL_O, typeof(string)); col.ReadOnly = true; col.Caption = "材質_O"; dt.Columns.Add(col);
      col = new DataColumn(MG.Path, typeof(string)); col.ReadOnly = true; col.Caption = "路徑"; dt.Columns.Add(col);
      col = new DataColumn(MG.Path1, typeof(string)); col.Caption = "路徑1"; dt.Columns.Add(col);
      col = new DataColumn(MC.Level, typeof(int)); col.ReadOnly = true; col.Caption = "層級"; dt.Columns.Add(col);
      col = new DataColumn(MG.Type, typeof(string)); col.ReadOnly = true; col.Caption = "類型"; dt.Columns.Add(col);
      col = new DataColumn(MG.Type1, typeof(string)); col.ReadOnly = true; col.Caption = "類型"; dt.Columns.Add(col);
      col = new DataColumn(MG.Clons, typeof(string)); col.ReadOnly = true; col.Caption = "複製"; dt.Columns.Add(col);
      col = new DataColumn(MG.IsConst, typeof(bool)); col.ReadOnly = true; col.Caption = "常數"; dt.Columns.Add(col);
      col = new DataColumn(MC.Component, typeof(object)); col.ReadOnly = true; col.Caption = "物件"; dt.Columns.Add(col);


      // With no components, the empty table is returned with its full schema, as in GetDataTable.
      if (comps.Count == 0) return dt;
      foreach (var comp in comps)
      {
        DataRow row = dt.NewRow();
        row[MG.Use] = true;
        row[MG.Index] = comp.Index;
        row[MC.Icon] = comp.Icon;
        row[MC.Level] = comp.Level;
        row[MG.Name] = comp.Name;
        row[MG.Name_B] = comp.Name;
        row[MG.Path] = comp.Path;
        row[MG.Path1] = comp.Path1;
        row[MG.Type] = comp.Type;
        row[MG.Type1] = comp.Type1;
        row[MG.MTRL] = comp.Material;
        row[MG.MTRL_O] = comp.Material;
        row[MG.BOM] = comp.BOM;
        row[MG.BOM_O] = comp.BOM;
        row[MG.PART_NO] = comp.PART_NO;
        row[MG.QTY] = comp.QTY;
        row[MG.SUB_QTY] = comp.SUB_QTY;
        row[MG.SET_QTY] = comp.SET_QTY;
        row[MG.IsConst] = comp.IsConst;
        row[MG.Clons] = comp.Clons;
        row[MC.Component] = comp;
        //------------------------
        foreach (DataColumn c in dt.Columns)
        {
          if (c.DataType == typeof(bool))
            c.DefaultValue = false;
        }
        //----------------------------------
        foreach (var v in comp.Part.Attributes)
        {
          if (dt.Columns.Contains(v.Key))
          {
            DataColumn c = dt.Columns[v.Key];
            if (v.Type == c.DataType.FullName)
            {
              row[c.ColumnName] = v.Value;
            }
            else if (v.Type == typeof(int).ToString())
            {
              row[c.ColumnName] = v.Value;
            }
            else if (v.Type == typeof(double).ToString())
            {
              row[c.ColumnName] = v.Value;
            }
            else
            {
              row[c.ColumnName] = DBNull.Value;
            }
          }
        }
        dt.Rows.Add(row);
      }
      return dt;
    }

    // --------------------------------- GetDataTable
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static DataTable GetDataTable<T>(this IList<T> list)
    {
      // Builds one column per public property of T read through TypeDescriptor. Nullable<X>
      // properties become X columns that hold DBNull for null values.
      PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
      var table = new DataTable("Root");
      foreach (PropertyDescriptor prop in props)
      {
        Type propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
        DataColumn column = new DataColumn(prop.Name, propType);
        // Properties marked [Browsable(false)] get no column, and the value loop below skips them
        // because the table does not contain their name.
        var v = prop.Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;
        if (v == null || v.Browsable == true)
        {
          var att = prop.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
          if (att != null)
          {
            // An empty DisplayName keeps the default caption, which is the column name. The
            // caption is also copied into ExtendedProperties under the key "DispalyName", and
            // readers must use that exact spelling.
            column.Caption = string.IsNullOrEmpty(att.DisplayName) ? column.Caption : att.DisplayName;
            column.ExtendedProperties["DispalyName"] = column.Caption;
          }
          else
          {
            column.Caption = prop.Name;
          }
          table.Columns.Add(column);

        }
      }
      // The extra OBJECT column holds the item itself. A browsable property named OBJECT would
      // collide with it, and Add would throw.
      table.Columns.Add(new DataColumn("OBJECT", typeof(object)));
      foreach (T item in list)
      {
        var row = table.NewRow();
        foreach (PropertyDescriptor prop in props)
        {
          if (table.Columns.Contains(prop.Name))
          {
            // Null property values are stored as DBNull, because DataRow does not accept a plain
            // null.
            row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
          }
        }
        row["OBJECT"] = item;
        table.Rows.Add(row);
      }
      return table;
    }

    // --------------------------------- GetDataTable
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static DataTable GetDataTable1<T>(this IList<T> list)
    {
      // Builds the same table as GetDataTable<T>: browsable property columns with DisplayName
      // captions, then OBJECT holding each item.
      PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
      var table = new DataTable("Root");
      foreach (PropertyDescriptor prop in props)
      {
        Type propType = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
        DataColumn column = new DataColumn(prop.Name, propType);
        var v = prop.Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;
        if (v == null || v.Browsable == true)
        {
          var att = prop.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
          if (att != null)
          {
            column.Caption = string.IsNullOrEmpty(att.DisplayName) ? column.Caption : att.DisplayName;
            column.ExtendedProperties["DispalyName"] = column.Caption;
          }
          else
          {
            column.Caption = prop.Name;
          }
          table.Columns.Add(column);

        }

      }
      table.Columns.Add(new DataColumn("OBJECT", typeof(object)));
      foreach (T item in list)
      {
        var row = table.NewRow();
        foreach (PropertyDescriptor prop in props)
        {
          if (table.Columns.Contains(prop.Name))
          {
            row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
          }
        }
        row["OBJECT"] = item;
        table.Rows.Add(row);
      }
      return table;
    }
    /// <summary>
    /// Starts at the parent, so a Form passed in is never returned as its own parent form. The
    /// result is null when no ancestor is a Form, such as for a control that is not placed on one
    /// yet.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Form GetParentForm(this Control c)
    {
      Control control = c;
      while (control.Parent != null)
      {
        control = control.Parent;
        if (control is Form form)
        {
          return form;
        }
      }
      return null;
    }

    /// <summary>
    /// DoubleBuffered is a non-public instance property, so it can only be reached through
    /// reflection. When the lookup fails, the null-conditional call makes this do nothing instead
    /// of throwing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DoubleBuffered(this DataGridView dataGridView, bool enable)
    {
      if (dataGridView == null) return;
      Type type = typeof(DataGridView);
      PropertyInfo propertyInfo = type.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
      propertyInfo?.SetValue(dataGridView, enable, null);
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SuspendDrawing(this DataGridView dataGridView)
    {
      // Sends message 11 with wParam 0. It must be followed by ResumeDrawing, which sends the same
      // message with 1; until then the grid does not repaint. Reading Handle creates the window if
      // it does not exist yet.
      SendMessage(dataGridView.Handle, 11, IntPtr.Zero, IntPtr.Zero);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ResumeDrawing(this DataGridView dataGridView)
    {
      SendMessage(dataGridView.Handle, 11, new IntPtr(1), IntPtr.Zero);
      // Invalidate(true) repaints the grid and its child controls, so changes made while drawing
      // was off become visible.
      dataGridView.Invalidate(true);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static string GetFilePath(Control a)
    {
      // Builds MyAddin.Local\GRID\<form name>_<control name>.xml and creates the GRID folder if
      // needed. For example, form MainForm with grid dgvParts gives
      // ...\GRID\MainForm_dgvParts.xml. Grids with the same Name on the same form share one file.
      var path = MyAddin.Local;
      if (path == null) return null;
      path = path + "\\GRID";
      if (!Directory.Exists(path)) Directory.CreateDirectory(path);
      Control control = a;
      while (control.Parent != null)
      {
        control = control.Parent;
        if (control is Form)
        {
          return path + "\\" + control.Name + "_" + a.Name + ".xml";
        }
      }
      // Also returns null when no ancestor is a Form. Both callers treat null as having nowhere to
      // save or read.
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SaveLayout(this DataGridView dataGridView)
    {
      // A grid with no columns yet, for example before binding, is not saved, so an existing
      // layout file is not overwritten with an empty one.
      if (dataGridView.Columns.Count == 0) return;

      var filePath = GetFilePath(dataGridView);
      if (filePath == null) return;

      if (filePath.Length == 0) return;

      var settings = new XmlWriterSettings { Indent = true };

      using (XmlWriter writer = XmlWriter.Create(filePath, settings))
      {

        writer.WriteStartDocument();

        writer.WriteStartElement("DataGridView");

        // Writes one Column element per column in collection order. Visible is written as
        // lowercase "true" or "false" so it can be read as an XML boolean, and Index ties each
        // element back to a column.
        foreach (DataGridViewColumn col in dataGridView.Columns)
        {
          writer.WriteStartElement("Column");
          writer.WriteElementString("Index", col.Index.ToString());
          writer.WriteElementString("HeaderText", col.HeaderText);
          writer.WriteElementString("Width", col.Width.ToString());
          writer.WriteElementString("DisplayIndex", col.DisplayIndex.ToString());
          writer.WriteElementString("Visible", col.Visible.ToString().ToLower());
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]

    public static bool ReadLayout(this DataGridView dataGridView)
    {
      var filePath = GetFilePath(dataGridView);
      // GetFilePath can return null, and File.Exists(null) is false, so a grid without a form
      // simply reports that no layout was applied.
      if (!File.Exists(filePath)) return false;

      // Sorts the saved columns by DisplayIndex before applying them. Each DisplayIndex assignment
      // shifts the other columns, and assigning in ascending order lets later entries settle in
      // place. Load and parse errors raised on this line are not caught by this method.
      var columns = XDocument.Load(filePath).Element("DataGridView").Elements("Column").OrderBy(x => (int)x.Element("DisplayIndex")).ToList();

      dataGridView.SuspendLayout();
      foreach (var col in columns)
      {
        try
        {
          // Only Index, DisplayIndex and Width are applied. HeaderText and Visible are saved but
          // not read back.
          int index = (int)col.Element("Index");
          int displayIndex = (int)col.Element("DisplayIndex");
          int width = (int)col.Element("Width");
          // Entries that refer to columns this grid no longer has are skipped, so a layout saved
          // with more columns still applies to the rest.
          if (index >= dataGridView.Columns.Count) continue;
          if (displayIndex >= dataGridView.Columns.Count) continue;
          dataGridView.Columns[index].DisplayIndex = displayIndex;
          dataGridView.Columns[index].Width = width;

        }
        catch
        {
          // A missing or non-numeric element throws during the int cast. Layout is then resumed
          // and false returned, and changes to earlier columns remain.
          dataGridView.ResumeLayout();
          return false;
        }

      }
      // After applying a layout, the header height is always reset to 23 pixels with user resizing
      // enabled.
      dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
      dataGridView.ColumnHeadersHeight = 23;
      dataGridView.ResumeLayout();
      return true;
    }
    //-----------------------------------
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static List<DataGridViewRow> GetSelectedRows(this DataGridView dataGridView)
    {
      var rows = new List<DataGridViewRow>();
      // Whole-row selection takes precedence. Otherwise the rows of any selected cells are used,
      // each once. Both results are sorted by Index, and the list is empty when nothing is
      // selected.
      if (dataGridView.SelectedRows.Count > 0)
      {
        rows = dataGridView.SelectedRows.Cast<DataGridViewRow>().OrderBy(x => x.Index).ToList();
      }
      else if (dataGridView.SelectedCells.Count > 0)
      {
        rows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(x => x.OwningRow).Distinct().OrderBy(x => x.Index).ToList();
      }
      return rows;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]

    public static void SetRowHeaderNumber(this DataGridView dataGridView, DataGridViewRowPostPaintEventArgs e)
    {
      // Meant for a RowPostPaint handler. It draws a one-based row number, right-aligned and
      // vertically centred in the row header.
      using var style = new StringFormat
      {
        Alignment = StringAlignment.Far,
        LineAlignment = StringAlignment.Center
      };

      // Pads numbers with zeros to the digit count of Rows.Count, which includes the new-row line.
      // With 250 rows the format is "D3", so the row at index 4 shows "005".
      var txt = dataGridView.Rows.Count.ToString();
      var format = "D" + txt.Length.ToString(); // (value, "D4")
      var size = TextRenderer.MeasureText(txt, dataGridView.Font);
      // Widens the row header to the measured width of the longest number plus 24 pixels. It only
      // ever grows the header, never shrinks it.
      if (dataGridView.RowHeadersWidth < size.Width + 24)
        dataGridView.RowHeadersWidth = size.Width + 24;
      // The text rectangle stops 3 pixels short of the header's right edge, so the number does not
      // touch the grid lines.
      var rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dataGridView.RowHeadersWidth - 3, e.RowBounds.Height);
      e.Graphics.DrawString((e.RowIndex + 1).ToString(format), dataGridView.Font, Brushes.Blue, rect, style);


    }





    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCellText(this DataGridViewCell cell)
    {
      // A null value gives "". Any other value goes through ToString, so the result is the raw
      // value, not the grid's formatted text.
      if (cell.Value == null) return "";
      return cell.Value.ToString();

    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CopyToClipboard_BuiltIn(this DataGridView dataGridView1)
    {
      // Changes the grid's own ClipboardCopyMode so headers are included. The setting stays in
      // place after this call and affects later Ctrl+C copies.
      dataGridView1.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
      // Copies nothing when no cell is selected, so the clipboard keeps its previous content.
      if (dataGridView1.GetCellCount(DataGridViewElementStates.Selected) > 0)
      {
        try
        {
          DataObject dataObj = dataGridView1.GetClipboardContent();
          if (dataObj != null)
          {
            // Clipboard access can fail, for example while another program holds the clipboard.
            // Such failures are logged rather than shown.
            Clipboard.SetDataObject(dataObj);
          }
        }
        catch (Exception ex)
        {
          MyLog.Error("[CopyToClipboard_BuiltIn] " + ex.Message, null);

        }
      }
    }

    /// <summary>
    /// 將 DataGridView 所有列（不含新增列）的可見欄位內容複製到剪貼簿。
    /// 第一列為可見欄的標題，欄位依顯示順序排列。
    /// 欄的分隔字元為 Tab，每一列以換行分隔。
    /// </summary>
    /// <param name="dataGridView1">要從中複製內容的 DataGridView。</param>
    /// <returns>已複製的資料列數，失敗或無資料時傳回 0</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int CopyGridToClipboardAndReturnCount(this DataGridView dataGridView1)
    {
      // Rows.Count includes the new-row line. A grid with only that line passes this check, puts
      // just the header line on the clipboard, and returns 0.
      if (dataGridView1.Rows.Count == 0)
      {
        return 0;
      }

      StringBuilder sb = new StringBuilder();

      // 取得可見欄位
      var visibleColumns = dataGridView1.Columns
          .Cast<DataGridViewColumn>()
          .Where(c => c.Visible)
          .OrderBy(c => c.DisplayIndex)
          .ToList();

      if (visibleColumns.Count == 0)
      {
        return 0;
      }

      // 加入標題列
      for (int i = 0; i < visibleColumns.Count; i++)
      {
        sb.Append(visibleColumns[i].HeaderText);
        if (i < visibleColumns.Count - 1)
          sb.Append("\t");
      }
      sb.AppendLine();

      // 加入資料列
      int copiedRowCount = 0;
      foreach (DataGridViewRow row in dataGridView1.Rows)
      {
        if (row.IsNewRow) continue;

        for (int j = 0; j < visibleColumns.Count; j++)
        {
          int realIndex = visibleColumns[j].Index;
          // Uses the raw Value, not the formatted value. Null becomes an empty field.
          string cellText = row.Cells[realIndex].Value?.ToString() ?? string.Empty;

          // 避免內容含有 tab 或 newline 破壞格式
          cellText = cellText.Replace("\r", "").Replace("\n", " ").Replace("\t", " ");

          sb.Append(cellText);

          if (j < visibleColumns.Count - 1)
            sb.Append("\t");
        }

        sb.AppendLine();
        copiedRowCount++;
      }

      try
      {
        if (sb.Length > 0)
        {
          // TrimEnd removes the final line break, along with any trailing tabs or spaces at the
          // end of the last row.
          Clipboard.SetText(sb.ToString().TrimEnd()); // 去除多餘空白行
          return copiedRowCount;
        }
      }
      catch (Exception ex)
      {
        // A clipboard failure is logged and returns 0, the same result as having nothing to copy.
        MyLog.Error("[CopyToclipboard_Grid1] " + ex.Message, null);
      }
      return 0;
    }

    //----------------------------------SelectOpenFile
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static string SelectOpenFile(string folder, string filter = "")
    {
      // Returns the chosen file path, or "" on cancel. CheckFileExists means only an existing file
      // can be confirmed.
      using (OpenFileDialog openFD = new OpenFileDialog())
      {
        openFD.Title = "請選擇檔案";
        openFD.CheckFileExists = true;
        openFD.CheckPathExists = true;
        openFD.FilterIndex = 1;

        // A folder that exists becomes the starting folder. Otherwise the dialog starts wherever
        // the system chooses and restores the process's current directory after closing.
        if (Directory.Exists(folder))
        {
          openFD.InitialDirectory = folder;
          openFD.RestoreDirectory = false;
        }
        else
        {
          openFD.RestoreDirectory = true;
        }
        if (!string.IsNullOrEmpty(filter))
        {
          openFD.Filter = filter;
        }
        else
        {
          // With no filter given, the dialog offers JSON files first and all files second.
          openFD.Filter = "JSON檔(*.json)|*.json|All Files(*.*)|*.*";
        }
        if (openFD.ShowDialog() == DialogResult.OK)
        {
          return openFD.FileName;
        }
      }
      return "";
    }

    //----------------------------------SelectSaveFile
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SelectSaveFile(string folder = "")
    {
      // Suggests the file name Part with a .json extension, which is added when the user types
      // none. Returns "" on cancel.
      using (SaveFileDialog saveFileDialog = new SaveFileDialog())
      {
        if (Directory.Exists(folder))
        {
          saveFileDialog.InitialDirectory = folder;
          saveFileDialog.RestoreDirectory = false;
        }
        else
        {
          saveFileDialog.RestoreDirectory = true;
        }

        saveFileDialog.FileName = "Part";
        saveFileDialog.Filter = "JSON檔(*.json)|*.json|All Files(*.*)|*.*";
        saveFileDialog.Title = "Save File Dialog";
        saveFileDialog.AddExtension = true;
        saveFileDialog.DefaultExt = "json";
        if (saveFileDialog.ShowDialog() == DialogResult.OK)
        {
          return saveFileDialog.FileName;
        }
        return "";
      }
    }

    //----------------------------------SelectFolder
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string SelectFolder(string folder)
    {
      // Starts in the given folder only if it exists. Returns the chosen folder or "" on cancel.
      using (FolderBrowserDialog fbd = new FolderBrowserDialog())
      {
        fbd.Description = @"選擇輸出位置";
        fbd.ShowNewFolderButton = true;
        if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
        {
          fbd.SelectedPath = Path.GetFullPath(folder);
        }
        if (fbd.ShowDialog() == DialogResult.OK)
        {
          return fbd.SelectedPath;
        }
      }
      return "";
    }
    // --------------------------  ClearFolder
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ClearFolder(string folder)
    {

      // Clears a folder's contents but keeps the folder, or creates it when missing. It returns
      // folder on success or partial success, and "" only when the path is invalid or cannot be
      // created.
      DirectoryInfo di = null;
      try
      {
        // A null, empty or malformed path throws here and is logged as a failure.
        di = new DirectoryInfo(folder);
      }
      catch (Exception ex)
      {
        MyLog.Error($"[ClearFolder_1] {folder}  == {ex.Message}", null);
        return "";
      }
      if (di == null) return "";
      if (!di.Exists)
      {
        try
        {
          di.Create();
          return folder;
        }
        catch (Exception ex)
        {

          MyLog.Error($"[ClearFolder_2] {folder}  == {ex.Message}", null);
          return "";
        }
      }
      // First deletes every file in the whole tree, clearing read-only flags first, because
      // deleting a read-only file fails. Each failure is logged and the loop moves on.
      foreach (var i in di.EnumerateFiles("*.*", SearchOption.AllDirectories))
      {
        try
        {
          if ((i.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
          {
            i.Attributes = i.Attributes & ~FileAttributes.ReadOnly;
          }

          i.Delete();
        }
        catch (Exception ex)
        {
          MyLog.Error($"[ClearFolder_3] {i.FullName}  == {ex.Message}", null);
        }

      }

      // Then deletes each top-level subdirectory recursively. The file pass above has usually
      // emptied these trees already, and a directory that still holds a locked file is logged and
      // left in place.
      foreach (var i in di.EnumerateDirectories())
      {
        try
        {
          i.Delete(true);
        }
        catch (Exception ex)
        {
          MyLog.Error($"[ClearFolder_4] {i.FullName}  == {ex.Message}", null);
        }

      }
      // Returns the folder even if some items could not be deleted, so a non-empty result does not
      // prove the folder is empty.
      return folder;
    }
    //----------------------------------SelectOpenFiles
    [MethodImpl(MethodImplOptions.NoInlining)]

    public static string[] SelectOpenFiles(string folder, int index)
    {

      // Multi-select file dialog. It returns the chosen paths, or an empty array on cancel.
      using (OpenFileDialog openFD = new OpenFileDialog())
      {

        openFD.Title = "請選擇檔案";
        openFD.CheckFileExists = true;
        openFD.CheckPathExists = true;
        openFD.Multiselect = true;
        openFD.FilterIndex = 1;

        if (Directory.Exists(folder))
        {
          openFD.InitialDirectory = folder;
          openFD.RestoreDirectory = false;
        }
        else
        {
          openFD.RestoreDirectory = true;
        }

        // index 0 offers JSON files and index 1 offers STEP files, both with an all-files entry.
        // Any other index sets no filter, so every file is listed.
        if (index == 0)
          openFD.Filter = "JSON檔(*.json)|*.json|" +
                   "All Files(*.*)|*.*";

        else if (index == 1)
          openFD.Filter = @"STEP 檔(.step; .stp; .stpz; stpZ)|*.step;*.stp;*.stpz;*.stpZ|" +
                   "All Files(*.*)|*.*";


        if (openFD.ShowDialog() == DialogResult.OK)
        {
          return openFD.FileNames;
        }
      }

      return new string[] { };
    }


    //------------------
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string RenameFolder(string path, string source, string target)
    {
      // 確保源路徑以 '\' 結尾
      path = Path.GetFullPath(path);
      // Both paths are made absolute. The trailing separator below makes source match only whole
      // folder names, so C:\A does not match C:\AB\x.
      source = Path.GetFullPath(source);
      if (!source.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        source = source + Path.DirectorySeparatorChar;
      }
      // 檢查目標是否以 source 開頭
      if (path.StartsWith(source, StringComparison.OrdinalIgnoreCase))
      {
        // Keeps the remainder of the path from the separator onward and appends it to target. For
        // example, path C:\Work\A\b.txt, source C:\Work\A and target D:\New give D:\New\b.txt. A
        // target that ends with a separator would give a doubled one.
        return target + path.Substring(source.Length - 1);
      }

      // A path equal to source itself, without a trailing separator, maps straight to target.
      if (path.Equals(source.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
      {
        // 如果源路徑完全匹配，直接返回目標路徑
        return target;
      }
      // Paths outside source are returned in their absolute form, which can differ from the input
      // when a relative path was given.
      return path;
    }
    // --------------------------   RenameFolder1
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string RenameFolder1(string path, string source, string target)
    {
      // Replaces source only at the start of path, ignoring case, with no path normalising and no
      // folder-boundary check. So source C:\A also rewrites C:\AB\x. target is used as a regex
      // replacement string, so a $ inside it is read as a substitution.
      string escapedFindPath = Regex.Escape(source);
      string pattern = @"^" + escapedFindPath;
      return Regex.Replace(path, pattern, target, RegexOptions.IgnoreCase);
    }

    // --------------------------   DeleteFile
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string DeleteFile(string filePath)
    {
      // Returns "" when there is nothing left to delete, and returns filePath only when deletion
      // failed, so a non-empty result marks a failure.
      if (string.IsNullOrWhiteSpace(filePath)) return "";
      try
      {
        FileInfo fi = new FileInfo(filePath);
        if (!fi.Exists)
        {
          return "";
        }
        // The read-only flag is cleared first, because FileInfo.Delete fails on read-only files.
        if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
          fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
        }
        fi.Delete();
        fi.Refresh();
        return "";
      }
      catch (Exception ex)
      {
        // The failure is logged, and the path is returned so the caller knows which file remains.
        MyLog.Error($"[DeleteFile] {filePath}  == {ex.Message}", null);
        return filePath;
      }
    }
  }
}
