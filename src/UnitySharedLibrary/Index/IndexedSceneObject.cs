/*
 * Record pairing a scene GameObject with a name and an integer index, fixed at construction;
 * comparison uses only the index, so equal indexes compare as equal whatever the names.
 */
using System;
using UnityEngine;

namespace UnitySharedLibrary.Index
{
    public class IndexedSceneObject : IComparable<IndexedSceneObject>
    {
        public string Name { get; private set; }
        public int Index { get; private set; }
        public GameObject GameObject { get; private set; }

        public IndexedSceneObject(string name, int index, GameObject gameObject)
        {
            Name = name;
            Index = index;
            GameObject = gameObject;
        }

        public int CompareTo(IndexedSceneObject other)
        {
            return Index.CompareTo(other.Index);
        }
    }
}
