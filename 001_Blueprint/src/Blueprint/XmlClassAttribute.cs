/*
 * Marks a converter class with its full class name and its menu path (parts joined by '☆').
 * Only the marking is done here; nothing in the sources reads it back.
 */
using System;

namespace Blueprint
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class XmlClassAttribute : Attribute
    {
        public string ClassName { get; private set; }
        public string MenuPath { get; private set; }

        public XmlClassAttribute(string class_name, string menu_path)
        {
            ClassName = class_name;
            MenuPath = menu_path;
        }
    }
}
