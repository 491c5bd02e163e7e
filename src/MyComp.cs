/*
 * Wraps a MyPart, built from an Inventor Document or a virtual component definition, as one
 * component row. Part-derived properties read through to that part and fall back to an empty
 * string or false when Part is null. Row-level state (index, level, check state, quantities and
 * BOM strings) is held on the component itself. A WinForms tree node is created lazily and tagged
 * with the component, and Equals1 uses that tag to match nodes back to components.
 */
using Inventor;
using System;
using System.ComponentModel;
using System.IO;

namespace MegaPart
{
    public class MyComp
    {
        private int index;
        private bool isChecked;
        private string icon;
        private string name1;
        private string path1;
        private int level;
        private MyPart part;
        private System.Windows.Forms.TreeNode treeNode;
        private int quantity;
        private int subQuantity;
        private int setQuantity;
        private string bom;
        private string bom1;
        private string clons;
        /// <summary>
        /// A null node, or a node whose Tag is not a MyComp, gives false; otherwise both Path and
        /// BOM must match through MyUtil.Equals1, so the same part under a different BOM does not
        /// match.
        /// </summary>
        public bool Equals1(System.Windows.Forms.TreeNode node) => node != null ? node.Tag is MyComp tag && MyUtil.Equals1(this.Path, tag.Path) && MyUtil.Equals1(this.BOM, tag.BOM) : false;

        [ReadOnly(true)]
        public int Index
        {
            get => this.index;
            set => this.index = value;
        }

        public bool Checked
        {
            get => this.isChecked;
            set => this.isChecked = value;
        }

        [ReadOnly(true)]
        public string Icon
        {
            get => this.icon;
            set => this.icon = value;
        }

        /// <summary>
        /// Name, Path, Type and Type1 return an empty string while Part is unset, so reading them
        /// never dereferences a null part.
        /// </summary>
        public string Name => this.Part == null ? "" : this.Part.Name;

        public string Path => this.Part == null ? "" : this.Part.Path;

        public string Type => this.Part == null ? "" : this.Part.Type;

        public string Type1 => this.Part == null ? "" : this.Part.Type1;

        public string Name1
        {
            get => this.name1;
            set => this.name1 = value;
        }

        public string Path1
        {
            get => this.path1;
            set => this.path1 = value;
        }

        [ReadOnly(true)]
        public int Level
        {
            get => this.level;
            set => this.level = value;
        }

        public MyPart Part
        {
            get => this.part;
            set => this.part = value;
        }

        public System.Windows.Forms.TreeNode Node
        {
            get
            {
                // The node is built once, on first access, so its Name and Text keep the Path and
                // Name of that moment and do not follow later changes to the part; Tag points back
                // to this component so code holding only the node can recover it.
                if (this.treeNode == null)
                {
                    this.treeNode = new System.Windows.Forms.TreeNode();
                    this.treeNode.Tag = this;
                    this.treeNode.Name = this.Path;
                    this.treeNode.Text = this.Name;
                }
                return this.treeNode;
            }
        }

        public int QTY
        {
            get => this.quantity;
            set => this.quantity = value;
        }

        public int SUB_QTY
        {
            get => this.subQuantity;
            set => this.subQuantity = value;
        }

        public int SET_QTY
        {
            get => this.setQuantity;
            set => this.setQuantity = value;
        }

        public string BOM
        {
            get => this.bom;
            set => this.bom = value;
        }

        public string BOM1
        {
            get => this.bom1;
            set => this.bom1 = value;
        }

        public string Material
        {
            get => this.Part == null ? "" : this.Part.Material;
            // Writes are silently dropped while Part is null, so a later read returns an empty
            // string rather than the value assigned.
            set
            {
                if (this.Part == null)
                    return;
                this.Part.Material = value;
            }
        }

        public string Material1 => this.Part == null ? "" : this.Part.Material1;

        public string PART_NO
        {
            get => this.Part == null ? "" : this.Part.PART_NO;
            set
            {
                if (this.Part == null)
                    return;
                this.Part.PART_NO = value;
            }
        }

        /// <summary>
        /// False whenever no part is attached, whatever the part's own setting would be.
        /// </summary>
        public bool IsConst => this.Part != null && this.Part.IsConst;

        /// <summary>
        /// Alias of PART_NO, so it also yields an empty string when Part is null.
        /// </summary>
        public string PartNumber => this.PART_NO;

        /// <summary>
        /// Prototype and FileNameCache give the component's row index, which the grid joins into
        /// the comma-separated list of rows that show the same part.
        /// </summary>
        public string Prototype => this.Index.ToString();

        /// <summary>
        /// Same value as Prototype; for the component at Index 3 both return "3".
        /// </summary>
        public string FileNameCache => this.Index.ToString();

        public string Clons
        {
            get => this.clons;
            set => this.clons = value;
        }

        public MyComp(Document doc)
        {
            // All three quantities start at 1 before the part is attached.
            this.SET_QTY = this.SUB_QTY = this.QTY = 1;
            this.Part = new MyPart(doc);
            // Name1 drops the extension, e.g. "Bracket.ipt" becomes "Bracket"; Path1 is a copy of
            // Path taken here and can then be set independently of the part.
            this.Name1 = System.IO.Path.GetFileNameWithoutExtension(this.Name);
            this.Path1 = this.Path;
            this.Icon = "";
        }

        /// <summary>
        /// Same initialisation as the Document constructor, but the part comes from a virtual
        /// component definition and the given name.
        /// </summary>
        public MyComp(Inventor.VirtualComponentDefinition vcom, string name)
        {
            this.SET_QTY = this.SUB_QTY = this.QTY = 1;
            this.Part = new MyPart(vcom, name);
            this.Name1 = System.IO.Path.GetFileNameWithoutExtension(this.Name);
            this.Path1 = this.Path;
            this.Icon = "";
        }

        /// <summary>
        /// Shows the part name, or an empty string when no part is attached.
        /// </summary>
        public override string ToString() => this.Name;
    }
}
