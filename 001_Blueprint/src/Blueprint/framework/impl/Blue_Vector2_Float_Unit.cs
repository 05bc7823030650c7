/*
 * Holds a 2D value drawn either from one BlueVector2 or from two separate BlueFloat components,
 * and the most recent Set call decides which source Value reads. SetVec switches to the vector and
 * keeps any stored floats. SetFloat switches to the floats and replaces one slot. An index outside
 * 0–1 logs an error and changes nothing.
 */
using UnityEngine;

namespace Blueprint.framework.impl
{
    public struct Blue_Vector2_Float_Unit
    {
        /// <summary>
        /// True makes Value read _blueVec; false makes it build the vector from the two float
        /// slots.
        /// </summary>
        private bool _isVec;        
        /// <summary>
        /// Arrays are reference types, so struct copies share these two slots, and a SetFloat on
        /// one copy changes the float values seen by the others.
        /// </summary>
        private BlueFloat[] _blueFloat;
        private BlueVector2 _blueVec;

        public Vector2 Value {
            get{
                if(_isVec){
                    return _blueVec.Value;
                }else{
                    // Needs the array made by the constructor; a default-initialised struct has a
                    // null array here.
                    return new Vector2(_blueFloat[0].Value, _blueFloat[1].Value);
                }                
                    
            }
        }

        /// <summary>
        /// is_vec picks the starting source, and both storages are allocated so either Set method
        /// works afterwards.
        /// </summary>
        public Blue_Vector2_Float_Unit(bool is_vec){
            _isVec = is_vec;            
            _blueFloat = new BlueFloat[2];
            _blueVec = new BlueVector2();
        }

        public void SetVec(BlueVector2 vec){
            _isVec = true;
            _blueVec = vec;
        }

        public void SetFloat(int index,float value){
            // Valid indexes are 0 for x and 1 for y.
            if (index >= 0 && index < 2){
                _isVec = false;
                _blueFloat[index] = new BlueFloat(value);
            }else{
                Debug.LogError("Blue_Vector2_Float_Unit工具类，传入float索引值超出范围，规定范围0-1，当前值：" + index);
            }
        }

        public void SetFloat(int index, BlueFloat value){
            if (index >= 0 && index < 2){
                _isVec = false;
                _blueFloat[index] = value;
            }else{
                Debug.LogError("Blue_Vector2_Float_Unit工具类，传入BlueFloat索引值超出范围，规定范围0-1，当前值：" + index);
            }
        }
    }
}
