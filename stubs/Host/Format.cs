// Stand-in for the CAD host's document files: reads and writes parts, assemblies and drawings in the
// stand-in's line-based text format (described in the README), and normalises file paths.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Inventor;

namespace Host
{
    public static class HostPath
    {
        // Backslashes become slashes; a relative path is taken from baseFolder (or the current folder).
        public static string Full(string path, string baseFolder = null)
        {
            string p = path.Replace('\\', '/');
            if (baseFolder != null && !Path.IsPathRooted(p))
            {
                p = Path.Combine(baseFolder, p);
            }
            return Path.GetFullPath(p);
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(Full(a), Full(b), StringComparison.OrdinalIgnoreCase);
        }

        // Relative to folder when the file lies in it or below it, else the full path.
        public static string Relative(string path, string folder)
        {
            string prefix = folder.TrimEnd('/') + "/";
            return path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path.Substring(prefix.Length) : path;
        }
    }

    public static class HostFormat
    {
        // The short keys the files use for the four property sets the add-in reads.
        private static readonly string[] SetKeys = { "view", "visman", "part-number", "project" };

        // The numbers of PageOrientationTypeEnum (fixed in src/Inventor/Inventor.cs) and of PrintRangeEnum.
        public const int DefaultOrientation = 10241;
        public const int Landscape = 10242;
        public const int Portrait = 10243;
        public const int PrintCurrentSheet = 14081;
        public const int PrintAllSheets = 14082;

        private static readonly string[] BomWords = { "default", "normal", "phantom", "reference", "purchased", "inseparable", "varies" };

        private static readonly BOMStructureEnum[] BomValues =
        {
            BOMStructureEnum.kDefaultBOMStructure,
            BOMStructureEnum.kNormalBOMStructure,
            BOMStructureEnum.kPhantomBOMStructure,
            BOMStructureEnum.kReferenceBOMStructure,
            BOMStructureEnum.kPurchasedBOMStructure,
            BOMStructureEnum.kInseparableBOMStructure,
            BOMStructureEnum.kVariesBOMStructure
        };

        private static string[] SetNames()
        {
            return new[]
            {
                MegaPart.Names.ViewPropertySetName,
                MegaPart.Names.VisManPropertySetName,
                MegaPart.Names.PartNumberPropertySetName,
                MegaPart.Names.ProjectPropertySetName
            };
        }

        public static IEnumerable<string> StandardSetNames()
        {
            return SetNames().Distinct();
        }

        private static string SetName(string keyOrName)
        {
            int i = Array.IndexOf(SetKeys, keyOrName);
            return i < 0 ? keyOrName : SetNames()[i];
        }

        private static string SetKey(string name)
        {
            int i = Array.IndexOf(SetNames(), name);
            return i < 0 ? name : SetKeys[i];
        }

        private static BOMStructureEnum ParseBom(string word, Func<string, Exception> error)
        {
            int i = Array.IndexOf(BomWords, word.ToLowerInvariant());
            if (i < 0)
            {
                throw error("unknown BOM structure '" + word + "'");
            }
            return BomValues[i];
        }

        private static string BomWord(BOMStructureEnum bom)
        {
            return BomWords[Array.IndexOf(BomValues, bom)];
        }

        private static DrawingSheetSizeEnum ParseSize(string word, Func<string, Exception> error)
        {
            DrawingSheetSizeEnum size;
            if (word.Equals("custom", StringComparison.OrdinalIgnoreCase))
            {
                return DrawingSheetSizeEnum.kCustomFormat;
            }
            if (!Enum.TryParse("k" + word.ToUpperInvariant(), out size))
            {
                throw error("unknown sheet size '" + word + "'");
            }
            return size;
        }

        public static string SizeWord(DrawingSheetSizeEnum size)
        {
            return size == DrawingSheetSizeEnum.kCustomFormat ? "custom" : size.ToString().Substring(1);
        }

        private static int ParseOrientation(string word, Func<string, Exception> error)
        {
            switch (word.ToLowerInvariant())
            {
                case "landscape":
                    return Landscape;
                case "portrait":
                    return Portrait;
                case "default":
                    return DefaultOrientation;
                default:
                    throw error("unknown orientation '" + word + "'");
            }
        }

