/*
 * Holds the end positions of a model and its two hands, each keyed by a string; the public
 * dictionary starts empty for other code to fill and read.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationInfoWrapper : MonoBehaviour
{
    public class EndPosition
    {
        public Vector3 modelPosition;
        public Vector3 leftHandPosition;
        public Vector3 rightHandPosition;
    }

    public Dictionary<string, EndPosition> EndPositions = new Dictionary<string, EndPosition>();
}
