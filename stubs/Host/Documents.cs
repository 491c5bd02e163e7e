// Stand-in for the CAD host's documents: the open documents, parts, assemblies with their
// occurrences and virtual components, property sets, materials and file references. Each document
// is read from and written to a text file (see Format.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventor;

namespace Host
{
    public class HostDocuments : Documents
    {
        private readonly HostApplication app;
        private readonly List<HostDocument> open = new List<HostDocument>();

        public HostDocuments(HostApplication app)
        {
            this.app = app;
        }

        public Document this[string fullDocumentName]
        {
            get
            {
                var doc = Find(fullDocumentName);
                if (doc == null)
                {
                    throw new ArgumentException("The document is not open: " + fullDocumentName);
                }
                return doc.Facade;
            }
        }

        public HostDocument Find(string path)
        {
            string full = HostPath.Full(path);
            return open.FirstOrDefault(a => HostPath.Same(a.FullFileName, full));
        }

        // The open document of this path, else the document read from its file, else null.
        public HostDocument Resolve(string path)
        {
            var doc = Find(path);
            if (doc != null)
            {
                return doc;
            }
            string full = HostPath.Full(path);
            if (!System.IO.File.Exists(full))
            {
                return null;
            }
            doc = HostFormat.Read(app, full);
            open.Add(doc);
            return doc;
        }

        public Document Open(string fullDocumentName, bool openVisible)
        {
            var doc = Resolve(fullDocumentName);
            if (doc == null)
            {
                throw new FileNotFoundException("No such document file", fullDocumentName);
            }
            if (openVisible)
            {
                doc.Activate();
            }
            return doc.Facade;
        }

        /// <summary>
        /// The options are ignored, so this opens exactly as Open does; Inventor applies them.
        /// </summary>
        public Document OpenWithOptions(string fullDocumentName, NameValueMap options, bool openVisible)
        {
            return Open(fullDocumentName, openVisible);
        }

        public void Remove(HostDocument doc)
        {
            open.Remove(doc);
            if (app.Active == doc)
            {
                app.Active = open.LastOrDefault(a => a.Visible);
            }
        }
    }

    public abstract class HostDocument : Document
    {
        protected HostDocument(HostApplication app, string fullFileName)
        {
            App = app;
            FullFileName = fullFileName;
            Sets = new HostPropertySets(this, this);
        }

        public HostApplication App { get; }
        public string FullFileName { get; set; }
        public bool Dirty { get; set; }
        // The object the add-in is given for this document.
        public virtual Document Facade => this;
        public bool Visible { get; set; }
        public HostPropertySets Sets { get; }

        public string DisplayName => Path.GetFileName(FullFileName);
        public PropertySets PropertySets => Sets;
        public AttributeSets AttributeSets => new HostAttributeSets(this);
        public DocumentFile File => new HostDocumentFile(References());
        public ThumbnailPicture Thumbnail => new HostThumbnail();
        public virtual bool IsContentMember => false;

        // The files this document refers to directly, one descriptor per file.
        public abstract List<HostFileDescriptor> References();

        // Points every reference to oldPath at newPath.
        public abstract void ReplaceReference(string oldPath, string newPath);

        public IEnumerable AllReferencedDocuments
        {
            get
            {
                var list = new List<HostDocument>();
                var queue = new Queue<HostDocument>();
                queue.Enqueue(this);
                while (queue.Count > 0)
                {
                    foreach (var reference in queue.Dequeue().References())
                    {
                        var doc = App.Docs.Resolve(reference.FullFileName);
                        if (doc != null && doc != this && !list.Contains(doc))
                        {
                            list.Add(doc);
                            queue.Enqueue(doc);
                        }
                    }
                }
                return list.Select(a => a.Facade).ToList();
            }
        }

        public void Activate()
        {
            Visible = true;
            App.Active = this;
        }

        /// <summary>
        /// Does nothing here; in Inventor it recomputes the document.
        /// </summary>
        public void Update2(bool acceptErrorsAndContinue)
        {
        }