        public static string OrientationWord(int orientation)
        {
            if (orientation == Landscape)
            {
                return "landscape";
            }
            return orientation == Portrait ? "portrait" : "default";
        }

        private static object ParseValue(string type, string text, Func<string, Exception> error)
        {
            var ci = CultureInfo.InvariantCulture;
            try
            {
                switch (type)
                {
                    case "string":
                        return text;
                    case "int":
                        return int.Parse(text, ci);
                    case "double":
                        return double.Parse(text, ci);
                    case "decimal":
                        return decimal.Parse(text, ci);
                    case "bool":
                        return bool.Parse(text);
                    case "date":
                        return DateTime.Parse(text, ci);
                }
            }
            catch (FormatException)
            {
                throw error("'" + text + "' is not a " + type);
            }
            throw error("unknown value type '" + type + "'");
        }

        private static string ValueText(object value)
        {
            var ci = CultureInfo.InvariantCulture;
            if (value is int i)
            {
                return "int | " + i.ToString(ci);
            }
            if (value is double d)
            {
                return "double | " + d.ToString("R", ci);
            }
            if (value is decimal m)
            {
                return "decimal | " + m.ToString(ci);
            }
            if (value is bool b)
            {
                return "bool | " + (b ? "true" : "false");
            }
            if (value is DateTime t)
            {
                return "date | " + t.ToString(t.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-ddTHH:mm:ss", ci);
            }
            string s = value == null ? "" : Convert.ToString(value, ci);
            return "string | " + s.Replace("\r", " ").Replace("\n", " ");
        }

        private static string[] Fields(string text, int count)
        {
            return text.Split(new[] { '|' }, count).Select(a => a.Trim()).ToArray();
        }

        public static HostDocument Read(HostApplication app, string path)
        {
            string folder = Path.GetDirectoryName(path);
            HostDocument doc = null;
            HostPropertySets sets = null;
            HostPropertySet set = null;
            HostVirtualDefinition virtualDefinition = null;
            int number = 0;

            foreach (string raw in System.IO.File.ReadAllLines(path))
            {
                number++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                int space = line.IndexOf(' ');
                string key = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                int at = number;
                Func<string, Exception> error = message => new InvalidDataException(path + "(" + at + "): " + message);

                if (doc == null)
                {
                    if (key == "part")
                    {
                        doc = new HostPart(app, path);
                    }
                    else if (key == "assembly")
                    {
                        doc = new HostAssembly(app, path);
                    }
                    else if (key == "drawing")
                    {
                        doc = new HostDrawing(app, path);
                    }
                    else
                    {
                        throw error("the first line must be part, assembly or drawing");
                    }
                    sets = doc.Sets;
                    continue;
                }

                var part = doc as HostPart;
                var assembly = doc as HostAssembly;
                var drawing = doc as HostDrawing;

                switch (key)
                {
                    case "set":
                        if (sets == null)
                        {
                            throw error("a property set must come before the occurrences or after a virtual occurrence");
                        }
                        set = sets.GetOrAdd(SetName(rest));
                        break;

                    case "prop":
                        {
                            if (set == null)
                            {
                                throw error("prop before set");
                            }
                            string[] f = Fields(rest, 4);
                            if (f.Length < 4)
                            {
                                throw error("prop needs: name | display name | type | value");
                            }
                            string display = f[1].Length == 0 ? f[0] : f[1];
                            set.Items.Add(new HostProperty(set, f[0], display, ParseValue(f[2], f[3], error)));
                            break;
                        }

                    case "material":
                        if (virtualDefinition != null)
                        {
                            virtualDefinition.MaterialName = rest;
                        }
                        else if (part != null)
                        {
                            part.Def.MaterialName = rest;
                        }
                        else
                        {
                            throw error("material belongs to a part or a virtual component");
                        }
                        break;

                    case "local-material":
                    case "library-material":
                        {
                            var materials = part != null ? part.Mats : assembly != null ? assembly.Mats : null;
                            if (materials == null)
                            {
                                throw error("a drawing has no material list");
                            }
                            var location = key == "local-material" ? StyleLocationEnum.kLocalStyleLocation : StyleLocationEnum.kLibraryStyleLocation;
                            materials.Add(rest, location);
                            break;
                        }

                    case "bom":
                        if (virtualDefinition != null)
                        {
                            virtualDefinition.BOMStructure = ParseBom(rest, error);
                        }
                        else if (part != null)
                        {
                            part.Def.BOMStructure = ParseBom(rest, error);
                        }
                        else if (assembly != null && sets != null)
                        {
                            assembly.Def.BOMStructure = ParseBom(rest, error);
                        }
                        else
                        {
                            throw error("bom belongs to a part, an assembly or a virtual component");
                        }
                        break;

                    case "content-center":
                        if (part == null)
                        {
                            throw error("content-center belongs to a part");
                        }
                        part.Def.ContentMember = rest == "yes";
                        break;

                    case "name":
                        if (virtualDefinition == null)
                        {
                            throw error("name belongs to a virtual component");
                        }
                        virtualDefinition.DisplayName = rest;
                        break;

                    case "occurrence":
                        {
                            if (assembly == null)
                            {
                                throw error("occurrence belongs to an assembly");
                            }
                            string[] f = Fields(rest, int.MaxValue);
                            if (f.Length < 2 || f[0].Length == 0)
                            {
                                throw error("occurrence needs: name | file or virtual");
                            }
                            var occurrence = new HostOccurrence(assembly, f[0]);
                            if (f[1] == "virtual")
                            {
                                int colon = f[0].IndexOf(':');
                                virtualDefinition = new HostVirtualDefinition(assembly, colon > 0 ? f[0].Substring(0, colon) : f[0]);
                                occurrence.Virtual = virtualDefinition;
                                sets = virtualDefinition.Sets;
                            }
                            else
                            {
                                occurrence.FilePath = HostPath.Full(f[1], folder);
                                virtualDefinition = null;
                                sets = null;
                            }
                            set = null;
                            foreach (string flag in f.Skip(2))
                            {
                                if (flag == "suppressed")
                                {
                                    occurrence.Suppressed = true;
                                }
                                else if (flag == "excluded")
                                {
                                    occurrence.Excluded = true;
                                }
                                else if (flag == "hidden")
                                {
                                    occurrence.Visible = false;
                                }
                                else if (flag.StartsWith("bom "))
                                {
                                    occurrence.BOMStructure = ParseBom(flag.Substring(4).Trim(), error);
                                }
                                else
                                {
                                    throw error("unknown occurrence flag '" + flag + "'");
                                }
                            }
                            assembly.Def.Items.Add(occurrence);
                            break;
                        }

                    case "reference":
                        if (drawing == null)
                        {
                            throw error("reference belongs to a drawing");
                        }
                        drawing.ReferencePaths.Add(HostPath.Full(rest, folder));
                        break;

                    case "title-block":
                        if (drawing == null)
                        {
                            throw error("title-block belongs to a drawing");
                        }
                        drawing.TitleBlockItems.Add(new HostTitleBlockDefinition(drawing, rest));
                        break;

                    case "border":
                        if (drawing == null)
                        {
                            throw error("border belongs to a drawing");
                        }
                        drawing.BorderItems.Add(new HostBorderDefinition(drawing, rest));
                        break;

                    case "sheet":
                        {
                            if (drawing == null)
                            {
                                throw error("sheet belongs to a drawing");
                            }
                            string[] f = Fields(rest, int.MaxValue);
                            if (f.Length < 5)
                            {
                                throw error("sheet needs: name | size | orientation | title block or - | border or - [| active]");
                            }
                            var sheet = new HostSheet(drawing, f[0], ParseSize(f[1], error), ParseOrientation(f[2], error),
                                f[3] == "-" ? null : f[3], f[4] == "-" ? null : f[4]);
                            drawing.SheetItems.Add(sheet);
                            if (f.Length > 5 && f[5] == "active")
                            {
                                drawing.Active = sheet;
                            }
                            break;
                        }

                    default:
                        throw error("unknown keyword '" + key + "'");
                }
            }

            if (doc == null)
            {
                throw new InvalidDataException(path + ": empty document file");
            }

            // A part always has a material, and every material in use is in the material list.
            if (doc is HostPart p)
            {
                p.Def.MaterialName = p.Def.MaterialName ?? "Default";
                p.Mats.Get(p.Def.MaterialName);
            }
            if (doc is HostAssembly a)
            {
                foreach (var occurrence in a.Def.Items.Where(x => x.Virtual != null && x.Virtual.MaterialName != null))
                {
                    a.Mats.Get(occurrence.Virtual.MaterialName);
                }
            }
            doc.Dirty = false;
            return doc;
        }

        public static void Write(HostDocument doc, string path)
        {
            string folder = Path.GetDirectoryName(path);
            var lines = new List<string>();

            if (doc is HostPart part)
            {
                lines.Add("part");
                lines.Add("material " + part.Def.MaterialName);
                lines.Add("bom " + BomWord(part.Def.BOMStructure));
                lines.Add("content-center " + (part.Def.ContentMember ? "yes" : "no"));
                WriteMaterials(lines, part.Mats);
                WriteSets(lines, part.Sets);
            }
            else if (doc is HostAssembly assembly)
            {
                lines.Add("assembly");
                lines.Add("bom " + BomWord(assembly.Def.BOMStructure));
                WriteMaterials(lines, assembly.Mats);
                WriteSets(lines, assembly.Sets);
                foreach (var occurrence in assembly.Def.Items)
                {
                    var text = new StringBuilder("occurrence " + occurrence.Name + " | ");
                    text.Append(occurrence.Virtual != null ? "virtual" : HostPath.Relative(occurrence.FilePath, folder));
                    if (occurrence.Suppressed)
                    {
                        text.Append(" | suppressed");
                    }
                    if (occurrence.Excluded)
                    {
                        text.Append(" | excluded");
                    }
                    if (!occurrence.Visible)
                    {
                        text.Append(" | hidden");
                    }
                    if (occurrence.BOMStructure != BOMStructureEnum.kDefaultBOMStructure)
                    {
                        text.Append(" | bom " + BomWord(occurrence.BOMStructure));
                    }
                    lines.Add(text.ToString());

                    var definition = occurrence.Virtual;
                    if (definition != null)
                    {
                        lines.Add("name " + definition.DisplayName);
                        lines.Add("bom " + BomWord(definition.BOMStructure));
                        if (definition.MaterialName != null)
                        {
                            lines.Add("material " + definition.MaterialName);
                        }
                        WriteSets(lines, definition.Sets);
                    }
                }
            }
            else
            {
                var drawing = (HostDrawing)doc;
                lines.Add("drawing");
                foreach (string reference in drawing.ReferencePaths)
                {
                    lines.Add("reference " + HostPath.Relative(reference, folder));
                }
                foreach (var definition in drawing.TitleBlockItems)
                {
                    lines.Add("title-block " + definition.Name);
                }
                foreach (var definition in drawing.BorderItems)
                {
                    lines.Add("border " + definition.Name);
                }
                WriteSets(lines, drawing.Sets);
                foreach (var sheet in drawing.SheetItems)
                {
                    lines.Add(SheetLine(sheet) + (sheet == drawing.ActiveSheet ? " | active" : ""));
                }
            }

            Directory.CreateDirectory(folder);
            System.IO.File.WriteAllLines(path, lines);
        }

        // "sheet <name> | <size> | <orientation> | <title block or -> | <border or ->"
        public static string SheetLine(HostSheet sheet)
        {
            return "sheet " + sheet.Name + " | " + SizeWord(sheet.Size) + " | " + OrientationWord(sheet.OrientationNumber) + " | "
                + (sheet.TitleBlockName ?? "-") + " | " + (sheet.BorderName ?? "-");
        }

        private static void WriteMaterials(List<string> lines, HostMaterials materials)
        {
            foreach (var material in materials.Items)
            {
                string key = material.StyleLocation == StyleLocationEnum.kLocalStyleLocation ? "local-material " : "library-material ";
                lines.Add(key + material.Name);
            }
        }

        // Empty sets are left out: every document gets the standard sets when it is read.
        private static void WriteSets(List<string> lines, HostPropertySets sets)
        {
            foreach (var set in sets.Items.Where(a => a.Items.Count > 0))
            {
                lines.Add("set " + SetKey(set.Name));
                foreach (var property in set.Items)
                {
                    lines.Add("prop " + property.Name + " | " + property.DisplayName + " | " + ValueText(property.Value));
                }
            }
        }
    }
}
