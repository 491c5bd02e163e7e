// Stand-in for the CAD host's application object: the application, the add-in site, transient
// objects, settings, and the user interface collections the add-in fills (ribbons, panels, buttons).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;

namespace Host
{
    public class HostApplication : Inventor.Application
    {
        public HostApplication()
        {
            Docs = new HostDocuments(this);
            UI = new HostUserInterface();
        }

        public HostDocuments Docs { get; }
        public HostUserInterface UI { get; }
        public HostDocument Active { get; set; }
        public Form MainWindow { get; set; }

        public int MainFrameHWND => MainWindow == null ? 0 : MainWindow.Handle.ToInt32();
        public Document ActiveDocument => Active == null ? null : Active.Facade;
        public Inventor.View ActiveView => new HostView();
        public Documents Documents => Docs;
        public TransientObjects TransientObjects => new HostTransientObjects();
        public ApplicationAddIns ApplicationAddIns { get; } = new HostAddIns();
        public UserInterfaceManager UserInterfaceManager => UI;
        public CommandManager CommandManager { get; } = new HostCommandManager();
        public SaveOptionsBase SaveOptions { get; } = new HostSaveOptions();
        public DesignProjectManager DesignProjectManager { get; } = new HostDesignProject();
        public SoftwareVersion SoftwareVersion { get; } = new HostSoftwareVersion();
        /// <summary>
        /// This is the directory the add-in runs from, not the folder Inventor is installed in.
        /// </summary>
        public string InstallPath => AppDomain.CurrentDomain.BaseDirectory;
        public string LoginUserId => Environment.UserName;
        public bool SilentOperation { get; set; }
        public bool ScreenUpdating { get; set; } = true;
        public bool MRUEnabled { get; set; } = true;
    }

    public class HostAddInSite : ApplicationAddInSite
    {
        public HostAddInSite(HostApplication application)
        {
            Application = application;
        }

        public Inventor.Application Application { get; }
    }

    public class HostView : Inventor.View
    {
        /// <summary>
        /// Does nothing here; in Inventor, Update redraws the view.
        /// </summary>
        public void Update()
        {
        }
    }

    public class HostSaveOptions : SaveOptionsBase
    {
        public override ObjectTypeEnum Type => ObjectTypeEnum.kSaveOptionsObject;
        public override bool PromptSaveForMigration { get; set; } = true;
    }

    public class HostDesignProject : DesignProjectManager, DesignProject
    {
        public DesignProject ActiveDesignProject => this;
        /// <summary>
        /// This is a fixed folder under the temp directory, whatever the project. Inventor gives
        /// the active project's content center folder.
        /// </summary>
        public string ContentCenterPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ContentCenterFiles") + "/";
    }

    public class HostSoftwareVersion : SoftwareVersion
    {
        /// <summary>
        /// These are fixed values, where Inventor reports the release that is running.
        /// </summary>
        public int Major => 1;
        public string DisplayVersion => "1.0 (stand-in host)";
    }

    public class HostTransientObjects : TransientObjects
    {
        public NameValueMap CreateNameValueMap()
        {
            return new HostNameValueMap();
        }

        public TranslationContext CreateTranslationContext()
        {
            return new HostTranslationContext();
        }

        public DataMedium CreateDataMedium()
        {
            return new HostDataMedium();
        }
    }

    public class HostNameValueMap : NameValueMap
    {
        private readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

        // A missing name reads as null.
        public object this[string name]
        {
            get
            {
                int i = items.FindIndex(a => a.Key == name);
                return i < 0 ? null : items[i].Value;
            }
            set
            {
                Add(name, value);
            }
        }

        public bool Contains(string name)
        {
            return items.Exists(a => a.Key == name);
        }

