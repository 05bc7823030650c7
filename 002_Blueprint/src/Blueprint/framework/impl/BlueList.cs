/*
 * Holds a list of IBlueVar elements that share one element type, and lets one slot at a time be
 * temporarily taken by an outside variable. SetValue either seeds the element type from a
 * one-entry dictionary keyed by a type name or copies a plain list. Add and Insert create fresh
 * elements of that type and copy values into them. GetValue(int, IBlueVar) swaps an outside
 * variable into a slot, keeping the original in _recordBlueVar and the slot index in _tag; Restore
 * writes the variable's value back into the original and returns it to the slot, and inserts and
 * removals shift _tag to keep it on the bound slot.
 */
using System;
using System.Collections.Generic;
using Blueprint.framework.api;

namespace Blueprint.framework.impl
{
    public class BlueList : IBlueVar
    {
        #region 参数定义

        /// <summary>
        /// IBlueVar type instantiated for each new element; set by SetValue's dictionary branch or
        /// copied by ReSetValue, Add and Insert, and needed by Add and Insert.
        /// </summary>
        private Type _elementType;//类型
        /// <summary>
        /// Original element displaced by GetValue(int, IBlueVar), put back by Restore.
        /// </summary>
        private IBlueVar _recordBlueVar;

        private Type _varType = typeof(List<IBlueVar>);
        private string _name = string.Empty;
        private List<IBlueVar> _value = new List<IBlueVar>();
        /// <summary>
        /// Index of the slot currently holding a bound outside variable, or -1 when none.
        /// </summary>
        private int _tag = -1;

        /// <summary>
        /// Input type resolved from the same key as _elementType; callers use it to parse literal element
        /// text.
        /// </summary>
        public Type T1
        {
            get;
            private set;
        }

        public Type GetChildType
        {
            get
            {
                return _elementType;
            }
        }

        public Type VarType { get { return _varType; } }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public List<IBlueVar> Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        #endregion

        public BlueList(string name)
        {
            _name = name;
        }

        public BlueList() { }

        public BlueList(List<IBlueVar> value)
        {
            _value = value;
        }

        public void SetValue(object list_value)
        {
            // Dictionary form: only the first key is read because the loop breaks after one pass;
            // it sets both element types and appends that key's elements without clearing the
            // existing ones.
            if (list_value.GetType() == typeof(Dictionary<string, List<IBlueVar>>))
            {
                Dictionary<string, List<IBlueVar>> _value_dic = (Dictionary<string, List<IBlueVar>>)list_value;
                foreach (string type_name in _value_dic.Keys)
                {
                    _elementType = BlueVarManager.BlueVarTypeGet(type_name);
                    T1 = InputTypeConfig.InputTypeGet(type_name);
                    for (int i = 0; i < _value_dic[type_name].Count; i++)
                    {
                        _value.Add(_value_dic[type_name][i]);
                    }
                    break;
                }

            }
            else
            {
                // List form replaces the contents with the given element references but leaves _elementType
                // and T1 unchanged.
                _value.Clear();
                List<IBlueVar> _value_list = (List<IBlueVar>)list_value;
                for (int i = 0; i < _value_list.Count; i++)
                {
                    _value.Add(_value_list[i]);
                }

            }

        }

        public object GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Wraps the given list without copying it, so changes through either side are shared; no
        /// element type is set.
        /// </summary>
        public static implicit operator BlueList(List<IBlueVar> value)
        {
            BlueList temp = new BlueList();
            temp._value = value;
            return temp;
        }
        //类似索引
        public IBlueVar this[int i]
        {
            get { return _value[i]; }
            set { _value[i] = value; }
        }
        //将第二个元素添加到第一个元素尾部
        public void Add(IBlueVar blue_var)
        {
            // The stored element is a new instance of _elementType holding a copy of the value, never the
            // caller's variable; nested lists are first rebuilt by ReSetValue so the new element
            // gets its own elements.
            _value.Add(NewElement(_elementType, ReSetValue(blue_var)));
        }

        /// <summary>
        /// A new instance of the type holding the variable's value; a nested list keeps its element
        /// type.
        /// </summary>
        private static IBlueVar NewElement(Type type, IBlueVar blue_var)
        {
            IBlueVar element = (IBlueVar)Activator.CreateInstance(type);
            element.SetValue(blue_var.GetValue());
            if (element is BlueList && blue_var is BlueList)
            {
                ((BlueList)element)._elementType = ((BlueList)blue_var)._elementType;
            }
            return element;
        }

