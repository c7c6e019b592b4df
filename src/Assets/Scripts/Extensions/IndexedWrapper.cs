/*
 * Collects descendants whose names are Prefix followed by a number and exposes them in sorted
 * order, either one at a time through the indexer or all together as Transforms. Initialize must
 * run before either is used. It rebuilds the list from scratch each time, so it can be called
 * again after the hierarchy changes.
 */
using System.Collections.Generic;
using Assets.Scripts.Global;
using UnityEngine;
using UnitySharedLibrary.Index;

namespace Assets.Scripts.Extensions
{
    public class IndexedWrapper : MonoBehaviour
    {
        /// <summary>
        /// Must be set and non-empty before Initialize: StartsWith throws on null and
        /// string.Replace throws on an empty search string.
        /// </summary>
        public string Prefix;
        private readonly List<IndexedSceneObject> _indexedObjects = new List<IndexedSceneObject>();

        public GameObject this[int i]
        {
            // i is a position in the sorted list, not the number parsed from a name, so the two
            // differ when numbers are skipped. Out of range throws.
            get { return _indexedObjects[i].GameObject; }
        }

        public Transform[] Transforms
        {
            get
            {
                // Builds a new array on each call, in the same order the indexer uses.
                var transforms = new Transform[_indexedObjects.Count];
                for (var i = 0; i < _indexedObjects.Count; i++)
                {
                    transforms[i] = _indexedObjects[i].GameObject.transform;
                }
                return transforms;
            }
        }
        
        internal void Awake()
        {
        }

        public void Initialize()
        {
            _indexedObjects.Clear();
            // Passing true includes inactive objects, and the result also contains this object's
            // own transform.
            var sceneObjects = gameObject.GetComponentsInChildren<Transform>(true);
            foreach (var sceneObject in sceneObjects)
            {
                if (sceneObject.name.StartsWith(Prefix))
                {
                    // Replace removes every occurrence of Prefix, not only the leading one. With
                    // Prefix "Slot", "Slot3" leaves "3", giving index 3.
                    var suffix = sceneObject.name.Replace(Prefix, string.Empty);
                    int index;
                    // A suffix that is not an integer, such as "Slot3b" giving "3b", is logged and
                    // skipped.
                    if (int.TryParse(suffix, out index))
                    {
                        _indexedObjects.Add(new IndexedSceneObject(sceneObject.name, index, sceneObject.gameObject));
                    }
                    else
                    {
                        MyLogger.Error(string.Format("Wrong index part of name (according to convention) - {0}", suffix));
                    }
                }
            }
            // Uses IndexedSceneObject's default ordering, so the list is not left in hierarchy
            // order.
            _indexedObjects.Sort();
        }
    }
}
