/*
 * Reads and writes per-user registry values in two groups. GetValue and SetValue work on the
 * MegaDoc key through the process's default registry view and let exceptions propagate. GetText
 * and SetText work on the MegaPDF key opened explicitly in the 64-bit view, choose the value name
 * from the isTrial flag, and log and swallow exceptions. Reads return an empty string or the
 * caller's default instead of null when the key or value is missing.
 */
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;

namespace MegaPart
{
    public static class MyRegistry
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetValue(string name)
        {
            var ph = "Software\\ELVORIX\\MegaDoc";
            using (var rk = Registry.CurrentUser.OpenSubKey(ph))
            {
                if (rk == null)
                {
                    return "";
                }

                // The empty default covers a missing value; any stored type is turned into text,
                // for example a DWORD 5 becomes "5".
                var x = rk.GetValue(name, "");
                if (x == null)
                {
                    x = "";
                }

                return x.ToString();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetText(bool isTrial = false)
        {
            string sn = isTrial ? "trial" : "serial";
            string ph = "Software\\ELVORIX\\MegaPDF";

            try
            {
                // The 64-bit view is selected explicitly here, whereas the MegaDoc methods use the
                // process's default view.
                using (var hk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                using (var rk = hk.OpenSubKey(ph))
                {
                    // A missing key gives a null rk and a missing value gives null x; both end as
                    // an empty string.
                    var x = rk?.GetValue(sn);
                    if (x == null)
                    {
                        return string.Empty;
                    }
                    return x.ToString();
                }
            }
            catch (Exception x)
            {
                MyLog.Error("Reading Registry failed." + sn, x);
                return string.Empty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetText(string text, bool isTrial = false)
        {
            string sn = isTrial ? "trial" : "serial";
            string ph = "Software\\ELVORIX\\MegaPDF";

            try
            {
                using (var hk = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                using (var rk = hk.CreateSubKey(ph))
                {
                    rk?.SetValue(sn, text ?? string.Empty, RegistryValueKind.String);
                    // The input text is returned as given, even when null was stored as an empty
                    // string; an empty return from a failed write cannot be told apart from empty
                    // input.
                    return text;
                }
            }
            catch (Exception x)
            {
                MyLog.Error("Writing Registry failed." + sn, x);
                return "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetValue(string name, string text)
        {
            var ph = "Software\\ELVORIX\\MegaDoc";
            using (var rk = Registry.CurrentUser.CreateSubKey(ph))
            {
                if (rk == null)
                {
                    return;
                }

                // The value kind is inferred from the .NET type, so a string is stored as a string
                // value.
                rk.SetValue(name, text);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetValue(string name, int defaultValue)
        {
            var ph = "Software\\ELVORIX\\MegaDoc";
            using (var rk = Registry.CurrentUser.OpenSubKey(ph))
            {
                if (rk == null)
                {
                    return defaultValue;
                }

                // Only a value stored as a DWORD comes back as int; a string such as "5" or a
                // QWORD falls through to defaultValue.
                var x = rk.GetValue(name, defaultValue);
                if (x is int i)
                {
                    return i;
                }

                return defaultValue;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetValue(string name, int value)
        {
            var ph = "Software\\ELVORIX\\MegaDoc";
            using (var rk = Registry.CurrentUser.CreateSubKey(ph))
            {
                if (rk == null)
                {
                    return;
                }

                // An int is stored as a DWORD, which is the form GetValue(name, defaultValue)
                // accepts.
                rk.SetValue(name, value);
            }
        }
    }
}
