/*
 * Table of StateVariable entries keyed by "objectID.stateID". Find and IsCreated fall back through
 * a chain of parent scopes that ends at one shared static root. Create and SetVariable add a
 * variable or update an existing one. SetValue and GetValue only touch this scope's own table.
 */
using System;
using System.Collections.Generic;
namespace Blueprint.framework.api
{
	public class StateScope
	{
		private StateScope _parent;
		private Dictionary<string, StateVariable> _context = new Dictionary<string, StateVariable>();
		/// <summary>
		/// Root created on first use and shared by every scope made through CreateInstance; the
		/// root itself has no parent.
		/// </summary>
		private static StateScope _root;
		public static StateScope CreateInstance()
		{
			StateScope _scope = new StateScope();
			StateScope._root = StateScope.GetRootScope();
			_scope._parent = StateScope._root;
			return _scope;
		}
		private static StateScope GetRootScope()
		{
			if (StateScope._root == null)
			{
				StateScope._root = new StateScope();
			}
			return StateScope._root;
		}
		/// <summary>
		/// 与上下行绑定
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public static StateScope CreateWithParent(StateScope parent)
		{
			// CreateInstance is called first so that the root exists; its parent is then replaced
			// with the given one.
			StateScope expressionContext = StateScope.CreateInstance();
			expressionContext._parent = parent;
			return expressionContext;
		}
		/// <summary>
		/// 查找变量
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public StateVariable Find(string name)
		{
			// This scope is checked first, so a local variable hides one with the same name in a
			// parent.
			if (this._context.ContainsKey(name))
			{
				return this._context[name];
			}
			if (this._parent != null)
			{
				return this._parent.Find(name);
			}
			return null;
		}
		/// <summary>
		/// 设置变量的值类型
		/// </summary>
		/// <param name="object_id"></param>
		/// <param name="state_id"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public StateVariable SetVariable(string object_id, string state_id, Type type)
		{
			string name = object_id + "." + state_id;
			// Find also searches the parents, so a variable found in an ancestor has its type
			// changed there. A new local variable is created only when no scope has the name.
			StateVariable _variable = this.Find(name);
			if (_variable != null)
			{
				_variable.ExpType = type;
			}
			else
			{
				_variable = this.Create(object_id, state_id, type);
			}
			return _variable;
		}
		/// <summary>
		/// 设置变量的值类型和初值
		/// </summary>
		/// <param name="object_id"></param>
		/// <param name="state_id"></param>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public StateVariable SetVariable(string object_id, string state_id, Type type, object value)
		{
			string name = object_id + "." + state_id;
			StateVariable _variable = this.Find(name);
			if (_variable != null)
			{
				_variable.ExpType = type;
				// SetValue stores the value without checking it against the new type.
				_variable.SetValue(value);
			}
			else
			{
				_variable = this.Create(object_id, state_id, type, value);
			}
			return _variable;
		}
		/// <summary>
		/// 创建变量值
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public StateVariable Create(string object_id, string state_id, Type type)
		{
			string name = object_id + "." + state_id;
			// A duplicate name updates the existing entry instead of letting Dictionary.Add throw.
			if (this._context.ContainsKey(name))
			{
				this._context[name].ExpType = type;
				return this._context[name];
			}
			StateVariable _value = new StateVariable(object_id, state_id, type);
			this._context.Add(name, _value);
			return _value;
		}
		/// <summary>
		/// 创建变量值并赋初值
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public StateVariable Create(string object_id, string state_id, Type type, object value)
		{
			string name = object_id + "." + state_id;
			if (this._context.ContainsKey(name))
			{
				this._context[name].ExpType = type;
				this._context[name].SetValue(value);
				return this._context[name];
			}
			StateVariable _value = new StateVariable(object_id, state_id, type, value);
			this._context.Add(name, _value);
			return _value;
		}
		/// <summary>
		/// 获取变量
		/// </summary>
		/// <returns></returns>
		public List<string> GetNameList()
		{
			List<string> list = new List<string>();
			foreach (string key in this._context.Keys)
			{
				list.Add(key);
			}
			return list;
		}
		/// <summary>
		/// 设置变量值
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public void SetValue(string name, object value)
		{
			// Only this scope is searched; a name that exists only in a parent is skipped without
			// any error.
			if (this._context.ContainsKey(name))
			{
				this._context[name].SetValue(value);
			}
		}
		/// <summary>
		/// 获取变量值
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public object GetValue(string name)
		{
			// Returns null both for a missing name and for a stored null.
			if (this._context.ContainsKey(name))
			{
				return this._context[name].GetValue();
			}
			return null;
		}
		/// <summary>
		/// 变量是否已经存在
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool IsCreated(string name)
		{
			if (this._context.ContainsKey(name))
			{
				return true;
			}
			// Unlike SetValue and GetValue, this also consults the parent chain.
			return this._parent != null && this._parent.Find(name) != null;
		}
		/// <summary>
		/// 清除变量表
		/// </summary>
		public void Clear()
		{
			// Only this scope's own entries are removed; the parents and the root keep theirs.
			this._context.Clear();
		}
	}
}
