/*
 * An Autodesk Inventor add-in server that, on activation, keeps the host application in a static
 * property, loads missing dependencies from the add-in's own folder, defines five command buttons
 * and places them on a ribbon panel. Each button's handler gets a form through that form's
 * GetInstance and shows it with the Inventor main window as owner. Static properties give a
 * version label for the panel title, the install folder and per-user folders under roaming
 * AppData. Activate has to run before any handler or AddRibbonPanel, because they read the static
 * Application it sets.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Inventor;
namespace MegaPart
{
    [Guid("AB4831C7-880C-4D6F-B37E-98E0F75B7B6A")]
    public class MyAddin : ApplicationAddInServer
    {
        public static Inventor.Application Application { get; set; }

        public static string Version
        {
            get
            {
                AssemblyName name = Assembly.GetExecutingAssembly().GetName();
                string ver = name.Version.ToString();
                return name.Name + " v" + ver.Substring(0, ver.LastIndexOf('.'));
            }
        }
        public static string Folder
        {
            get
            {
                string path = Assembly.GetExecutingAssembly().Location;
                return Path.GetDirectoryName(path);
            }
        }
        /// <summary>
        /// Creates the folder on first use, so every read may touch the disk.
        /// </summary>
        public static string Local
        {
            get
            {
                string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string assem = Assembly.GetExecutingAssembly().GetName().Name;
                appdata = appdata + "/Autodesk/" + assem;
                if (!Directory.Exists(appdata)) { Directory.CreateDirectory(appdata); }
                return appdata;
            }
        }
        public static string Work
        {
            get
            {
                string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string assem = Assembly.GetExecutingAssembly().GetName().Name;
                appdata = appdata + "/Autodesk/" + assem + "/Work/";
                // When the Work folder is missing, the path returned by MyUtil.ClearFolder is
                // used. An existing folder is returned unchanged.
                if (!Directory.Exists(appdata)) { appdata = MyUtil.ClearFolder(appdata); }
                return appdata;
            }
        }
        /// <summary>
        /// The runtime raises AssemblyResolve when it cannot find a dependency by itself. This
        /// looks only for the simple name plus ".dll" beside the add-in. Returning null, also after
        /// any exception, lets the load fail as it would have without the handler.
        /// </summary>
        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            try
            {
                string assemblyName = new AssemblyName(args.Name).Name;
                string assemblyPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), assemblyName + ".dll");
                if (File.Exists(assemblyPath))
                    return Assembly.LoadFrom(assemblyPath);
            }
            catch
            {
            }

            return null;
        }
        public void Activate(ApplicationAddInSite site, bool firstTime)
        {
            Application = site.Application;
            // Subscribed before the forms are first used, so their dependencies can be found in
            // the add-in folder.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
            ControlDefinitions defs = Application.CommandManager.ControlDefinitions;
            // The same GUID as the class attribute, given as the client id so Inventor ties these
            // commands to this add-in.
            string id = "{AB4831C7-880C-4D6F-B37E-98E0F75B7B6A}";
            // The arguments are the display name, a unique internal name, the client id, the
            // description and the tooltip.
            button1 = defs.AddButtonDefinition("Licence", "YAK_License", id, "Licence status and activation", "Licence");
            button2 = defs.AddButtonDefinition("Copy Design", "YAK_CopyDesign", id, "Copy the assembly under new names", "Copy Design");
            button3 = defs.AddButtonDefinition("Title Blocks", "YAK_TitleBlocks", id, "Replace title blocks and borders in drawings", "Title Blocks and Borders");
            button4 = defs.AddButtonDefinition("Export", "YAK_Export", id, "Export drawings", "Export");
            button5 = defs.AddButtonDefinition("Attributes", "YAK_Attributes", id, "Edit the attribute list", "Attributes");
            button1.OnExecute += ShowForm1;
            button2.OnExecute += ShowForm2;
            button3.OnExecute += ShowForm3;
            button4.OnExecute += ShowForm4;
            button5.OnExecute += ShowProperties;
            AddRibbonPanel();
        }
        public void Deactivate()
        {
        }

        public void ExecuteCommand(int CommandID)
        {
        }

        public object Automation
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Held in fields so AddRibbonPanel can reach the definitions and the OnExecute
        /// subscriptions stay referenced.
        /// </summary>
        private ButtonDefinition button1;
        private ButtonDefinition button2;
        private ButtonDefinition button3;
        private ButtonDefinition button4;
        private ButtonDefinition button5;
        public const string ApplicationId = "YOUR_APPLICATION_ID";
        /// <summary>
        /// Setting Visible to false first lets the button be pressed again while the form is open,
        /// because WinForms rejects Show with an owner on a form that is already visible.
        /// </summary>
        private void ShowForm1(NameValueMap context)
        {
            Form1 form = Form1.GetInstance();
            form.Visible = false;
            form.Show(new MyWindow(Application.MainFrameHWND));
        }
        private void ShowForm2(NameValueMap context)
        {
            Form2 form = Form2.GetInstance();
            form.Visible = false;
            form.Show(new MyWindow(Application.MainFrameHWND));
        }
        private void ShowForm3(NameValueMap context)
        {
            Form3 form = Form3.GetInstance();
            form.Visible = false;
            form.Show(new MyWindow(Application.MainFrameHWND));
        }
        private void ShowForm4(NameValueMap context)
        {
            Form4 form = Form4.GetInstance();
            form.Visible = false;
            form.Show(new MyWindow(Application.MainFrameHWND));
        }
        private void ShowProperties(NameValueMap context)
        {
            Form6 form = Form6.GetInstance();
            form.Visible = false;
            form.Show(new MyWindow(Application.MainFrameHWND));
        }
        private void AddRibbonPanel()
        {
            // The panel goes only on the Part ribbon's Extensions tab and takes Version as its
            // title, so these buttons don't appear in other environments.
            RibbonPanel p = Application.UserInterfaceManager.Ribbons["Part"].RibbonTabs["id_Extensions"].RibbonPanels.Add(Version, "YAK_AddinPanel", "YAK_AddinPanel", "", false);
            p.CommandControls.AddButton(button1, true, true);
            p.CommandControls.AddButton(button2, true, true);
            p.CommandControls.AddButton(button3, true, true);
            p.CommandControls.AddButton(button4, true, true);
            p.CommandControls.AddButton(button5, true, true);
        }
        public MyAddin()
        {
        }
        /// <summary>
        /// A singleton, created once by the static constructor.
        /// </summary>
        private sealed class LicenseCheck
        {
            public static readonly MyAddin.LicenseCheck Instance;
            public static Func<Task> Callback;
            static LicenseCheck()
            {
                Instance = new MyAddin.LicenseCheck();
            }
            public LicenseCheck()
            {
            }
            /// <summary>
            /// An invalid licence result is only traced and the method carries on to the same trace
            /// calls either way, so nothing here blocks use of the add-in.
            /// </summary>
            internal async Task RunAsync()
            {
                MyLog.Trace("MyVer _after");
                var result = await MyLicense.GetCurrentData();
                if (!result.IsValid)
                {
                    MyLog.Trace("MyVer _not");
                }
                MyLog.Trace("MyVer TestBCFFull");
                MyLog.Trace("MyVer TestBCFUpload");
                MyLog.Trace("MyVer TestBCFDelete");
            }
        }
    }
}
