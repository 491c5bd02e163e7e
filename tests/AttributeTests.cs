/*
 * Tests that drive the attribute editor (Form6) and the copy design form (Form2) by calling their
 * private handlers by name, then check the bound attribute list, the grid columns and the host
 * documents. Most tests open a copy of the attributes data through Open before they touch the
 * forms. MyAttr.Save followed by MyAttr.Initialize is how a test puts a known attribute list in
 * place before a form reads it. ComponentGrid and Occurrence build the rows and find the
 * occurrences that the MyCad row writers are tested on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Host;
using MegaPart;
using TenTec.Windows.iGridLib;
using Xunit;

namespace Tests
{
    // The attribute editor (Form6) on the documents in data/attributes, through the form's own handlers.
    public class AttributeTests
    {
        /// <summary>
        /// Passes the data copy's folder back through out, so a test can find its documents there
        /// and read their files after the run.
        /// </summary>
        private static HostApplication Open(out string folder)
        {
            folder = TestHost.CopyData("attributes");
            return TestHost.Start(Path.Combine(folder, "Top.iam"));
        }

        private static Form6 Show()
        {
            Form6 form = Form6.GetInstance();
            form.Show();
            return form;
        }

        private static void Click(Form6 form, string handler)
        {
            // The form is passed as the sender and EventArgs.Empty as the arguments, the way a
            // click on the form's own control would call the handler.
            TestHost.Call(form, handler, form, EventArgs.Empty);
        }

        private static IList<MyAttr> Bound(Form6 form)
        {
            // Returns BindingSource.List, which is the list the grid is bound to, not a copy, so
            // later handler calls show up in it; tests that need a snapshot call ToList on it.
            return (IList<MyAttr>)((BindingSource)TestHost.Field<DataGridView>(form, "dataGridView1").DataSource).List;
        }

        private static void Type(Form6 form, string text)
        {
            // The Enter handler runs before the text is set, as focusing the box before typing
            // would, so whatever it does to the box comes first and cannot overwrite the typed
            // text.
            Click(form, "TextBox1_Enter");
            TestHost.Field<TextBox>(form, "textBox1").Text = text;
        }

        // A grid of component rows as MyCad's row writers read them: the model ("assembly|name" for a
        // virtual part), the name, the BOM structure and one user attribute column.
        private static iGrid ComponentGrid(params string[] models)
        {
            // Columns added by name alone hold strings; the BOM and U_Batch cells start empty.
            var table = new DataTable();
            foreach (string col in new[] { "Model", "Name", "BOM", "U_Batch" })
                table.Columns.Add(col);
            // For "…\Top.iam|Seal" the name is "Seal", and for "…\Top.iam" it is "Top".
            foreach (string model in models)
                table.Rows.Add(model, Path.GetFileNameWithoutExtension(model.Split('|').Last()), "", "");
            var grid = new iGrid();
            grid.FillWithData(table);
            return grid;
        }

        private static Inventor.ComponentOccurrence Occurrence(HostApplication app, string name)
        {
            var top = (Inventor.AssemblyDocument)app.ActiveDocument;
            // The trailing ':' makes "Seal" match "Seal:1" but not "Sealant:1"; Single throws if
            // no occurrence or more than one matches.
            return top.ComponentDefinition.Occurrences.Cast<Inventor.ComponentOccurrence>().Single(o => o.Name.StartsWith(name + ":"));
        }

        [Fact]
        public void FoundAttributesShownSavedAndOpenedAgainStayTheSame()
        {
            Open(out _);
            Form6 form = Show();
            Click(form, "ButFind_Click");
            List<MyAttr> found = Bound(form).ToList();

            // The suppressed part and the name that cannot be a column key are left out.
            Assert.Equal(new[] { "S_Title", "U_Batch", "U_Checked", "U_Cost", "U_Designer", "U_Released", "U_Supplier", "U_Weight" }, found.Select(a => a.Key).OrderBy(k => k));

            // Selects column 1 in the first two rows only, so MenuShow should turn on Show for
            // those two rows and leave the third off.
            DataGridView grid = TestHost.Field<DataGridView>(form, "dataGridView1");
            grid.ClearSelection();
            grid.Rows[0].Cells[1].Selected = true;
            grid.Rows[1].Cells[1].Selected = true;
            Click(form, "MenuShow_Click");
            Assert.Equal(new[] { true, true, false }, found.Take(3).Select(a => a.Show));

            // ButSave after its file dialog, then closing (which reloads the saved list) and opening again.
            MyAttr.Save(found);
            form.Close();
            form = Show();
            List<MyAttr> read = Bound(form).ToList();
            form.Close();

            // The round trip must keep the order, the Show flags, the types and the runtime type
            // of each value, not only the value itself.
            Assert.Equal(found.Select(a => a.Key), read.Select(a => a.Key));
            Assert.Equal(found.Select(a => a.Show), read.Select(a => a.Show));
            Assert.Equal(found.Select(a => a.Type), read.Select(a => a.Type));
            Assert.Equal(found.Select(a => a.Value.GetType()), read.Select(a => a.Value.GetType()));
            Assert.Equal(found.Select(a => a.Value), read.Select(a => a.Value));
        }

        [Fact]
        public void ShownAttributesBecomeVisibleCopyDesignColumns()
        {
            Open(out _);
            Form6 form = Show();
            Click(form, "ButFind_Click");
            List<MyAttr> found = Bound(form).ToList();
            found.Single(a => a.Key == "U_Weight").Show = true;
            found.Single(a => a.Key == "U_Designer").Show = true;
            MyAttr.Save(found);
            form.Close();

            // Form2_Load comes before btnLoad_Click, matching the order in which the form would
            // run them.
            Form2 copy = new Form2();
            TestHost.Call(copy, "Form2_Load", null, EventArgs.Empty);
            TestHost.Call(copy, "btnLoad_Click", null, EventArgs.Empty);
            iGrid grid = TestHost.Field<iGrid>(copy, "iGrid1");
            Assert.True(grid.Cols["U_Weight"].Visible);
            Assert.True(grid.Cols["U_Designer"].Visible);
            // U_Cost was found but not shown, so it gets no column at all rather than a hidden
            // one.
            Assert.False(grid.Cols.KeyExists("U_Cost"));
            Assert.Equal(1.5, grid.Rows.Cast<iGRow>().Single(r => r.Cells[MC.Component].Text == "Plate").Cells["U_Weight"].Value);
            copy.Close();
        }

        [Fact]
        public void AShownAttributeNamedLikeAFixedColumnGetsItsOwnColumn()
        {
            // An attribute called Description is turned into the key U_Description, so it gets its
            // own column and does not clash with the fixed Description column.
            MyAttr.Save(new List<MyAttr> { new MyAttr("Description") { Show = true } });
            MyAttr.Initialize();
            Assert.NotNull(MyUtil.GetDataTable(new List<MyComp>()).Columns["U_Description"]);
        }

        [Fact]
        public void TheDateEditorOfAShownDateAttributeTakesADateBeyondThePickerAsToday()
        {
            Open(out _);
            MyAttr.Save(new List<MyAttr> { new MyAttr(Names.ProjectPropertySetName, "Released") { Type = typeof(DateTime).FullName, Show = true } });
            MyAttr.Initialize();
            Form2 copy = new Form2();
            TestHost.Call(copy, "Form2_Load", null, EventArgs.Empty);
            TestHost.Call(copy, "btnLoad_Click", null, EventArgs.Empty);
            iGCellEditorBase editor = TestHost.Field<iGrid>(copy, "iGrid1").Cols["U_Released"].CellStyle.CustomEditor;
            // The grid hands the cell's value to the editor when the cell is edited.
            editor.Value = DateTime.MaxValue;
            // Only the date is compared, because the editor's time part is not checked.
            Assert.Equal(DateTime.Today, ((DateTime)editor.Value).Date);
            copy.Close();
        }

        [Fact]
        public void FindWhileALaterRowIsCurrentStartsAtTheFirstRow()
        {
            // Twelve saved attributes give the grid enough rows to make row 9 current before Find
            // replaces the list with the eight attributes it finds.
            MyAttr.Save(Enumerable.Range(0, 12).Select(i => new MyAttr("A" + i)).ToList());
            MyAttr.Initialize();
            Open(out _);
            Form6 form = Show();
            DataGridView grid = TestHost.Field<DataGridView>(form, "dataGridView1");
            grid.CurrentCell = grid.Rows[9].Cells[0];
            Click(form, "ButFind_Click");
            Assert.Equal(8, grid.Rows.Count);
            Assert.Equal(0, grid.CurrentRow.Index);
            // Row headers count from 1, so the eighth row at index 7 shows "8".
            Assert.Equal("8", grid.Rows[7].HeaderCell.Value);
            form.Close();
        }

        [Fact]
        public void AddRefusesBadTagsSelectsDuplicatesAndDeleteRemoves()
        {
            MyAttr.Save(new List<MyAttr> { new MyAttr("Weight") });
            MyAttr.Initialize();
            Form6 form = Show();
            IList<MyAttr> list = Bound(form);
            DataGridView grid = TestHost.Field<DataGridView>(form, "dataGridView1");

            Type(form, "Paint");
            // Answering returns OK to any dialog the handler opens, so the test does not stop at a
            // message box.
            TestHost.Answering(DialogResult.OK, () => Click(form, "ButAdd_Click"));
            Assert.Equal(new[] { "Weight", "Paint" }, list.Select(a => a.Name));
            Assert.Same(list[1], grid.CurrentRow.DataBoundItem);
            // Shown, the new attribute becomes a text column of the copy design grid.
            list[1].Show = true;
            Assert.Equal(typeof(string), MyUtil.GetDataTable(new List<MyComp>()).Columns[list[1].Key].DataType);

            // "weight" differs from "Weight" only by case and is treated as a duplicate: nothing
            // is added and the existing row becomes current. "Bad-Tag" is refused, so the count
            // stays at 2.
            Type(form, "weight");
            TestHost.Answering(DialogResult.OK, () => Click(form, "ButAdd_Click"));
            Type(form, "Bad-Tag");
            TestHost.Answering(DialogResult.OK, () => Click(form, "ButAdd_Click"));
            Assert.Equal(2, list.Count);
            Assert.Same(list[0], grid.CurrentRow.DataBoundItem);

            // The delete removes the current row, which is Weight after the duplicate selected it.
            TestHost.Answering(DialogResult.OK, () => Click(form, "MenuDel_Click"));
            Assert.Equal(new[] { "Paint" }, list.Select(a => a.Name));
            form.Close();
        }

        [Fact]
        public void ClearDeletesUserPropertiesOutsideTheListInTheOpenDocumentsOnly()
        {
            HostApplication app = Open(out string folder);
            MyAttr.Save(new List<MyAttr> { new MyAttr("weight") });
            MyAttr.Initialize();
            Form6 form = Show();
            TestHost.Answering(DialogResult.OK, () => Click(form, "ButClear_Click"));
            form.Close();

            HostDocument plate = app.Docs.Find(Path.Combine(folder, "Plate.ipt"));
            // The user property Weight is kept because its name matches the listed "weight" when
            // case is ignored, while Batch is removed; Title sits in the view set and is left
            // alone.
            Assert.Equal(new[] { "Weight" }, plate.Sets.GetOrAdd(Names.ProjectPropertySetName).Items.Select(p => p.Name));
            Assert.Equal(new[] { "Title" }, plate.Sets.GetOrAdd(Names.ViewPropertySetName).Items.Select(p => p.Name));
            Assert.Empty(app.Docs.Find(Path.Combine(folder, "Top.iam")).Sets.GetOrAdd(Names.ProjectPropertySetName).Items);
            // The file on disk still holds Batch, so Clear changes the open documents only and
            // saves nothing.
            Assert.Contains("prop Batch", File.ReadAllText(Path.Combine(folder, "Plate.ipt")));
        }

        [Fact]
        public void SetAttributeChangesAPropertyThatIsThere()
        {
            HostApplication app = Open(out _);

            // SetAttribute returns the value it has set.
            Assert.Equal("B. Jones", MyCad.SetAttribute(app.ActiveDocument, "Designer", "B. Jones"));
            Assert.Equal("B. Jones", MyCad.GetAttribute(app.ActiveDocument, "Designer"));
        }

        [Fact]
        public void AVirtualPartsRowWritesThatPartOnly()
        {
            string top = Path.Combine(TestHost.CopyData("attributes"), "Top.iam");
            // Appending an occurrence line before the host starts adds a second virtual part,
            // Gasket, next to Seal.
            File.AppendAllText(top, "occurrence Gasket:1 | virtual\n");
            HostApplication app = TestHost.Start(top);
            MyAttr.Save(new List<MyAttr>());
            MyAttr.Initialize();

            // Rows[1] is the Seal row, so only Seal should get a Batch attribute, written from the
            // row's empty U_Batch cell.
            MyCad.SetAttributes(ComponentGrid(top, top + "|Seal").Rows[1]);

            Assert.Equal(new[] { true, false }, new[] { "Seal", "Gasket" }.Select(n =>
                MyCad.GetAttributes((Inventor.VirtualComponentDefinition)Occurrence(app, n).Definition).Any(a => a.Name == "Batch")));
        }

        [Fact]
        public void AVirtualPartsNewStructureGoesToItsDefinitionAndItsOccurrenceFollows()
        {
            HostApplication app = Open(out string folder);
            string top = Path.Combine(folder, "Top.iam");
            Inventor.ComponentOccurrence seal = Occurrence(app, "Seal");
            // The occurrence starts as Reference so that the change to Default afterwards can be
            // seen.
            seal.BOMStructure = Inventor.BOMStructureEnum.kReferenceBOMStructure;
            iGRow row = ComponentGrid(top, top + "|Seal").Rows[1];
            row.Level = 1;
            row.Cells["BOM"].Value = MyCad.GetBOMStructure(Inventor.BOMStructureEnum.kPurchasedBOMStructure);
            row.Cells["BOM"].BackColor = Color.Aquamarine;

            MyCad.SetBOMStructure(row);

            Assert.Equal(Inventor.BOMStructureEnum.kPurchasedBOMStructure, ((Inventor.VirtualComponentDefinition)seal.Definition).BOMStructure);
            // The new structure goes to Seal's definition, and the occurrence is set back to
            // Default, so it follows its definition instead of overriding it.
            Assert.Equal(Inventor.BOMStructureEnum.kDefaultBOMStructure, seal.BOMStructure);
        }
    }
}
