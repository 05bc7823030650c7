/*
 * Marks a node class with the title and the menu path under which an editor lists it, for example
 * [DefinitionNodeAttri("声音播放", "蓝图命令/声音")]. It only carries the two texts.
 */
using System;

namespace Blueprint.framework.api
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DefinitionNodeAttri : Attribute
    {
        public string Title { get; private set; }
        public string MenuPath { get; private set; }

        public DefinitionNodeAttri(string title, string menu_path)
        {
            Title = title;
            MenuPath = menu_path;
        }
    }
}
