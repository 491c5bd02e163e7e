using System;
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

            MyData.Save(data, true);
            MyData read = MyData.Read(true);

            Assert.NotNull(read);
            Assert.True(read.IsTrial);
            Assert.Equal("KEY-1", read.LicenseKey);
            Assert.Equal("00-11-22-33-44-55", read.MacAddress);
            Assert.Equal(new DateTime(2030, 1, 2), read.ExpiryTime);
        }
    }
}
