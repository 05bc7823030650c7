/*
 * Keeps variables in a chain of scopes. Each scope owns a name-to-Variable dictionary and a parent
 * link, and lookups walk up the chain. Every chain built by Create ends at one static root, made
 * on first use, that holds the constants PI and EULER. The constructor is private, so scopes come
 * only from Create or CreateWithParent.
 */
using System.Collections.Generic;
using Expression.api;

namespace Expression.impl
{
    public class Scope
    {
        private Scope _parent;
        private Dictionary<string, Variable> _context = new Dictionary<string, Variable>();
        /// <summary>
        /// Static, so a single root with its constants is shared by every scope.
        /// </summary>
        private static Scope _root;

        private Scope() { }

        /**
        * Returns a new scope object that has the <UNIVERSE> scope as its parent.
        */
        public static Scope Create () {
            Scope newScope = new Scope();
            newScope._parent = GetRootScope ();
            return newScope;
        }
        
        private static Scope GetRootScope () {
            if( _root == null ) {
                _root = new Scope ();
                // MakeConstant locks the value. A later SetVariable for PI through any child scope
                // can change its ExpType but never its value.
                _root.SetVariable( "PI", typeof(double) ).MakeConstant( 3.1415926535897932  );
                _root.SetVariable( "EULER", typeof(double) ).MakeConstant( 2.7182818284590452  );
            }
            return _root;
        }
        /**
         * Returns a new scope object that has the given scope as its parent.
         */
        public static Scope CreateWithParent (Scope parent)
        {
            // Create links the new scope to the root first, and this assignment then replaces that
            // link. A null parent leaves the scope unable to reach PI or EULER.
            Scope newScope = Create ();
            newScope._parent = parent;
            return newScope;
        }

        /**
         *  Returns the matching variable found in this scope, parent scopes or the UNIVERSE. If no match is found, null is
         *  returned.
         *
         *  @param name the name of the symbol
         */
        public Variable Find (string name)
        {
            if (_context.ContainsKey(name))
            {
                return _context[name];
            }
            if (_parent != null)
            {
                return _parent.Find(name);
            }
            return null;
        }

        /**
    	 *  Sets the type of the variable corresponding to <code>name</code> to the supplied type. If the variable doesn't
    	 *  exist, it is created in this scope.
    	 *  @param  name    the name of the variable (symbol) to set the type for
    	 *  @param  type    Type
         */
        public Variable SetVariable(string name, System.Type type)
        {
            // Find searches ancestors, so a name that already exists in a parent or in the root is
            // updated in place rather than shadowed here. A new variable is added to this scope
            // only when the name is unknown to the whole chain.
            var variable = Find(name);
            if (variable != null)
            {
                variable.ExpType = type;
                return variable;
            }
            else
            {
                return Create(name, type);
            }
        }
        
        /**
        * Sets the type and value of the variable corresponding to <code>name</code> to the supplied ones. If the variable doesn't
        * exist, it is created in this scope.
        */
        public Variable SetVariable( string name, System.Type type, object value ) {
            var variable = Find( name );
            if( variable != null ) {
			variable.ExpType = type;
			variable.SetValue( value );
            return variable;
        } else {
            return Create( name, type, value );
        }
        }
        
        /// <summary>
        /// Works on this scope's dictionary only, so it can shadow a parent variable of the same
        /// name. An existing local entry is retyped and reused rather than replaced, so anything
        /// already holding that Variable sees the change.
        /// </summary>
        public Variable Create( string name, System.Type type ) {
            if (_context.ContainsKey(name))
            {
                _context[name].ExpType = type;
                return _context[name];
            }

            var variable = new Variable(name, type);
            _context.Add(name, variable);
            return variable;
        }
        
        public Variable Create( string name, System.Type type, object value ) {
            if (_context.ContainsKey(name))
            {
                _context[name].ExpType = type;
                _context[name].SetValue(value);
                return _context[name];
            }

            var variable = new Variable(name, type, value);
            _context.Add(name, variable);
            return variable;
        }

        /// <summary>
        /// Lists only this scope's own names, not those of its parents or the root.
        /// </summary>
        public List<string> GetNameList ()
        {
            var names = new List<string> ();
            foreach (var name in _context.Keys)
            {
                names.Add (name);
            }
            return names;
        }
        
        /// <summary>
        /// Does nothing when the name is absent locally, even if a parent has it; a constant also
        /// ignores the new value.
        /// </summary>
        public void SetValue (string name, object value)
        {
            if (_context.ContainsKey(name))
            {
                _context[name].SetValue(value);
            }
        }

        /// <summary>
        /// The local check followed by Find on the parent covers the whole chain, so root constants
        /// such as PI count as created.
        /// </summary>
        public bool IsCreated (string name)
        {
            if (_context.ContainsKey(name))
            {
                return true;
            }
            if(_parent != null && _parent.Find(name) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes only local variables; the parent link and the shared root's constants remain.
        /// </summary>
        public void Clear () {
            _context.Clear ();
        }
    }
}
