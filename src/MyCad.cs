/*
 * Connects grid and tree UI code to the running Inventor application held in MyAddin.Application.
 * It opens, finds and closes models and the .idw or .dwg drawings stored beside them, and reads
 * and writes iProperties in the four property sets named in Names. It also sets BOM structure and
 * material from iGrid rows, renames files and virtual parts, walks assemblies into component trees
 * and file lists, and exports drawing sheets to DWF, DWG, DXF, PDF and raster images. A row names
 * its target in the Model cell: either a file path, or "assembly path|virtual part name" for a
 * virtual component. A virtual component is found by matching the Name cell against the display
 * names of virtual definitions in that assembly. Several writers act only on cells marked with an
 * Aquamarine back colour, and long walks report each step through ProcessFinished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace MegaPart
{
    public static class MyCad
    {
        /// <summary>
        /// A public static delegate field rather than an event, so any code can assign or clear it.
        /// The methods below raise it many times per run, each time with a status text such as a
        /// file name, "BOM x" or "Update x". It serves as a progress feed, not only as an end
        /// signal.
        /// </summary>
        public static EventHandler<MyEventArgs> ProcessFinished;

        /// <summary>
        /// Raises ProcessFinished with a null sender. When no handler is assigned, the
        /// null-conditional call does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnProcessFinished(MyEventArgs e)
        {
            ProcessFinished?.Invoke(null, e);
        }

        /// <summary>
        /// Returns a document only if Inventor already has it open under filePath and never opens
        /// anything from disk. A lookup that throws is caught and treated as not open, giving null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document GetDocument(string filePath, bool activate = false)
        {
            try
            {
                return MyAddin.Application.Documents[filePath];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks among the open documents first and then, if the file is on disk, opens it
        /// invisibly. Unlike GetDocument it can leave a newly opened document behind; unlike
        /// OpenDocument it never shows a window. Any failure gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document FindDocument(string filePath, bool activate = false)
        {
            try
            {
                return MyAddin.Application.Documents[filePath];
            }
            catch
            {

            }

            try
            {
                if (File.Exists(filePath))
                {
                    var doc = MyAddin.Application.Documents.Open(filePath, false);
                    if (doc != null)
                        return doc;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Reports which drawing sits beside the model under the same base name, preferring .idw
        /// when both exist, and returns "" when neither does. Example: for a.ipt with only a.dwg
        /// next to it, the result is ".dwg".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDrawingType(string filePath)
        {
            if (File.Exists(Path.ChangeExtension(filePath, ".idw")))
                return ".idw";

            if (File.Exists(Path.ChangeExtension(filePath, ".dwg")))
                return ".dwg";

            return "";
        }

        /// <summary>
        /// Reuses an open document, activating it when visible is set; otherwise it opens the file
        /// from disk with the same visibility. Null comes back when the file is missing on disk or
        /// opening throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document OpenDocument(string filePath, bool visible = false)
        {
            try
            {
                // When the lookup finds nothing it throws, and the empty catch below passes
                // control on to the open-from-disk attempt.
                var doc = MyAddin.Application.Documents[filePath];

                if (doc != null && visible)
                    doc.Activate();

                if (doc != null)
                    return doc;
            }
            catch
            {

            }

            try
            {
                if (File.Exists(filePath))
                {
                    var doc = MyAddin.Application.Documents.Open(filePath, visible);

                    if (doc != null && visible)
                        doc.Activate();

                    return doc;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the drawing that belongs to a model path, opening it when needed. Model text
        /// with a bar (assembly|virtual part) is refused at once with null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document OpenDrawing(string filePath, bool activate = false)
        {
            if (filePath.Contains("|"))
            {
                return null;
            }

            // The .idw path is preferred. The .dwg path is used whenever no .idw exists, even if
            // the .dwg is missing too, and then both attempts below fail and null comes back.
            // Example: a.ipt resolves to a.idw if present, else to a.dwg.
            string filePath1 = Path.ChangeExtension(filePath, ".idw");

            if (!File.Exists(filePath1))
            {
                filePath1 = Path.ChangeExtension(filePath, ".dwg");
            }

            try
            {
                // An already open drawing is returned as it is; activate only decides whether it
                // is brought forward.
                var doc = MyAddin.Application.Documents[filePath1];
                if (doc != null && activate)
                    doc.Activate();

                return doc;
            }
            catch
            {
            }

            // Opening goes through OpenWithOptions with UseAlternateDocumentResolution set. The
            // drawing becomes visible only when activate is true.
            Inventor.NameValueMap nvm = MyAddin.Application.TransientObjects.CreateNameValueMap();
            nvm.Add("UseAlternateDocumentResolution", true);

            try
            {
                return MyAddin.Application.Documents.OpenWithOptions(filePath1, nvm, activate);
            }
            catch
            {

                return null;
            }
        }

        /// <summary>
        /// Takes the drawing path itself, not a model path, and returns it only when the document
        /// is a DrawingDocument. A path missing on disk, or a file that opens as another kind,
        /// gives null. Opening is invisible and uses the same alternate resolution option as
        /// OpenDrawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.DrawingDocument OpenDrawing1(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                var doc = MyAddin.Application.Documents[filePath];
                if (doc != null)
                {
                    var ddoc = doc as Inventor.DrawingDocument;
                    if (ddoc != null)
                        return ddoc;
                }
            }
            catch
            {
            }

            Inventor.NameValueMap nvm = MyAddin.Application.TransientObjects.CreateNameValueMap();
            nvm.Add("UseAlternateDocumentResolution", true);

            try
            {
                var doc = MyAddin.Application.Documents.OpenWithOptions(filePath, nvm, false);

                if (doc != null)
                {
                    var ddoc = doc as Inventor.DrawingDocument;
                    if (ddoc != null)
                        return ddoc;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Acts only on a document that is already open. ReleaseReference is called before Close,
        /// and a closed or unknown path does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseDocument(string filePath)
        {
            var doc = GetDocument(filePath);
            if (doc != null)
            {
                doc.ReleaseReference();
                doc.Close();
            }
        }

        /// <summary>
        /// Checks the .idw and the .dwg beside the model separately and closes whichever is open as
        /// a drawing. Having one open and the other not is handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseDrawing(string filePath)
        {
            string filePath1 = Path.ChangeExtension(filePath, ".idw");

            var doc1 = GetDocument(filePath1) as Inventor.DrawingDocument;

            if (doc1 != null)
            {
                doc1.ReleaseReference();
                doc1.Close();
            }

            filePath1 = Path.ChangeExtension(filePath, ".dwg");
            var doc = GetDocument(filePath1) as Inventor.DrawingDocument;

            if (doc != null)
            {
                doc.ReleaseReference();
                doc.Close();
            }
        }

        /// <summary>
        /// Lists drawing files found on disk next to models. For an assembly this covers its own
        /// drawings and then those of every document in AllReferencedDocuments; for a part, only
        /// its own; for a drawing, its own path. Within each model .idw comes before .dwg. Any
        /// other document kind, or null, gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetDrawings(Inventor.Document doc)
        {
            List<string> list = new List<string>();

            var adoc = doc as Inventor.AssemblyDocument;
            if (adoc != null)
            {
                var fileName = Path.ChangeExtension(adoc.FullFileName, ".idw");
                if (File.Exists(fileName))
                    list.Add(fileName);

                fileName = Path.ChangeExtension(adoc.FullFileName, ".dwg");
                if (File.Exists(fileName))
                    list.Add(fileName);

                // AllReferencedDocuments includes documents referenced through subassemblies as
                // well, so drawings of deeply nested parts are found without a recursive walk.
                foreach (Inventor.Document doc_ in adoc.AllReferencedDocuments)
                {
                    fileName = Path.ChangeExtension(doc_.FullFileName, ".idw");
                    if (File.Exists(fileName))
                        list.Add(fileName);

                    fileName = Path.ChangeExtension(doc_.FullFileName, ".dwg");
                    if (File.Exists(fileName))
                        list.Add(fileName);
                }
            }
            else
            {
                var pdoc = doc as Inventor.PartDocument;

                if (pdoc != null)
                {
                    var fileName = Path.ChangeExtension(pdoc.FullFileName, ".idw");
                    if (File.Exists(fileName))
                        list.Add(fileName);

                    fileName = Path.ChangeExtension(pdoc.FullFileName, ".dwg");
                    if (File.Exists(fileName))
                        list.Add(fileName);
                }
                else
                {
                    var ddoc = doc as Inventor.DrawingDocument;
                    if (ddoc != null)
                        list.Add(ddoc.FullFileName);
                }
            }

            return list;
        }

        /// <summary>
        /// Path.ChangeExtension adds the dot when type lacks one, so the default "idw" and ".idw"
        /// give the same path; for example a.ipt becomes a.idw. The drawing is taken from the open
        /// documents if present, otherwise it is opened invisibly from disk. A document that is not
        /// a DrawingDocument, a missing file or an error gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.DrawingDocument FindDrawing(string filePath, string type = "idw")
        {
            string filePath1 = Path.ChangeExtension(filePath, type);

            try
            {
                var doc = MyAddin.Application.Documents[filePath1] as Inventor.DrawingDocument;
                if (doc != null)
                    return doc;
            }
            catch
            {
            }

            try
            {
                if (File.Exists(filePath1))
                {
                    var doc = MyAddin.Application.Documents.Open(filePath1, false) as Inventor.DrawingDocument;

                    if (doc != null)
                        return doc;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Checks the disk only and returns the drawing path, or "" when no such file exists;
        /// nothing is opened.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FindDrawing1(string filePath, string type)
        {
            string filePath1 = Path.ChangeExtension(filePath, type);

            if (File.Exists(filePath1))
            {
                return filePath1;
            }

            return "";
        }

        /// <summary>
        /// Works from the row's Model cell. For virtual part text such as asm.iam|Bolt only the
        /// part before the bar is kept, so the assembly's drawing is the one updated. The drawing
        /// is opened invisibly if needed and Update2(true) is called on it; it is neither saved nor
        /// closed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateDrawing(iGRow row)
        {
            string filePath = row.Cells["Model"].Text;
            if (filePath.Contains("|"))
            {
                filePath = filePath.Substring(0, filePath.IndexOf("|"));
            }

            string text = Path.GetFileNameWithoutExtension(filePath);
            OnProcessFinished(new MyEventArgs("Update " + text));

            var dwg = MyCad.OpenDrawing(filePath);

            if (dwg != null)
            {
                dwg.Update2(true);
            }
        }

        /// <summary>
        /// Opens the file visibly through Documents.Open and then activates it. A missing file or
        /// any failure gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document Activate(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    var doc = MyAddin.Application.Documents.Open(filePath, true);
                    if (doc != null)
                        doc.Activate();
                    return doc;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Extension method that adds one MyAttr per property of the four handled property sets.
        /// Properties that MyAttr marks IsSkip are skipped, and so is any Key already in the list.
        /// Because of that, the first document visited decides the Category, display name, Source
        /// and value for a key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddProperties(this List<MyAttr> list, Inventor.PropertySets pss)
        {
            // When the set collection's Parent is not a Document, Source is left unset on every
            // attribute added.
            var doc = pss.Parent as Inventor.Document;

            foreach (Inventor.PropertySet ps in pss)
            {
                if (ps.Name == Names.ViewPropertySetName ||
                    ps.Name == Names.VisManPropertySetName ||
                    ps.Name == Names.PartNumberPropertySetName ||
                    ps.Name == Names.ProjectPropertySetName)
                {
                    foreach (Inventor.Property property in ps)
                    {
                        var att = new MyAttr(ps.Name, property.Name);

                        if (att.IsSkip)
                        {
                            continue;
                        }

                        // Duplicates are found by Key alone, so a same-named property from a later
                        // document is dropped even when its value differs.
                        if (list.Find(a => a.Key == att.Key) != null)
                        {
                            continue;
                        }

                        att.Category = ps.Name;
                        att.Name1 = property.DisplayName;

                        if (doc != null)
                            att.Source = Path.GetFileName(doc.FullFileName);

                        // Both branches add the attribute. They differ only in the recorded Type,
                        // which falls back to System.String for a null value so that the column
                        // still has a type.
                        if (property.Value != null)
                        {
                            att.Value = property.Value;
                            att.Type = property.Value.GetType().FullName;
                            list.Add(att);
                        }
                        else
                        {
                            att.Value = property.Value;
                            att.Type = typeof(string).FullName;
                            list.Add(att);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the union of handled properties over the active document and every
        /// unsuppressed, included component under it. Assemblies are walked breadth-first, and the
        /// files list keeps any document from being read twice. Virtual components contribute their
        /// own property sets but are never queued. An unsaved active document gives a message and
        /// an empty list, and the result is sorted by Order, then by Name1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MyAttr> GetAttributeDefinitions()
        {
            List<MyAttr> list = new List<MyAttr>();
            var doc = MyAddin.Application.ActiveDocument;

            if (string.IsNullOrEmpty(doc.FullFileName))
            {
                MessageBox.Show(doc.DisplayName + "Не сохранен.");
                return list;
            }

            AddProperties(list, doc.PropertySets);

            List<string> files = new List<string>();
            Queue<Inventor.Document> queue = new Queue<Inventor.Document>();

            queue.Enqueue(doc);

            while (queue.Count > 0)
            {
                var doc1 = queue.Dequeue();
                var adoc = doc1 as Inventor.AssemblyDocument;
                if (adoc != null)
                {
                    // Only direct occurrences are read here. Deeper levels are reached later, when
                    // a referenced subassembly is dequeued in its turn.
                    foreach (Inventor.ComponentOccurrence item in adoc.ComponentDefinition.Occurrences)
                    {
                        if (item.Suppressed || item.Excluded)
                        {
                            continue;
                        }

                        if (item.ReferencedDocumentDescriptor == null)
                        {
                            var vdef = item.Definition as Inventor.VirtualComponentDefinition;
                            if (vdef != null)
                            {
                                AddProperties(list, vdef.PropertySets);
                            }

                            continue;
                        }

                        if (item.ReferencedDocumentDescriptor.ReferenceMissing)
                        {
                            continue;
                        }

                        Inventor.Document doc2 = item.ReferencedDocumentDescriptor.ReferencedDocument as Inventor.Document;

                        // A referenced document is read once, when it is first seen; later
                        // occurrences of the same file are skipped. Its properties are added at
                        // once, and it is queued so that a subassembly's children are visited
                        // later.
                        if (!files.Contains(doc2.FullFileName))
                        {
                            files.Add(doc2.FullFileName);
                            AddProperties(list, doc2.PropertySets);
                            OnProcessFinished(new MyEventArgs(Path.GetFileName(doc2.FullFileName)));

                            queue.Enqueue(item.ReferencedDocumentDescriptor.ReferencedDocument as Inventor.Document);
                        }
                    }
                    continue;
                }

                // A part reaches this branch either after being queued from an assembly or as the
                // active document itself. In both cases its keys are already in the list, so
                // AddProperties adds nothing new and the step mainly raises the progress event.
                var pdoc = doc1 as Inventor.PartDocument;
                if (pdoc != null)
                {
                    AddProperties(list, pdoc.PropertySets);
                    OnProcessFinished(new MyEventArgs(Path.GetFileName(pdoc.FullFileName)));

                    continue;
                }
            }

            // OrderBy and ThenBy are stable, so attributes with equal Order and Name1 keep the
            // order in which they were found.
            list = list.OrderBy(x => x.Order).ThenBy(x => x.Name1).ToList();

            return list;
        }

        /// <summary>
        /// Scans the set linearly, comparing each Name ordinally and ignoring case. An empty set
        /// gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ContainsPropertyIgnoreCase(this Inventor.PropertySet a, string name)
        {
            foreach (Inventor.Property item in a)
            {
                if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes each cell of a grid row into the matching property of the given sets. It returns
        /// how many cells had a column type this code cannot convert. The column key prefix selects
        /// the set, the rest of the key names the property, and cells whose key has none of the
        /// four prefixes are ignored. Each written value is also stored back into the cell's Value
        /// and AuxValue, so the grid shows what Inventor received.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetAttributes(Inventor.PropertySets pss, iGRow row)
        {
            int error = 0;

            foreach (iGCell cell in row.Cells)
            {
                Inventor.PropertySet propSet = null;
                // The four checks are not exclusive: if a key starts with more than one prefix,
                // the last matching check decides the set.
                if (cell.ColKey.StartsWith(MyAttr.VisManPrefix))
                {
                    propSet = pss[Names.VisManPropertySetName];
                }
                if (cell.ColKey.StartsWith(MyAttr.ViewPrefix))
                {
                    propSet = pss[Names.ViewPropertySetName];
                }
                if (cell.ColKey.StartsWith(MyAttr.PartNumberPrefix))
                {
                    propSet = pss[Names.PartNumberPropertySetName];
                }
                if (cell.ColKey.StartsWith(MyAttr.ProjectPrefix))
                {
                    propSet = pss[Names.ProjectPropertySetName];
                }

                if (propSet == null)
                    continue;

                // Two characters are dropped from the key to get the property name, which is the
                // prefix length this code assumes for all four prefixes.
                string ck = cell.ColKey.Substring(2);
                // An existing property is rewritten only when its cell is marked Aquamarine. A
                // property missing from the set is created with an empty value and then written
                // whatever the cell's colour.
                if (propSet.ContainsPropertyIgnoreCase(ck))
                {
                    if (cell.Style.BackColor != Color.Aquamarine)
                        continue;
                }
                else
                {
                    // PropertySet.Add takes the value first and the name second, so this creates
                    // property ck holding an empty string.
                    propSet.Add("", ck);
                }

                Inventor.Property property = null;
                // A lookup that throws leaves property null. The cell is then skipped without
                // being counted as an error.
                try
                {
                    property = propSet[ck];
                }
                catch (Exception)
                {
                }

                if (property == null)
                    continue;

                // The target type comes from the column key through MyAttr.GetDataType, not from
                // the property's current value.
                Type type = MyAttr.GetDataType(cell.ColKey);

                if (type == typeof(int))
                {
                    // int.TryParse rejects fractions and empty text. So "12" stores 12, while
                    // "12.5" or "" store 0 in the property, the cell Value and AuxValue.
                    if (int.TryParse(cell.Text, out int number))
                    {
                        cell.Value = cell.AuxValue = property.Value = number;
                    }
                    else
                    {
                        cell.Value = cell.AuxValue = property.Value = 0;
                    }
                }
                else if (type == typeof(double))
                {
                    // A whole number is tried first, so "5" is stored as the int 5. In a culture
                    // whose decimal separator is a dot, "2.5" fails the int parse, reaches
                    // double.TryParse and stores 2.5. Text that fails both parses stores 0.
                    if (int.TryParse(cell.Text, out int number))
                    {
                        cell.Value = cell.AuxValue = property.Value = number;
                    }
                    else if (double.TryParse(cell.Text, out double res))
                    {
                        cell.Value = cell.AuxValue = property.Value = res;
                    }
                    else
                    {
                        cell.Value = cell.AuxValue = property.Value = 0;
                    }
                }
                else if (type == typeof(decimal))
                {
                    var a = property.Value.GetType().ToString();
                    // If assigning the decimal throws, the catch retries the same text as int,
                    // then double, then 0, the same order as the double branch.
                    try
                    {
                        if (decimal.TryParse(cell.Text, out decimal res))
                        {
                            property.Value = res;
                            cell.Value = cell.AuxValue = res;
                        }
                        else
                        {
                            cell.Value = cell.AuxValue = property.Value = 0.0M;
                        }
                    }
                    catch (Exception)
                    {
                        if (int.TryParse(cell.Text, out int number))
                        {
                            cell.Value = cell.AuxValue = property.Value = number;
                        }
                        else if (double.TryParse(cell.Text, out double res))
                        {
                            cell.Value = cell.AuxValue = property.Value = res;
                        }
                        else
                        {
                            cell.Value = cell.AuxValue = property.Value = 0;
                        }
                    }
                }
                else if (type == typeof(bool))
                {
                    // bool.TryParse accepts only "true" or "false" in any letter case, with
                    // surrounding white space allowed. Anything else, such as "1" or "yes", stores
                    // false.
                    if (bool.TryParse(cell.Text, out bool res))
                    {
                        cell.Value = cell.AuxValue = property.Value = res;
                    }
                    else
                    {
                        cell.Value = cell.AuxValue = property.Value = false;
                    }
                }
                else if (type == typeof(DateTime))
                {
                    // Dates are parsed with the current culture. Unparseable text stores a fixed
                    // fallback date in both the cell and the property.
                    var ci = System.Globalization.CultureInfo.CurrentCulture;
                    if (DateTime.TryParse(cell.Text, ci, System.Globalization.DateTimeStyles.None, out DateTime res))
                    {
                        cell.Value = cell.AuxValue = property.Value = res;
                    }
                    else
                    {
                        cell.Value = cell.AuxValue = property.Value = new DateTime(1601, 9, 9);
                    }
                }
                else if (type == typeof(string))
                {
                    // Null and DBNull both become an empty string before the value is copied to
                    // AuxValue and written, so this branch never hands null to the property.
                    if (cell.Value == null)
                    {
                        cell.Value = string.Empty;
                    }
                    if (cell.Value == DBNull.Value)
                    {
                        cell.Value = string.Empty;
                    }

                    cell.AuxValue = cell.Value;
                    cell.Value = cell.Value;
                    property.Value = cell.Value.ToString() ?? "";
                }
                else
                {
                    // The count becomes the method's result. SetAttributes(row) goes on to rename
                    // a virtual part only when the count is 0.
                    error++;
                    continue;
                }

                // A cell of an unsupported column type is counted and skipped above; every other
                // cell is synchronised.
                MyGrid.Synchronize1(cell, true);
            }

            return error;
        }

        /// <summary>
        /// Finds the target of a grid row from its Model cell and writes the row into it. A plain
        /// path is written only if its document is already open; nothing is opened, so a closed
        /// file is passed over with 0. For assembly|part text, every unsuppressed, included virtual
        /// occurrence whose definition display name matches the Name cell is written. That branch
        /// ends with 0 whatever the per-definition error count was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SetAttributes(iGRow row)
        {
            OnProcessFinished(new MyEventArgs("Set Attributes " + row.Cells["Name"].Text));

            string filePath = row.Cells["Model"].Text;
            if (filePath.Contains("|"))
            {
                filePath = filePath.Substring(0, filePath.IndexOf("|"));
                // Only an assembly that is already open is searched; a closed one gives 0 with
                // nothing written.
                var doc = MyCad.GetDocument(filePath) as Inventor.AssemblyDocument;

                if (doc != null)
                {
                    foreach (Inventor.ComponentOccurrence ao in doc.ComponentDefinition.Occurrences)
                    {
                        if (ao.Suppressed || ao.Excluded)
                        {
                            continue;
                        }
                        if (ao.ReferencedDocumentDescriptor == null)
                        {
                            var vdef = ao.Definition as Inventor.VirtualComponentDefinition;
                            // Several occurrences of one virtual definition each match here, so
                            // the definition's sets can be written once per occurrence.
                            if (vdef != null && MyUtil.Equals1(vdef.DisplayName, row.Cells["Name"].Text))
                            {
                                var error = MyCad.SetAttributes(vdef.PropertySets, row);
                                if (error == 0)
                                {
                                    // After an error-free write, a PartNumber1 column marked
                                    // Aquamarine renames the virtual part. The definition's
                                    // display name takes the part number, the occurrence name is
                                    // cleared, and the Name cell shows the new text. A throw in
                                    // any of these steps colours the whole row yellow and leaves
                                    // the remaining steps undone.
                                    if (row.Grid.Cols.KeyExists("PartNumber1"))
                                    {
                                        if (row.Cells["PartNumber1"].Style.BackColor == Color.Aquamarine)
                                        {

                                            // The part number is read back from the definition
                                            // after the write. An empty or whitespace value
                                            // renames nothing.
                                            var po = vdef.PropertySets[Names.PartNumberPropertySetName]["PartNumber"];
                                            var text = po?.Value as string;
                                            if (!string.IsNullOrWhiteSpace(text))
                                            {
                                                try
                                                {
                                                    if (!MyUtil.Equals1(vdef.DisplayName, text))
                                                    {
                                                        vdef.DisplayName = text;
                                                    }
                                                    if (!string.IsNullOrEmpty(ao.Name))
                                                    {
                                                        ao.Name = string.Empty;
                                                    }

                                                    row.Cells["Name"].Value = text;
                                                }
                                                catch (Exception)
                                                {
                                                    row.CellStyle.BackColor = Color.Yellow;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                var doc = MyCad.GetDocument(filePath);

                if (doc != null)
                    return MyCad.SetAttributes(doc.PropertySets, row);
            }

            return 0;
        }

        /// <summary>
        /// Builds a new MyAttr list from the four handled sets. It skips the duplicate check,
        /// Category and Source that AddProperties applies, and a null set collection gives an empty
        /// list. The two public overloads below only choose the property sets of a document or of a
        /// virtual definition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<MyAttr> GetAttributes(Inventor.PropertySets pss)
        {
            List<MyAttr> list = new List<MyAttr>();

            if (pss == null)
            {
                return list;
            }

            foreach (Inventor.PropertySet ps in pss)
            {
                if (ps.Name == Names.ViewPropertySetName ||
                    ps.Name == Names.VisManPropertySetName ||
                    ps.Name == Names.PartNumberPropertySetName ||
                    ps.Name == Names.ProjectPropertySetName)
                {
                    foreach (Inventor.Property property in ps)
                    {
                        MyAttr att = new MyAttr(ps.Name, property.Name);
                        if (att.IsSkip)
                        {
                            continue;
                        }

                        att.Name1 = property.DisplayName;
                        att.Value = property.Value;

                        if (property.Value != null)
                        {
                            att.Type = property.Value.GetType().FullName;
                        }
                        else
                        {
                            att.Type = typeof(string).FullName;
                        }

                        list.Add(att);
                    }
                }
            }

            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MyAttr> GetAttributes(Inventor.Document doc)
        {
            return GetAttributes(doc.PropertySets);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MyAttr> GetAttributes(Inventor.VirtualComponentDefinition def)
        {
            return GetAttributes(def.PropertySets);
        }

        /// <summary>
        /// Returns the value text of the first property, in set enumeration order, whose name
        /// matches through MyUtil.Equals1. A found property holding null and a name that is not
        /// found both give "", so callers cannot tell the two apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAttribute(Inventor.Document doc, string name)
        {
            foreach (Inventor.PropertySet ps in doc.PropertySets)
            {
                if (ps.Name == Names.ViewPropertySetName ||
                    ps.Name == Names.VisManPropertySetName ||
                    ps.Name == Names.PartNumberPropertySetName ||
                    ps.Name == Names.ProjectPropertySetName)
                {
                    foreach (Inventor.Property property in ps)
                    {
                        if (MyUtil.Equals1(property.Name, name))
                        {
                            if (property.Value != null)
                            {
                                return property.Value.ToString();
                            }

                            return "";
                        }
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Walks the document's sets only to reach the Project set; the other three handled sets
        /// pass the outer test but are never written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetAttribute(Inventor.Document doc, string name, string text)
        {
            foreach (Inventor.PropertySet ps in doc.PropertySets)
            {
                if (ps.Name == Names.ViewPropertySetName ||
                    ps.Name == Names.VisManPropertySetName ||
                    ps.Name == Names.PartNumberPropertySetName ||
                    ps.Name == Names.ProjectPropertySetName)
                {
                    if (ps.Name == Names.ProjectPropertySetName)
                    {
                        // Writes into the Project set only, and returns the written text. An empty
                        // string means the set was not found. An existing property takes the value.
                        if (ps.ContainsPropertyIgnoreCase(name))
                            ps[name].Value = text;
                        else
                            ps.Add(text, name);
                        return text;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Removes from the Project set every property whose name is not in MyAttr.Attributes; the
        /// list names are trimmed and compared ignoring case. The other three sets are left
        /// untouched. A property that fails to delete is logged and the rest are still tried, and a
        /// null document does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteAttributes(Inventor.Document doc)
        {
            if (doc == null)
            {
                return;
            }

            HashSet<string> attributeNames = new HashSet<string>(MyAttr.Attributes.Select(a => a.Name.Trim()), StringComparer.OrdinalIgnoreCase);

            foreach (Inventor.PropertySet ps in doc.PropertySets)
            {
                if (ps.Name == Names.ProjectPropertySetName)
                {
                    // The properties are copied into a list first because Delete changes the set
                    // being enumerated.
                    foreach (Inventor.Property property in ps.Cast<Inventor.Property>().ToList())
                    {
                        try
                        {
                            if (!attributeNames.Contains(property.Name))
                            {
                                property.Delete();
                            }
                        }
                        catch (Exception exc)
                        {
                            MyLog.Error("Ошибка удаления свойства " + property.Name + " : " + exc.Message, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleans the Project set of the active document and of every document it references,
        /// directly or through subassemblies. No active document does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DelAttributes()
        {
            var doc = MyAddin.Application.ActiveDocument;

            if (doc == null)
            {
                return;
            }

            DeleteAttributes(doc);

            foreach (Inventor.Document doc1 in doc.AllReferencedDocuments)
            {
                DeleteAttributes(doc1);
            }
        }

        /// <summary>
        /// Handler-shaped variant that copies values before cleaning. Each listed property's
        /// current value is read with GetAttribute and written into the Project set, under the same
        /// text with its first four characters removed, through SetAttribute. A listed name with no
        /// property copies "". DeleteAttributes then runs on the active document only, not on
        /// referenced documents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DelAttributes(object sender, EventArgs e)
        {
            var doc = MyAddin.Application.ActiveDocument;

            var list = new List<string>
            {
                "Применимость",
                "Обозначение",
                "Формат",
                "Зона",
                "ПозицияСтр1",
                "ПозицияСтр2",
                "ПозицияИлистов",
                "Обозначение1",
                "Наименование1",
                "Масса1",
                "Размер1",
                "Масштаб1",
                "Наименование2",
                "Чертил"
            };

            foreach (string item in list)
            {
                string pro = MyCad.GetAttribute(doc, item);
                string pro1 = item.Substring(4);
                MyCad.SetAttribute(doc, pro1, pro);
            }

            DeleteAttributes(doc);
        }

        /// <summary>
        /// Reads PartNumber from the part-number set by fixed name. A missing set or property
        /// throws inside the try and gives null; a null value also gives null through the
        /// null-conditional call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPartNumber(Inventor.Document doc)
        {
            try
            {
                return doc.PropertySets[Names.PartNumberPropertySetName]["PartNumber"].Value?.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes text as the part number and echoes it back. Null means the set or property could
        /// not be reached or the write was refused.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetPartNumber(Inventor.Document doc, string text)
        {
            try
            {
                doc.PropertySets[Names.PartNumberPropertySetName]["PartNumber"].Value = text;

                return text;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Works like the document overload, except that a null value makes ToString throw, and the
        /// catch turns that into null as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPartNumber(Inventor.VirtualComponentDefinition vcom)
        {
            try
            {
                var p = vcom.PropertySets[Names.PartNumberPropertySetName]["PartNumber"];
                return p.Value.ToString();
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetPartNumber(Inventor.VirtualComponentDefinition vcom, string text)
        {
            try
            {
                vcom.PropertySets[Names.PartNumberPropertySetName]["PartNumber"].Value = text;

                return text;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each BOM structure to the Russian label used in the grid's BOM column. Any value
        /// not listed, including kVariesBOMStructure, gets the last label. The string overload
        /// below maps the same six labels back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetBOMStructure(Inventor.BOMStructureEnum e)
        {
            if (e == Inventor.BOMStructureEnum.kDefaultBOMStructure)
                return "По умолчанию";

            if (e == Inventor.BOMStructureEnum.kNormalBOMStructure)
                return "Обычная";

            if (e == Inventor.BOMStructureEnum.kPhantomBOMStructure)
                return "Фантом";

            if (e == Inventor.BOMStructureEnum.kReferenceBOMStructure)
                return "Справочная";

            if (e == Inventor.BOMStructureEnum.kPurchasedBOMStructure)
                return "Покупаемая";

            if (e == Inventor.BOMStructureEnum.kInseparableBOMStructure)
                return "Наборная";

            return "Варьирование";
        }

        /// <summary>
        /// Text that names none of the six labels gives kVariesBOMStructure, which SetBOMStructure
        /// treats as nothing to apply and answers with null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.BOMStructureEnum GetBOMStructure(string e)
        {
            if (MyUtil.Equals1(e, "По умолчанию"))
                return Inventor.BOMStructureEnum.kDefaultBOMStructure;

            if (MyUtil.Equals1(e, "Обычная"))
                return Inventor.BOMStructureEnum.kNormalBOMStructure;

            if (MyUtil.Equals1(e, "Фантом"))
                return Inventor.BOMStructureEnum.kPhantomBOMStructure;

            if (MyUtil.Equals1(e, "Справочная"))
                return Inventor.BOMStructureEnum.kReferenceBOMStructure;

            if (MyUtil.Equals1(e, "Покупаемая"))
                return Inventor.BOMStructureEnum.kPurchasedBOMStructure;

            if (MyUtil.Equals1(e, "Наборная"))
                return Inventor.BOMStructureEnum.kInseparableBOMStructure;

            return Inventor.BOMStructureEnum.kVariesBOMStructure;
        }

        /// <summary>
        /// Applies a row's BOM cell when it is marked Aquamarine and returns the label now in
        /// effect. "" means the cell was not marked; null means the text named no settable
        /// structure. Default and Reference are written only to the matching occurrences in the
        /// parent row's assembly. Any other structure is written to the component definition (the
        /// open part or assembly, or the virtual definition found in the parent), and the
        /// occurrences are then set to Default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SetBOMStructure(iGRow row)
        {
            if (row.Cells["BOM"].BackColor != Color.Aquamarine)
            {
                return "";
            }

            OnProcessFinished(new MyEventArgs("BOM " + row.Cells["Name"].Text));

            var e1 = GetBOMStructure(row.Cells["BOM"].Text);

            if (e1 == Inventor.BOMStructureEnum.kVariesBOMStructure)
            {
                return null;
            }

            var text = row.Cells["Model"].Text;
            var doc = MyCad.GetDocument(text);
            // e2 keeps the structure that was asked for and becomes the returned label, while e1
            // is what gets written to the occurrences.
            var e2 = e1;

            switch (e1)
            {
                case Inventor.BOMStructureEnum.kDefaultBOMStructure:
                    break;
                case Inventor.BOMStructureEnum.kReferenceBOMStructure:
                    break;

                default:
                    // doc is null when the Model text is not an open file, for example
                    // assembly|part text. The virtual definition is then searched for by display
                    // name in the parent row's assembly.
                    if (doc != null)
                    {
                        var adoc = doc as Inventor.AssemblyDocument;
                        if (adoc != null)
                        {
                            adoc.ComponentDefinition.BOMStructure = e1;
                        }

                        var pdoc = doc as Inventor.PartDocument;
                        if (pdoc != null)
                        {
                            pdoc.ComponentDefinition.BOMStructure = e1;
                        }
                    }
                    else if (doc == null && row.Parent != null)
                    {
                        var parentDoc = MyCad.GetDocument(row.Parent.Cells["Model"].Text) as Inventor.AssemblyDocument;

                        if (parentDoc != null)
                        {

                            foreach (Inventor.ComponentOccurrence ao in parentDoc.ComponentDefinition.Occurrences)
                            {
                                if (ao.Suppressed || ao.Excluded)
                                {
                                    continue;
                                }
                                if (ao.ReferencedDocumentDescriptor == null)
                                {
                                    var vdef = ao.Definition as Inventor.VirtualComponentDefinition;
                                    if (vdef != null && MyUtil.Equals1(vdef.DisplayName, row.Cells["Name"].Text))
                                    {
                                        vdef.BOMStructure = e1;
                                    }
                                }
                            }
                        }
                    }

                    // Example: "Фантом" on an open part sets its definition to Phantom. Its
                    // occurrences in the parent then get Default, and the method returns "Фантом".
                    e1 = Inventor.BOMStructureEnum.kDefaultBOMStructure;
                    break;
            }

            // A row without a parent changes no occurrence. For a Default request that also leaves
            // e2 at Default, so the Default label is returned.
            if (row.Parent != null)
            {
                var parentDoc = MyCad.GetDocument(row.Parent.Cells["Model"].Text) as Inventor.AssemblyDocument;

                if (parentDoc != null)
                {

                    foreach (Inventor.ComponentOccurrence ao in parentDoc.ComponentDefinition.Occurrences)
                    {
                        // A virtual occurrence has no referenced descriptor and is kept.
                        if (ao.Excluded || ao.Suppressed ||
                            (ao.ReferencedDocumentDescriptor == null && !(ao.Definition is Inventor.VirtualComponentDefinition)) ||
                            (ao.ReferencedDocumentDescriptor != null && ao.ReferencedDocumentDescriptor.ReferenceMissing))
                        {
                            continue;
                        }

                        var vdef = ao.Definition as Inventor.VirtualComponentDefinition;
                        if (vdef != null)
                        {
                            if (MyUtil.Equals1(vdef.DisplayName, row.Cells["Name"].Text))
                            {
                                ao.BOMStructure = e1;
                                // For a Default request the returned label is read back from the
                                // definition. So asking for "По умолчанию" on a component whose
                                // definition is Normal returns "Обычная".
                                if (e2 == Inventor.BOMStructureEnum.kDefaultBOMStructure)
                                {
                                    e2 = vdef.BOMStructure;
                                }
                            }
                        }
                        else if (ao.ReferencedDocumentDescriptor.ReferencedDocument != null)
                        {
                            var refdoc = ao.ReferencedDocumentDescriptor.ReferencedDocument as Inventor.Document;

                            if (refdoc != null)
                            {
                                // File occurrences are matched by full path against the Model
                                // text, so every occurrence of that file in the parent is changed.
                                if (MyUtil.Equals1(refdoc.FullFileName, text))
                                {
                                    ao.BOMStructure = e1;
                                    if (e2 == Inventor.BOMStructureEnum.kDefaultBOMStructure && doc != null)
                                    {
                                        var adoc = doc as Inventor.AssemblyDocument;
                                        if (adoc != null)
                                        {
                                            e2 = adoc.ComponentDefinition.BOMStructure;
                                        }
                                        else
                                        {
                                            var pdoc = doc as Inventor.PartDocument;
                                            if (pdoc != null)
                                            {
                                                e2 = pdoc.ComponentDefinition.BOMStructure;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return GetBOMStructure(e2);
        }

        /// <summary>
        /// Assigns the material named in a row's Material cell when that cell is marked Aquamarine,
        /// and returns the material or null. The name must equal a material in the target
        /// document's Materials collection exactly, with ordinal ==. A library material is brought
        /// into the document with ConvertToLocal before assignment. On success both the AProp and
        /// Material cells show the material name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Material SetMaterial(iGRow row)
        {
            if (row.Cells["Material"].BackColor != Color.Aquamarine)
            {
                return null;
            }

            string filePath = row.Cells["Model"].Text;

            if (filePath.Contains("|"))
            {
                filePath = filePath.Substring(0, filePath.IndexOf("|"));
                var doc = MyCad.GetDocument(filePath) as Inventor.AssemblyDocument;

                if (doc != null)
                {
                    var c = row.Cells["Name"].Text;

                    // For a virtual part, the first matching occurrence decides the outcome. An
                    // empty Material text or an unknown name breaks out of the loop, and the
                    // method then returns null.
                    foreach (Inventor.ComponentOccurrence ao in doc.ComponentDefinition.Occurrences)
                    {
                        if (ao.Suppressed || ao.Excluded)
                        {
                            continue;
                        }
                        if (ao.ReferencedDocumentDescriptor == null)
                        {
                            var vdef = ao.Definition as Inventor.VirtualComponentDefinition;
                            if (vdef != null)
                            {
                                if (MyUtil.Equals1(vdef.DisplayName, c))
                                {
                                    var text1 = row.Cells["Material"].Text;
                                    if (text1.Length == 0)
                                    {
                                        break;
                                    }

                                    // The material is looked up in the assembly named before the
                                    // bar, the document this loop is searching.
                                    var cc = doc.Materials.Cast<Inventor.Material>().Where(a => a.Name == text1).FirstOrDefault();

                                    if (cc == null)
                                    {
                                        break;
                                    }

                                    if (cc.StyleLocation == Inventor.StyleLocationEnum.kLibraryStyleLocation)
                                    {
                                        cc.ConvertToLocal();
                                    }

                                    vdef.Material = cc;

                                    var c1 = row.Cells["AProp"];
                                    var c2 = row.Cells["Material"];
                                    c2.Value = c1.Value = cc.Name;

                                    return cc;
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            else
            {
                // A file target must be an open part; an assembly, or a file that is not open,
                // gives null.
                var doc = MyCad.GetDocument(filePath) as Inventor.PartDocument;

                if (doc != null)
                {
                    var text1 = row.Cells["Material"].Text;
                    if (text1.Length == 0)
                    {
                        return null;
                    }

                    var c = doc.Materials.Cast<Inventor.Material>().Where(a => a.Name == text1).FirstOrDefault();

                    if (c == null)
                    {
                        return null;
                    }

                    if (c.StyleLocation == Inventor.StyleLocationEnum.kLibraryStyleLocation)
                    {
                        c.ConvertToLocal();
                    }
                    doc.ComponentDefinition.Material = c;

                    var c1 = row.Cells["AProp"];
                    var c2 = row.Cells["Material"];
                    c2.Value = c1.Value = c.Name;

                    return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a TreeNode tree of the active document's components for BomView and returns it
        /// flattened. Assemblies are expanded breadth-first. Under each parent, components that
        /// MyComp.Equals1 treats as equal share one node whose QTY goes up instead of getting a
        /// second node. Virtual components become leaves named from the occurrence name.
        /// Suppressed, excluded and missing-reference occurrences are left out, as are occurrences
        /// that have no descriptor and no virtual definition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MyComp> GetComponents()
        {
            var doc = MyAddin.Application.ActiveDocument;

            if (doc.FullFileName == null || doc.FullFileName.Length == 0)
            {
                MessageBox.Show(doc.DisplayName + "Не сохранен.");
                return null;
            }

            MyComp rootComp = new MyComp(doc);

            var adoc = doc as Inventor.AssemblyDocument;
            if (adoc != null)
            {
                // The root's BOM and BOM1 come from its own definition, while every child below
                // takes the BOM structure of its occurrence.
                rootComp.BOM1 = rootComp.BOM = MyCad.GetBOMStructure(adoc.ComponentDefinition.BOMStructure);
            }
            else
            {
                var pdoc = doc as Inventor.PartDocument;
                if (pdoc != null)
                {
                    rootComp.BOM1 = rootComp.BOM = MyCad.GetBOMStructure(pdoc.ComponentDefinition.BOMStructure);
                }
            }

            Queue<TreeNode> queue = new Queue<TreeNode>();

            queue.Enqueue(rootComp.Node);
            while (queue.Count > 0)
            {
                var parentNode = queue.Dequeue();
                var doc1 = (parentNode.Tag as MyComp).Part.Document as Inventor.AssemblyDocument;

                if (doc1 != null)
                {
                    foreach (Inventor.ComponentOccurrence item in doc1.ComponentDefinition.Occurrences)
                    {
                        // The progress event fires for every occurrence, including the ones
                        // skipped just below.
                        OnProcessFinished(new MyEventArgs(item.Name));
                        MyComp comp = null;
                        if (item.Suppressed || item.Excluded)
                        {
                            continue;
                        }
                        if (item.ReferencedDocumentDescriptor == null)
                        {
                            var vdef = item.Definition as Inventor.VirtualComponentDefinition;
                            if (vdef == null)
                            {
                                continue;
                            }

                            comp = new MyComp(vdef, item.Name);

                            // A virtual occurrence name has the form "name:index", and the part
                            // name is the text before the colon; a name with no colon is taken
                            // whole.
                            comp.Part.Name = item.Name.Split(':')[0];
                        }
                        else
                        {
                            if (item.ReferencedDocumentDescriptor.ReferenceMissing)
                            {
                                continue;
                            }

                            var doc_ = item.ReferencedDocumentDescriptor.ReferencedDocument as Inventor.Document;

                            comp = new MyComp(doc_);

                            // A file component's node is queued before the sibling duplicate check
                            // below.
                            queue.Enqueue(comp.Node);
                        }

                        comp.BOM1 = comp.BOM = MyCad.GetBOMStructure(item.BOMStructure);
                        // Duplicates are merged only among siblings of one parent, so the same
                        // part under two different subassemblies keeps a node under each.
                        var node = parentNode.Nodes.Cast<TreeNode>().Where(a => comp.Equals1(a)).FirstOrDefault();
                        if (node == null)
                        {
                            parentNode.Nodes.Add(comp.Node);
                        }
                        else
                        {
                            (node.Tag as MyComp).QTY++;
                        }
                    }
                }
            }

            // The shared BomView form shows the new tree; its previous nodes are cleared first.
            var form = BomView.GetInstance();
            form.treeView1.PathSeparator = "|";
            form.treeView1.Nodes.Clear();
            form.treeView1.Nodes.Add(rootComp.Node);

            List<MyComp> result = new List<MyComp>();

            // Flattens the tree in pre-order: children are pushed last to first, so the first
            // child is popped next. Example: a root with children X and Y, and Z under X, gives
            // root, X, Z, Y with Level 0, 1, 2, 1 taken from the tree depth.
            var stack = new Stack<TreeNode>();
            stack.Push(rootComp.Node);

            while (stack.Count > 0)
            {
                var node = stack.Pop();
                var c = node.Tag as MyComp;
                c.Level = node.Level;
                result.Add(c);

                for (int i = node.Nodes.Count - 1; i >= 0; i--)
                {
                    stack.Push(node.Nodes[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Same walk, tree and output as GetComponents. The one difference is that a virtual
        /// component keeps the Part.Name set by its MyComp constructor instead of the text before
        /// the colon in the occurrence name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MyComp> GetComponents2()
        {
            var doc = MyAddin.Application.ActiveDocument;

            if (doc.FullFileName == null || doc.FullFileName.Length == 0)
            {
                MessageBox.Show(doc.DisplayName + "Не сохранен.");
                return null;
            }

            MyComp rootComp = new MyComp(doc);

            var adoc = doc as Inventor.AssemblyDocument;
            if (adoc != null)
            {
                rootComp.BOM1 = rootComp.BOM = MyCad.GetBOMStructure(adoc.ComponentDefinition.BOMStructure);
            }
            else
            {
                var pdoc = doc as Inventor.PartDocument;
                if (pdoc != null)
                {
                    rootComp.BOM1 = rootComp.BOM = MyCad.GetBOMStructure(pdoc.ComponentDefinition.BOMStructure);
                }
            }

            Queue<TreeNode> queue = new Queue<TreeNode>();

            queue.Enqueue(rootComp.Node);
            while (queue.Count > 0)
            {
                var parentNode = queue.Dequeue();
                var doc1 = (parentNode.Tag as MyComp).Part.Document as Inventor.AssemblyDocument;

                if (doc1 != null)
                {
                    foreach (Inventor.ComponentOccurrence item in doc1.ComponentDefinition.Occurrences)
                    {
                        OnProcessFinished(new MyEventArgs(item.Name));
                        MyComp comp = null;
                        if (item.Suppressed || item.Excluded)
                        {
                            continue;
                        }
                        if (item.ReferencedDocumentDescriptor == null)
                        {
                            var vdef = item.Definition as Inventor.VirtualComponentDefinition;
                            if (vdef == null)
                            {
                                continue;
                            }

                            comp = new MyComp(vdef, item.Name);
                        }
                        else
                        {
                            if (item.ReferencedDocumentDescriptor.ReferenceMissing)
                            {
                                continue;
                            }

                            comp = new MyComp(item.ReferencedDocumentDescriptor.ReferencedDocument as Inventor.Document);

                            queue.Enqueue(comp.Node);
                        }

                        comp.BOM1 = comp.BOM = MyCad.GetBOMStructure(item.BOMStructure);
                        var node = parentNode.Nodes.Cast<TreeNode>().Where(a => comp.Equals1(a)).FirstOrDefault();
                        if (node == null)
                        {
                            parentNode.Nodes.Add(comp.Node);
                        }
                        else
                        {
                            (node.Tag as MyComp).QTY++;
                        }
                    }
                }
            }

            var form = BomView.GetInstance();
            form.treeView1.PathSeparator = "|";
            form.treeView1.Nodes.Clear();
            form.treeView1.Nodes.Add(rootComp.Node);

            List<MyComp> result = new List<MyComp>();

            var stack = new Stack<TreeNode>();
            stack.Push(rootComp.Node);

            while (stack.Count > 0)
            {
                var node = stack.Pop();
                var c = node.Tag as MyComp;
                c.Level = node.Level;
                result.Add(c);

                for (int i = node.Nodes.Count - 1; i >= 0; i--)
                {
                    stack.Push(node.Nodes[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Makes a drawing for a renamed model by opening the old model's drawing and pointing its
        /// references from filePath to filePath1. It then saves a copy under the new model's name
        /// with the same extension. It returns that path, or "" when nothing was done. Example:
        /// renaming a.ipt to b.ipt with .idw opens a.idw and writes b.idw. The old drawing and the
        /// new model must both exist on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RenameDrawing(string filePath, string filePath1, string type)
        {
            if (MyUtil.Equals1(filePath, filePath1))
            {
                return "";
            }

            string dwg = Path.ChangeExtension(filePath, type);
            string dwg1 = Path.ChangeExtension(filePath1, type);

            if (!File.Exists(dwg) || !File.Exists(filePath1))
            {
                return "";
            }

            // FindDrawing receives the drawing path itself, and changing its extension to type
            // leaves it as it is.
            var doc = FindDrawing(dwg, type);
            if (doc == null)
            {
                return "";
            }

            try
            {
                bool res = false;

                // Only file descriptors whose path matches the old model are replaced. A drawing
                // that never references it gives "" and is not saved.
                foreach (Inventor.FileDescriptor item in doc.File.ReferencedFileDescriptors)
                {
                    if (MyUtil.Equals1(item.FullFileName, filePath))
                    {
                        item.ReplaceReference(filePath1);
                        res = true;
                    }
                }

                if (res)
                {
                    doc.Update2(true);
                    // SaveAs with its second argument true writes a copy, so the open drawing
                    // keeps its own file name.
                    doc.SaveAs(dwg1, true);
                    return dwg1;
                }
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                // Close(true) closes without saving, so the replaced references survive only in
                // the copy written above.
                doc.Close(true);
            }

            return "";
        }

        /// <summary>
        /// Renames a virtual part, given old and new Model texts of the form assembly|name. It
        /// opens the assembly named in the new text, invisibly if needed. It then looks through all
        /// leaf occurrences for a virtual one in that assembly whose occurrence name before the
        /// colon equals the old name exactly, or whose part number equals it ignoring case. The
        /// first match gets the new part number and the new name after its colon, and the assembly
        /// document is returned. Null means a text lacked a bar, the assembly could not be opened,
        /// or nothing matched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document RenameVirtualPart(string filePath, string filePath1)
        {
            // The assembly named before the bar of the new path is searched, so a copy that is not
            // the active document is found too.
            Inventor.AssemblyDocument rootDoc = MyCad.OpenDocument(filePath1.Split('|')[0]) as Inventor.AssemblyDocument;

            if (rootDoc == null)
            {
                return null;
            }

            if (!filePath.Contains("|"))
            {
                return null;
            }

            if (!filePath1.Contains("|"))
            {
                return null;
            }

            string partName1 = filePath.Substring(filePath.IndexOf("|") + 1).Trim();
            string partName2 = filePath1.Substring(filePath1.IndexOf("|") + 1).Trim();

            filePath1 = filePath1.Substring(0, filePath1.IndexOf("|"));

            foreach (Inventor.ComponentOccurrence occurrence in rootDoc.ComponentDefinition.Occurrences.AllLeafOccurrences)
            {
                var vdef = occurrence.Definition as Inventor.VirtualComponentDefinition;
                if (vdef == null)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(occurrence.Name))
                {
                    continue;
                }

                var doc = vdef.Document as Inventor.Document;
                if (doc == null)
                {
                    continue;
                }

                // AllLeafOccurrences reaches into subassemblies, so this test keeps only virtual
                // parts whose definition belongs to the assembly named in the text.
                if (!string.Equals(doc.FullFileName, filePath1, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var prop = vdef.PropertySets[Names.PartNumberPropertySetName]["PartNumber"];

                //Слева не переименовываем
                if (string.Equals(occurrence.Name.Split(':')[0], partName1))
                {
                    prop.Value = partName2;
                    // The lookbehind matches from just after the first colon to the end, so
                    // "Bolt:1" renamed to "Nut" becomes "Bolt:Nut", and "a:b:c" becomes "a:Nut". A
                    // name with no colon is left unchanged.
                    occurrence.Name = Regex.Replace(occurrence.Name, @"(?<=:)(.+)", partName2);
                    return doc;
                }

                if (string.Equals(prop.Value.ToString(), partName1, StringComparison.OrdinalIgnoreCase))
                {
                    prop.Value = partName2;
                    occurrence.Name = Regex.Replace(occurrence.Name, @"(?<=:)(.+)", partName2);
                    return doc;
                }
            }

            return null;
        }

        /// <summary>
        /// Renames a component: a virtual part goes through RenameVirtualPart, anything else is
        /// treated as a file. For a file, the old document must be open and the new path must not
        /// be found. The two .idw drawings must not both exist, and the active document must be an
        /// assembly. The file is then saved under the new name, occurrences of the old path in the
        /// active assembly tree are replaced, and the drawings are renamed. Null means a check
        /// failed or an exception was caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Inventor.Document RenameComponent(string filePath, string filePath1)
        {
            var doc = MyCad.RenameVirtualPart(filePath, filePath1);

            if (doc != null)
            {
                return doc;
            }

            doc = MyCad.GetDocument(filePath);

            if (doc == null)
            {
                return null;
            }

            var doc1 = MyCad.FindDocument(filePath1);

            if (doc1 != null)
            {
                MessageBox.Show("Такой файл уже есть : " + Path.GetFileName(filePath1));
                return null;
            }

            // FindDrawing opens either .idw invisibly when it exists on disk. The rename is
            // refused with a message when both the old and the new drawing are found.
            var dwg = MyCad.FindDrawing(filePath, ".idw");
            var dwg1 = MyCad.FindDrawing(filePath1, ".idw");
            if (dwg != null && dwg1 != null)
            {
                MessageBox.Show("Такой файл уже есть : " + Path.GetFileName(dwg.FullFileName));
                return null;
            }

            var thisDoc = MyAddin.Application.ActiveDocument as Inventor.AssemblyDocument;

            if (thisDoc == null)
            {
                return null;
            }

            // Five application settings are saved here and restored in finally. Prompts, screen
            // updates, user input and the recent-files list therefore stay suppressed only while
            // the rename runs, even when it throws.
            bool promptSaveForMigration = MyAddin.Application.SaveOptions.PromptSaveForMigration;
            bool silentOperation = MyAddin.Application.SilentOperation;
            bool screenUpdating = MyAddin.Application.ScreenUpdating;
            bool userInteractionDisabled = MyAddin.Application.UserInterfaceManager.UserInteractionDisabled;
            bool mruEnabled = MyAddin.Application.MRUEnabled;

            MyAddin.Application.SaveOptions.PromptSaveForMigration = false;
            MyAddin.Application.SilentOperation = true;
            MyAddin.Application.ScreenUpdating = false;
            MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = true;
            MyAddin.Application.MRUEnabled = false;

            try
            {
                // SaveAs with true writes a copy. The open document keeps its old path, and the
                // occurrences below are switched to the copy with Replace2.
                doc.SaveAs(filePath1, true);

                List<string> list = new List<string>();

                Queue<Inventor.AssemblyDocument> queue = new Queue<Inventor.AssemblyDocument>();

                queue.Enqueue(thisDoc);

                // Breadth-first walk over the active assembly and every subassembly met through an
                // included, unsuppressed occurrence with a present reference.
                while (queue.Count > 0)
                {
                    var assdoc = queue.Dequeue();
                    list.Add(assdoc.DisplayName);

                    foreach (Inventor.ComponentOccurrence occur in assdoc.ComponentDefinition.Occurrences)
                    {
                        if (occur.Excluded ||
                            occur.Suppressed ||
                            occur.ReferencedDocumentDescriptor == null ||
                            occur.ReferencedDocumentDescriptor.ReferenceMissing)
                        {
                            continue;
                        }

                        // doc2 is taken before any replacement, so the decision to descend into a
                        // subassembly is based on the occurrence's old document.
                        var doc2 = occur.Definition.Document as Inventor.Document;

                        if (MyUtil.Equals1(doc2.FullFileName, filePath))
                        {
                            occur.Replace2(filePath1, true, Type.Missing, Type.Missing);
                        }

                        var sdoc = doc2 as Inventor.AssemblyDocument;

                        if (sdoc != null)
                        {
                            queue.Enqueue(sdoc);
                        }
                    }
                }

                // Both drawing types are tried; each call returns "" without effect when its
                // drawing is missing.
                MyCad.RenameDrawing(filePath, filePath1, ".idw");
                MyCad.RenameDrawing(filePath, filePath1, ".dwg");

                return MyCad.FindDocument(filePath1);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                MyAddin.Application.SaveOptions.PromptSaveForMigration = promptSaveForMigration;
                MyAddin.Application.SilentOperation = silentOperation;
                MyAddin.Application.ScreenUpdating = screenUpdating;
                MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = userInteractionDisabled;
                MyAddin.Application.MRUEnabled = mruEnabled;
            }
        }

        /// <summary>
        /// Collects MySheet rows for every drawing of the active assembly and of the files under
        /// it. Files are gathered depth-first from unsuppressed, included occurrences that have a
        /// referenced document, so virtual parts are left out; each path is listed once, root
        /// first. For each file, the .idw and the .dwg next to it are opened invisibly when
        /// present. Their sheets are tagged with the model's extension in Type1. A non-assembly
        /// active document gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MySheet> CreateSheets()
        {
            var sheets = new List<MySheet>();
            var doc = MyAddin.Application.ActiveDocument as Inventor.AssemblyDocument;
            if (doc == null)
            {
                return sheets;
            }

            List<string> list = new List<string>() { doc.FullFileName };

            Stack<Inventor.ComponentOccurrence> stack = new Stack<Inventor.ComponentOccurrence>();

            // Occurrences are 1-based and pushed last to first, so the stack pops them in their
            // own order. Example: occurrences A, B, C are pushed C, B, A; A is expanded first,
            // with its sub-occurrences before B.
            for (int i = doc.ComponentDefinition.Occurrences.Count; i > 0; i--)
            {
                if (doc.ComponentDefinition.Occurrences[i].Suppressed)
                {
                    continue;
                }
                if (doc.ComponentDefinition.Occurrences[i].Excluded)
                {
                    continue;
                }
                if (doc.ComponentDefinition.Occurrences[i].ReferencedDocumentDescriptor == null)
                {
                    continue;
                }

                stack.Push(doc.ComponentDefinition.Occurrences[i]);
            }

            while (stack.Count > 0)
            {
                var occur = stack.Pop();
                var doc1 = occur.Definition.Document as Inventor.Document;

                if (doc1 != null)
                {
                    if (!list.Contains(doc1.FullFileName))
                    {
                        list.Add(doc1.FullFileName);
                    }
                }

                // SubOccurrences reach into the occurrence's own subassembly, so no document-level
                // recursion is needed. A file met through several paths is expanded each time but
                // listed once.
                for (int i = occur.SubOccurrences.Count; i > 0; i--)
                {
                    if (occur.SubOccurrences[i].Suppressed)
                    {
                        continue;
                    }
                    if (occur.SubOccurrences[i].Excluded)
                    {
                        continue;
                    }
                    if (occur.SubOccurrences[i].ReferencedDocumentDescriptor == null)
                    {
                        continue;
                    }

                    stack.Push(occur.SubOccurrences[i]);
                }
            }

            foreach (string file in list)
            {
                var list2 = new List<string>();

                list2.Add(".idw");
                list2.Add(".dwg");

                foreach (string ext in list2)
                {
                    var dwg = Path.ChangeExtension(file, ext);
                    if (File.Exists(dwg))
                    {
                        OnProcessFinished(new MyEventArgs("BOM " + Path.GetFileName(dwg)));

                        var dwg1 = MyCad.OpenDocument(dwg);

                        if (dwg1 != null)
                        {
                            var sheets1 = MySheet.CreateSheets(dwg1);

                            if (sheets1.Count > 0)
                            {
                                foreach (MySheet item in sheets1)
                                {
                                    item.Type1 = Path.GetExtension(file);
                                }

                                sheets.AddRange(sheets1);
                            }
                        }
                    }
                }
            }

            return sheets;
        }

        /// <summary>
        /// Works like CreateSheets but takes its file list from AssemblyTraverse. It therefore also
        /// runs when the active document is a part, and it leaves out hidden occurrences. Each
        /// drawing with sheets contributes one entry from MySheet.Create, marked inactive with an
        /// empty name, followed by its own sheets at Level 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<MySheet> CreateSheets4()
        {
            var sheets = new List<MySheet>();
            var list = MyCad.AssemblyTraverse();

            if (list.Count == 0)
            {
                return sheets;
            }

            foreach (string file in list)
            {
                var list2 = new List<string>();

                list2.Add(".idw");
                list2.Add(".dwg");

                foreach (string ext in list2)
                {
                    var dwg = Path.ChangeExtension(file, ext);
                    if (File.Exists(dwg))
                    {
                        OnProcessFinished(new MyEventArgs("BOM " + Path.GetFileName(dwg)));

                        var dwg1 = MyCad.OpenDocument(dwg);

                        if (dwg1 != null)
                        {
                            var sheets1 = MySheet.CreateSheets(dwg1);

                            if (sheets1.Count > 0)
                            {
                                foreach (MySheet item in sheets1)
                                {
                                    item.Level = 1;
                                    item.Type1 = Path.GetExtension(file);
                                }

                                var sheet = MySheet.Create(dwg1);
                                sheet.Active = false;
                                sheet.Name = "";
                                sheets.Add(sheet);

                                sheets.AddRange(sheets1);
                            }
                        }
                    }
                }
            }

            return sheets;
        }

        /// <summary>
        /// True when the document carries an attribute set named ContentCenterAttributeSet, or when
        /// its path starts, ignoring case, with the active project's Content Center path. Either
        /// test alone is enough.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFromContentCenter(Inventor.Document doc)
        {
            if (doc.AttributeSets.NameIsUsed["ContentCenterAttributeSet"])
            {
                return true;
            }

            var path = MyAddin.Application.DesignProjectManager.ActiveDesignProject.ContentCenterPath;

            if (doc.FullFileName.StartsWith(path, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the full path of the active document, then each file reached through visible,
        /// included, unsuppressed, non-virtual occurrences whose reference is present, each once. A
        /// non-assembly active document gives just its own path, and no active document gives an
        /// empty list. The walk is depth-first, and each path is recorded when its occurrence is
        /// pushed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> AssemblyTraverse()
        {
            var doc = MyAddin.Application.ActiveDocument;

            if (doc == null)
            {
                return new List<string>();
            }

            List<string> list = new List<string>() { doc.FullFileName };

            if (!(doc is Inventor.AssemblyDocument))
            {
                return list;
            }

            Stack<Inventor.Document> stack = new Stack<Inventor.Document>();

            stack.Push(doc);

            while (stack.Count > 0)
            {
                var doc1 = stack.Pop();
                if (doc1 == null)
                {
                    continue;
                }

                var doc2 = doc1 as Inventor.AssemblyDocument;
                if (doc2 != null)
                {
                    // Occurrences are read last to first and recorded at push time. Siblings
                    // therefore appear in reverse order in the list, while the first occurrence is
                    // still expanded first. Example: a root with A, B, C lists root, C, B, A,
                    // followed by the files under A.
                    for (int i = doc2.ComponentDefinition.Occurrences.Count; i > 0; i--)
                    {
                        var occur = doc2.ComponentDefinition.Occurrences[i];

                        var doc4 = occur.Definition.Document as Inventor.Document;

                        var fullFileName = doc4.FullFileName;

                        // A file is marked as seen only after its filters are checked, so an
                        // occurrence that was skipped does not hide later occurrences of the same
                        // file.
                        if (list.Contains(fullFileName))
                        {
                            continue;
                        }

                        if (occur.Visible == false ||
                            occur.Excluded ||
                            occur.Suppressed ||
                            occur.Definition is Inventor.VirtualComponentDefinition ||
                            occur.ReferencedDocumentDescriptor == null ||
                            occur.ReferencedDocumentDescriptor.ReferenceMissing)
                        {
                            continue;
                        }

                        list.Add(fullFileName);

                        stack.Push(occur.Definition.Document);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Publishes each given sheet to its own file in o.Folder through the translator add-in
        /// looked up by its ID. The name is model-sheet.dwf, with colons in the sheet name turned
        /// into dashes. Each SaveCopyAs gets a CustomPublishOptions map holding one entry, keyed
        /// Sheet1, Sheet2 and so on by the running count k. Nothing is exported when
        /// HasSaveCopyAsOptions is false, and an exception from SaveCopyAs is not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToDwf(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets, MyOption o)
        {
            var addIn = MyAddin.Application.
                ApplicationAddIns.ItemById["{0AC6FD95-2F4D-42CE-8BE0-8AEA580399E4}"] as Inventor.TranslatorAddIn;

            Inventor.TranslationContext oContext = MyAddin.Application.TransientObjects.CreateTranslationContext();
            oContext.Type = Inventor.IOMechanismEnum.kFileBrowseIOMechanism;

            Inventor.NameValueMap options = MyAddin.Application.TransientObjects.CreateNameValueMap();

            options["PublishMode"] = Inventor.DWFPublishModeEnum.kCustomDWFPublish;
            options["PublishProperties"] = 0;

            List<string> files = new List<string>();

            Inventor.DataMedium oDataMedium = MyAddin.Application.TransientObjects.CreateDataMedium();

            // All sheets share one options map and one data medium; only the file name and the
            // custom publish entry change from one sheet to the next.
            if (addIn.HasSaveCopyAsOptions[doc, oContext, options])
            {
                int k = 0;
                foreach (var sheet in sheets)
                {
                    Inventor.NameValueMap oPublishDwfOptions = MyAddin.Application.TransientObjects.CreateNameValueMap();

                    Inventor.NameValueMap SheetValues = MyAddin.Application.TransientObjects.CreateNameValueMap();
                    SheetValues.Add("SheetName", sheet.Name);
                    SheetValues.Add("Layout", false);
                    oPublishDwfOptions[string.Format("Sheet{0}", ++k)] = SheetValues;

                    options["CustomPublishOptions"] = oPublishDwfOptions;

                    // Example: sheet "Sheet:2" of a.idw with o.Folder set to out gives
                    // out\a-Sheet-2.dwf.
                    string fileName = $@"{o.Folder}\{Path.GetFileNameWithoutExtension(doc.FullFileName)}-{sheet.Name.Replace(":", "-")}.dwf";
                    oDataMedium.FileName = fileName;


                    options["Background"] = 0;

                    addIn.SaveCopyAs(doc, oContext, options, oDataMedium);

                    files.Add(oDataMedium.FileName);
                }
            }

            return files;
        }

        /// <summary>
        /// Exports each given sheet to its own DWG in o.Folder, named model-sheet.dwg with colons
        /// turned into dashes. FirstSheet and LastSheet both take the sheet's 1-based position in
        /// doc.Sheets, so each call writes one sheet. An existing file is deleted first. An error
        /// shows a message and the loop goes on, so the returned list holds only the calls that
        /// completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToDwg(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets, MyOption o)
        {
            Inventor.TranslatorAddIn addIn1 = MyAddin.Application.
                ApplicationAddIns.ItemById["{C24E3AC2-122E-11D5-8E91-0010B541CD80}"] as Inventor.TranslatorAddIn;

            Inventor.TranslationContext oContext = MyAddin.Application.TransientObjects.CreateTranslationContext();
            oContext.Type = Inventor.IOMechanismEnum.kFileBrowseIOMechanism;

            Inventor.NameValueMap options = MyAddin.Application.TransientObjects.CreateNameValueMap();

            Inventor.DataMedium oDataMedium = MyAddin.Application.TransientObjects.CreateDataMedium();

            foreach (KeyValuePair<string, object> item in options)
            {
                string.Format("{0} : {1}", item.Key, item.Value);
            }

            List<string> files = new List<string>();

            foreach (var sheet in sheets)
            {
                if (addIn1.HasSaveCopyAsOptions[doc, oContext, options])
                {
                    options["DwgVersion"] = MyAddin.Folder + "\\acad.exe - Shortcut.lnk";

                    // Example: the third sheet of the drawing gives ind 3, so FirstSheet and
                    // LastSheet are both 3.
                    int ind = doc.Sheets.Cast<Inventor.Sheet>().ToList().IndexOf(sheet) + 1;
                    options["FirstSheet"] = ind;
                    options["LastSheet"] = ind;
                    options["MergeTextLayer"] = 0;

                    var fileName = Path.Combine(o.Folder, Path.GetFileNameWithoutExtension(doc.FullFileName));
                    fileName += "-" + sheet.Name.Replace(":", "-") + ".dwg";

                    oDataMedium.FileName = fileName;

                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }

                        addIn1.SaveCopyAs(doc, oContext, options, oDataMedium);

                        files.Add(oDataMedium.FileName);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Copies, rather than moves, each existing file into folder, overwriting any file of the
        /// same name, and returns the new paths. The folder is created when missing, but an empty
        /// input returns at once without creating it. A missing source is skipped silently, and a
        /// failed copy shows its message and is left out of the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> MoveToTarget(List<string> list, string folder)
        {
            if (list.Count == 0)
            {
                return new List<string>();
            }

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            List<string> newList = new List<string>();
            foreach (string file in list)
            {
                var target = Path.Combine(folder, Path.GetFileName(file));
                if (File.Exists(file))
                {
                    try
                    {
                        File.Copy(file, target, true);
                        newList.Add(target);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }

            return newList;
        }

        /// <summary>
        /// Uses the same per-sheet scheme as ExportToDwg, with a .dxf extension, a different
        /// translator add-in and no MergeTextLayer option.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToDxf(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets, MyOption o)
        {
            var addIn1 = MyAddin.Application.
                ApplicationAddIns.ItemById["{C24E3AE4-122E-11D5-8E91-0010B541CD80}"] as Inventor.TranslatorAddIn;

            Inventor.TranslationContext oContext = MyAddin.Application.TransientObjects.CreateTranslationContext();
            oContext.Type = Inventor.IOMechanismEnum.kFileBrowseIOMechanism;

            Inventor.NameValueMap options = MyAddin.Application.TransientObjects.CreateNameValueMap();

            Inventor.DataMedium oDataMedium = MyAddin.Application.TransientObjects.CreateDataMedium();

            List<string> files = new List<string>();

            foreach (var sheet in sheets)
            {
                if (addIn1.HasSaveCopyAsOptions[doc, oContext, options])
                {
                    options["DwgVersion"] = MyAddin.Folder + "\\acad.exe - Shortcut.lnk";

                    int ind = doc.Sheets.Cast<Inventor.Sheet>().ToList().IndexOf(sheet) + 1;

                    options["FirstSheet"] = ind;
                    options["LastSheet"] = ind;

                    string fileName = Path.Combine(o.Folder, Path.GetFileNameWithoutExtension(doc.FullFileName));
                    fileName = fileName + "-" + sheet.Name.Replace(":", "-") + ".dxf";

                    oDataMedium.FileName = fileName;

                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }

                        addIn1.SaveCopyAs(doc, oContext, options, oDataMedium);

                        files.Add(oDataMedium.FileName);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Exports each sheet to its own DWF in MyAddin.Work using a sheet range rather than custom
        /// publish entries. FirstSheet and LastSheet take the sheet's 1-based position. Files are
        /// named model-sheet.dwf with colons turned into dashes. An existing file is deleted first,
        /// and errors show a message without stopping the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToDwf(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets)
        {
            var addIn = (Inventor.TranslatorAddIn)MyAddin.Application.ApplicationAddIns.ItemById["{0AC6FD95-2F4D-42CE-8BE0-8AEA580399E4}"];
            Inventor.TranslationContext context = MyAddin.Application.TransientObjects.CreateTranslationContext();
            context.Type = Inventor.IOMechanismEnum.kFileBrowseIOMechanism;

            Inventor.NameValueMap options = MyAddin.Application.TransientObjects.CreateNameValueMap();
            Inventor.DataMedium medium = MyAddin.Application.TransientObjects.CreateDataMedium();

            List<string> files = new List<string>();

            foreach (var sheet in sheets)
            {
                if (addIn.HasSaveCopyAsOptions[doc, context, options])
                {
                    options["Background"] = 0;
                    options["PublishColorPalette"] = 0;
                    options["DesignViewRepresentations"] = 0;
                    options["PublishMode"] = Inventor.DWFPublishModeEnum.kCustomDWFPublish;
                    int ind = doc.Sheets.Cast<Inventor.Sheet>().ToList().IndexOf(sheet) + 1;
                    options["FirstSheet"] = ind;
                    options["LastSheet"] = ind;

                    string fileName = MyAddin.Work + "\\" + Path.GetFileNameWithoutExtension(doc.FullFileName);
                    fileName = fileName + "-" + sheet.Name.Replace(":", "-") + ".dwf";

                    medium.FileName = fileName;

                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        addIn.SaveCopyAs(doc, context, options, medium);

                        files.Add(medium.FileName);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Prints each given sheet to its own PDF under MyAddin.Work and returns the paths written.
        /// The colour option sets RasterFormat to 1 for the monochrome value (the same value
        /// ExportToImage turns into -monochrome) and to 0 otherwise. Resolution is o.Dpi when it
        /// parses as an integer, else 400. Each file covers the range of one sheet only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToPdf(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets, MyOption o)
        {
            var addIn = MyAddin.Application.ApplicationAddIns.ItemById["{0AC6FD96-2F4D-42CE-8BE0-8AEA580399E4}"] as Inventor.TranslatorAddIn;
            Inventor.TranslationContext context = MyAddin.Application.TransientObjects.CreateTranslationContext();
            context.Type = Inventor.IOMechanismEnum.kFileBrowseIOMechanism;

            Inventor.NameValueMap options = MyAddin.Application.TransientObjects.CreateNameValueMap();
            Inventor.DataMedium medium = MyAddin.Application.TransientObjects.CreateDataMedium();

            string folder = MyAddin.Work;
            if (!Directory.Exists(folder))
            {
                MyUtil.ClearFolder(folder);
            }

            List<string> files = new List<string>();

            foreach (var sheet in sheets)
            {
                if (addIn.HasSaveCopyAsOptions[doc, context, options])
                {

                    if (MyUtil.Equals1(o.Color, "흑백"))
                    {
                        options["RasterFormat"] = 1;
                    }
                    else
                    {
                        options["RasterFormat"] = 0;
                    }

                    // Example: a Dpi of "300" gives 300, while "" or "300dpi" keep 400.
                    options["Resolution"] = 400;
                    if (int.TryParse(o.Dpi, out int i))
                    {
                        options["Resolution"] = i;
                    }

                    options["RangeType"] = Inventor.PrintRangeEnum.kPrintSheetRange;
                    int ind = doc.Sheets.Cast<Inventor.Sheet>().ToList().IndexOf(sheet) + 1;
                    options["FirstSheet"] = ind;
                    options["LastSheet"] = ind;

                    string fileName = folder + Path.GetFileNameWithoutExtension(doc.FullFileName);
                    // Backslash, slash, bar and colon in the sheet name all become dashes, so
                    // sheet "A/B:1" of model.idw ends in model-A-B-1.pdf.
                    string pattern = @"[\\/|:]";
                    fileName = fileName + "-" + Regex.Replace(sheet.Name, pattern, "-") + ".pdf";

                    medium.FileName = fileName;

                    try
                    {
                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }
                        addIn.SaveCopyAs(doc, context, options, medium);

                        files.Add(medium.FileName);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Turns sheets into images in two steps. ExportToPdf first writes one PDF per sheet. Then
        /// magick.exe from the add-in's ImageMagick folder converts each PDF into a file of the
        /// same base name in o.Folder, with o.Format as its extension. Files are converted one at a
        /// time. The first exception shows a message and returns the files done so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> ExportToImage(Inventor.DrawingDocument doc, List<Inventor.Sheet> sheets, MyOption o)
        {
            List<string> paths2 = MyCad.ExportToPdf(doc, sheets, o);

            string exe = Path.Combine(MyAddin.Folder, @"ImageMagick\", @"magick.exe");

            List<string> files = new List<string>();
            foreach (string path2 in paths2)
            {
                var path1 = Path.Combine(o.Folder, Path.GetFileName(path2));
                path1 = Path.ChangeExtension(path1, o.Format);

                // The format text is lowered and stripped of dots; "tif" becomes "tiff" and "svg"
                // becomes "svgz"; then anything other than letters and digits is removed. Example:
                // ".TIF" gives "tiff". The result is placed before the quoted input path as its
                // prefix.
                var type1 = o.Format.ToLower().Replace(".", "");
                if (MyUtil.Equals1(type1, "tif"))
                {
                    type1 = "tiff";
                }
                if (MyUtil.Equals1(type1, "svg"))
                {
                    type1 = "svgz";
                }
                type1 = Regex.Replace(type1, "[^a-z0-9]", "");

                // Dpi text that is not an integer falls back to "400", the same default as the PDF
                // resolution, so both steps then use one density.
                string dpi = int.TryParse(o.Dpi, out int dpiValue) ? dpiValue.ToString() : "400";

                string arg = "";

                arg = $" -density {dpi} -background transparent -colorspace sRGB -quality 100 {type1}:\"{path2}\"";
                // The monochrome variant drops -colorspace sRGB and adds -monochrome; the density,
                // background, quality and both paths stay the same.
                if (MyUtil.Equals1(o.Color, "흑백"))
                {
                    arg = $" -density {dpi} -background transparent -quality 100 -monochrome {type1}:\"{path2}\"";
                }
                arg = arg + $" \"{path1}\"";

                using (Process process = new Process())
                {
                    process.StartInfo.FileName = exe;
                    process.StartInfo.Arguments = arg;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

                    try
                    {
                        process.Start();
                        // Both outputs are read while the process runs, so a full pipe cannot
                        // block it. The path is added after the process exits, whatever its exit
                        // code.
                        var error = process.StandardError.ReadToEndAsync();
                        process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        error.Wait();

                        files.Add(path1);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return files;
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Returns the thumbnail of a document only if it is already open, converting it with
        /// PictureConverter.PictureFromIPicture. A file that is not open, a failed lookup or a
        /// failed conversion gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetThumbnail(string filePath)
        {
            try
            {
                var doc = MyAddin.Application.Documents[filePath];

                if (doc == null)
                {
                    return null;
                }

                return PictureConverter.PictureFromIPicture(doc.Thumbnail);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the file visibly to read its thumbnail through the bitmap handle, so unlike
        /// GetThumbnail it also works for a file that is not open. Exceptions from Open or from the
        /// conversion reach the caller; the finally block still runs once the document has been
        /// opened.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetInventorThumbnail(string filePath)
        {
            // A document the user already has open is left open with its edits.
            var userDoc = MyCad.GetDocument(filePath);
            var openDoc = MyAddin.Application.Documents.Open(filePath, true);
            try
            {
                return Image.FromHbitmap((IntPtr)openDoc.Thumbnail.Handle);
            }
            finally
            {
                if (userDoc == null)
                    openDoc.Close(true);
            }
        }
    }
}
