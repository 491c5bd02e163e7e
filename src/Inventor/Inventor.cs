/*
 * Declares COM interop views of the host application's automation objects, so managed code can
 * read a part document's file name, property sets, material and bill-of-materials setting, walk
 * the ribbon down to a panel's command controls, and read referenced-file descriptors and save
 * options. Every interface here is dispatch-only and marked with TypeIdentifier, so the runtime
 * treats it as equivalent to the matching type in the host's type library and routes each member
 * call through IDispatch by its DispId. Objects come from the host and are reached by following
 * properties: a document yields its definition and property sets, a set yields properties, ribbons
 * yield tabs, and tabs yield panels.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor {
    /// <summary>
    /// The scope GUID and type name make this embedded enum equivalent to the host's enum. Only the
    /// integer values cross COM, so each member must keep its number or the host receives a
    /// different option.
    /// </summary>
    [TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.PageOrientationTypeEnum")]
    [Guid("D88801EB-263B-11D4-B7A8-0060B0F159EF")]
    public enum PageOrientationTypeEnum {
        kDefaultPageOrientation = 10241,
        kLandscapePageOrientation = 10242,
        kPortraitPageOrientation = 10243,
    }

    /// <summary>
    /// Reached through PartDocument.ComponentDefinition. The Guid is what the runtime matches
    /// against the host's interface, so it must not change.
    /// </summary>
    [ComImport, Guid("DA33F1A3-7C3F-11D3-B794-0060B0F159EF")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface PartComponentDefinition {
        /// <summary>
        /// Each DispId must equal the host's dispatch id for the member. The same id is repeated on
        /// every accessor, and a wrong value would invoke another member or fail at call time
        /// rather than at compile time.
        /// </summary>
        [ DispId(67113282)]
        BOMStructureEnum BOMStructure {
            [DispId(67113282)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(67113282)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Both accessors marshal the value as a COM interface pointer, so only an object handed
        /// out by the host, such as one from PartDocument.Materials, can be assigned.
        /// </summary>
        [DispId(83886602)]
        Material Material {
            [DispId(83886602)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(83886602)]
            [param: In, MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// No setter is declared, so assigning this flag from managed code does not compile.
        /// </summary>
        [DispId(83886628)]
        bool IsContentMember {
            [DispId(83886628)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// DefaultMember together with DispId 0 on Type makes the object type the default value that
    /// late-bound callers get when they use the object itself.
    /// </summary>
    [Guid("29F0D463-C114-11D2-B77F-0060B0F159EF")]
    [ComImport()]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMember("Type")]
    public interface PartDocument {
        [DispId(0)]
        ObjectTypeEnum Type {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Strings cross as BSTRs in both directions, so the setter hands the host a new BSTR copy
        /// of the managed string.
        /// </summary>
        [DispId(50332162)]
        string FullFileName {
            [DispId(50332162)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(50332162)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Entry point to the document's metadata; the sets it holds are used through the
        /// PropertySet interface below.
        /// </summary>
        [DispId(50332191)]
        PropertySets PropertySets {
            [DispId(50332191)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(83886338)]
        PartComponentDefinition ComponentDefinition {
            [DispId(83886338)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(83886341)]
        Materials Materials {
            [DispId(83886341)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Values are sent as plain integers like the other embedded enum, so they must match the
    /// host's numbering.
    /// </summary>
    [TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.PrintRangeEnum")]
    [Guid("9725E785-E41E-472F-B24F-2E1D574F78A0")]
    public enum PrintRangeEnum {
        kPrintCurrentSheet = 14081,
        kPrintAllSheets = 14082,
        kPrintSheetRange = 14083,
    }

    [Guid("73F35CC9-ED6E-11D2-B785-0060B0F159EF")]
    [ComImport()]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Property {
        [DispId(50339074)]
        string Name {
            [DispId(50339074)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Marshalled as a VARIANT. A boxed int, double, bool, string or DateTime becomes the
        /// matching variant type on set, and get returns a boxed value that callers must cast.
        /// </summary>
        [DispId(50339075)]
        object Value {
            [DispId(50339075)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(50339075)]
            [param: In, MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(50339076)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Delete();

        [DispId(50339078)]
        string DisplayName {
            [DispId(50339078)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(50339078)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

    }

    [ComImport, Guid("73F35CC7-ED6E-11D2-B785-0060B0F159EF")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface PropertySet : IEnumerable {
        /// <summary>
        /// PropValue is required. When Name or PropId is left out, C# passes Type.Missing for the
        /// optional object parameters, which COM receives as an absent argument.
        /// </summary>
        [DispId(50338563)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        Property Add([In, MarshalAs(UnmanagedType.Struct)] object PropValue, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Name, [Optional, In, MarshalAs(UnmanagedType.Struct)] object PropId);

        /// <summary>
        /// DispId 0 makes this the set's default member. The index travels as a VARIANT, so the
        /// caller chooses its type, such as a string name or an integer position.
        /// </summary>
        [DispId(0)]
        Property this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// SpecialName and the get_ prefix mark this as the getter of a named indexed property,
        /// which a C# indexer cannot express. Callers invoke it directly with the integer property
        /// id.
        /// </summary>
        [DispId(50338566)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        Property get_ItemByPropId([In] int PropId);

        /// <summary>
        /// DispId -4 is the standard COM enumerator id. The custom marshaler wraps the returned
        /// variant enumerator as an IEnumerator, and the new modifier hides the IEnumerable method,
        /// so foreach over a PropertySet binds to this member and yields Property objects as
        /// object.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();

        [DispId(50338570)]
        string Name {
            [DispId(50338570)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Carries only the resolved path of a file that a document references.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeIdentifier, Guid("9E0BA9CA-E916-11D2-B785-0060B0F159EF")]
    public interface ReferencedFileDescriptor {
        [DispId(50337544)]
        string FullFileName {
            [DispId(50337544)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Describes an embedded or linked OLE reference. FileDescriptor exposes the host's general
    /// file descriptor for the same reference.
    /// </summary>
    [ComImport()]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9CAF989F-33EA-11D3-B78F-0060B0F159EF")]
    public interface ReferencedOLEFileDescriptor {
        [DispId(50342402)]
        OLEDocumentTypeEnum OLEDocumentType {
            [DispId(50342402)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(50342405)]
        string FullFileName {
            [DispId(50342405)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(50342415)]
        FileDescriptor FileDescriptor {
            [DispId(50342415)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// One step in the ribbon chain: Ribbons[index] gives a Ribbon, its RibbonTabs gives tabs, each
    /// tab gives RibbonPanels, and a panel gives CommandControls.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("3AB23287-16A5-4B3B-964B-00C27869CD23"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Ribbon {
        [DispId(50424323)]
        RibbonTabs RibbonTabs {
            [DispId(50424323)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// End of the ribbon chain. CommandControls is the collection that holds the buttons placed on
    /// this panel.
    /// </summary>
    [Guid("916EFE1C-6493-4712-92D7-CD789914321A")]
    [ComImport]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface RibbonPanel {
        [DispId(50425347)]
        CommandControls CommandControls {
            [DispId(50425347)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Middle of the ribbon chain. Panels are reached only through this property.
    /// </summary>
    [ComImport, Guid("734FDACC-45FD-487A-AC60-02CE0522FF00"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface RibbonTab {
        [DispId(50424835)]
        RibbonPanels RibbonPanels {
            [DispId(50424835)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Enumerable through the inherited IEnumerable. The DispId 0 indexer takes a VARIANT index, so
    /// the caller chooses whether to pass a name or a position.
    /// </summary>
    [TypeIdentifier, Guid("1CE97D79-6535-4D0F-9A51-57734766BEDC"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface RibbonTabs : IEnumerable {
        [DispId(0)]
        RibbonTab this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// Top of the ribbon chain, indexed the same way as RibbonTabs through a DispId 0 default
    /// member.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    [Guid("4AA83B95-08F8-4415-9397-4BB5E8103290")]
    public interface Ribbons : IEnumerable {
        [DispId(0)]
        Ribbon this[[In, MarshalAs(UnmanagedType.Struct)] object Index] {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

    }

    /// <summary>
    /// As with PartDocument, Type under DispId 0 is the default member for late-bound callers.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier]
    [Guid("A6EC8B79-931A-409E-90CE-3EE28CB9F9F4")]
    [DefaultMember("Type")]
    public interface SaveOptions {
        [DispId(0)]
        ObjectTypeEnum Type {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Read and write. A C# bool crosses IDispatch as a VARIANT_BOOL, so true and false keep
        /// their meaning on the host side.
        /// </summary>
        [DispId(50408962)]
        bool PromptSaveForMigration {
            [DispId(50408962)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            get;
            [DispId(50408962)]
            [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            set;
        }

    }
}