        public void Save()
        {
            HostFormat.Write(this, FullFileName);
            Dirty = false;
        }

        /// <summary>
        /// documentsToSave is ignored, so only the saveDependents flag decides which referenced
        /// documents are saved. In Inventor that argument picks the documents to save.
        /// </summary>
        public void Save2(bool saveDependents, object documentsToSave)
        {
            if (saveDependents)
            {
                foreach (Document doc in AllReferencedDocuments)
                {
                    var hostDoc = App.Docs.Find(doc.FullFileName);
                    if (hostDoc.Dirty)
                    {
                        hostDoc.Save();
                    }
                }
            }
            Save();
        }

        // A copy leaves this document at its path; otherwise the document takes the new path.
        public void SaveAs(string fileName, bool saveCopyAs)
        {
            string full = HostPath.Full(fileName);
            var other = App.Docs.Find(full);
            if (other != null && other != this)
            {
                throw new IOException("Another open document has this path: " + full);
            }
            HostFormat.Write(this, full);
            if (!saveCopyAs)
            {
                FullFileName = full;
                Dirty = false;
            }
        }

        // A modified document is saved without a question while SilentOperation is on; otherwise
        // the user is asked, and No drops the changes.
        public void Close(bool skipSave = false)
        {
            if (!skipSave && Dirty && (App.SilentOperation
                || MessageBox.Show("Save changes to " + DisplayName + "?", "Stand-in CAD host", MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                Save();
            }
            App.Docs.Remove(this);
        }

        /// <summary>
        /// Does nothing here, while in Inventor it releases the document's reference so the
        /// document can be dropped from memory.
        /// </summary>
        public void ReleaseReference()
        {
        }
    }

    public class HostPart : HostDocument
    {
        // Typed Document: the compiler cannot convert a class that implements an embedded type
        // to an interface, so the conversions below go through object.
        private readonly Document facade;

        public HostPart(HostApplication app, string fullFileName) : base(app, fullFileName)
        {
            Mats = new HostMaterials(this);
            Def = new HostPartDefinition(this);
            facade = (Document)(object)new HostPartDocument(this);
        }

        public HostMaterials Mats { get; }
        public HostPartDefinition Def { get; }

        public override Document Facade => facade;
        public override bool IsContentMember => Def.ContentMember;

        public override List<HostFileDescriptor> References()
        {
            return new List<HostFileDescriptor>();
        }

        public override void ReplaceReference(string oldPath, string newPath)
        {
        }
    }

    // A part as the add-in sees it: a part document (through PartDocumentBase) and a document.
    public class HostPartDocument : PartDocumentBase, Document
    {
        private readonly HostPart part;

        public HostPartDocument(HostPart part)
        {
            this.part = part;
        }

        public override ObjectTypeEnum Type => ObjectTypeEnum.kPartDocumentObject;
        public override PropertySets PropertySets => part.PropertySets;
        public override PartComponentDefinitionBase ComponentDefinition => part.Def;
        public override Materials Materials => part.Mats;

        public override string FullFileName
        {
            get
            {
                return part.FullFileName;
            }
            set
            {
                part.FullFileName = value;
            }
        }

        public string DisplayName => part.DisplayName;
        public AttributeSets AttributeSets => part.AttributeSets;
        public IEnumerable AllReferencedDocuments => part.AllReferencedDocuments;
        public DocumentFile File => part.File;
        public ThumbnailPicture Thumbnail => part.Thumbnail;

        public void Activate()
        {
            part.Activate();
        }

        public void Update2(bool acceptErrorsAndContinue)
        {
            part.Update2(acceptErrorsAndContinue);
        }

        public void Save()
        {
            part.Save();
        }

        public void Save2(bool saveDependents, object documentsToSave)
        {
            part.Save2(saveDependents, documentsToSave);
        }

        public void SaveAs(string fileName, bool saveCopyAs)
        {
            part.SaveAs(fileName, saveCopyAs);
        }

        public void Close(bool skipSave = false)
        {
            part.Close(skipSave);
        }

        public void ReleaseReference()
        {
            part.ReleaseReference();
        }
    }

    public class HostPartDefinition : PartComponentDefinitionBase, ComponentDefinition
    {
        private readonly HostPart part;
        private BOMStructureEnum bom = BOMStructureEnum.kNormalBOMStructure;
        private string materialName;

        public HostPartDefinition(HostPart part)
        {
            this.part = part;
        }

        public Document Document => part.Facade;
        public bool ContentMember { get; set; }
        public override bool IsContentMember => ContentMember;

        public string MaterialName
        {
            get
            {
                return materialName;
            }
            set
            {
                materialName = value;
                part.Dirty = true;
            }
        }

        public override BOMStructureEnum BOMStructure
        {
            get
            {
                return bom;
            }
            set
            {
                bom = value;
                part.Dirty = true;
            }
        }

        public override Material Material
        {
            get
            {
                return part.Mats.Get(materialName);
            }
            set
            {
                MaterialName = value.Name;
            }
        }
    }

    public class HostAssembly : HostDocument, AssemblyDocument
    {
        public HostAssembly(HostApplication app, string fullFileName) : base(app, fullFileName)
        {
            Mats = new HostMaterials(this);
            Def = new HostAssemblyDefinition(this);
        }

        public HostMaterials Mats { get; }
        public HostAssemblyDefinition Def { get; }

        public AssemblyComponentDefinition ComponentDefinition => Def;
        public Materials Materials => Mats;

        public override List<HostFileDescriptor> References()
        {
            return Def.Items.Where(a => a.FilePath != null)
                .Select(a => a.FilePath)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(a => new HostFileDescriptor(this, a))
                .ToList();
        }

        public override void ReplaceReference(string oldPath, string newPath)
        {
            foreach (var occurrence in Def.Items.Where(a => a.FilePath != null && HostPath.Same(a.FilePath, oldPath)))
            {
                occurrence.Repoint(newPath);
            }
        }

        // The name an occurrence takes when its name is cleared: "<component>:<first free number>".
        public string DefaultName(HostOccurrence occurrence)
        {
            string name = occurrence.Virtual != null ? occurrence.Virtual.DisplayName : Path.GetFileNameWithoutExtension(occurrence.FilePath);
            int n = 1;
            while (Def.Items.Any(a => a != occurrence && a.Name == name + ":" + n))
            {
                n++;
            }
            return name + ":" + n;
        }
    }

    public class HostAssemblyDefinition : AssemblyComponentDefinition
    {
        private readonly HostAssembly assembly;
        private BOMStructureEnum bom = BOMStructureEnum.kNormalBOMStructure;

        public HostAssemblyDefinition(HostAssembly assembly)
        {
            this.assembly = assembly;
        }

        public List<HostOccurrence> Items { get; } = new List<HostOccurrence>();

        public Document Document => assembly;
        public ComponentOccurrences Occurrences => new HostOccurrenceList(Items);

        public BOMStructureEnum BOMStructure
        {
            get
            {
                return bom;
            }
            set
            {
                bom = value;
                assembly.Dirty = true;
            }
        }
    }

    // Occurrences of an assembly, sub-occurrences and leaf occurrences; positions count from 1.
    public class HostOccurrenceList : ComponentOccurrences, ComponentOccurrencesEnumerator
    {
        private readonly List<HostOccurrence> items;

        public HostOccurrenceList(List<HostOccurrence> items)
        {
            this.items = items;
        }

        public int Count => items.Count;
        public ComponentOccurrence this[int index] => items[index - 1];

        /// <summary>
        /// This returns the nested assemblies' own occurrence objects, so a leaf's name and parent
        /// are those within its own assembly. Inventor returns proxies placed in the context of
        /// this assembly.
        /// </summary>
        public ComponentOccurrencesEnumerator AllLeafOccurrences
        {
            get
            {
                var leaves = new List<HostOccurrence>();
                foreach (var occurrence in items)
                {
                    var sub = occurrence.RefDoc as HostAssembly;
                    if (sub != null)
                    {
                        leaves.AddRange(((HostOccurrenceList)sub.Def.Occurrences.AllLeafOccurrences).items);
                    }
                    else
                    {
                        leaves.Add(occurrence);
                    }
                }
                return new HostOccurrenceList(leaves);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToList().GetEnumerator();
        }
    }

    public class HostOccurrence : ComponentOccurrence
    {
        private string name;
        private BOMStructureEnum bom = BOMStructureEnum.kDefaultBOMStructure;

        public HostOccurrence(HostAssembly assembly, string name)
        {
            Assembly = assembly;
            this.name = name;
            Visible = true;
        }

        public HostAssembly Assembly { get; }
        // The referenced file, or null for a virtual component.
        public string FilePath { get; set; }
        public HostVirtualDefinition Virtual { get; set; }
        public bool Suppressed { get; set; }
        public bool Excluded { get; set; }
        public bool Visible { get; set; }

        // Setting an empty name gives the occurrence its default name.
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = string.IsNullOrEmpty(value) ? Assembly.DefaultName(this) : value;
                Assembly.Dirty = true;
            }
        }

        public BOMStructureEnum BOMStructure
        {
            get
            {
                return bom;
            }
            set
            {
                bom = value;
                Assembly.Dirty = true;
            }
        }

        public HostDocument RefDoc => FilePath == null ? null : Assembly.App.Docs.Resolve(FilePath);
        public bool ReferenceMissing => FilePath != null && RefDoc == null;

        public ComponentDefinition Definition
        {
            get
            {
                if (Virtual != null)
                {
                    return Virtual;
                }
                var doc = RefDoc;
                if (doc is HostPart part)
                {
                    return (ComponentDefinition)(object)part.Def;
                }
                if (doc is HostAssembly assembly)
                {
                    return assembly.Def;
                }
                return null;
            }
        }

        public DocumentTypeEnum DefinitionDocumentType => RefDoc is HostAssembly ? DocumentTypeEnum.kAssemblyDocumentObject : DocumentTypeEnum.kPartDocumentObject;
        public DocumentDescriptor ReferencedDocumentDescriptor => FilePath == null ? null : new HostDocumentDescriptor(this);
        public ReferencedFileDescriptorBase ReferencedFileDescriptor => FilePath == null ? null : new HostFileDescriptor(Assembly, FilePath);
        /// <summary>
        /// Always null, even for occurrences reached through SubOccurrences or AllLeafOccurrences,
        /// whose Inventor proxies name their parent.
        /// </summary>
        public ComponentOccurrence ParentOccurrence => null;

        /// <summary>
        /// This is the sub-assembly's own occurrence list, shared with it, not proxies in this
        /// assembly's context as in Inventor.
        /// </summary>
        public ComponentOccurrencesEnumerator SubOccurrences
        {
            get
            {
                var sub = RefDoc as HostAssembly;
                return new HostOccurrenceList(sub == null ? new List<HostOccurrence>() : sub.Def.Items);
            }
        }

        /// <summary>
        /// Does nothing here; in Inventor it starts in-place editing of the occurrence.
        /// </summary>
        public void Edit()
        {
        }

        // Points this occurrence, or every occurrence of the same file in the assembly, at another file.
        public void Replace(string fileName, bool replaceAll)
        {
            string full = HostPath.Full(fileName);
            if (!System.IO.File.Exists(full) && Assembly.App.Docs.Find(full) == null)
            {
                throw new FileNotFoundException("No such document file", fileName);
            }
            // The replacing document is loaded, so it is open like every referenced document.
            Assembly.App.Docs.Resolve(full);
            if (replaceAll && FilePath != null)
            {
                Assembly.ReplaceReference(FilePath, full);
            }
            else
            {
                Repoint(full);
            }
        }

        public void Replace2(string fileName, bool replaceAll, object options, object reserved)
        {
            Replace(fileName, replaceAll);
        }

        // An occurrence named after its old file ("Bolt:1") takes the new file's name ("Nut:1").
        public void Repoint(string newPath)
        {
            string full = HostPath.Full(newPath);
            if (FilePath != null)
            {
                string oldName = Path.GetFileNameWithoutExtension(FilePath) + ":";
                if (name.StartsWith(oldName, StringComparison.OrdinalIgnoreCase))
                {
                    name = Path.GetFileNameWithoutExtension(full) + ":" + name.Substring(oldName.Length);
                }
            }
            FilePath = full;
            Virtual = null;
            Assembly.Dirty = true;
        }
    }

