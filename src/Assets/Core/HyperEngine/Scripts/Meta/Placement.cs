/*
 * Integer grid position that is set once in the constructor and then only read through X and Y.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace Assets.Core.HyperEngine.Scripts.Meta
{
    [Serializable]
    [JsonObject]
    public class Placement
    {
        private int _x;
        private int _y;

        public Placement(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public int X => _x;

        public int Y => _y;
    }
}
