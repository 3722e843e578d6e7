/*
 * Stores on/off flags as the bits of one int, read and written by bit index.
 */
using System;
using UnityEngine;

namespace PelvoZo.EnvSpawn {
    [Serializable]
    public class Mask {
        public int bitmask;

        #region Constructors

        public Mask () {
            this.bitmask = 0;
        }

        public Mask (int length) {
            this.bitmask = 0;
        }

        #endregion

        public bool Evaluate (int i) {
            return (this.bitmask & (1 << i)) != 0;
        }

        public bool EvaluateAll () {
            return this.bitmask > 0;
        }

        /// <summary>
        /// Clears the bit, then ORs in value; with bitmask 5, Set(1, 1) gives 7 and Set(0, 0) gives
        /// 4.
        /// </summary>
        public bool Set (int index, int value) {
            this.bitmask &= ~(1 << index);
            this.bitmask |= value << index;
            return true;
        }
    }
}