    public class HostDocumentDescriptor : DocumentDescriptor
    {
        private readonly HostOccurrence occurrence;

        public HostDocumentDescriptor(HostOccurrence occurrence)
        {
            this.occurrence = occurrence;
        }

        public bool ReferenceMissing => occurrence.ReferenceMissing;
        public object ReferencedDocument => occurrence.RefDoc == null ? null : occurrence.RefDoc.Facade;
    }

    public class HostVirtualDefinition : VirtualComponentDefinition
    {
        private string displayName;
        private string materialName;
        private BOMStructureEnum bom = BOMStructureEnum.kNormalBOMStructure;

        public HostVirtualDefinition(HostAssembly assembly, string displayName)
        {
            Assembly = assembly;
            this.displayName = displayName;
            Sets = new HostPropertySets(assembly, this);
        }

        public HostAssembly Assembly { get; }
        public HostPropertySets Sets { get; }

        public Document Document => Assembly;
        public PropertySets PropertySets => Sets;

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                Assembly.Dirty = true;
            }
        }

        public string MaterialName
        {
            get
            {
                return materialName;
            }
            set
            {
                materialName = value;
                Assembly.Dirty = true;
            }
        }

        public BOMStructureEnum BOMStructure
        {
            get
            {
                return bom;
            }
            set
            {
                bom = value;
                Assembly.Dirty = true;
            }
        }

