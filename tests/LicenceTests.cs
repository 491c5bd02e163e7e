/*
 * Drives the licence code. It round-trips trial data through the registry, runs Form1's trial,
 * activate and check buttons by reflection with their dialogs answered, and checks Form5's detail
 * grid. The stored data lives in the registry rather than in the test instance, so tests that need
 * a clean start call ClearStoredData first. Form1 is created by name from the assembly that holds
 * MyData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MegaPart;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        [Fact]
        public void TrialDataSavedToTheRegistryReadsBack()
        {
            var data = new MyData { IsTrial = true, LicenseKey = "KEY-1", MacAddress = "00-11-22-33-44-55", ExpiryTime = new DateTime(2030, 1, 2) };

            // true writes and reads the trial value, false the licence value, as ClearStoredData
            // shows by clearing both.
            MyData.Save(data, true);
            // Every field written comes back equal after the round trip.
            MyData read = MyData.Read(true);

            Assert.NotNull(read);
            Assert.True(read.IsTrial);
            Assert.Equal("KEY-1", read.LicenseKey);
            Assert.Equal("00-11-22-33-44-55", read.MacAddress);
            Assert.Equal(new DateTime(2030, 1, 2), read.ExpiryTime);
        }

        [Fact]
        public void TrialStartsOnYesAndTheSecondPressReportsTheRunningTrial()
        {
            ClearStoredData();
            object form = NewForm1();

            // The trial's question is answered Yes, and the dialogs after it are collected.
            List<string> first = TestHost.Answering(DialogResult.Yes, () => TestHost.Call(form, "button3_Click", null, EventArgs.Empty));

            // The question, "trial started", then the status.
            Assert.Equal(new[] { "Trial License", "Thông báo", "Thông báo" }, first);
            MyData trial = MyData.Read(true);
            // The trial runs 15 days from today's date.
            Assert.Equal(DateTime.Now.Date.AddDays(15), trial.ExpiryTime.Date);
            Assert.StartsWith("Your trial will expire after 15 days", TestHost.Field<RichTextBox>(form, "richTextBox1").Text);
            // The running trial counts as a valid licence.
            Assert.True(MyLicense.IsValid().Result);
            // The trial keeps to its own registry value: were it written as the licence, the next
            // day's licence check would ask the server and lose it.
            Assert.Null(MyData.Deserialize());

            // A second press must report the running trial, not ask again.
            List<string> second = TestHost.Answering(DialogResult.Yes, () => TestHost.Call(form, "button3_Click", null, EventArgs.Empty));

            Assert.Equal(new[] { "Thông báo" }, second);
            // An unchanged CreateTime shows the trial was not started a second time.
            Assert.Equal(trial.CreateTime, MyData.Read(true).CreateTime);
        }

        [Fact]
        public void AnsweringNoStartsNoTrial()
        {
            ClearStoredData();
            object form = NewForm1();

            // Answering No to the question must store nothing.
            List<string> captions = TestHost.Answering(DialogResult.No, () => TestHost.Call(form, "button3_Click", null, EventArgs.Empty));

            // "Could not start the trial", not an error box.
            Assert.Equal(new[] { "Trial License", "Thông báo" }, captions);
            Assert.Null(MyData.Read(true));
            Assert.Null(MyLicense.GetCurrentData().Result);
        }

        [Fact]
        public void ExpiredTrialIsRefusedAndNotStartedAgain()
        {
            ClearStoredData();
            DateTime now = DateTime.Now;
            // A trial that began 20 days ago and expired 5 days ago.
            MyData.Save(new MyData { IsTrial = true, CreateTime = now.AddDays(-20), LatestTime = now.AddDays(-5), ExpiryTime = now.AddDays(-5) }, true);
            object form = NewForm1();

            // The stored data is read before the button is pressed.
            MyData current = MyLicense.GetCurrentData().Result;
            List<string> captions = TestHost.Answering(DialogResult.Yes, () => TestHost.Call(form, "button3_Click", null, EventArgs.Empty));

            Assert.False(current.IsValid);
            Assert.StartsWith("Your trial will expire", current.Status);
            // Only one message is shown and no question, so no new trial is offered.
            Assert.Equal(new[] { "Thông báo" }, captions);
            // The expiry date is left as it was.
            Assert.Equal(now.AddDays(-5).Date, MyData.Read(true).ExpiryTime.Date);
            Assert.False(MyLicense.IsValid().Result);
        }

        [Fact]
        public void ActivateAndCheckRefuseAnEmptySerialOrMacBeforeAnyRequest()
        {
            ClearStoredData();
            object form = NewForm1();
            // A value only in textBox1 leaves textBox2 empty for the activate button.
            TestHost.Field<TextBox>(form, "textBox1").Text = "00-11-22-33-44-55";

            List<string> activate = TestHost.Answering(DialogResult.OK, () => TestHost.Call(form, "button5_Click", null, EventArgs.Empty));
            TestHost.Field<TextBox>(form, "textBox2").Text = "KEY-1";
            // A single space in textBox1 has to count as empty for the check button.
            TestHost.Field<TextBox>(form, "textBox1").Text = " ";
            List<string> check = TestHost.Answering(DialogResult.OK, () => TestHost.Call(form, "button7_Click", null, EventArgs.Empty));

            Assert.Equal(new[] { "Thông báo" }, activate);
            Assert.Equal(new[] { "Thông báo" }, check);
            // The status box would show "please wait" had a request started.
            Assert.Equal("", TestHost.Field<RichTextBox>(form, "richTextBox1").Text);
            // Nothing was saved as a licence.
            Assert.Null(MyData.Deserialize());
        }

        [Fact]
        public void DetailsCopiesTheRowsAndEscClearsTheSelection()
        {
            // The detail window is taken through its single instance and shown, so its grid can be
            // bound and selected.
            Form5 form = Form5.GetInstance();
            form.Show();
            DataGridView grid = TestHost.Field<DataGridView>(form, "dgv_data");
            // One row of the kind Get binds (the server refuses here, so Get itself binds none).
            grid.DataSource = new List<MyData> { new MyData { LicenseKey = "KEY-1", MacAddress = "00-11-22-33-44-55", InstanceKey = "I-1" } };
            grid.Rows[0].Selected = true;

            // The copy button shows one message, which is answered.
            List<string> copy = TestHost.Answering(DialogResult.OK, () => TestHost.Call(form, "btn_copy_Click", null, EventArgs.Empty));
            string copied = Clipboard.GetText();
            // Escape on the grid must clear both the selected rows and the current cell.
            TestHost.Call(form, "dgv_data_KeyDown", grid, new KeyEventArgs(Keys.Escape));

            Assert.Equal(new[] { "Addin" }, copy);
            Assert.Contains("00-11-22-33-44-55", copied);
            Assert.Empty(grid.SelectedRows);
            Assert.Null(grid.CurrentCell);
            Form5.CloseInstance();
        }

        // Nothing stored: no trial and no licence.
        private static void ClearStoredData()
        {
            // Clears the trial value, and the next line clears the licence value.
            MyData.Save(null, true);
            MyData.Save(null, false);
        }

        private static object NewForm1()
        {
            // Form1 is found by its full name in the assembly that holds MyData and created with
            // its parameterless constructor.
            return Activator.CreateInstance(typeof(MyData).Assembly.GetType("MegaPart.Form1"));
        }
    }
}
