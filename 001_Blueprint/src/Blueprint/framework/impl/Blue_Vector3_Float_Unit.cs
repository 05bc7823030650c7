/*
 * Holds a 3D value drawn either from one BlueVector3 or from three separate BlueFloat components,
 * and the most recent Set call decides which source Value reads. SetVec switches to the vector and
 * leaves the float slots as they are. SetFloat switches to the floats and replaces one slot. An
 * index outside 0–2 logs an error and changes nothing.
 */
using UnityEngine;

namespace Blueprint.framework.impl
{
    public struct Blue_Vector3_Float_Unit 
    {
        /// <summary>
        /// True makes Value read _blueVec; false makes it combine the three float slots.
        /// </summary>
        private bool _isVec;
        /// <summary>
        /// Arrays are reference types, so copies of this struct share the three slots, and SetFloat
        /// on one copy changes the floats the others see.
        /// </summary>
        private BlueFloat[] _blueFloat;
        private BlueVector3 _blueVec;

        public Vector3 Value{
            get{
                if (_isVec){
                    return _blueVec.Value;
                }else{
                    // Needs the array made by the constructor; a default-initialised struct has a
                    // null array here.
                    return new Vector3(_blueFloat[0].Value, _blueFloat[1].Value,_blueFloat[2].Value);   
                }
                
            }
        }

        public Blue_Vector3_Float_Unit(bool is_vec)
        {
            _isVec = is_vec;            
            _blueFloat = new BlueFloat[3];            
            _blueVec = new BlueVector3();
        }

        public void SetVec(BlueVector3 vec){
            _isVec = true;
            _blueVec = vec;
        }

        public void SetFloat(int index,float value){
            // Valid indexes are 0, 1 and 2 for x, y and z.
            if (index >= 0 && index < 3)
            {
                _isVec = false;
                _blueFloat[index] = new BlueFloat(value);
            }else{
                Debug.LogError("Blue_Vector3_Float_Unit工具类，传入float索引值超出范围，规定范围0-2，当前值：" + index);
            }
        }

        public void SetFloat(int index, BlueFloat value)
        {
            if (index >= 0 && index < 3)
            {
                _isVec = false;
                _blueFloat[index] = value;
            }else{
                Debug.LogError("Blue_Vector3_Float_Unit工具类，传入BlueFloat索引值超出范围，规定范围0-2，当前值：" + index);
            }
        }
    }
}
