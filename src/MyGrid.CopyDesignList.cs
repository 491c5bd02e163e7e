/*
 * Extension methods on an iGrid that load a list of MyComp components into the grid and then read
 * paths and values back out of its rows. ShowComponents2 first updates each component (row index,
 * parent path, and a comma-joined Prototype list shared by components with the same Path). It then
 * fills the grid from a DataTable and sets up columns and per-row cells between BeginUpdate and
 * EndUpdate, before running follow-up grid passes. The other methods scan the filled rows through
 * their Path, Comment and Number cells. Two of them match rows against the active document's file
 * name, two compute a folder shared by every row whose file exists, and one builds a file name
 * from a row.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using TenTec.Windows.iGridLib;
using MegaPart.Grid;
using System.Drawing;
using Environment = System.Environment;

namespace MegaPart
{
    public static partial class MyGrid
    {
        /// <summary>
        /// Populates the grid from comps and applies the column and row setup; comps are changed
        /// first (Index, Path1, Clons), so the DataTable is built from the updated objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowComponents2(this iGrid iGrid1, List<MyComp> comps)
        {
            for (int i = 0; i < comps.Count; i++)
            {
                // Index continues after the rows already in the grid; e.g. with 5 existing rows
                // the third component (i = 2) gets 7.
                comps[i].Index = iGrid1.Rows.Count + i;

                // A Path containing the MC.Pilcrow marker keeps the text before the first marker
                // as Path1; otherwise Path1 is the directory of the file path.
                if (comps[i].Path.Contains(MC.Pilcrow))
                {
                    comps[i].Path1 = comps[i].Path.Substring(0, comps[i].Path.IndexOf(MC.Pilcrow));
                }
                else
                {
                    comps[i].Path1 = Path.GetDirectoryName(comps[i].Path);
                }
            }

            // Components whose Path strings are exactly equal (case-sensitive) form one group.
            var groups = comps.GroupBy(p => p.Path).ToList();

            for (int i = 0; i < groups.Count; i++)
            {
                // Aggregate has no seed, which works because GroupBy never yields an empty group;
                // e.g. Prototypes A and B in one group give "A,B", and every member of that group
                // gets the same Clons.
                string clons = groups[i].Select(p => p.Prototype).Aggregate((a, b) => a + "," + b);
                foreach (var item in groups[i])
                {
                    item.Clons = clons;
                }
            }

            // BeginUpdate suspends redrawing while columns and rows change; the finally block
            // pairs it with EndUpdate even when a step throws.
            iGrid1.BeginUpdate();
            try
            {
                var t = MyUtil.GetDataTable(comps);
                iGrid1.FillWithData(t);

                // The return value of this first ReadLayout call is discarded; the second call
                // below, made after the read-only setup, decides whether the default column order
                // applies.
                ReadLayout(iGrid1);


                // Every column starts hidden and read-only; the lines that follow reopen only the
                // editable columns and the visible list.
                foreach (iGCol col in iGrid1.Cols)
                {
                    col.Visible = false;
                    col.CellStyle.ReadOnly = iGBool.True;
                    col.CellStyle.TypeFlags = iGCellTypeFlags.ReadOnly;
                }

                // These four columns become editable; the three typed-in ones also get blue
                // headers and no ReadOnly type flag, so their text can be entered.
                iGrid1.Cols["IsMarked"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["Number"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["GroupID"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["Comment"].CellStyle.ReadOnly = iGBool.False;

                iGrid1.Cols["Number"].ColHdrStyle.ForeColor = Color.Blue;
                iGrid1.Cols["GroupID"].ColHdrStyle.ForeColor = Color.Blue;
                iGrid1.Cols["Comment"].ColHdrStyle.ForeColor = Color.Blue;

                iGrid1.Cols["Number"].CellStyle.TypeFlags = iGCellTypeFlags.None;
                iGrid1.Cols["GroupID"].CellStyle.TypeFlags = iGCellTypeFlags.None;
                iGrid1.Cols["Comment"].CellStyle.TypeFlags = iGCellTypeFlags.None;

                int newFlag = ReadLayout(iGrid1);

                // The first three columns in display order stay frozen while scrolling
                // horizontally; the default order below puts IsMarked, Name and Part_Number there.
                iGrid1.FrozenArea.ColCount = 3;

                // A nonzero ReadLayout result applies this fixed column order and Name width; a
                // zero result leaves the existing order and width unchanged.
                if (newFlag != 0)
                {
                    iGrid1.Cols["IsMarked"].Order = 0;
                    iGrid1.Cols["Name"].Order = 1;
                    iGrid1.Cols["Part_Number"].Order = 2;
                    iGrid1.Cols[MG.QTY].Order = 4;
                    iGrid1.Cols[MG.SUB_QTY].Order = 4;
                    iGrid1.Cols[MG.SET_QTY].Order = 5;
                    iGrid1.Cols["BOMStructure"].Order = 6;
                    iGrid1.Cols["Description"].Order = 7;
                    iGrid1.Cols["Number"].Order = 8;
                    iGrid1.Cols["GroupID"].Order = 9;
                    iGrid1.Cols["Comment"].Order = 10;
                    iGrid1.Cols["Path"].Order = 11;

                    iGrid1.Cols["Name"].Width = 200;
                }

                // The three frozen columns cannot be dragged, so they keep their place at the
                // left.
                iGrid1.Cols["IsMarked"].AllowMoving = false;
                iGrid1.Cols["Name"].AllowMoving = false;
                iGrid1.Cols["Part_Number"].AllowMoving = false;

                iGrid1.Cols["IsMarked"].Visible = true;
                iGrid1.Cols["Name"].Visible = true;
                iGrid1.Cols["Part_Number"].Visible = true;
                iGrid1.Cols[MG.QTY].Visible = true;
                iGrid1.Cols[MG.SUB_QTY].Visible = true;
                iGrid1.Cols[MG.SET_QTY].Visible = true;
                iGrid1.Cols["BOMStructure"].Visible = true;
                iGrid1.Cols["Description"].Visible = true;
                iGrid1.Cols["Number"].Visible = true;
                // GroupID stays editable but hidden; attributes flagged Show are shown only when a
                // column with their key exists, so attributes without a column are skipped.
                iGrid1.Cols["GroupID"].Visible = false;
                iGrid1.Cols["Comment"].Visible = true;
                iGrid1.Cols["Path"].Visible = true;
                foreach (var a in MyAttr.Attributes)
                {
                    if (a.Show && iGrid1.Cols.KeyExists(a.Key)) iGrid1.Cols[a.Key].Visible = true;
                }

                // IsMarked becomes a narrow, fixed-width, unsortable column with no header text
                // that enters editing on a single click.
                iGrid1.Cols["IsMarked"].Text = null;
                iGrid1.Cols["IsMarked"].Width = 23;

                iGrid1.Cols["IsMarked"].AllowSizing = false;
                iGrid1.Cols["IsMarked"].CellStyle.ImageAlign = iGContentAlignment.MiddleCenter;

                iGrid1.Cols["IsMarked"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["IsMarked"].CellStyle.SingleClickEdit = iGBool.True;
                iGrid1.Cols["IsMarked"].SortType = iGSortType.None;

                // Part_Number shows only images: image 5 in the header, and per-row images chosen
                // in the row loop below.
                iGrid1.Cols["Part_Number"].Width = 23;
                iGrid1.Cols["Part_Number"].Text = null;
                iGrid1.Cols["Part_Number"].ImageIndex = 5;
                iGrid1.Cols["Part_Number"].CellStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                iGrid1.Cols["Part_Number"].AllowSizing = false;
                iGrid1.Cols["Part_Number"].SortType = iGSortType.None;
                iGrid1.Cols["Part_Number"].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleCenter;

                // The order of these images matters, because row image indices point into this
                // list, with bom_default at index 0.
                var dd = new iGDropDownList();
                dd.ImageList = new ImageList();
                dd.ImageList.Images.Clear();
                dd.ImageList.Images.Add(Properties.Resources.bom_default);
                dd.ImageList.Images.Add(Properties.Resources.bom_normal);
                dd.ImageList.Images.Add(Properties.Resources.bom_phantom);
                dd.ImageList.Images.Add(Properties.Resources.bom_reference);
                dd.ImageList.Images.Add(Properties.Resources.bom_purchase);
                dd.ImageList.Images.Add(Properties.Resources.bom_inseparable);

                iGrid1.Cols["BOMStructure"].SortType = iGSortType.None;
                iGrid1.Cols["BOMStructure"].CellStyle.ImageAlign = iGContentAlignment.MiddleLeft;
                iGrid1.Cols["BOMStructure"].CellStyle.DropDownControl = dd;
                iGrid1.Cols["BOMStructure"].CellStyle.ReadOnly = iGBool.False;
                // The column style is not read-only, so the drop-down can be used, while the
                // ReadOnly type flag blocks typed text; each row then gets its own cell style as
                // well.
                iGrid1.Cols["BOMStructure"].CellStyle.TypeFlags = iGCellTypeFlags.ReadOnly;

                foreach (iGRow row in iGrid1.Rows)
                {
                    // The unboxing cast needs the Level cell to hold an int, and its value sets
                    // the row's tree depth.
                    row.Level = (int)row.Cells["Level"].Value;

                    // Each row gets its own style objects, so per-row changes such as the GroupID
                    // read-only setting below do not spread to other rows.
                    row.Cells["IsMarked"].Style = new iGCellStyle { ReadOnly = iGBool.False, SingleClickEdit = iGBool.True };
                    row.Cells["BOMStructure"].Style = new iGCellStyle { ReadOnly = iGBool.True };

                    row.Cells["Number"].Style = new iGCellStyle();
                    row.Cells["GroupID"].Style = new iGCellStyle();
                    row.Cells["Comment"].Style = new iGCellStyle();

                    // Subtracting kDefaultBOMStructure turns the enum value into an index counted
                    // from bom_default, the first image in the drop-down list.
                    row.Cells["BOMStructure"].ImageIndex = MyCad.GetBOMStructure(row.Cells["BOMStructure"].Text) - Inventor.BOMStructureEnum.kDefaultBOMStructure;

                    string uses = row.Cells["UseStatus"].Text.ToLower();

                    // Altparts rows take precedence over the UseStatus checks: the whole row
                    // becomes read-only and unmarked. Otherwise a UseStatus equal to EXTEN_IAM
                    // hides the tree button and every other row shows it, with each branch
                    // choosing its own Name image.
                    if ((bool)(row.Cells["Altparts"].Value))
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.CellStyle.ReadOnly = iGBool.True;

                        row.Cells["Name"].ImageIndex = 3;
                        row.Cells["IsMarked"].Value = false;
                    }
                    else if (MyUtil.Equals1(uses, Constant.EXTEN_IAM))
                    {
                        row.TreeButton = iGTreeButtonState.Hidden;
                        row.Cells["Name"].ImageIndex = 1;
                    }
                    else if (MyUtil.Equals1(uses, Constant.EXTEN_IPT))
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.Cells["Name"].ImageIndex = 2;
                    }
                    else
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.Cells["Name"].ImageIndex = 4;
                    }

                    // Level1 text "0" selects Part_Number image 5, "1" selects image 6, and any
                    // other text selects image 0.
                    if (MyUtil.Equals1(row.Cells["Level1"].Text, "0"))
                    {
                        row.Cells["Part_Number"].ImageIndex = 5;
                    }
                    else if (MyUtil.Equals1(row.Cells["Level1"].Text, "1"))
                    {
                        row.Cells["Part_Number"].ImageIndex = 6;
                    }
                    else
                    {
                        row.Cells["Part_Number"].ImageIndex = 0;
                    }

                    // For a non-virtual component whose part document is an assembly, the Kit and
                    // Description cells are cleared.
                    var comp = row.Cells[MC.Component].Value as MyComp;
                    if (comp != null && comp.Part != null && !comp.Part.IsVirtual && comp.Part.Document is Inventor.AssemblyDocument)
                    {
                        row.Cells["Kit"].Value = row.Cells["Description"].Value = string.Empty;
                    }

                    // IsConst components get a read-only GroupID through that row's own cell
                    // style.
                    if (comp.IsConst)
                    {
                        row.Cells["GroupID"].Style.ReadOnly = iGBool.True;
                    }
                }

                var culture = System.Globalization.CultureInfo.CurrentCulture;

                foreach (iGCol col in iGrid1.Cols)
                {
                    // Date columns format with the current culture's short date pattern, and the
                    // picker's lower bound is the earliest date it accepts.
                    if (col.CellStyle.ValueType == typeof(DateTime))
                    {
                        col.CellStyle.FormatProvider = culture.DateTimeFormat;
                        col.CellStyle.FormatString = "{0:" + culture.DateTimeFormat.ShortDatePattern + "}";
                        var ed = new DateCellEditor();
                        (ed.EditControl as DateTimePicker).MinDate = DateTimePicker.MinimumDateTime;
                        col.CellStyle.CustomEditor = ed;
                    }
                }
            }
            finally
            {
                iGrid1.EndUpdate();
            }

            // These passes run after EndUpdate, in this order, on the filled and configured grid.
            UpdateQty(iGrid1);
            Initialize1(iGrid1);
            SaveContents(iGrid1);

            SetCellColor2(iGrid1);
        }

        /// <summary>
        /// Returns GetFilePath1 for the first row whose Path cell matches the active document's
        /// full file name through Equals1. It returns an empty string when no document is active or
        /// no row matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTargetFile(this iGrid iGrid1)
        {
            if (MyAddin.Application.ActiveDocument == null) { return ""; }

            var activePath = MyAddin.Application.ActiveDocument.FullFileName;

            foreach (iGRow row in iGrid1.Rows)
            {
                var rowPath = row.Cells["Path"].Text;

                if (MyUtil.Equals1(activePath, rowPath))
                {
                    return GetFilePath1(row);
                }
            }

            return "";
        }

        /// <summary>
        /// Uses the same row lookup as GetTargetFile but returns that row's Comment text instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTargetComment(this iGrid iGrid1)
        {
            if (MyAddin.Application.ActiveDocument == null) { return ""; }

            var activePath = MyAddin.Application.ActiveDocument.FullFileName;

            foreach (iGRow row in iGrid1.Rows)
            {
                var rowPath = row.Cells["Path"].Text;

                if (MyUtil.Equals1(activePath, rowPath))
                {
                    return row.Cells["Comment"].Text;
                }
            }

            return "";
        }

        /// <summary>
        /// Starts from the shortest directory among rows whose file exists and climbs one level at
        /// a time until every directory starts with it. E.g. for C:\A\B and C:\A\C, C:\A\C does not
        /// start with C:\A\B, so the folder becomes C:\A, which both start with. Climbing past the
        /// root, or having no existing files, gives an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCommonFolder(this iGrid iGrid1)
        {
            var list = iGrid1.Rows.Cast<iGRow>().Where(p => File.Exists(p.Cells["Path"].Text)).
                Select(p => Path.GetDirectoryName(p.Cells["Path"].Text)).OrderBy(p => p.Length).ToList();

            if (list.Count == 0) { return ""; }
            var folder = list[0];

            while (true)
            {
                if (list.Find(p => !MyUtil.StartsWith1(p, folder)) == null) { return folder; }
                folder = Path.GetDirectoryName(folder);
                if (string.IsNullOrEmpty(folder)) { return ""; }
            }
        }

        /// <summary>
        /// Compares only the first and last paths after sorting, counting the leading
        /// separator-split segments that match while ignoring case. E.g. C:\Work\A and C:\Work\B
        /// share 2 segments and give C:\Work, while C:\A and C:\B give C:, which gets a trailing
        /// separator to become C:\. Paths on different drives share no segments and give an empty
        /// string, and a single distinct path is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCommonParent(IEnumerable<string> paths)

        {
            var distinctPaths = paths.Select(p => p.Trim()).Distinct().ToList();
            if (!distinctPaths.Any()) return string.Empty;
            if (distinctPaths.Count == 1) return distinctPaths[0];

            distinctPaths.Sort();
            var firstPath = distinctPaths[0];
            var lastPath = distinctPaths[distinctPaths.Count - 1];
            var firstParts = firstPath.Split(Path.DirectorySeparatorChar);
            var lastParts = lastPath.Split(Path.DirectorySeparatorChar);

            int common = 0;
            while (common < firstParts.Length && common < lastParts.Length && firstParts[common].Equals(lastParts[common], StringComparison.OrdinalIgnoreCase))
            {
                ++common;
            }

            string r = string.Join(Path.DirectorySeparatorChar.ToString(), firstParts.Take(common));

            if (r.EndsWith(Path.VolumeSeparatorChar.ToString()))
            {
                if (!r.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    r += Path.DirectorySeparatorChar;
                }
            }

            return r;
        }

        /// <summary>
        /// Builds the same directory list as GetCommonFolder and passes it to GetCommonParent,
        /// which compares shared leading segments instead of climbing from the shortest directory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSafeCommonParent(this iGrid iGrid1)
        {
            var list = iGrid1.Rows.Cast<iGRow>().Where(p => File.Exists(p.Cells["Path"].Text)).
                Select(p => Path.GetDirectoryName(p.Cells["Path"].Text)).OrderBy(p => p.Length).ToList();

            if (list.Count == 0) { return ""; }
            return GetCommonParent(list);
        }

        /// <summary>
        /// Joins folder, a backslash, and the Number and UseStatus texts with nothing between the
        /// last two; e.g. folder C:\Out, Number P100 and UseStatus X give C:\Out\P100X.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNewFileName(this iGRow row, string folder)
        {
            return folder + @"\" + row.Cells["Number"].Text + row.Cells["UseStatus"].Text;
        }
    }
}
