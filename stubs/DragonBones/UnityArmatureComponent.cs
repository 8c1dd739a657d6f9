// Stand-in for the DragonBones Unity runtime: an armature that keeps its current animation state
// and its play count over game time. It draws nothing.
using UnityEngine;

namespace DragonBones
{
    public class AnimationState
    {
        public string name;
        public int playTimes;
        public float length = 1;
        internal float time;
        internal bool playing;

        public bool isPlaying => playing;
    }

    public class Animation
    {
        public float timeScale = 1;
        public AnimationState lastState;

        public bool isPlaying => lastState != null && lastState.playing;

        /// <summary>No name resumes the last state; -1 or 0 loops.</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null)
            {
                if (lastState != null) lastState.playing = true;
                return lastState;
            }
            lastState = new AnimationState { name = animationName, playTimes = playTimes, playing = true };
            return lastState;
        }

        public void Stop(string animationName = null)
        {
            if (lastState != null && (animationName == null || lastState.name == animationName)) lastState.playing = false;
        }

        public AnimationState GetState(string animationName)
        {
            return lastState != null && lastState.name == animationName ? lastState : null;
        }

        internal void Advance(float deltaTime)
        {
            var state = lastState;
            // Here a play count of -1 loops forever, like 0, whereas DragonBones reads -1 as the
            // animation data's own play count; length also defaults to one second instead of
            // coming from animation data.
            if (state == null || !state.playing || state.playTimes <= 0) return;
            state.time += deltaTime * timeScale;
            if (state.time >= state.playTimes * state.length) state.playing = false;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public readonly Animation animation = new Animation();

        void Update()
        {
            animation.Advance(Time.deltaTime);
        }
    }
}
