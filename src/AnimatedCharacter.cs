/*
 * Abstract MonoBehaviour base whose subclasses implement IAnimatedCharacter's BasicPosition.
 */
using UnityEngine;

public abstract class AnimatedCharacter : MonoBehaviour, IAnimatedCharacter
{
    public abstract void BasicPosition();
}
