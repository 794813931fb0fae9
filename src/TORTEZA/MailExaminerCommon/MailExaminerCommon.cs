using System.Collections.Generic;

namespace TORTEZA.MailExaminerCommon
{
    public enum NodeType
    {
        FOLDER
    }

    /// <summary>Tag of a mail-folder tree node: its kind and whether its text ends with an item count.</summary>
    public class NodeInfo
    {
        public NodeType Nodetype { get; set; }
        public bool IsCntUpdated { get; set; }
    }

    /// <summary>One named value shown in a property grid.</summary>
    public class CustomProperty
    {
        public CustomProperty(string name, string value, bool isReadOnly, bool visible, string category, string description)
        {
            Name = name;
            Value = value;
            IsReadOnly = isReadOnly;
            Visible = visible;
            Category = category;
            Description = description;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool Visible { get; private set; }
        public string Category { get; private set; }
        public string Description { get; private set; }
    }

    public class CustomPropertyGridClass : List<CustomProperty>
    {
    }
}
