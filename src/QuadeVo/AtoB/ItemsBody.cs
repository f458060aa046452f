/*
 * Serializable pairing of a name with a GameObject, editable in the inspector.
 */
using System;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class ItemsBody
    {
        public string Name;
        public GameObject Body;
    }
}
