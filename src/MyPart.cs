/*
 * Builds one flat record from either a CAD document or a virtual component inside an assembly,
 * giving both the same name, path, part number, material and attribute properties. The two
 * constructors fill these from different sources, and IsVirtual records which one ran. Attribute
 * lists, part numbers and the drawing type come from MyCad helpers. Index is never set by either
 * constructor, so it stays 0 until a caller assigns it.
 */
using Inventor;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MegaPart
{
    public class MyPart
    {
        /// <summary>
        /// MyPartクラスは、ドキュメント・バーチャルコンポーネントの属性情報を保持する
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyPart(Document doc)
        {
            // Name and Type split the full file name, for example parts\bolt.ipt gives Name "bolt"
            // and Type ".ipt".
            IsVirtual = false;
            Document = doc;
            Path = doc.FullFileName;
            Name = System.IO.Path.GetFileNameWithoutExtension(Path);
            Type = System.IO.Path.GetExtension(Path);
            Type1 = MyCad.GetDrawingType(Path);
            Attributes = MyCad.GetAttributes(doc);
            PART_NO = MyCad.GetPartNumber(doc);
            // Starting with an empty list means documents that are not parts get an empty
            // Materials list rather than null, and Material, Material1 and IsConst keep their
            // defaults.
            Materials = new List<string>();
            if (doc is PartDocument part)
            {
                // For parts the material names keep the document's own order and are not sorted.
                Materials = part.Materials.Cast<Material>().Select(x => x.Name).ToList();
                // Material and Material1 start equal to the part's current material; they are
                // separate properties and can differ once either is changed.
                Material1 = Material = part.ComponentDefinition.Material.Name;
                IsConst = part.ComponentDefinition.IsContentMember;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyPart(VirtualComponentDefinition vcom, string name)
        {
            IsVirtual = true;
            Document = vcom.Document as Document;
            // The name is cut at its first colon only when that colon is past position 0, for
            // example "Bolt:1" becomes "Bolt", while ":1" or "Bolt" stay whole.
            var n = name.IndexOf(':');
            Name = n > 0 ? name.Substring(0, n) : name;
            // The path is the owning document's file name plus MC.Pilcrow plus Name, so virtual
            // components in one assembly get distinct paths only when their names differ; Type and
            // Type1 stay null here.
            Path = Document.FullFileName + MC.Pilcrow + Name;
            Attributes = MyCad.GetAttributes(vcom);
            PART_NO = MyCad.GetPartNumber(vcom);
            Materials = new List<string>();
            // Materials are filled only when the owning document is an assembly, and unlike the
            // part branch they are sorted alphabetically.
            if (vcom.Document is AssemblyDocument assembly)
            {
                Materials = assembly.Materials.Cast<Material>().Select(x => x.Name).OrderBy(x => x).ToList();
                // A component with no material gives null for both Material and Material1.
                var mat = vcom.Material?.Name;
                Material = mat;
                Material1 = mat;
            }
        }
        private int _Index;
        private string _Name;
        private string _Path;
        private string _Type;
        private string _Type1;
        private string _PART_NO;
        private string _Material;
        private string _Material1;
        private List<string> _Materials;
        private bool _IsConst;
        private bool _IsVirtual;
        private Document _Document;
        private List<MyAttr> _Attributes;

        /// <summary>
        /// Marked read-only for component-model consumers such as property grids, though code can
        /// still set it.
        /// </summary>
        [ReadOnly(true)]
        public int Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Index;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Index = value;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Name = value;
        }

        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Path;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Path = value;
        }

        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Type;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Type = value;
        }

        public string Type1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Type1;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Type1 = value;
        }

        public string PART_NO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _PART_NO;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _PART_NO = value;
        }

        public string Material
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Material;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Material = value;
        }

        public string Material1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Material1;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Material1 = value;
        }

        public List<string> Materials
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Materials;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Materials = value;
        }

        public bool IsConst
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsConst;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _IsConst = value;
        }

        public bool IsVirtual
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsVirtual;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _IsVirtual = value;
        }

        public Document Document
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Document;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Document = value;
        }

        public List<MyAttr> Attributes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Attributes;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _Attributes = value;
        }
    }
}
