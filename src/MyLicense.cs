/*
 * Manages the product license through the store's license API and a locally saved MyData record.
 * Activate, Deactivate and GetLicenseData post form-encoded keys to the activate, deactivate and
 * validate endpoints through one shared HttpClient. GetActiveLicense validates the key, lists its
 * activations with GetActivatedLicenses and picks the one whose MacAddress matches the given
 * address. GetCurrentData reads the saved record and re-checks it with the store when its
 * LatestTime falls on an earlier day. With no saved record, it falls back to the local trial
 * record, which StartTrial creates after the user agrees and GetTrialData checks against the
 * clock.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http;
using System.Text;
using System.Reflection;

namespace MegaPart
{
    public class MyLicense
    {
        /// <summary>
        /// Every request in this class goes through this client, so a default header changed by one
        /// method stays in place for later calls.
        /// </summary>
        private static readonly HttpClient httpClient;
        public const string ApiKey = "YOUR_STORE_API_KEY";
        /// <summary>
        /// Runs once before MyLicense is first used, so the bearer header built from ApiKey, the
        /// JSON Accept header and the ten-second timeout are set before any request.
        /// </summary>
        static MyLicense()
        {
            httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + MyLicense.ApiKey);
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Store and network errors come back as an invalid MyData whose Status holds the message
        /// instead of being thrown. The trimming of key and addr runs before the try block, so both
        /// must be non-null.
        /// </summary>
        public static async Task<MyData> Activate(string key, string addr)
        {
            // Upper-casing gives the same form that GetActiveLicense compares, so ' aa-bb '
            // becomes 'AA-BB'.
            addr = addr.Trim().ToUpper();
            key = key.Trim();
            var data = new MyData { LicenseKey = key, ComputerName = Environment.MachineName, MacAddress = addr };
            try
            {
                if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(addr))
                {
                    data.IsValid = false;
                    data.Status = "The license key or mac address cannot is empty.";
                    return data;
                }

                // A valid matching activation is returned as it is, so no new activation request
                // is sent for an address the store already lists.
                var activeLcnsItems = await MyLicense.GetActiveLicense(key, addr);
                if (activeLcnsItems != null && activeLcnsItems.IsValid)
                {
                    activeLcnsItems.Status = "This license has been activated on computer with mac address " + addr;
                    return activeLcnsItems;
                }

                var postContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("license_key", data.LicenseKey),
                    new KeyValuePair<string, string>("instance_name", data.Token),
                });
                // Clearing first stops repeated activations on the shared client from adding one
                // user-agent value per call.
                httpClient.DefaultRequestHeaders.UserAgent.Clear();
                httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("AWS-Google-Mail");
                var response = await httpClient.PostAsync($"https://api.lemonsqueezy.com/v1/licenses/activate", postContent);
                // The record is serialized whatever the store answered, so a refused activation
                // also replaces the saved record.
                await data.UpdateFromLemon(response);
                MyData.Serialize(data, false);
                return data;
            }
            catch (Exception ex)
            {
                data.IsValid = false;
                data.Status = "Store api error: " + ex.Message;
                return data;
            }
        }

        /// <summary>
        /// Leaves the saved record alone and returns a new MyData filled by UpdateFromLemon1, with
        /// instanceKey sent as instance_id. If the call throws, only Status is set on the result.
        /// </summary>
        public static async Task<MyData> Deactivate(string key, string instanceKey, string addr)
        {
            try
            {
                var postContent = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("license_key", key),
                    new KeyValuePair<string, string>("instance_id", instanceKey),
                });
                var response = await httpClient.PostAsync($"https://api.lemonsqueezy.com/v1/licenses/deactivate", postContent);
                var result = new MyData
                {
                    LicenseKey = key,
                    MacAddress = addr.Trim().ToUpper()
                };
                await result.UpdateFromLemon1(response);
                return result;
            }
            catch (Exception ex)
            {
                var result = new MyData { Status = "Store api error: " + ex.Message };
                return result;
            }
        }

        /// <summary>
        /// The IsValid and LicenseID that UpdateFromLemon sets here decide whether
        /// GetActivatedLicenses goes on to list activations. Failures are logged and returned as
        /// invalid instead of thrown.
        /// </summary>
        public static async Task<MyData> GetLicenseData(string licenseKey)
        {
            var getLicense = new MyData();
            getLicense.LicenseKey = licenseKey;
            var postContent = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("license_key", licenseKey),
            });
            try
            {
                var response = await httpClient.PostAsync($"https://api.lemonsqueezy.com/v1/licenses/validate", postContent);
                await getLicense.UpdateFromLemon(response);
                return getLicense;
            }
            catch (Exception ex)
            {
                MyLog.Error("GetLicenseData,Error:" + ex.Message, null);
                getLicense.IsValid = false;
                getLicense.Status = "Store api error.";
                return getLicense;
            }
        }
        /// <summary>
        /// Returns null when there is no saved record and no trial record. If LatestTime is
        /// yesterday 18:00 and it is now today 09:00, the store is queried and the matching
        /// activation replaces the saved record. If LatestTime is today 08:00, only LatestTime
        /// moves to now and no request is made.
        /// </summary>
        public static async Task<MyData> GetCurrentData()
        {
            var data = MyData.Deserialize();
            if (data == null)
            {
                data = GetTrialData();
                return data;
            }
            if (data.LatestTime.Date < DateTime.Now.Date)
            {
                var activeLicense = await GetActiveLicense(data.LicenseKey, data.MacAddress);
                // Null covers both an address the store no longer lists and any store failure,
                // because GetActivatedLicenses returns an empty list on errors. Either way, the
                // saved record is marked invalid.
                if (activeLicense == null)
                {
                    data.IsValid = false;
                    data.Status = "The license was deleted.";
                    MyData.Serialize(data, false);
                    return data;
                }

                // CurrentTime comes from the response handling in GetActivatedLicenses, not from
                // the local clock.
                activeLicense.LatestTime = activeLicense.CurrentTime;
                MyData.Serialize(activeLicense, false);
                return activeLicense;
            }
            else
            {
                // LatestTime only moves forward. If the clock reads earlier than LatestTime, the
                // record is returned unchanged and not saved.
                if (DateTime.Now >= data.LatestTime)
                {
                    data.LatestTime = DateTime.Now;
                    MyData.Serialize(data, false);
                }
                return data;
            }


        }

        /// <summary>
        /// A missing trial record gives a null result from GetCurrentData, which counts as false
        /// here.
        /// </summary>
        public static async Task<bool> IsValid()
        {
            var data = await GetCurrentData();
            return data != null && data.IsValid;
        }

        /// <summary>
        /// Returns null when no activation matches, and also when the key fails validation or the
        /// store call fails. The comparison ignores case.
        /// </summary>
        public static async Task<MyData> GetActiveLicense(string licenseKey, string addr)
        {
            var result = new MyData();
            result.LicenseKey = licenseKey;
            result.MacAddress = addr.Trim().ToUpper();

            var activeLcnsItems = await GetActivatedLicenses(MyLicense.ApiKey, result.LicenseKey);
            foreach (var item in activeLcnsItems)
            {
                if (string.Compare(item.MacAddress, result.MacAddress, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    item.Status = "This license has been activated on computer with mac address " + addr;
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Each activation becomes a clone of the validated license record with the activation's
        /// own InstanceKey, Token and ActiveTime. An invalid key, a non-success status or a parse
        /// error all give an empty list, which callers cannot tell apart from a license with no
        /// activations. An exception partway through the loop leaves the activations already added.
        /// </summary>
        public static async Task<List<MyData>> GetActivatedLicenses(string apiKey, string licenseKey)
        {
            var licensePurchase = await MyLicense.GetLicenseData(licenseKey);
            var result = new List<MyData>();
            if (!(licensePurchase != null && licensePurchase.IsValid && !string.IsNullOrEmpty(licensePurchase.LicenseID))) {
                return result;
            }

            var apiUrl = $"https://api.lemonsqueezy.com/v1/licenses/{licensePurchase.LicenseID}";
            try
            {
                //设置认证头
                using var request = new HttpRequestMessage(HttpMethod.Get, apiUrl);
                // This sets the header on the request message from the apiKey argument, alongside
                // the client's default Authorization header.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);

                //发送请求
                var response = await httpClient.SendAsync(request);
                if (!response.IsSuccessStatusCode)
                {
                    return result;
                }
                // This is called before the loop, so it acts on the record that each clone below
                // is taken from.
                licensePurchase.SetCurrentTime(response);
                var responseBody = await response.Content.ReadAsStringAsync();
                using var doc = JsonDocument.Parse(responseBody);

                if (doc.RootElement.TryGetProperty("data", out var dataElement) &&
                    dataElement.ValueKind == JsonValueKind.Array)
                {
                    foreach (var activation in dataElement.EnumerateArray())
                    {
                        var currentData = licensePurchase.Clone();
                        currentData.IsValid = true;
                        var instanceID = activation.GetProperty("id").GetString();
                        currentData.InstanceKey = instanceID;
                        var attributes = activation.GetProperty("attributes");
                        currentData.Token = attributes.GetProperty("instance_id").GetString();
                        // InstanceKey first holds the activation id and is then replaced by
                        // instance_name whenever the attributes include that property.
                        if (attributes.TryGetProperty("instance_name", out var instance_name))
                        {
                            currentData.InstanceKey = instance_name.GetString();
                        }
                        // A created_at that is missing or fails to parse gives DateTime.MinValue.
                        if (attributes.TryGetProperty("created_at", out var createTime) && DateTime.TryParse(createTime.GetString(), out var createDate))
                        {
                            currentData.ActiveTime = createDate;
                        }
                        else
                        {
                            currentData.ActiveTime = DateTime.MinValue;
                        }

                        currentData.Status = "This license has been activated on computer with mac address " + currentData.MacAddress;
                        result.Add(currentData);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Error("GlobalConfig.GetActivatedLicensesPC,Error:", ex);
            }
            return result;
        }

        /// <summary>
        /// Re-checks the trial against the local clock and saves LatestTime = now on every accepted
        /// call, so a clock later set back is detected. With CreateTime on the 1st and ExpiryTime
        /// on the 16th: on the 14th it is valid with 2 days left, on the 16th it expires today, and
        /// on the 17th it is invalid.
        /// </summary>
        public static MyData GetTrialData()
        {
            MyData data = MyData.Read(true);
            if (data == null || !data.IsTrial)
            {
                return null;
            }
            data.IsValid = false;

            var now = DateTime.Now;
            // The clock reads earlier than the last recorded use. The record is returned invalid
            // without saving, so LatestTime keeps its later value.
            if (data.LatestTime > now)
            {
                return data.SetStatus("Your system date modified breaking the license.");
            }

            bool isCurrentTimeValid = ((data.LatestTime.Date >= data.CreateTime.Date) && (data.LatestTime.Date <= data.ExpiryTime.Date));
            bool isCheckTime = ((now.Date >= data.CreateTime.Date) && (now.Date <= data.ExpiryTime.Date));
            // Either LatestTime or now falling outside the CreateTime to ExpiryTime date range
            // makes the trial invalid. The record is still saved with LatestTime set to now.
            if (!isCurrentTimeValid || !isCheckTime || now.Date > data.ExpiryTime.Date) //一定要判断本地时间是否异常
            {
                data.IsValid = false;
                data.Status = $"Your trial will expire {data.ExpiryTime}";
                data.LatestTime = now;
                MyData.Save(data, true);
                return data;
            }
            data.IsValid = true;
            data.LatestTime = now;
            // Only the dates are subtracted, so an expiry on the 16th checked at 23:00 on the 15th
            // still counts as 1 day.
            var expiryDay = data.ExpiryTime.Date - now.Date;
            if (expiryDay.Days >= 2)
            {
                data.Status = $"Your trial will expire after {expiryDay.Days} days";
            }
            if (expiryDay.Days == 1)
            {
                data.Status = $"Your trial will expire,it will expire tomorrow";
            }
            if (expiryDay.Days == 0)
            {
                data.Status = $"Your trial will expire,it will expire today";
            }
            MyData.Save(data, true);
            return data;
        }

        /// <summary>
        /// Declining the prompt returns null and saves nothing. After saving, the record is
        /// reloaded through GetTrialData so its status and validity come from the same checks as
        /// later runs. If saving or reloading throws, the in-memory record is returned with a
        /// failure Status.
        /// </summary>
        public static MyData StartTrial()
        {
            var trialData = new MyData
            {
                IsTrial = true,
                IsValid = true,
                CreateTime = DateTime.Now,
                ActiveTime = DateTime.Now,
                LatestTime = DateTime.Now,
                ExpiryTime = DateTime.Now.AddDays(15),
                TotalSeats = 1,
                UsedSeats = 1,
                ComputerName = MyUtil.GetMacAddress()
            };
            if (MessageBox.Show(
                   $@"Would you like to start a 15 day full featured trial?
You will only need to do this once, no licence key is required.",
                   "Trial License",
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return null;
            }
            try
            {
                MyData.Save(trialData, true);
                trialData = GetTrialData();
            }
            catch (Exception ex)
            {
                trialData.Status = "Start trial faileded.";
                MyLog.Error("Exception", ex);
            }
            return trialData;
        }

        public static void DeleteTrial()
        {
            MyData.Save(null, true);
        }
    }
}
