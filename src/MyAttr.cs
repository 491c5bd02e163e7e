using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;

namespace MegaPart
{
    /// <summary>
    /// One document property the add-in shows as a grid column: the property set it lives in
    /// (Category), its name, display name, value type and whether its column is shown.
    /// </summary>
    public class MyAttr
    {
        /// <summary>
        /// Two-character column key prefixes, one per property set; MyCad.SetAttributes picks the
        /// set by prefix and takes the property name from the rest of the key.
        /// </summary>
        public static readonly string VisManPrefix = "V_";
        public static readonly string ViewPrefix = "S_";
        public static readonly string PartNumberPrefix = "D_";
        public static readonly string ProjectPrefix = "U_";

        /// <summary>
        /// The attribute list kept under MyAddin.Local; Form2's grid shows the attributes marked
        /// Show.
        /// </summary>
        public static List<MyAttr> Attributes { get; private set; }

        private static string FilePath => Path.Combine(MyAddin.Local, "Attributes.xml");

        static MyAttr()
        {
            Initialize();
        }

        public bool Show { get; set; }
        public string Name { get; set; }
        public string Name1 { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public object Value { get; set; }
        public string Source { get; set; }
        public bool ReadOnly { get; set; }
        public string Order { get; set; }

        /// <summary>
        /// Column key: the prefix of the property set followed by the property name.
        /// </summary>
        public string Key
        {
            get
            {
                if (Category == Names.VisManPropertySetName) return VisManPrefix + Name;
                if (Category == Names.ViewPropertySetName) return ViewPrefix + Name;
                if (Category == Names.PartNumberPropertySetName) return PartNumberPrefix + Name;
                return ProjectPrefix + Name;
            }
        }

        /// <summary>
        /// A name that cannot be part of a column key is skipped.
        /// </summary>
        [Browsable(false)]
        public bool IsSkip => string.IsNullOrWhiteSpace(Name) || Regex.IsMatch(Name, MC.EXPR);

        public MyAttr()
        {
            Order = "";
        }

        public MyAttr(string category, string name) : this()
        {
            Category = category;
            Name = name;
            Name1 = name;
        }

        /// <summary>
        /// A new user attribute: a project property holding text.
        /// </summary>
        public MyAttr(string name) : this(Names.ProjectPropertySetName, name)
        {
            Type = typeof(string).FullName;
        }

        public static void Initialize()
        {
            Attributes = Load(FilePath) ?? new List<MyAttr>();
        }

        public static List<MyAttr> Load(string path)
        {
            return MyUtil.DeserializeFromFile<List<MyAttr>>(path);
        }

        public static void Save(List<MyAttr> list)
        {
            MyUtil.SerializeToFile(list, FilePath);
        }

        /// <summary>
        /// Value type of the attribute whose column has this key; null for an unknown key.
        /// </summary>
        public static System.Type GetDataType(string key)
        {
            MyAttr attr = Attributes.Find(a => a.Key == key);
            return attr?.Type == null ? null : System.Type.GetType(attr.Type);
        }
    }
}
