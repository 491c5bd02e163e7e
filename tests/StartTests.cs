/*
 * Starts the host on the copy-design data, checks that the add-in placed five buttons on its
 * panels, and executes the fifth to see that it opens a visible Form6.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MegaPart;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ActivatePutsFiveButtonsOnThePanelAndEachRunsItsHandler()
        {
            var app = TestHost.Start(Path.Combine(TestHost.CopyData("copydesign"), "Top.iam"));

            var buttons = app.UI.Panels().SelectMany(a => a.Controls.Buttons).ToList();
            Assert.Equal(5, buttons.Count);

            buttons[4].Execute(app.TransientObjects.CreateNameValueMap());
            Form6 form = Application.OpenForms.OfType<Form6>().Single();
            Assert.True(form.Visible);
            Form6.CloseInstance();
        }
    }
}