        /// <summary>
        /// Recursively rebuilds a list value: each child is rebuilt the same way and copied into a
        /// new instance of the child type, so a nested list comes back with fresh elements at every
        /// level; a non-list value is returned unchanged.
        /// </summary>
        private IBlueVar ReSetValue(IBlueVar blue_var)
        {
            if (blue_var.VarType == typeof(List<IBlueVar>))
            {
                BlueList source_list = (BlueList)blue_var;
                BlueList copy_list = new BlueList();
                copy_list._elementType = source_list._elementType;
                for (int i = 0; i < source_list.Value.Count; i++)
                {
                    copy_list.Add(NewElement(source_list.GetChildType, ReSetValue(source_list[i])));
                }
                return copy_list;
            }

            return blue_var;
        }
        //将第二个元素添加到第一个元素指定下标位置
        public void Insert(int i, IBlueVar blue_var)
        {
            // Valid indices run from 0 to Count-1, so appending at the end goes through Add; for
            // example a 3-element list accepts 0, 1 or 2.
            if (i < 0 || i >= _value.Count)
            {
                UnityEngine.Debug.LogError("在数组中插入元素的下标:" + i + ",超出范围!");
                return;
            }
            IBlueVar element = NewElement(_elementType, ReSetValue(blue_var));
            // An insert at or before the bound slot pushes it one place right; for example _tag 2
            // and an insert at 1 give _tag 3, while with no binding (_tag -1) nothing changes.
            if (i <= _tag)
            {
                _tag++;
            }
            _value.Insert(i, element);
        }

        public void AddRange(BlueList blue_list)
        {
            // Appends the other list's element objects themselves, not copies.
            _value.AddRange(blue_list.Value);
        }

        public void InsertRange(int id, BlueList blue_list)
        {
            if (id < 0 || id >= _value.Count)
            {
                UnityEngine.Debug.LogError("在数组中插入元素的下标:" + id + ",超出范围!");
                return;
            }

            // Shifts the bound slot by the number of inserted elements; for example _tag 4 and
            // three elements inserted at index 2 give _tag 7.
            if (id <= _tag)
            {
                _tag += blue_list.Value.Count;
            }
            _value.InsertRange(id, blue_list.Value);
        }

        public void RemoveAt(int i)
        {
            // Removing the bound slot drops the binding without writing the original back;
            // removing an earlier slot moves _tag one place left.
            if (i == _tag)
            {
                _tag = -1;
            }
            else if (i < _tag)
            {
                _tag--;
            }

            _value.RemoveAt(i);
        }

        public void Clear()
        {
            // Clearing also forgets any binding.
            _tag = -1;
            _value.Clear();
        }
        public void GetValue(int i, IBlueVar blue_var)
        {
            if (i < 0 || i >= _value.Count)
            {
                UnityEngine.Debug.LogError("从数组中获取元素的下标:" + i + ",超出范围!");
                return;
            }

            // Any earlier binding is restored first, and the same call sets _tag to i.
            Restore(i);

            // Slot i then holds blue_var itself, primed with the element's value, while the
            // element waits in _recordBlueVar.
            _recordBlueVar = _value[i];
            blue_var.SetValue(_value[i].GetValue());
            _value[i] = blue_var;
        }

        public void Restore(int input_tag = -1)
        {
            // Acts only when a binding is in range; a nested list releases its own binding first
            // so its value is whole before it is copied. The bound variable's current value is
            // then written into the saved element, which goes back into the slot; for example if
            // the bound variable was set to 7, the original element returns holding 7.
            if (_tag >= 0 && _tag < _value.Count)
            {
                if (_value[_tag].VarType == typeof(List<IBlueVar>))
                {
                    ((BlueList)_value[_tag]).Restore();
                }

                _recordBlueVar.SetValue(_value[_tag].GetValue());
                _value[_tag] = _recordBlueVar;
            }
            // _tag becomes the argument: -1 for a plain release, or the new slot when called from
            // GetValue.
            _tag = input_tag;
        }


        public void SetUnitValue(int id, IBlueVar @var)
        {
            // Writing to the bound slot first puts the original element back, so the value lands
            // in the list's own element rather than in the outside variable.
            if (id == _tag)
            {
                Restore();
            }
            _value[id].SetValue(@var.GetValue());
        }

        //将容器中的变量逐个转化成字符型变量
        public override string ToString()
        {
            string _temp = string.Empty;
            for (int i = 0; i < _value.Count; i++)
            {
                // Each element is followed by a comma, so the text ends with a comma and is empty
                // for an empty list.
                _temp += _value[i].ToString() + ",";
            }
            return _temp;
        }
    }
}
