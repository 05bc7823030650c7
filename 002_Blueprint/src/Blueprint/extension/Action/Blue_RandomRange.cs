/*
 * Returns a random float between two ends, each held in a BlueFloat. The ends can be set from
 * literals or replaced by shared BlueFloat variables, and they are read again on every draw.
 */
using UnityEngine;
using System;

namespace Blueprint.extension.Action
{
    public class Blue_RandomRange
    {
        private framework.impl.BlueFloat _firstBlueVar = new framework.impl.BlueFloat(0);

        private framework.impl.BlueFloat _secondBlueVar = new framework.impl.BlueFloat(0);

        /// <summary>
        /// One static generator serves every range, so all instances draw from a single sequence.
        /// </summary>
        private static System.Random _random = new System.Random();

        public Blue_RandomRange()
        {
            
        }

        /// <summary>
        /// Writes the literal into the current holder; the float overloads below work the same way.
        /// </summary>
        public void AddFirst(float value)
        {
            _firstBlueVar.Value = value;
        }

        /// <summary>
        /// Replaces the holder, so later draws read this BlueFloat's value.
        /// </summary>
        public void AddFirst(framework.impl.BlueFloat value)
        {
            _firstBlueVar = value;
        }

        public void AddSecond(float value)
        {
            _secondBlueVar.Value = value;
        }

        public void AddSecond(framework.impl.BlueFloat value)
        {
            _secondBlueVar = value;
        }

        /// <summary>
        /// Both ends are read at every call.
        /// </summary>
        public float GetValue()
        {
            double first = 0;
            first = double.Parse(_firstBlueVar.Value.ToString());
            double second = 0;
            second = double.Parse(_secondBlueVar.Value.ToString()); 
            // Example: first 10, second 20 and NextDouble 0.25 give 12.5. If first is greater than
            // second, the result lies between second and first instead.
            first = _random.NextDouble() * (second - first) + first;
            return Convert.ToSingle(first);
        }
    }
}