        public void Add(string name, object value)
        {
            int i = items.FindIndex(a => a.Key == name);
            if (i < 0)
            {
                items.Add(new KeyValuePair<string, object>(name, value));
            }
            else
            {
                items[i] = new KeyValuePair<string, object>(name, value);
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class HostTranslationContext : TranslationContext
    {
        public IOMechanismEnum Type { get; set; }
    }

    public class HostDataMedium : DataMedium
    {
        public string FileName { get; set; }
    }

    public class HostCommandManager : CommandManager, ControlDefinitions
    {
        public ControlDefinitions ControlDefinitions => this;

        /// <summary>
        /// Only the two names are kept: the client id, description and tool tip are dropped. An
        /// internal name already in use gives a second definition, where Inventor rejects the
        /// duplicate.
        /// </summary>
        public ButtonDefinition AddButtonDefinition(string displayName, string internalName, string clientId, string descriptionText, string toolTipText)
        {
            return new HostButtonDefinition(displayName, internalName);
        }
    }

    public class HostButtonDefinition : ButtonDefinition
    {
        public HostButtonDefinition(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string DisplayName { get; }
        public string InternalName { get; }

        public event ButtonDefinitionExecuteHandler OnExecute;

        // What the host does when the user clicks the button.
        public void Execute(NameValueMap context)
        {
            OnExecute?.Invoke(context);
        }
    }

    public class HostUserInterface : UserInterfaceManager
    {
        public HostRibbons AllRibbons { get; } = new HostRibbons();

        public RibbonsBase Ribbons => AllRibbons;
        public bool UserInteractionDisabled { get; set; }

        // Every panel of every ribbon tab, in the order they were added.
        public List<HostRibbonPanel> Panels()
        {
            var list = new List<HostRibbonPanel>();
            foreach (HostRibbon ribbon in AllRibbons)
            {
                foreach (HostRibbonTab tab in ribbon.Tabs)
                {
                    list.AddRange(tab.Panels.Items);
                }
            }
            return list;
        }
    }

    // Ribbons and ribbon tabs are made on first use under the name the add-in asks for.
    public class HostRibbons : RibbonsBase
    {
        private readonly List<HostRibbon> items = new List<HostRibbon>();

        /// <summary>
        /// An unknown name makes a new ribbon, where Inventor throws for a ribbon it does not have.
        /// </summary>
        public override RibbonBase this[object index]
        {
            get
            {
                string name = index.ToString();
                var ribbon = items.FirstOrDefault(a => a.Name == name);
                if (ribbon == null)
                {
                    ribbon = new HostRibbon(name);
                    items.Add(ribbon);
                }
                return ribbon;
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }
    }

    public class HostRibbon : RibbonBase
    {
        public HostRibbon(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public HostRibbonTabs Tabs { get; } = new HostRibbonTabs();
        public override RibbonTabsBase RibbonTabs => Tabs;
    }

    public class HostRibbonTabs : RibbonTabsBase
    {
        private readonly List<HostRibbonTab> items = new List<HostRibbonTab>();

        public override RibbonTabBase this[object index]
        {
            get
            {
                string name = index.ToString();
                var tab = items.FirstOrDefault(a => a.InternalName == name);
                if (tab == null)
                {
                    tab = new HostRibbonTab(name);
                    items.Add(tab);
                }
                return tab;
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }
    }

    public class HostRibbonTab : RibbonTabBase
    {
        public HostRibbonTab(string internalName)
        {
            InternalName = internalName;
        }

        public string InternalName { get; }
        public HostRibbonPanels Panels { get; } = new HostRibbonPanels();
        public override RibbonPanels RibbonPanels => Panels;
    }

    public class HostRibbonPanels : RibbonPanels
    {
        public List<HostRibbonPanel> Items { get; } = new List<HostRibbonPanel>();

        /// <summary>
        /// Every argument is ignored, so the panel gets no names and always goes last. Inventor
        /// names the panel and can place it before or after a target panel.
        /// </summary>
        public RibbonPanelBase Add(string displayName, string internalName, string clientId, string targetPanelInternalName, bool insertBeforeTargetPanel)
        {
            var panel = new HostRibbonPanel();
            Items.Add(panel);
            return panel;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class HostRibbonPanel : RibbonPanelBase
    {
        public HostCommandControls Controls { get; } = new HostCommandControls();
        public override CommandControls CommandControls => Controls;
    }

    public class HostCommandControls : CommandControls
    {
        public List<HostButtonDefinition> Buttons { get; } = new List<HostButtonDefinition>();

        /// <summary>
        /// The icon size and text flags are ignored. A definition not made by HostCommandManager
        /// fails the cast, where Inventor takes any button definition.
        /// </summary>
        public void AddButton(ButtonDefinition buttonDefinition, bool useLargeIcon, bool showText)
        {
            Buttons.Add((HostButtonDefinition)buttonDefinition);
        }

        public IEnumerator GetEnumerator()
        {
            return Buttons.ToList().GetEnumerator();
        }
    }
}
