/*
 * Two mutable holders with public fields and no validation: one for a list of window names, one
 * for a window's index, name and three integer lists.
 */
using UnityEngine;

public class WindowPanel
{
    public System.Collections.Generic.List<string> WindowName = new System.Collections.Generic.List<string>();

    public void Clear()
    {
        // Empties the existing list in place, so other code holding this same list reference also
        // sees it empty.
        WindowName.Clear();
    }
}

public class ModifiedWindow
{
    public int CurrentIndex = 0;
    public string Name = string.Empty;
    public System.Collections.Generic.List<int> DeletedList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> ModifiedList = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<int> IncreasedList = new System.Collections.Generic.List<int>();
}
