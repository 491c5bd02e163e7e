using System;
using System.Collections.Generic;

namespace MegaPart
{
    public class MyType
    {
        public string Text { get; set; }
        public string Type { get; set; }  // 类型名

        public MyType(string text, string type)
        {
            this.Text = text;
            this.Type = type;
        }

        /// <summary>
        /// Text is the label shown to the user and Type is the extension to match, with its leading
        /// dot.
        /// </summary>
        public static List<MyType> GetTypes()
        {
            // The list keeps a repeated IAM entry and two empty entries, so callers should not
            // rely on extensions being unique.
            return new List<MyType>()
            {
                new MyType ("IDW", ".idw"),
                new MyType ("DWG", ".dwg"),

                new MyType ("IPT", ".ipt"),
                new MyType ("IAM", ".iam"),

                new MyType ("IPN", ".ipn"),
                new MyType ("IAM", ".iam"),
                new MyType ("", ""),
                new MyType ("", ""),
                        };
        }

    }
}
