/*
 * Turns the sheets of an Inventor drawing into flat row objects with display-named properties for
 * a grid. Instances come only from the static factories: CreateSheets wraps every sheet of a
 * drawing and marks the first, while Create wraps just the active sheet. The private constructor
 * copies path, name, size, orientation, title block and border from the Inventor objects once, so
 * later edits in Inventor are not reflected. Two helpers list the title block and border
 * definition names a drawing holds.
 */
using System;
using System.Collections.Generic;
using Inventor;
using System.IO;

namespace MegaPart
{
    public class MySheet
    {
        // 基本属性
        public int Index { get; set; }
        public bool Checked { get; set; }
        /// <summary>
        /// Only CreateSheets sets this, and only its first sheet gets true; Create leaves it false.
        /// </summary>
        public bool IsFirst { get; set; }
        public bool Active { get; set; }
        public int Level { get; set; }

        // 显示名称
        [System.ComponentModel.DisplayName("File Name")]
        public string FileName { get; set; }
        [System.ComponentModel.DisplayName("Sheet Name")]
        public string Name { get; set; }
        public string Type { get; set; }     // 文件类型
        public string Type1 { get; set; }

        public string Icon1 { get; set; }

        public string Size { get; set; }
        public string Orientation { get; set; }

        [System.ComponentModel.DisplayName("Title Block")]
        public string Title { get; set; }
        [System.ComponentModel.DisplayName("Title Block1")]
        public string Title1 { get; set; }

        [System.ComponentModel.DisplayName("Border")]
        public string Border { get; set; }
        [System.ComponentModel.DisplayName("Border1")]
        public string Border1 { get; set; }

        // 文件路径
        public string Path { get; set; }
        public string Path1 { get; set; }
        public string Path2 { get; set; }

        private MySheet(Document doc, Sheet sheet)
        {


            Checked = true;

            Path = doc.FullFileName;
            FileName = System.IO.Path.GetFileName(Path);

            // 获取信息
            Name = sheet.Name;
            // GetExtension keeps the leading dot, so a drawing saved as part1.idw gets ".idw".
            Type = System.IO.Path.GetExtension(Path);
            // Drops the first character of the enum name and strips "CustomFormat", so a custom
            // size reads as an empty string.
            Size = sheet.Size.ToString().Substring(1).Replace("CustomFormat","");
            // A sheet without a title block or border shows the text [Missing] rather than an
            // empty cell.
            Title = "[Missing]";
            if (sheet.TitleBlock != null)
                Title = sheet.TitleBlock.Name;
            Border = "[Missing]";
            if (sheet.Border != null)
                Border = sheet.Border.Name;
            // The cast assumes doc is a DrawingDocument; both factories check this before calling
            // the constructor.
            Active = sheet == (doc as DrawingDocument).ActiveSheet;

            // Any orientation other than the three named values leaves an empty string.
            if (sheet.Orientation == PageOrientationTypeEnum.kDefaultPageOrientation)
                Orientation = "Default";
            else if (sheet.Orientation == PageOrientationTypeEnum.kLandscapePageOrientation)
                Orientation = "Landscape";
            else if (sheet.Orientation == PageOrientationTypeEnum.kPortraitPageOrientation)
                Orientation = "Portrait";
            else
                Orientation = "";
            // The alternate title block and border start empty, unlike the [Missing] marker used
            // for the current ones.
            Title1 = Border1 = "";
        }
        /// <summary>
        /// Returns an empty list, not null, when doc is not a drawing; otherwise one item per sheet
        /// in the order the Sheets collection enumerates them.
        /// </summary>
        public static List<MySheet> CreateSheets(Document doc)
        {
            List<MySheet> list = new List<MySheet>();
            var drgDoc = doc as DrawingDocument;
            if (drgDoc != null)
            {
                bool first = true;
                foreach (Sheet sheet in drgDoc.Sheets)
                {
                    MySheet item = new MySheet(doc, sheet);
                    item.IsFirst = first;
                    first = false;
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Unlike CreateSheets, this returns null for a document that is not a drawing, so callers
        /// must check the result.
        /// </summary>
        public static MySheet Create(Document doc)
        {
            var drgDoc = doc as DrawingDocument;
            if (drgDoc != null)
            {
                MySheet item = new MySheet(doc, drgDoc.ActiveSheet);
                item.FileName = System.IO.Path.GetFileName(drgDoc.FullFileName);
                item.Path = drgDoc.FullFileName;
                
                return item;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Lists every title block definition stored in the drawing, whether or not a sheet uses
        /// it.
        /// </summary>
        public static List<string> GetTitleBlockNames(DrawingDocument doc)
        {
            List<string> list = new List<string>();
            foreach (TitleBlockDefinition item in doc.TitleBlockDefinitions)
            {
                list.Add(item.Name);
            }
            return list;
        }

        public static List<string> GetBorderNames(DrawingDocument doc)
        {
            List<string> list = new List<string>();
            foreach (BorderDefinition item in doc.BorderDefinitions)
            {
                list.Add(item.Name);
            }
            return list;
        }
    }
}
