/*
 * Stores the transition mode and duration for an accordion group. RequireComponent makes Unity add
 * a VerticalLayoutGroup, ContentSizeFitter and ToggleGroup with it. Both properties read and write
 * the serialized fields without checks, so any duration, zero or negative included, is kept as
 * given.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        /// <summary>
        /// Instant switches at once and Tween animates; m_Transition starts at Instant.
        /// </summary>
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField]
        private Transition m_Transition = Accordion.Transition.Instant;

        [SerializeField]
        private float m_TransitionDuration = 0.30f;

        /// <summary>
        /// Setting this only stores the value.
        /// </summary>
        public Transition transition
        {
            get
            {
                return m_Transition;
            }
            set
            {
                this.m_Transition = value;
            }
        }

        /// <summary>
        /// Get or set the time for the tweening effect of the group, defaults to 0.30f
        /// </summary>
        public float transitionDuration
        {
            get
            {
                return m_TransitionDuration;
            }
            set
            {
                this.m_TransitionDuration = value;
            }
        }
    }
}
