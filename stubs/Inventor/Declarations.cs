// Stand-in for the CAD host's API declarations: the host types and members the add-in calls that
// src/Inventor/Inventor.cs does not declare. Plain interfaces and enums; the stand-in host in
// stubs/Host/ implements them. Where a member returns one of Inventor.cs's embedded types, it is
// declared with the matching class of Bridges.cs, which implements that type.
using System.Collections;
using System.Collections.Generic;

namespace Inventor
{
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite addInSiteObject, bool firstTime);
        void Deactivate();
        void ExecuteCommand(int commandID);
        object Automation { get; }
    }

    public interface ApplicationAddInSite
    {
        Application Application { get; }
    }

    public interface Application
    {
        int MainFrameHWND { get; }
        Document ActiveDocument { get; }
        View ActiveView { get; }
        Documents Documents { get; }
        TransientObjects TransientObjects { get; }
        ApplicationAddIns ApplicationAddIns { get; }
        UserInterfaceManager UserInterfaceManager { get; }
        CommandManager CommandManager { get; }
        SaveOptionsBase SaveOptions { get; }
        DesignProjectManager DesignProjectManager { get; }
        SoftwareVersion SoftwareVersion { get; }
        string InstallPath { get; }
        string LoginUserId { get; }
        bool SilentOperation { get; set; }
        bool ScreenUpdating { get; set; }
        bool MRUEnabled { get; set; }
    }

    public interface View
    {
        void Update();
    }

    public interface SoftwareVersion
    {
        int Major { get; }
        string DisplayVersion { get; }
    }

    public interface DesignProjectManager
    {
        DesignProject ActiveDesignProject { get; }
    }

    public interface DesignProject
    {
        string ContentCenterPath { get; }
    }

    public interface Documents
    {
        // Throws when no open document has this path.
        Document this[string fullDocumentName] { get; }
        Document Open(string fullDocumentName, bool openVisible);
        Document OpenWithOptions(string fullDocumentName, NameValueMap options, bool openVisible);
    }

    public interface Document
    {
        string FullFileName { get; }
        string DisplayName { get; }
        PropertySets PropertySets { get; }
        AttributeSets AttributeSets { get; }
        IEnumerable AllReferencedDocuments { get; }
        DocumentFile File { get; }
        ThumbnailPicture Thumbnail { get; }
        void Activate();
        void Update2(bool acceptErrorsAndContinue);
        void Save();
        void Save2(bool saveDependents, object documentsToSave);
        void SaveAs(string fileName, bool saveCopyAs);
        void Close(bool skipSave = false);
        void ReleaseReference();
    }

    public interface AssemblyDocument : Document
    {
        AssemblyComponentDefinition ComponentDefinition { get; }
        Materials Materials { get; }
    }

    public interface _DrawingDocument : Document
    {
    }

    public interface DrawingDocument : _DrawingDocument
    {
        Sheets Sheets { get; }
        Sheet ActiveSheet { get; }
        TitleBlockDefinitions TitleBlockDefinitions { get; }
        BorderDefinitions BorderDefinitions { get; }
    }

    // The type of Document.File: the document's file and the files it references.
    public interface DocumentFile
    {
        IEnumerable ReferencedFileDescriptors { get; }
    }

    public interface FileDescriptor
    {
        string FullFileName { get; }
        void ReplaceReference(string fullFileName);
    }

    public interface ThumbnailPicture
    {
        int Handle { get; }
    }

    public interface PropertySets : IEnumerable
    {
        PropertySetBase this[object index] { get; }
        object Parent { get; }
    }

    public interface AttributeSets
    {
        AttributeSetNameIsUsed NameIsUsed { get; }
    }

    // AttributeSets.NameIsUsed[name]
    public interface AttributeSetNameIsUsed
    {
        bool this[string attributeSetName] { get; }
    }

    public interface Materials : IEnumerable
    {
    }

    public interface Material
    {
        string Name { get; }
        StyleLocationEnum StyleLocation { get; }
        void ConvertToLocal();
    }

    public interface ComponentDefinition
    {
        Document Document { get; }
    }

    public interface AssemblyComponentDefinition : ComponentDefinition
    {
        ComponentOccurrences Occurrences { get; }
        BOMStructureEnum BOMStructure { get; set; }
    }

    public interface VirtualComponentDefinition : ComponentDefinition
    {
        string DisplayName { get; set; }
        PropertySets PropertySets { get; }
        BOMStructureEnum BOMStructure { get; set; }
        Material Material { get; set; }
    }

    public interface ComponentOccurrences : IEnumerable
    {
        int Count { get; }
        ComponentOccurrence this[int index] { get; }
        ComponentOccurrencesEnumerator AllLeafOccurrences { get; }
    }

    public interface ComponentOccurrencesEnumerator : IEnumerable
    {
        int Count { get; }
        ComponentOccurrence this[int index] { get; }
    }

    public interface ComponentOccurrence
    {
        string Name { get; set; }
        bool Suppressed { get; }
        bool Excluded { get; }
        bool Visible { get; }
        BOMStructureEnum BOMStructure { get; set; }
        ComponentDefinition Definition { get; }
        DocumentTypeEnum DefinitionDocumentType { get; }
        DocumentDescriptor ReferencedDocumentDescriptor { get; }
        ReferencedFileDescriptorBase ReferencedFileDescriptor { get; }
        ComponentOccurrence ParentOccurrence { get; }
        ComponentOccurrencesEnumerator SubOccurrences { get; }
        void Edit();
        void Replace(string fileName, bool replaceAll);
        void Replace2(string fileName, bool replaceAll, object options, object reserved);
    }

    public interface DocumentDescriptor
    {
        bool ReferenceMissing { get; }
        object ReferencedDocument { get; }
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }
        // By 1-based position or by name; null when no sheet has the name.
        Sheet this[object index] { get; }
    }

    public interface Sheet
    {
        string Name { get; }
        DrawingSheetSizeEnum Size { get; }
        PageOrientationTypeEnum Orientation { get; }
        TitleBlock TitleBlock { get; }
        Border Border { get; }
        void Activate();
        void AddTitleBlock(TitleBlockDefinition titleBlockDefinition);
        void AddBorder(BorderDefinition borderDefinition);
        void Update();
    }

    public interface TitleBlock
    {
        string Name { get; }
        void Delete();
    }

    public interface Border
    {
        string Name { get; }
        void Delete();
    }

    public interface TitleBlockDefinitions : IEnumerable
    {
        int Count { get; }
        TitleBlockDefinition this[object index] { get; }
    }

    public interface TitleBlockDefinition
    {
        string Name { get; }
        void Delete();
        TitleBlockDefinition CopyTo(_DrawingDocument targetDocument, bool replaceExisting);
    }

    public interface BorderDefinitions : IEnumerable
    {
        int Count { get; }
        BorderDefinition this[object index] { get; }
    }

    public interface BorderDefinition
    {
        string Name { get; }
        void Delete();
        BorderDefinition CopyTo(_DrawingDocument targetDocument, bool replaceExisting);
    }

    public interface TransientObjects
    {
        NameValueMap CreateNameValueMap();
        TranslationContext CreateTranslationContext();
        DataMedium CreateDataMedium();
    }

    public interface NameValueMap : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string name] { get; set; }
        void Add(string name, object value);
    }

    public interface TranslationContext
    {
        IOMechanismEnum Type { get; set; }
    }

    public interface DataMedium
    {
        string FileName { get; set; }
    }

    public interface ApplicationAddIns
    {
        ApplicationAddInsItemById ItemById { get; }
    }

    // ApplicationAddIns.ItemById[clientId]
    public interface ApplicationAddInsItemById
    {
        ApplicationAddIn this[string clientId] { get; }
    }

    public interface ApplicationAddIn
    {
    }

    public interface TranslatorAddIn : ApplicationAddIn
    {
        TranslatorHasSaveCopyAsOptions HasSaveCopyAsOptions { get; }
        void SaveCopyAs(object sourceObject, TranslationContext context, NameValueMap options, DataMedium targetData);
    }

    // TranslatorAddIn.HasSaveCopyAsOptions[sourceObject, context, options]
    public interface TranslatorHasSaveCopyAsOptions
    {
        bool this[object sourceObject, TranslationContext context, NameValueMap options] { get; }
    }

    public interface UserInterfaceManager
    {
        RibbonsBase Ribbons { get; }
        bool UserInteractionDisabled { get; set; }
    }

    public interface RibbonPanels : IEnumerable
    {
        RibbonPanelBase Add(string displayName, string internalName, string clientId, string targetPanelInternalName, bool insertBeforeTargetPanel);
    }

    public interface CommandControls : IEnumerable
    {
        void AddButton(ButtonDefinition buttonDefinition, bool useLargeIcon, bool showText);
    }

    public interface CommandManager
    {
        ControlDefinitions ControlDefinitions { get; }
    }

    public interface ControlDefinitions
    {
        ButtonDefinition AddButtonDefinition(string displayName, string internalName, string clientId, string descriptionText, string toolTipText);
    }

    public delegate void ButtonDefinitionExecuteHandler(NameValueMap context);

    public interface ButtonDefinition
    {
        string DisplayName { get; }
        string InternalName { get; }
        event ButtonDefinitionExecuteHandler OnExecute;
    }

    public enum BOMStructureEnum
    {
        // MyGrid takes the value less kDefaultBOMStructure as the image index of each structure, in this order.
        kDefaultBOMStructure = 51969,
        kNormalBOMStructure = 51970,
        kPhantomBOMStructure = 51971,
        kReferenceBOMStructure = 51972,
        kPurchasedBOMStructure = 51973,
        kInseparableBOMStructure = 51974,
        kVariesBOMStructure = 51975
    }

    public enum ObjectTypeEnum
    {
        /// <summary>
        /// The part document is number 1 here, unlike Inventor's ObjectTypeEnum, where
        /// kPartDocumentObject is 12290. Code that compares these numbers, rather than the names,
        /// behaves differently against the real host.
        /// </summary>
        kPartDocumentObject = 1,
        kSaveOptionsObject = 2
    }

    public enum DocumentTypeEnum
    {
        /// <summary>
        /// Numbered 1 to 3 here, unlike Inventor, where part, assembly and drawing documents are
        /// 12290, 12291 and 12292. Only comparisons by name give the same result against the real
        /// host.
        /// </summary>
        kPartDocumentObject = 1,
        kAssemblyDocumentObject = 2,
        kDrawingDocumentObject = 3
    }

    public enum StyleLocationEnum
    {
        kLocalStyleLocation = 1,
        kLibraryStyleLocation = 2
    }

    public enum OLEDocumentTypeEnum
    {
        kOLEDocumentLinkObject = 1,
        kOLEDocumentEmbeddingObject = 2
    }

    public enum IOMechanismEnum
    {
        kFileBrowseIOMechanism = 1
    }

    public enum DWFPublishModeEnum
    {
        kCustomDWFPublish = 1
    }

    // MySheet shows the name without its first letter ("kA3" reads "A3").
    public enum DrawingSheetSizeEnum
    {
        kA0 = 1,
        kA1 = 2,
        kA2 = 3,
        kA3 = 4,
        kA4 = 5,
        kCustomFormat = 6
    }
}
