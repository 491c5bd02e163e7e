// Stand-in support for the stand-in host (stubs/Host): the host types that src/Inventor/Inventor.cs
// embeds (TypeIdentifier) cannot be named from another assembly, and Mono does not treat a second
// copy of them as the same type. These abstract classes, compiled into the add-in's assembly,
// implement those types; the stand-in host derives from them and names only these classes.
using System.Collections;

namespace Inventor
{
    public abstract class PartDocumentBase : PartDocument
    {
        public abstract ObjectTypeEnum Type { get; }
        public abstract string FullFileName { get; set; }
        public abstract PropertySets PropertySets { get; }
        public abstract PartComponentDefinitionBase ComponentDefinition { get; }
        public abstract Materials Materials { get; }

        PartComponentDefinition PartDocument.ComponentDefinition => ComponentDefinition;
    }

    public abstract class PartComponentDefinitionBase : PartComponentDefinition
    {
        public abstract BOMStructureEnum BOMStructure { get; set; }
        public abstract Material Material { get; set; }
        public abstract bool IsContentMember { get; }
    }

    public abstract class PropertySetBase : PropertySet
    {
        public abstract string Name { get; }
        public abstract PropertyBase this[object index] { get; }
        public abstract PropertyBase Add(object propValue, object propName, object propId);
        public abstract PropertyBase ItemByPropId(int propId);
        public abstract IEnumerator GetEnumerator();

        Property PropertySet.Add(object PropValue, object Name, object PropId) => Add(PropValue, Name, PropId);
        Property PropertySet.this[object Index] => this[Index];
        Property PropertySet.get_ItemByPropId(int PropId) => ItemByPropId(PropId);
    }

    public abstract class PropertyBase : Property
    {
        public abstract string Name { get; }
        public abstract object Value { get; set; }
        public abstract string DisplayName { get; set; }
        public abstract void Delete();
    }

    public abstract class ReferencedFileDescriptorBase : ReferencedFileDescriptor
    {
        public abstract string FullFileName { get; }
    }

    public abstract class SaveOptionsBase : SaveOptions
    {
        public abstract ObjectTypeEnum Type { get; }
        public abstract bool PromptSaveForMigration { get; set; }
    }

    public abstract class RibbonsBase : Ribbons
    {
        public abstract RibbonBase this[object index] { get; }
        public abstract IEnumerator GetEnumerator();

        Ribbon Ribbons.this[object Index] => this[Index];
    }

    public abstract class RibbonBase : Ribbon
    {
        public abstract RibbonTabsBase RibbonTabs { get; }

        RibbonTabs Ribbon.RibbonTabs => RibbonTabs;
    }

    public abstract class RibbonTabsBase : RibbonTabs
    {
        public abstract RibbonTabBase this[object index] { get; }
        public abstract IEnumerator GetEnumerator();

        RibbonTab RibbonTabs.this[object Index] => this[Index];
    }

    public abstract class RibbonTabBase : RibbonTab
    {
        public abstract RibbonPanels RibbonPanels { get; }
    }

    public abstract class RibbonPanelBase : RibbonPanel
    {
        public abstract CommandControls CommandControls { get; }
    }

    // The sheet orientation is given as the number of its PageOrientationTypeEnum value.
    public abstract class SheetBase : Sheet
    {
        public abstract string Name { get; }
        public abstract DrawingSheetSizeEnum Size { get; }
        public abstract int OrientationNumber { get; }
        public abstract TitleBlock TitleBlock { get; }
        public abstract Border Border { get; }
        public abstract void Activate();
        public abstract void AddTitleBlock(TitleBlockDefinition titleBlockDefinition);
        public abstract void AddBorder(BorderDefinition borderDefinition);
        public abstract void Update();

        public PageOrientationTypeEnum Orientation => (PageOrientationTypeEnum)OrientationNumber;
    }
}
