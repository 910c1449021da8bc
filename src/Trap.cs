/*
 * Declares an empty trap component with no behaviour of its own.
 */
using DG.Tweening;
using Spine;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

namespace DeathLoop
{
    public class Trap : MonoBehaviour
    {
    }
}
