/*
 * Resizes the goal by a random factor on each new attempt that PlaceSwitcher announces, and shows
 * GL bars that mark the largest size the goal can reach. Awake measures the collider at scale 1,
 * enlarges that size by Diversity, adds a GlGoalHighlighter to the player camera and places its
 * two bars, but leaves the highlighter disabled. ChangeSize, subscribed in Start, rescales x and y
 * and then enables the highlighter.
 */
using Assets.Scripts.Minigames.Penalty;
using UnityEngine;
using UnitySharedLibrary.Global;

namespace Assets.Scripts.Misc
{
    internal class VariableGoal : MonoBehaviour
    {
        public float Diversity = 0.1f;

        public Material GoalHighlighterMaterial;

        private Vector3 _originalScale;
        private float _maxHeight;
        private float _maxWidth;
        private float _lineWidth;
        private GlGoalHighlighter _glGoalHighlighter;

        void Awake()
        {
            _originalScale = transform.localScale;
            // Dividing the world-space bounds by the local scale gives the size at scale 1.
            _maxHeight = collider.bounds.size.y/transform.localScale.y;
            _maxWidth = collider.bounds.size.z/transform.localScale.x;

            _maxWidth = _maxWidth + 1;
            // The bars are sized for the largest possible goal: Diversity 0.1 adds 10%.
            _maxHeight = _maxHeight* (1f + Diversity);
            _maxWidth = _maxWidth * (1f + Diversity);
            _lineWidth = 2 * Diversity;

            _glGoalHighlighter = Singleton<PlaceSwitcher>.Instance.PlayerCamera.gameObject.AddComponent<GlGoalHighlighter>();
            _glGoalHighlighter.HighlighterMaterial = GoalHighlighterMaterial;
            _glGoalHighlighter.RenderingEnabled = true;
            _glGoalHighlighter.BarHeight = _maxHeight;
            _glGoalHighlighter.LeftBarPosition = transform.TransformPoint(-_maxWidth / 2, -_maxHeight / 2, 0);
            _glGoalHighlighter.RightBarPosition = transform.TransformPoint(_maxWidth / 2, -_maxHeight / 2, 0);
            _glGoalHighlighter.LineWidth = _lineWidth;

            _glGoalHighlighter.enabled = false;
        }


        void Start()
        {
            Singleton<PlaceSwitcher>.Instance.PlaceAttemptNew += ChangeSize;
        }


        private void ChangeSize()
        {
            // scaleFactor is uniform in [1 - Diversity, 1 + Diversity]. With Diversity 0.1 and
            // diff 0.05 it is 0.95, which shrinks x and y by 5% while z keeps its original scale.
            float diff = Random.Range(0f, 2 * Diversity);
            float scaleFactor = 1f - Diversity + diff;
            transform.localScale =new Vector3(_originalScale.x * scaleFactor, _originalScale.y * scaleFactor, _originalScale.z);

            AddGoalHighlighter();
        }

        private void AddGoalHighlighter()
        {
            _glGoalHighlighter.enabled = true;
        }

    }
}
