/*
 * Holds one license record (validity flags, key and machine identity, timestamps, seat counts) and
 * moves it between memory, an encrypted registry value and HTTP responses. UpdateFromLemon and
 * UpdateFromLemon1 read a response's JSON into the fields. UpdateFromLemon first calls
 * SetCurrentTime so that DaysLeft measures against the response's Date header. Save and Serialize
 * encrypt the serialized record into MyRegistry, and Read and Deserialize reverse that, returning
 * null on failure. UpdateCount draws the current fields into a RichTextBox, using color to mark
 * validity, seat use and expiry.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.ComponentModel;

namespace MegaPart
{
    public class MyData
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyData()
        {
            // HiddenStrings.Initialize is the constructor's first step, so it runs before any
            // member of this object reads HiddenStrings.Get.
            HiddenStrings.Initialize();
            IsValid = false;
            IsTrial = false;
            IsExpired = false;
            // LicenseID, InstanceKey and ComputerName are not set here and stay null. ActiveTime
            // stays at its default, which equals DateTime.MinValue.
            LicenseKey = "";
            MacAddress = "";
            CreateTime = DateTime.MinValue;
            LatestTime = DateTime.MinValue;
            ExpiryTime = DateTime.MinValue;
            // This is the local clock at construction. SetCurrentTime can later replace it with a
            // server time.
            CurrentTime = DateTime.Now.ToLocalTime();
            Status = "";
        }

private bool isValid;

public bool IsValid
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.isValid;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.isValid = value;
}
}

private bool isTrial;

    [Browsable(false)]
public bool IsTrial
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.isTrial;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.isTrial = value;
}
}

private bool isExpired;

    [Browsable(false)]
public bool IsExpired
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.isExpired;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.isExpired = value;
}
}

private string licenseID;

public string LicenseID
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.licenseID;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.licenseID = value;
}
}

private string licenseKey;

public string LicenseKey
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.licenseKey;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.licenseKey = value;
}
}

private string instanceKey;

public string InstanceKey
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.instanceKey;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.instanceKey = value;
}
}

private string computerName;

public string ComputerName
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.computerName;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.computerName = value;
}
}

private string macAddress;

public string MacAddress
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.macAddress;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.macAddress = value;
}
}

private DateTime createTime;

[DisplayName("Created at")]
public DateTime CreateTime
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.createTime;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.createTime = value;
}
}

private DateTime activeTime;

[DisplayName("Activated at")]
public DateTime ActiveTime
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.activeTime;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.activeTime = value;
}
}

private DateTime latestTime;

public DateTime LatestTime
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.latestTime;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.latestTime = value;
}
}

private DateTime expiryTime;

public DateTime ExpiryTime
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.expiryTime;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.expiryTime = value;
}
}

private int totalSeats;

public int TotalSeats
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.totalSeats;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.totalSeats = value;
}
}

private int usedSeats;

public int UsedSeats
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.usedSeats;
}

[MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.usedSeats = value;
}
}

public int DaysLeft
{
        [MethodImpl(MethodImplOptions.NoInlining)]
get
{
// A MinValue date counts as unknown and gives 0. Otherwise TimeSpan.Days truncates toward zero:
// expiry on the 10th at 18:00 against the 1st at 20:00 gives 8 days 22 hours, so 8. Past expiry
// gives a negative number.
if (ExpiryTime == DateTime.MinValue || CurrentTime == DateTime.MinValue) return 0;
return (ExpiryTime - CurrentTime).Days;
}
}

private DateTime currentTime;

    [Browsable(false)]
public DateTime CurrentTime
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.currentTime;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.currentTime = value;
}
}

private string status;

    [Browsable(false)]
public string Status
{
    [MethodImpl(MethodImplOptions.NoInlining)]
get
{
return this.status;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
this.status = value;
}
}

public string Status1
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
// The prefix is chosen by IsValid, and Status is appended to it.
if (IsValid) return HiddenStrings.Get(22408) + Status;
return HiddenStrings.Get(22432) + Status;
}
}

public string Token
{
[MethodImpl(MethodImplOptions.NoInlining)]
get
{
    // The getter joins the two fields with a separator from HiddenStrings. The setter below splits
    // on '¶'.
    return ComputerName + HiddenStrings.Get(17090) + MacAddress;
}

    [MethodImpl(MethodImplOptions.NoInlining)]
set
{
// A null or blank value leaves both fields unchanged. "PC1 ¶ aa-bb" gives ComputerName "PC1" and
// MacAddress "AA-BB". Parts after the second are dropped. A value without '¶' sets only
// ComputerName and keeps the old MacAddress.
if (string.IsNullOrWhiteSpace(value)) return;
string[] parts = value.Split('¶');
if (parts.Length >= 2)
{
ComputerName = parts[0].Trim();
MacAddress = parts[1].Trim().ToUpper();
}
else
{
ComputerName = value.Trim();
}
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
        public string ToString1()
{
    // The format arguments, in order, are total seats, used seats, short expiry date and days
    // left.
    return string.Format(HiddenStrings.Get(22456), this.TotalSeats, this.UsedSeats, this.ExpiryTime.ToShortDateString(), this.DaysLeft);
}

[MethodImpl(MethodImplOptions.NoInlining)]
	    public MyData Clone()
        {
            // Every field is a bool, int, DateTime or immutable string, so the shallow copy shares
            // no mutable state with the original.
            return (MyData)this.MemberwiseClone();
        }

[MethodImpl(MethodImplOptions.NoInlining)]
        public MyData SetStatus(string status)
        {
            this.Status = status;
            // Returning this lets callers chain the call, as in Save(data.SetStatus(...)).
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public DateTime SetCurrentTime(System.Net.Http.HttpResponseMessage response)
{
try
{
// The response's Date header, converted to local time, is preferred. Without it, or on any
// exception (which is logged), the local clock is used. The stored value is also returned.
if (response != null && response.Headers != null && response.Headers.Date.HasValue)
{
this.CurrentTime = response.Headers.Date.Value.LocalDateTime;
}
else
{
this.CurrentTime = DateTime.Now;
}
}
catch (Exception e)
{
this.CurrentTime = DateTime.Now;
MyLog.Error(HiddenStrings.Get(22578), e);
}
return this.CurrentTime;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public void UpdateCount(RichTextBox richTextBox1)
{
// After Clear the caret sits at the end, so each SelectionColor or SelectionFont setting applies
// to the next AppendText.
richTextBox1.Clear();
richTextBox1.SelectionColor = this.IsValid ? Color.Blue : Color.Crimson;
richTextBox1.AppendText(this.Status1 + HiddenStrings.Get(22742));
// Bold set here applies to the text appended after it, and nothing below resets it.
richTextBox1.SelectionFont = new Font(richTextBox1.Font, FontStyle.Bold);
richTextBox1.SelectionColor = Color.Black;
richTextBox1.AppendText(string.Format(HiddenStrings.Get(22750), this.TotalSeats));
// Used seats at or above the total show crimson: 5 of 5 is crimson, 4 of 5 is blue.
richTextBox1.SelectionColor = this.UsedSeats >= this.TotalSeats ? Color.Crimson : Color.Blue;
richTextBox1.AppendText(string.Format(HiddenStrings.Get(22792), this.UsedSeats));
// Only the dates are compared, so a license expiring today still shows blue.
richTextBox1.SelectionColor = this.ExpiryTime.Date >= DateTime.Now.Date ? Color.Blue : Color.Crimson;
richTextBox1.AppendText(HiddenStrings.Get(22832) + this.ExpiryTime.ToString(HiddenStrings.Get(476)) + HiddenStrings.Get(20338));
richTextBox1.SelectionColor = Color.Black;
}

[MethodImpl(MethodImplOptions.NoInlining)]
	    private static string GetDataFilePath()
        {
            // The data directory lies under the running assembly's folder. CreateDirectory
            // succeeds when the directory already exists. Any failure returns "" instead of a
            // path.
            string tpath = Assembly.GetExecutingAssembly().Location;
            tpath = Path.GetDirectoryName(tpath);
            tpath += HiddenStrings.Get(22864);
            try
            {
                Directory.CreateDirectory(tpath);
            }
            catch
            {
                return "";
            }
            return tpath + HiddenStrings.Get(22886);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public static string Save(MyData data, bool isTrial = false)
{
try
{
// A null record clears the chosen slot by writing an empty string. isTrial selects the slot. Both
// this case and a failure return "".
if (data == null)
{
MyRegistry.SetText("", isTrial);
return "";
}
string rt = MyUtil.Encrypt(MyUtil.Serialize<MyData>(data));
MyRegistry.SetText(rt, isTrial);
return rt;
}
catch (Exception e)
{
MyLog.Error(HiddenStrings.Get(22916), e);
return "";
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
public static MyData Read(bool isTrial = false)
{
try
{
string data = MyRegistry.GetText(isTrial);
// An empty stored value or an empty decrypted text gives null. Any exception is logged and also
// gives null.
if (data.Length == 0) return null;
string ser = MyUtil.Decrypt(data);
if (ser.Length == 0) return null;
return MyUtil.Deserialize<MyData>(ser);
}
catch (Exception e)
{
MyLog.Error(HiddenStrings.Get(22946), e);
return null;
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
	    public static string Serialize(MyData data, bool isTrial = false)
        {
            try
            {
// The value is stored the same way as in Save, but the method returns the data file path, which is
// "" when the directory can't be created.
MyRegistry.SetText(MyUtil.Encrypt(MyUtil.Serialize<MyData>(data)), isTrial);
return GetDataFilePath();
}
catch (Exception e)
{
MyLog.Error(HiddenStrings.Get(22976), e);
return "";
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
	    public static MyData Deserialize()
        {
            try
            {
                // This always reads the non-trial slot and skips the empty checks of Read, so
                // empty or bad data reaches the catch and yields null.
                return MyUtil.Deserialize<MyData>(MyUtil.Decrypt(MyRegistry.GetText(false)));
}
catch (Exception e)
{
MyLog.Error(HiddenStrings.Get(23016), e);
return null;
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
public async Task UpdateFromLemon(System.Net.Http.HttpResponseMessage res)
{
// A missing response or a non-success status marks the record invalid. The status text carries the
// status code when there is a response.
if (res == null || !res.IsSuccessStatusCode)
{
this.IsValid = false;
this.Status = res != null ? string.Format(HiddenStrings.Get(47940), res.StatusCode) : HiddenStrings.Get(47858);
return;
}

var text = await res.Content.ReadAsStringAsync();
if (string.IsNullOrWhiteSpace(text))
{
this.IsValid = false;
this.Status = HiddenStrings.Get(48002);
return;
}

try
{
// The server time is taken before parsing, so DaysLeft afterwards counts from the response's Date.
this.SetCurrentTime(res);
using (var doc = JsonDocument.Parse(text))
{
var root = doc.RootElement;
// A string error property ends the update. Its text is replaced by a fixed message when it
// contains a marker, and the record is marked invalid. All other fields stay as they were.
if (root.TryGetProperty(HiddenStrings.Get(48202), out var esp) && esp.ValueKind == JsonValueKind.String)
{
var ms = esp.GetString();
this.Status = ms.Contains(HiddenStrings.Get(48352)) ? HiddenStrings.Get(48382) : ms;
this.IsValid = false;
return;
}

var activated = root.TryGetProperty(HiddenStrings.Get(48428), out var va) && va.ValueKind == JsonValueKind.True;
var valid = root.TryGetProperty(HiddenStrings.Get(48450), out var t) && t.ValueKind == JsonValueKind.True;
// Either property holding JSON true makes the record valid. A missing or non-boolean value counts
// as false.
this.IsValid = activated | valid;

if (root.TryGetProperty(HiddenStrings.Get(48464), out var icn)
&& icn.ValueKind == JsonValueKind.Object)
{
    if (icn.TryGetProperty(HiddenStrings.Get(48490), out var sj))
    {
        // A numeric ID is accepted as well as a string. A non-integer number makes GetInt32 throw,
        // which the general catch turns into an invalid status.
        this.LicenseID = sj.ValueKind == JsonValueKind.Number ? sj.GetInt32().ToString() : sj.GetString();
    }

    if (icn.TryGetProperty(HiddenStrings.Get(48498), out var lu) && lu.ValueKind == JsonValueKind.String && DateTime.TryParse(lu.GetString(), out var lr))
    {
        this.CreateTime = lr.ToLocalTime();
    }
    else
    {
        // A missing or unparseable created date resets to MinValue. A missing expiry becomes
        // MaxValue instead, so DaysLeft then returns a large positive number rather than 0.
        this.CreateTime = DateTime.MinValue;
    }

    if (icn.TryGetProperty(HiddenStrings.Get(48522), out var ds) && ds.ValueKind == JsonValueKind.String && DateTime.TryParse(ds.GetString(), out var dp))
    {
        this.ExpiryTime = dp.ToLocalTime();
    }
    else
    {
        this.ExpiryTime = DateTime.MaxValue;
    }

    if (icn.TryGetProperty(HiddenStrings.Get(48546), out var sc))
    {
        // GetInt32 throws on a non-number. The fields assigned before that point keep their new
        // values while the catch marks the record invalid.
        this.TotalSeats = sc.GetInt32();
    }

    if (icn.TryGetProperty(HiddenStrings.Get(48582), out var rt4))
    {
        this.UsedSeats = rt4.GetInt32();
    }

    // The wording depends only on activated, not on valid. It embeds the MacAddress held before
    // this response, because Token is read further down. When not activated, Status changes only
    // if that property exists.
    if (activated)
    {
        this.Status = HiddenStrings.Get(48618) + this.MacAddress + HiddenStrings.Get(15470);
    }
    else
    {
        if (icn.TryGetProperty(HiddenStrings.Get(48680), out var sy))
        {
            var bhx = sy.GetString();
            this.Status = bhx == HiddenStrings.Get(48696) ? HiddenStrings.Get(48732) : HiddenStrings.Get(48712) + bhx;
        }
    }
}

// The second object supplies the instance key, the Token (split into ComputerName and MacAddress
// by its setter) and the activation time.
if (root.TryGetProperty(HiddenStrings.Get(48772), out var stM) && stM.ValueKind == JsonValueKind.Object)
{
    if (stM.TryGetProperty(HiddenStrings.Get(48490), out var sm))
    {
        this.InstanceKey = sm.GetString();
    }

    if (stM.TryGetProperty(HiddenStrings.Get(48792), out var sp))
    {
        this.Token = sp.GetString();
    }

    if (stM.TryGetProperty(HiddenStrings.Get(48498), out var ft) && ft.ValueKind == JsonValueKind.String && DateTime.TryParse(ft.GetString(), out var ff))
    {
        this.ActiveTime = ff.ToLocalTime();
    }
    else
    {
        this.ActiveTime = DateTime.MinValue;
    }
}
}
}
catch (JsonException)
{
// Malformed JSON gets a fixed status. Any other exception appends its message.
this.IsValid = false;
this.Status = HiddenStrings.Get(48822);
}
catch (Exception e)
{
this.IsValid = false;
this.Status = HiddenStrings.Get(48890) + e.Message;
}
}

[MethodImpl(MethodImplOptions.NoInlining)]
public async Task UpdateFromLemon1(System.Net.Http.HttpResponseMessage res)
{
if (res == null || !res.IsSuccessStatusCode)
{
this.IsValid = false;
this.Status = res != null
? string.Format(HiddenStrings.Get(47940), res.StatusCode)
: HiddenStrings.Get(47858);
return;
}

var text = await res.Content.ReadAsStringAsync();
if (string.IsNullOrWhiteSpace(text))
{
this.IsValid = false;
this.Status = HiddenStrings.Get(48002);
return;
}

try
{
// Unlike UpdateFromLemon, this never calls SetCurrentTime. GetBoolean throws on a non-boolean
// value, which lands in the catch.
using (var doc = JsonDocument.Parse(text))
{
var root = doc.RootElement;
if (root.TryGetProperty(HiddenStrings.Get(48104), out var erp) && erp.GetBoolean())
{
this.IsValid = false;
this.Status = HiddenStrings.Get(48130);
// A true flag clears the machine identity and instance key along with validity.
this.MacAddress = ""; this.ComputerName = "";
this.InstanceKey = "";
}
else
{
// IsValid is left unchanged in this branch. Only Status is replaced, by the property's text or a
// default.
if (root.TryGetProperty(HiddenStrings.Get(48202), out var st))
{
this.Status = st.GetString();
}
else
{
this.Status = HiddenStrings.Get(48216);
}
}
}
}
catch (Exception e)
{
// Only Status is set on failure. IsValid and the other fields keep their prior values.
this.Status = HiddenStrings.Get(48278) + e.Message;
}
}
}
}
