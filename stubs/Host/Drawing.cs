// Stand-in for the CAD host's drawings: sheets with their size, orientation, title block and border,
// the drawing's title block and border definitions, and the model files the drawing refers to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace Host
{
    public class HostDrawing : HostDocument, DrawingDocument
    {
        public HostDrawing(HostApplication app, string fullFileName) : base(app, fullFileName)
        {
        }

        public List<string> ReferencePaths { get; } = new List<string>();
        public List<HostSheet> SheetItems { get; } = new List<HostSheet>();
        public List<HostTitleBlockDefinition> TitleBlockItems { get; } = new List<HostTitleBlockDefinition>();
        public List<HostBorderDefinition> BorderItems { get; } = new List<HostBorderDefinition>();
        public HostSheet Active { get; set; }

        public Sheets Sheets => new HostSheets(this);
        public Sheet ActiveSheet => Active ?? SheetItems.FirstOrDefault();
        public TitleBlockDefinitions TitleBlockDefinitions => new HostTitleBlockDefinitions(this);
        public BorderDefinitions BorderDefinitions => new HostBorderDefinitions(this);

        public override List<HostFileDescriptor> References()
        {
            return ReferencePaths.Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(a => new HostFileDescriptor(this, a))
                .ToList();
        }

        public override void ReplaceReference(string oldPath, string newPath)
        {
            for (int i = 0; i < ReferencePaths.Count; i++)
            {
                if (HostPath.Same(ReferencePaths[i], oldPath))
                {
                    ReferencePaths[i] = HostPath.Full(newPath);
                    Dirty = true;
                }
            }
        }
    }

    public class HostSheets : Sheets
    {
        private readonly HostDrawing drawing;

        public HostSheets(HostDrawing drawing)
        {
            this.drawing = drawing;
        }

        public int Count => drawing.SheetItems.Count;

        // By 1-based position or by name; null when there is no such sheet.
        public Sheet this[object index]
        {
            get
            {
                if (index is int i)
                {
                    return i >= 1 && i <= Count ? drawing.SheetItems[i - 1] : null;
                }
                return drawing.SheetItems.FirstOrDefault(a => a.Name == index as string);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return drawing.SheetItems.ToList().GetEnumerator();
        }
    }

    // The orientation is the number of a PageOrientationTypeEnum value (see HostFormat).
    public class HostSheet : SheetBase
    {
        private readonly string name;
        private readonly DrawingSheetSizeEnum size;
        private readonly int orientation;
        private string titleBlockName;
        private string borderName;

        public HostSheet(HostDrawing drawing, string name, DrawingSheetSizeEnum size, int orientation, string titleBlockName, string borderName)
        {
            Drawing = drawing;
            this.name = name;
            this.size = size;
            this.orientation = orientation;
            this.titleBlockName = titleBlockName;
            this.borderName = borderName;
        }

        public HostDrawing Drawing { get; }
        public override string Name => name;
        public override DrawingSheetSizeEnum Size => size;
        public override int OrientationNumber => orientation;

        // The name of the sheet's title block definition, or null when the sheet has none.
        public string TitleBlockName
        {
            get
            {
                return titleBlockName;
            }
            set
            {
                titleBlockName = value;
                Drawing.Dirty = true;
            }
        }

        public string BorderName
        {
            get
            {
                return borderName;
            }
            set
            {
                borderName = value;
                Drawing.Dirty = true;
            }
        }

        public override TitleBlock TitleBlock => titleBlockName == null ? null : new HostTitleBlock(this);
        public override Border Border => borderName == null ? null : new HostBorder(this);

        public override void Activate()
        {
            Drawing.Active = this;
        }

        public override void AddTitleBlock(TitleBlockDefinition titleBlockDefinition)
        {
            if (titleBlockName != null)
            {
                throw new InvalidOperationException("The sheet already has a title block.");
            }
            TitleBlockName = titleBlockDefinition.Name;
        }

        public override void AddBorder(BorderDefinition borderDefinition)
        {
            if (borderName != null)
            {
                throw new InvalidOperationException("The sheet already has a border.");
            }
            BorderName = borderDefinition.Name;
        }

        /// <summary>
        /// Update does nothing in this stub, whereas Inventor's Sheet.Update recomputes the sheet.
        /// </summary>
        public override void Update()
        {
        }
    }

    public class HostTitleBlock : TitleBlock
    {
        private readonly HostSheet sheet;

        public HostTitleBlock(HostSheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name => sheet.TitleBlockName;

        public void Delete()
        {
            sheet.TitleBlockName = null;
        }
    }

    public class HostBorder : Border
    {
        private readonly HostSheet sheet;

        public HostBorder(HostSheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name => sheet.BorderName;

        public void Delete()
        {
            sheet.BorderName = null;
        }
    }

    public class HostTitleBlockDefinitions : TitleBlockDefinitions
    {
        private readonly HostDrawing drawing;

        public HostTitleBlockDefinitions(HostDrawing drawing)
        {
            this.drawing = drawing;
        }

        public int Count => drawing.TitleBlockItems.Count;

        public TitleBlockDefinition this[object index]
        {
            get
            {
                if (index is int i)
                {
                    return i >= 1 && i <= Count ? drawing.TitleBlockItems[i - 1] : null;
                }
                return drawing.TitleBlockItems.FirstOrDefault(a => a.Name == index as string);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return drawing.TitleBlockItems.ToList().GetEnumerator();
        }
    }

    public class HostTitleBlockDefinition : TitleBlockDefinition
    {
        public HostTitleBlockDefinition(HostDrawing drawing, string name)
        {
            Drawing = drawing;
            Name = name;
        }

        public HostDrawing Drawing { get; }
        public string Name { get; }

        // A definition that a sheet uses cannot be deleted.
        public void Delete()
        {
            if (Drawing.SheetItems.Any(a => a.TitleBlockName == Name))
            {
                throw new InvalidOperationException("The title block is in use: " + Name);
            }
            Drawing.TitleBlockItems.Remove(this);
            Drawing.Dirty = true;
        }

        // Returns the target drawing's definition of this name, made there when it has none.
        public TitleBlockDefinition CopyTo(_DrawingDocument targetDocument, bool replaceExisting)
        {
            var target = (HostDrawing)targetDocument;
            // replaceExisting is ignored in this stub, so an existing definition of the same name
            // in the target is returned unchanged; Inventor's CopyTo replaces that definition when
            // the flag is true.
            var definition = target.TitleBlockItems.FirstOrDefault(a => a.Name == Name);
            if (definition == null)
            {
                definition = new HostTitleBlockDefinition(target, Name);
                target.TitleBlockItems.Add(definition);
                target.Dirty = true;
            }
            return definition;
        }
    }

    public class HostBorderDefinitions : BorderDefinitions
    {
        private readonly HostDrawing drawing;

        public HostBorderDefinitions(HostDrawing drawing)
        {
            this.drawing = drawing;
        }

        public int Count => drawing.BorderItems.Count;

        public BorderDefinition this[object index]
        {
            get
            {
                if (index is int i)
                {
                    return i >= 1 && i <= Count ? drawing.BorderItems[i - 1] : null;
                }
                return drawing.BorderItems.FirstOrDefault(a => a.Name == index as string);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return drawing.BorderItems.ToList().GetEnumerator();
        }
    }

    public class HostBorderDefinition : BorderDefinition
    {
        public HostBorderDefinition(HostDrawing drawing, string name)
        {
            Drawing = drawing;
            Name = name;
        }

        public HostDrawing Drawing { get; }
        public string Name { get; }

        public void Delete()
        {
            if (Drawing.SheetItems.Any(a => a.BorderName == Name))
            {
                throw new InvalidOperationException("The border is in use: " + Name);
            }
            Drawing.BorderItems.Remove(this);
            Drawing.Dirty = true;
        }

        /// <summary>
        /// As with title blocks, replaceExisting is ignored in this stub and an existing border
        /// definition of the same name is kept, whereas Inventor replaces it when the flag is true.
        /// </summary>
        public BorderDefinition CopyTo(_DrawingDocument targetDocument, bool replaceExisting)
        {
            var target = (HostDrawing)targetDocument;
            var definition = target.BorderItems.FirstOrDefault(a => a.Name == Name);
            if (definition == null)
            {
                definition = new HostBorderDefinition(target, Name);
                target.BorderItems.Add(definition);
                target.Dirty = true;
            }
            return definition;
        }
    }
}
