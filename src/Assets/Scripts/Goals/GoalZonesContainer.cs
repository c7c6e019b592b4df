/*
 * Empty component with no members or behaviour of its own.
 */
using Assets.Scripts.Global;
using UnityEngine;

namespace Assets.Scripts.Goals
{
    public class GoalZonesContainer : MonoBehaviour
    {
    }
}
