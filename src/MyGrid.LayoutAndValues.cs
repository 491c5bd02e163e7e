/*
 * Extension methods for the grid control, sharing static state only through the two delegate
 * fields. GetXmlFilePath builds a per-control file path from the control's ancestor names, and the
 * XML and raw-text layout save/read methods all use that same path. SetValue and SetValue1 turn
 * text into a typed cell value, using a drop-down list first and then the value type. Replace
 * rewrites a cell's text and passes the result through SetValue, so the type rules decide whether
 * a replacement is stored. Other helpers clear selected cells, paint row numbers in the row
 * header, list selected rows, and decide whether a row is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MegaPart
{
    public static partial class MyGrid
    {
        /// <summary>
        /// Public static delegate fields rather than events, so any code can assign or overwrite
        /// the whole handler list; OnProcessFinished below raises ProcessFinished.
        /// </summary>
        public static EventHandler<MyEventArgs> ProcessFinished;
        public static EventHandler<MyEventArgs> UpdateStatus;

        /// <summary>
        /// Raises ProcessFinished with a null sender; the null-conditional call means nothing
        /// happens when no handler is assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OnProcessFinished(MyEventArgs e)
        {
            ProcessFinished?.Invoke(null, e);
        }

        /// <summary>
        /// Walks from the control up through every Parent, collecting non-empty names, then
        /// reverses them so the outermost container comes first and joins them with dots. For
        /// example, a form named "MainForm" holding a panel "pnl" holding a grid "grid1" gives
        /// "MainForm.pnl.grid1". Aggregate throws InvalidOperationException if no control in the
        /// chain has a name. A grid whose header back color is not SystemColors.Window gets
        /// ".Level2" appended, so two grids with the same name chain can keep separate files.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetXmlFilePath(this System.Windows.Forms.Control control)
        {
            string layoutPath = MyAddin.Local + @"\Layout";
            System.Windows.Forms.Control parent = control;
            List<string> controlNames = new List<string>();
            while (parent != null)
            {
                if (parent.Name.Length > 0)
                {
                    controlNames.Add(parent.Name);
                }
                if (parent is System.Windows.Forms.Form)
                {
                    parent = parent.Parent;
                }
                else
                {
                    parent = parent.Parent;
                }
            }
            controlNames.Reverse();
            // Aggregate with no seed uses the first name as the start, so a single named control
            // yields just that name with no dot.
            string result = controlNames.Aggregate((x, y) => x + "." + y);

            TenTec.Windows.iGridLib.iGrid grid1 = control as TenTec.Windows.iGridLib.iGrid;
            if (grid1 != null && grid1.Header.BackColor != System.Drawing.SystemColors.Window)
            {
                result += ".Level2";
            }
            return layoutPath + @"\" + result + ".xml";
        }

        /// <summary>
        /// Returns -1 when the grid has no columns, 0 on success and -2 after showing a message box
        /// on any exception. Each column's name, visibility, width and order is written as one
        /// COLUMN element under COLUMN_LAYOUT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SaveLayout(this TenTec.Windows.iGridLib.iGrid iGrid1)//0 OK, <>0 Error
        {
            if (iGrid1.Cols.Count == 0)
            {
                return -1;
            }

            string layoutFile = iGrid1.GetXmlFilePath();
            // The XML is written to a sibling .tmp file first and then moved over the target, so a
            // failed save does not leave a half-written layout file in place.
            string tempFile = System.IO.Path.ChangeExtension(layoutFile, ".tmp");

            try
            {
                string directoryPath = System.IO.Path.GetDirectoryName(layoutFile);
                // Creates the Layout folder (and any parent folders) on first save.
                if (!string.IsNullOrEmpty(directoryPath) && !System.IO.Directory.Exists(directoryPath))
                {
                    System.IO.Directory.CreateDirectory(directoryPath);
                }

                var doc = new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("COLUMN_LAYOUT",
                                              iGrid1.Cols.Cast<TenTec.Windows.iGridLib.iGCol>()
                                               .Select(x => new System.Xml.Linq.XElement("COLUMN",
                                                              new System.Xml.Linq.XAttribute("Name", x.Name),
                                                              new System.Xml.Linq.XAttribute("Visible", x.Visible),
                                                              new System.Xml.Linq.XAttribute("Width", x.Width),
                                                              new System.Xml.Linq.XAttribute("Order", x.Order)))
                                               .OrderBy(x => x.Attribute("Name").Name)
                                              ));

                doc.Save(tempFile);

                if (System.IO.File.Exists(layoutFile))
                {
                    // File.Replace needs an existing destination, so an existing layout is swapped
                    // in with no backup copy, and a first save falls back to Move.
                    System.IO.File.Replace(tempFile, layoutFile, null);
                }
                else
                {
                    System.IO.File.Move(tempFile, layoutFile);
                }

                if (System.IO.File.Exists(tempFile))
                {
                    System.IO.File.Delete(tempFile);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Removes the leftover temporary file so the next save starts clean.
                if (System.IO.File.Exists(tempFile))
                {
                    System.IO.File.Delete(tempFile);
                }

                System.Windows.Forms.MessageBox.Show("保存布局时发生错误：" + ex.Message);
                return -2;
            }
        }

        /// <summary>
        /// Returns -1 with no columns, -2 when the layout file is absent, -4 on any exception while
        /// loading or applying, and 0 otherwise. Entries whose Name the grid's Cols indexer returns
        /// null for are dropped. The rest are applied in ascending Order. The explicit XAttribute
        /// casts to bool and int throw when an attribute is missing, which lands in the -4 path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ReadLayout(this TenTec.Windows.iGridLib.iGrid iGrid1)//0 OK, -1 Empty Cols, -2 not exist XML file, -4 Exception 
        {
            if (iGrid1.Cols.Count == 0)
            {
                return -1;
            }

            string layoutFile = iGrid1.GetXmlFilePath();
            if (!System.IO.File.Exists(layoutFile))
            {
                return -2;
            }

            try
            {
                var doc = System.Xml.Linq.XDocument.Load(layoutFile);
                // ToList materialises the elements before the projection so the projection and the
                // column-existence filter run over a fixed list.
                var cols = doc.Descendants("COLUMN")
                         .ToList()
                         .Select(x => new
                         {
                             Name = (string)x.Attribute("Name"),
                             Visible = (bool)x.Attribute("Visible"),
                             Width = (int)x.Attribute("Width"),
                             Order = (int)x.Attribute("Order")
                         })
                         .Where(x => iGrid1.Cols[x.Name] != null)
                         .OrderBy(x => x.Order)
                         .ToList();
                // BeginUpdate batches the column changes, and EndUpdate runs in finally so the
                // grid is not left suspended if applying a column throws.
                iGrid1.BeginUpdate();
                try
                {
                    foreach (var col in cols)
                    {
                        TenTec.Windows.iGridLib.iGCol iGCol = iGrid1.Cols[col.Name];
                        iGCol.Visible = col.Visible;
                        iGCol.Width = col.Width;
                        // Visibility and width are always applied, but a saved order outside 0 to
                        // Cols.Count-1 is ignored. For example, with 5 columns a saved Order of 7
                        // leaves that column where it is.
                        if (col.Order >= 0 && col.Order < iGrid1.Cols.Count)
                        {
                            iGCol.Order = col.Order;
                        }
                    }
                }
                finally
                {
                    iGrid1.EndUpdate();
                }
                return 0;
            }
            catch (Exception)
            {
                return -4;
            }

        }

        /// <summary>
        /// Writes the grid's LayoutObject.Text to the same path GetXmlFilePath returns, so this
        /// text form and the XML form of SaveLayout share one file per grid. The file is
        /// overwritten, not appended to. Errors are reported in a message box, and nothing is
        /// written when the grid has no columns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveLayoutText(this TenTec.Windows.iGridLib.iGrid iGrid1)
        {
            if (iGrid1.Cols.Count == 0)
            {
                return;
            }

            string layoutFile = iGrid1.GetXmlFilePath();
            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(layoutFile, false))
                {
                    // The flags are set before Text is read, and ReadLayoutText sets the same
                    // value before assigning Text, so both directions use the same flag set.
                    iGrid1.LayoutObject.Flags = (TenTec.Windows.iGridLib.iGLayoutFlags)116;
                    sw.Write(iGrid1.LayoutObject.Text);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("保存布局时发生错误：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 both on success and when the grid has no columns, -1 when the file does not
        /// exist, and -2 after a message box if reading or applying the text throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int ReadLayoutText(this TenTec.Windows.iGridLib.iGrid iGrid1)
        {
            int iRet = 0;
            if (iGrid1.Cols.Count == 0)
            {
                return 0;
            }

            try
            {
                string layoutFile = iGrid1.GetXmlFilePath();
                if (System.IO.File.Exists(layoutFile))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(layoutFile))
                    {
                        iGrid1.LayoutObject.Flags = (TenTec.Windows.iGridLib.iGLayoutFlags)116;
                        iGrid1.LayoutObject.Text = sr.ReadToEnd();
                    }
                    return 0;
                }
                else
                {
                    iRet = -1;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("套用設定發生錯誤");
                iRet = -2;
            }

            return iRet;
        }

        /// <summary>
        /// Null text becomes empty and all text is trimmed first. A drop-down list on the cell
        /// style, or else on the column style, takes priority: the trimmed text must equal an
        /// item's trimmed text exactly (case-sensitive), the item's own text is stored, and no
        /// match gives -1. A list with no items is ignored and conversion by type follows. The type
        /// comes from the cell, or else the column style. Null or string stores the text, bool,
        /// int, double, decimal and DateTime are parsed, and any other type gives -2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SetValue(this TenTec.Windows.iGridLib.iGCell cell, string text)//0 OK, -1 not support, -2 format error
        {
            text = text?.Trim() ?? string.Empty;

            // The null cell check comes after the trim, so a null cell with any text still returns
            // -2 rather than throwing.
            if (cell == null)
            {
                return -2;  // -2 Format Error
            }

            //第一部分：檢查Dropdown控件
            //支持字符轉型
            //如果有設定iGDropDownList，賦值給cell
            TenTec.Windows.iGridLib.iGDropDownList dropDown = (cell.Style.DropDownControl ?? cell.Col.CellStyle.DropDownControl) as TenTec.Windows.iGridLib.iGDropDownList;
            if (dropDown != null && dropDown.Items.Count > 0)
            {
                TenTec.Windows.iGridLib.iGDropDownListItem item = dropDown.Items.Cast<TenTec.Windows.iGridLib.iGDropDownListItem>().FirstOrDefault(x => x.Text.Trim() == text);
                if (item != null)
                {
                    cell.Value = item.Text;
                    return 0;
                }
                else
                {
                    return -1;
                }
            }

            //第二部分：支持類型轉型
            Type valueType = cell.ValueType ?? cell.Col.CellStyle.ValueType;

            //沒有指定類型或為字串時，直接賦值
            if (valueType == null || valueType == typeof(string))
            {
                cell.Value = text;
                return 0;
            }
            else if (valueType == typeof(bool))
            {
                // Lowercasing lets "TRUE" or "False" hit the literal checks. Empty text maps to
                // false rather than to a format error.
                string textLower = text.ToLower();
                if (textLower == "1" || textLower == "true" || textLower == "得蜊" || textLower == "）")
                {
                    cell.Value = true;
                    return 0;
                }
                else if (textLower == "0" || textLower == "false" || textLower == "祥" || textLower == "" || textLower == string.Empty)
                {
                    cell.Value = false;
                    return 0;
                }
                else
                {
                    bool b;
                    if (bool.TryParse(text, out b))
                    {
                        cell.Value = b;
                        return 0;
                    }
                    return -2;  // -2 Format Error
                }
            }
            else if (valueType == typeof(int))
            {
                // For example, "  42 " is trimmed to "42" and stored as int 42, while "4.5" fails
                // int parsing and returns -2.
                if (int.TryParse(text, out int i))
                {
                    cell.Value = i;
                    return 0;
                }
                return -2;  // -2 Format Error
            }
            else if (valueType == typeof(double))
            {
                if (double.TryParse(text, out double d))
                {
                    cell.Value = d;
                    return 0;
                }
                return -2;  // -2 Format Error
            }
            else if (valueType == typeof(decimal))
            {
                if (decimal.TryParse(text, out decimal de))
                {
                    cell.Value = de;
                    return 0;
                }
                return -2;  // -2 Format Error
            }
            else if (valueType == typeof(DateTime))
            {
                // Dates are parsed with the current culture, so the accepted formats follow the
                // machine's regional settings.
                System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CurrentCulture;
                DateTime dt;

                if (DateTime.TryParse(text, provider, System.Globalization.DateTimeStyles.None, out dt))
                {
                    cell.Value = dt;
                    return 0;
                }
                return -2;  // -2 Format Error
            }
            return -2;  // -2 Format Error
        }

        /// <summary>
        /// Unlike SetValue, text is not trimmed or null-checked, and ToLower and Trim are called on
        /// it, so text must not be null. A cell-level drop-down is matched case-insensitively, and
        /// an empty cell-level list returns -2 instead of falling through. Without one, a
        /// column-level list is matched case-sensitively after trimming both sides. Otherwise the
        /// column style's value type alone decides the conversion. A null or unhandled type returns
        /// -2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SetValue1(this TenTec.Windows.iGridLib.iGCell cell, string text)//0 OK, -1 not support, -2 format error
        {
            if (cell.Style.DropDownControl is TenTec.Windows.iGridLib.iGDropDownList dr)
            {
                if (dr.Items.Count > 0)//當已找到設定
                {
                    TenTec.Windows.iGridLib.iGDropDownListItem item = dr.Items.Cast<TenTec.Windows.iGridLib.iGDropDownListItem>().FirstOrDefault(x => x.Text.Trim().ToLower() == text.ToLower());
                    if (item != null)
                    {
                        cell.Value = item.Text;
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -2;
                }
            }
            else
            {
                //当找不到设定时
                //当找不到要使用的控件，则判断列数据类型
                //試著轉型成為與 Col DataType 及表格呈現記憶體內型態一樣
                if (cell.Col.CellStyle.DropDownControl is TenTec.Windows.iGridLib.iGDropDownList drList)
                {
                    if (drList.Items.Count > 0)//當已找到設定
                    {
                        TenTec.Windows.iGridLib.iGDropDownListItem item = drList.Items.Cast<TenTec.Windows.iGridLib.iGDropDownListItem>().FirstOrDefault(x => x.Text.Trim() == text.Trim());
                        if (item != null)
                        {
                            cell.Value = item.Text;
                            return 0;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -2;
                    }
                }
                else if (cell.Col.CellStyle.ValueType == typeof(DateTime))
                {
                    System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CurrentCulture;
                    DateTime dt;

                    if (DateTime.TryParse(text, provider, System.Globalization.DateTimeStyles.None, out dt))
                    {
                        cell.Value = dt;
                        return 0;
                    }
                    return -2;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(int))
                {
                    if (int.TryParse(text, out int i))
                    {
                        cell.Value = i;
                        return 0;
                    }
                    return -2;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(double))
                {
                    if (double.TryParse(text, out double d))
                    {
                        cell.Value = d;
                        return 0;
                    }
                    return -2;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(decimal))
                {
                    if (decimal.TryParse(text, out decimal de))
                    {
                        cell.Value = de;
                        return 0;
                    }
                    return -2;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(bool))
                {
                    // Only bool.TryParse is used here, so "1" or "0" give -2 in this method while
                    // SetValue accepts them.
                    if (bool.TryParse(text, out bool b))
                    {
                        cell.Value = b;
                        return 0;
                    }
                    return -2;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(string))
                {
                    cell.Value = text;
                    return 0;
                }
            }
            return -2;
        }


        /// <summary>
        /// Resets every selected cell to a default chosen by its column style's value type:
        /// DateTime gets default(DateTime), int 0, double 0.0, bool false and string an empty
        /// string. Cells of any other column type, such as decimal, keep their value. The cell's
        /// own ValueType is not consulted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Delete(this TenTec.Windows.iGridLib.iGrid iGrid1)
        {
            foreach (TenTec.Windows.iGridLib.iGCell cell in iGrid1.SelectedCells)
            {
                if (cell.Col.CellStyle.ValueType == typeof(DateTime))
                {
                    cell.Value = new DateTime();
                }
                else if (cell.Col.CellStyle.ValueType == typeof(int))
                {
                    cell.Value = 0;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(double))
                {
                    cell.Value = 0.0D;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(bool))
                {
                    cell.Value = false;
                }
                else if (cell.Col.CellStyle.ValueType == typeof(string))
                {
                    cell.Value = "";
                }
            }
        }

        /// <summary>
        /// Returns an empty string on success and a non-empty message string otherwise. The same
        /// message returned for empty search text is also returned for a read-only cell, row style
        /// or column style. Hidden columns and rows get their own message. A leading % in s means
        /// the text is matched only at the end of the cell, and a trailing % means only at the
        /// start. Both or neither mean every occurrence is replaced. The new text goes through
        /// SetValue, so type conversion decides whether it is stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string Replace(this TenTec.Windows.iGridLib.iGCell cell, string s, string t)
        {
            if (s.Length == 0)
            {
                return "被取代文字串沒有輸入";
            }

            if (cell.ReadOnly == TenTec.Windows.iGridLib.iGBool.True)
            {
                return "被取代文字串沒有輸入";
            }

            if (cell.Row.CellStyle?.ReadOnly == TenTec.Windows.iGridLib.iGBool.True)
            {
                return "被取代文字串沒有輸入";
            }

            if (cell.Col.CellStyle?.ReadOnly == TenTec.Windows.iGridLib.iGBool.True)
            {
                return "被取代文字串沒有輸入";
            }

            if (!cell.Col.Visible)
            {
                return "欄位不可見";
            }

            if (!cell.Row.Visible)
            {
                return "欄位不可見";
            }

            string sNoPercent = s;

            // Strips one leading and one trailing % to get the literal text to look for. For
            // example, "%abc" gives "abc", and "%%" gives an empty string, which is rejected
            // below.
            if (s.StartsWith("%"))
            {
                sNoPercent = sNoPercent.Substring(1);
            }

            if (s.EndsWith("%"))
            {
                sNoPercent = sNoPercent.Substring(0, sNoPercent.Length - 1);
            }

            if (sNoPercent.Length == 0)
            {
                return "不能取代整個欄位";
            }

            string newText = null;
            if (s.StartsWith("%") && (!s.EndsWith("%")))
            {
                // Suffix mode: for s "%abc", cell text "xyzABC" and t "Q", the ending matches
                // ignoring case and the result is "xyz" + "Q" = "xyzQ".
                if (cell.Text.ToUpper().EndsWith(sNoPercent, StringComparison.OrdinalIgnoreCase))
                {
                    newText = cell.Text.Substring(0, cell.Text.Length - sNoPercent.Length) + t;
                }
            }
            else if ((!s.StartsWith("%")) && s.EndsWith("%"))
            {
                // Prefix mode: for s "ab%", cell text "ABcd" and t "Z", the result is "Z" + "cd" =
                // "Zcd".
                if (cell.Text.ToUpper().StartsWith(sNoPercent, StringComparison.OrdinalIgnoreCase))
                {
                    newText = t + cell.Text.Substring(sNoPercent.Length);
                }
            }
            else
            {
                // Escaping makes the search text literal, and doubling $ in the replacement stops
                // it being read as a group reference. For example, s "b", cell "abcB" and t "-"
                // give "a-c-" because the match ignores case.
                string escapedPattern = System.Text.RegularExpressions.Regex.Escape(sNoPercent);
                newText = System.Text.RegularExpressions.Regex.Replace(cell.Text, escapedPattern, t.Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }

            // newText stays null only when a prefix or suffix pattern did not match the cell.
            if (newText == null)
                return "不能取代整個欄位";

            if (cell.SetValue(newText) != 0)
                return "資料格類型不相符";

            return "";
        }

        /// <summary>
        /// A row is skipped when it is hidden or when its Use cell does not hold the boolean true
        /// (null or a non-bool value counts as unmarked). It is also skipped when MyUtil.Equals1
        /// reports a match between the listed full path and the path rebuilt from folder, name and
        /// type. The type text is appended to the name as-is, so folder "docs", name "rep" and type
        /// ".txt" combine to "docs\rep.txt".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsSkip(this TenTec.Windows.iGridLib.iGRow row)
        {
            if (!row.Visible) return true;

            if (!(row.Cells[MG.Use].Value is bool marked && marked)) return true;

            string listFileFull = row.Cells[MG.Path].Text;

            string listFileFolder = row.Cells[MG.Path1].Text;
            string listFileNameLast = row.Cells[MG.Name_B].Text;
            string listFileExt = row.Cells[MG.Type].Text;

            string fileFullName = listFileNameLast + listFileExt;
            string actualFilePath = System.IO.Path.Combine(listFileFolder, fileFullName);

            if (MyUtil.Equals1(listFileFull, actualFilePath)) return true;

            return false;
        }

        /// <summary>
        /// Meant for the row header custom-draw event. It resizes the header on every call to the
        /// measured width of the row count plus 20 pixels. It then draws the 1-based row position
        /// centered in blue, zero-padded to the row count's digit count. For example, with 250 rows
        /// the format is "D3" and row index 6 is drawn as "007".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowRowNumber(this TenTec.Windows.iGridLib.iGrid iGrid1, TenTec.Windows.iGridLib.iGCustomDrawRowHdrForegroundEventArgs e)
        {
            //繪製列序號
            //估算 Row header Width
            float f = e.Graphics.MeasureString(iGrid1.Rows.Count.ToString(), iGrid1.Font).Width;    //估算字體長度
            iGrid1.RowHeader.Width = (int)f + 20;

            //取得列數起始碼
            string format1 = "D";
            format1 = format1 + iGrid1.Rows.Count.ToString().Length.ToString();

            using System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat();
            drawFormat.Alignment = System.Drawing.StringAlignment.Center;
            drawFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            System.Drawing.Rectangle rect = e.CustomAreaBounds;
            e.Graphics.DrawString((e.RowIndex + 1).ToString(format1), iGrid1.Font, System.Drawing.Brushes.Blue, rect, drawFormat);
        }


        /// <summary>
        /// Same sizing, padding and drawing as ShowRowNumber; only the source of the drawn number
        /// differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ShowRowNumber1(this TenTec.Windows.iGridLib.iGrid iGrid1, TenTec.Windows.iGridLib.iGCustomDrawRowHdrForegroundEventArgs e)
        {
            //繪製列序號
            //估算 Row header Width
            float f = e.Graphics.MeasureString(iGrid1.Rows.Count.ToString(), iGrid1.Font).Width;    //估算字體長度
            iGrid1.RowHeader.Width = (int)f + 20;

            //取得列數起始碼
            string format1 = "D";
            format1 = format1 + iGrid1.Rows.Count.ToString().Length.ToString();

            using System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat();
            drawFormat.Alignment = System.Drawing.StringAlignment.Center;
            drawFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            System.Drawing.Rectangle rect = e.CustomAreaBounds;
            // The number comes from the row's index cell rather than its position. The cast throws
            // if that cell does not hold an int.
            int nRowNo = (int)iGrid1.Rows[e.RowIndex].Cells[MG.Index].Value;
            e.Graphics.DrawString((nRowNo + 1).ToString(format1), iGrid1.Font, System.Drawing.Brushes.Blue, rect, drawFormat);
        }

        /// <summary>
        /// In row mode, returns the selected rows sorted by index. Otherwise it takes the rows of
        /// all selected cells, removes duplicates and sorts by index, so cells selected in rows 5,
        /// 2 and 5 give rows 2 and 5. An empty selection gives a new empty list, never null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<TenTec.Windows.iGridLib.iGRow> GetSelectedRows(this TenTec.Windows.iGridLib.iGrid iGrid1)
        {
            if (iGrid1.RowMode)
            {
                if (iGrid1.SelectedRows.Count == 0)
                {
                    return new List<TenTec.Windows.iGridLib.iGRow>();
                }
                else
                {
                    return iGrid1.SelectedRows.Cast<TenTec.Windows.iGridLib.iGRow>().OrderBy(x => x.Index).ToList();
                }
            }
            else
            {
                if (iGrid1.SelectedCells.Count == 0)
                {
                    return new List<TenTec.Windows.iGridLib.iGRow>();
                }
                else
                {
                    return iGrid1.SelectedCells.Cast<TenTec.Windows.iGridLib.iGCell>().Select(x => x.Row.Index).Distinct().OrderBy(x => x).Select(x => iGrid1.Rows[x]).ToList();
                }
            }

        }

        /// <summary>
        /// Both branches read SelectedRows and sort them by index, so the result does not depend on
        /// RowMode. An empty selection gives a new empty list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<TenTec.Windows.iGridLib.iGRow> GetSelectedRows1(this TenTec.Windows.iGridLib.iGrid iGrid1)
        {
            if (iGrid1.RowMode)
            {
                if (iGrid1.SelectedRows.Count == 0)
                {
                    return new List<TenTec.Windows.iGridLib.iGRow>();
                }
                else
                {
                    return iGrid1.SelectedRows.Cast<TenTec.Windows.iGridLib.iGRow>().OrderBy(x => x.Index).ToList();
                }
            }
            else
            {
                if (iGrid1.SelectedRows.Count == 0)
                {
                    return new List<TenTec.Windows.iGridLib.iGRow>();
                }
                else
                {
                    return iGrid1.SelectedRows.Cast<TenTec.Windows.iGridLib.iGRow>().OrderBy(x => x.Index).ToList();
                }
            }
        }
    }
}
