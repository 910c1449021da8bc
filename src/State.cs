/*
 * Tracks a character's current eState and plays the matching Spine animation from the character's
 * names on track 0. Idle, Run, IdleCrawl, Crawl and Jump loop, while Dash, Stun and Die play once.
 * SetAnimation ignores a request for the current state, and an optional callback is attached to
 * the track entry's Complete event.
 */
using Spine;
using Spine.Unity;
using System;

namespace DeathLoop
{
    public class State
    {
        public Character character;
        public SkeletonAnimation skeleton;
        public eState currentState;

        public State(Character character, SkeletonAnimation anim)
        {
            this.character = character;
            skeleton = anim;
        }

        void Init()
        {
            // Sets Idle and plays its animation without a callback.
            currentState = eState.Idle;
            UpdateAnimation(null);
        }


        /// <summary>
        /// Both actions run only on a real change; for example, requesting Run while already in Run
        /// runs neither action and leaves the animation untouched.
        /// </summary>
        public void SetAnimation(eState state, Action startState = null, Action callback = null)
        {
            if (currentState != state)
            {
                // startState runs before currentState changes, so it still sees the old state.
                startState?.Invoke();
                currentState = state;
                UpdateAnimation(callback);
            }
        }

        public void UpdateAnimation(Action callback)
        {
            TrackEntry t = null;
            switch (currentState)
            {
                case eState.Idle:
                    t = skeleton.state.SetAnimation(0, character.animIdle, true);
                    break;
                case eState.Run:
                    t = skeleton.state.SetAnimation(0, character.animRun, true);
                    break;
                case eState.IdleCrawl:
                    t = skeleton.state.SetAnimation(0, character.animIdleCrawl, true);
                    break;
                case eState.Crawl:
                    t = skeleton.state.SetAnimation(0, character.animCrawl, true);
                    break;
                case eState.Jump:
                    t = skeleton.state.SetAnimation(0, character.animJump, true);
                    break;
                case eState.Dash:
                    t = skeleton.state.SetAnimation(0, character.animDash, false);
                    break;
                case eState.Stun:
                    t = skeleton.state.SetAnimation(0, character.animStun, false);
                    break;
                case eState.Die:
                    t = skeleton.state.SetAnimation(0, character.animDie, false);
                    break;
            }

            // Spine raises Complete at the end of each loop, so for looping states the callback
            // can fire repeatedly.
            t.Complete += (e) =>
            {
                callback?.Invoke();
            };
        }
    }

}