        // A virtual component may have no material.
        public Material Material
        {
            get
            {
                return materialName == null ? null : Assembly.Mats.Get(materialName);
            }
            set
            {
                MaterialName = value == null ? null : value.Name;
            }
        }
    }

    public class HostMaterials : Materials
    {
        private readonly HostDocument owner;

        public HostMaterials(HostDocument owner)
        {
            this.owner = owner;
        }

        public List<HostMaterial> Items { get; } = new List<HostMaterial>();

        public HostMaterial Add(string name, StyleLocationEnum location)
        {
            var material = new HostMaterial(owner, name, location);
            Items.Add(material);
            return material;
        }

        // The material of this name; a name not in the list is added as a local material.
        public HostMaterial Get(string name)
        {
            // Inventor's Materials collection throws for an unknown name instead of adding one.
            var material = Items.FirstOrDefault(a => a.Name == name);
            return material ?? Add(name, StyleLocationEnum.kLocalStyleLocation);
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class HostMaterial : Material
    {
        private readonly HostDocument owner;

        public HostMaterial(HostDocument owner, string name, StyleLocationEnum location)
        {
            this.owner = owner;
            Name = name;
            StyleLocation = location;
        }

        public string Name { get; }
        public StyleLocationEnum StyleLocation { get; private set; }

        public void ConvertToLocal()
        {
            if (StyleLocation != StyleLocationEnum.kLocalStyleLocation)
            {
                StyleLocation = StyleLocationEnum.kLocalStyleLocation;
                owner.Dirty = true;
            }
        }
    }

    // Every document and virtual component has the four property sets the add-in reads.
    public class HostPropertySets : PropertySets
    {
        private readonly object parent;

        public HostPropertySets(HostDocument owner, object parent)
        {
            Owner = owner;
            this.parent = parent;
            foreach (string name in HostFormat.StandardSetNames())
            {
                GetOrAdd(name);
            }
        }

        public HostDocument Owner { get; }
        public object Parent => parent is HostDocument doc ? doc.Facade : parent;
        public List<HostPropertySet> Items { get; } = new List<HostPropertySet>();

        // By 1-based position or by name; null when there is no such set.
        public PropertySetBase this[object index]
        {
            // Inventor throws for a missing set where this gives null.
            get
            {
                if (index is int i)
                {
                    return i >= 1 && i <= Items.Count ? Items[i - 1] : null;
                }
                string name = index as string;
                return Items.FirstOrDefault(a => a.Name == name) ?? Items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public HostPropertySet GetOrAdd(string name)
        {
            var set = Items.FirstOrDefault(a => a.Name == name);
            if (set == null)
            {
                set = new HostPropertySet(Owner, name);
                Items.Add(set);
            }
            return set;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class HostPropertySet : PropertySetBase
    {
        private readonly string name;

        public HostPropertySet(HostDocument owner, string name)
        {
            Owner = owner;
            this.name = name;
        }

        public HostDocument Owner { get; }
        public override string Name => name;
        public List<HostProperty> Items { get; } = new List<HostProperty>();

        /// <summary>
        /// propId is ignored, so the property can later be found only by name or position.
        /// </summary>
        public override PropertyBase Add(object propValue, object propName, object propId)
        {
            string name = propName as string;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A property needs a name.");
            }
            if (Items.Any(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("The property already exists: " + name);
            }
            var property = new HostProperty(this, name, name, propValue);
            Items.Add(property);
            Owner.Dirty = true;
            return property;
        }

        // By 1-based position or by name; null when there is no such property.
        public override PropertyBase this[object index]
        {
            // Inventor throws for a missing property where this gives null.
            get
            {
                if (index is int i)
                {
                    return i >= 1 && i <= Items.Count ? Items[i - 1] : null;
                }
                string name = index as string;
                return Items.FirstOrDefault(a => a.Name == name) ?? Items.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        // The stand-in keeps no property ids.
        public override PropertyBase ItemByPropId(int propId)
        {
            return null;
        }

        public override IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }
    }

    public class HostProperty : PropertyBase
    {
        private readonly HostPropertySet set;
        private object value;
        private string displayName;

        public HostProperty(HostPropertySet set, string name, string displayName, object value)
        {
            this.set = set;
            Name = name;
            this.displayName = displayName;
            this.value = value;
        }

        public override string Name { get; }

        public override object Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                set.Owner.Dirty = true;
            }
        }

        public override string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                set.Owner.Dirty = true;
            }
        }

        public override void Delete()
        {
            set.Items.Remove(this);
            set.Owner.Dirty = true;
        }
    }

    // A content centre part carries the content centre attribute set.
    public class HostAttributeSets : AttributeSets, AttributeSetNameIsUsed
    {
        private readonly HostDocument doc;

        public HostAttributeSets(HostDocument doc)
        {
            this.doc = doc;
        }

        public AttributeSetNameIsUsed NameIsUsed => this;
        /// <summary>
        /// Every other name reads as unused, since no attribute sets are kept; Inventor checks the
        /// document's actual sets.
        /// </summary>
        public bool this[string attributeSetName] => doc.IsContentMember && attributeSetName == "ContentCenterAttributeSet";
    }

    public class HostDocumentFile : DocumentFile
    {
        private readonly List<HostFileDescriptor> references;

        public HostDocumentFile(List<HostFileDescriptor> references)
        {
            this.references = references;
        }

        public IEnumerable ReferencedFileDescriptors => references;
    }

    // A file referenced by a document (an assembly's component file or a drawing's model).
    public class HostFileDescriptor : ReferencedFileDescriptorBase, FileDescriptor
    {
        private readonly HostDocument owner;
        private string path;

        public HostFileDescriptor(HostDocument owner, string fullFileName)
        {
            this.owner = owner;
            path = fullFileName;
        }

        public override string FullFileName => path;

        public void ReplaceReference(string fullFileName)
        {
            string full = HostPath.Full(fullFileName);
            owner.ReplaceReference(path, full);
            path = full;
            owner.Dirty = true;
        }
    }

    public class HostThumbnail : ThumbnailPicture
    {
        /// <summary>
        /// Always 0, so there is no picture behind it; Inventor's thumbnail holds the document's
        /// preview image.
        /// </summary>
        public int Handle => 0;
    }
}
