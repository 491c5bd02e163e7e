/*
 * Pairs a display label with a file-type value and supplies the fixed set of export formats.
 * GetTypes builds a new list on each call, in the order shown, so a caller may change its copy
 * without affecting others.
 */
using System;
using System.Collections.Generic;

namespace MegaPart
{
    public class MyType
    {
        /// <summary>
        /// Text is the label shown to the user, and Type holds the matching Constant.EXTEN_ value.
        /// </summary>
        public string Text { get; set; }
        public string Type { get; set; }  // 类型名

        public MyType(string text, string type)
        {
            this.Text = text;
            this.Type = type;
        }

        public static List<MyType> GetTypes()
        {
            // The export formats Form4 offers and compares with Constant.EXTEN_*.
            return new List<MyType>()
            {
                new MyType ("DWG", Constant.EXTEN_DWG),
                new MyType ("DWF", Constant.EXTEN_DWF),

                new MyType ("DXF", Constant.EXTEN_DXF),
                new MyType ("PDF", Constant.EXTEN_PDF),

                new MyType ("JPG", Constant.EXTEN_JPG),
                new MyType ("PNG", Constant.EXTEN_PNG),
                new MyType ("TIF", Constant.EXTEN_TIF),
                new MyType ("BMP", Constant.EXTEN_BMP),
                        };
        }

    }
}
