// Stand-in for what Unity's Animator does with the clips of the battle's characters (the states
// named by ModelAnim.AnimState): a state plays its clip for the clip's length, at the animator's
// speed and in game time, and sends the clip's animation events to the scripts on the animator's
// object, as Unity does (CharactorEventListener relays them to the battle): OnBegin when the clip
// starts, the action's own event (OnHit, OnSkillDispatch, OnBuff, OnShifting, OnDie) within it and
// OnOver when it ends. Idle and run loop; the other clips go back to idle when they end, except
// the death clip, which stays on its last frame. A state of another name plays no clip.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Animator
    {
        private sealed class Clip
        {
            internal float length;
            internal bool loop;
            internal bool stays;

            /// <summary>Event names by the fraction of the clip at which they come.</summary>
            internal KeyValuePair<string, float>[] events;

            internal Clip(float length, params KeyValuePair<string, float>[] action)
            {
                this.length = length;
                var all = new List<KeyValuePair<string, float>> { Event("OnBegin", 0f) };
                all.AddRange(action);
                all.Add(Event("OnOver", 1f));
                events = all.ToArray();
            }
        }

        private static KeyValuePair<string, float> Event(string name, float at) { return new KeyValuePair<string, float>(name, at); }

        private const string IdleState = "f_Idle";

        private static readonly Dictionary<string, Clip> Clips = new Dictionary<string, Clip>
        {
            { IdleState, new Clip(1.5f) { loop = true } },
            { "f_TinyIdle", new Clip(1.5f) },
            { "f_Run", new Clip(0.8f) { loop = true } },
            { "f_Hit", new Clip(0.8f, Event("OnHit", 0.5f)) },
            { "f_Skill", new Clip(1.2f, Event("OnSkillDispatch", 0.4f), Event("OnHit", 0.6f)) },
            { "f_Buff", new Clip(1f, Event("OnBuff", 0.5f)) },
            { "f_HurtNormal", new Clip(0.6f) },
            { "f_HurtOutFall", new Clip(0.9f) },
            { "f_HurtAir", new Clip(0.9f) },
            { "f_StandUp", new Clip(0.6f) },
            { "f_Dodge", new Clip(0.5f) },
            { "f_Die", new Clip(1f, Event("OnDie", 0.4f)) { stays = true } },
            { "f_Shift01", new Clip(1.5f, Event("OnShifting", 0.6f)) },
            { "f_Shift02", new Clip(1f) }
        };

        private Clip clip;
        private float clipTime;
        private int nextEvent;
        private int plays;

        /// <summary>A state played starts its clip from the beginning.</summary>
        partial void Started()
        {
            Clips.TryGetValue(CurrentState, out clip);
            clipTime = 0f;
            nextEvent = 0;
            plays++;
            if (clip != null && gameObject.GetComponentNoAdd(typeof(AnimatorClock)) == null) gameObject.AddComponent<AnimatorClock>();
        }

        /// <summary>Moves the clip on by a frame's time, sending the events it passes.</summary>
        internal void Advance(float deltaTime)
        {
            if (clip == null || !enabled) return;
            clipTime += deltaTime * speed;
            int play = plays;
            while (clip != null && play == plays)
            {
                if (nextEvent < clip.events.Length && clip.events[nextEvent].Value * clip.length <= clipTime)
                {
                    gameObject.SendMessage(clip.events[nextEvent++].Key, SendMessageOptions.DontRequireReceiver);
                    continue;
                }
                if (nextEvent < clip.events.Length || clip.stays) return;
                clipTime -= clip.length;
                if (clip.loop)
                {
                    nextEvent = 0;
                    continue;
                }
                CurrentState = IdleState;
                clip = Clips[IdleState];
                nextEvent = 0;
            }
        }
    }

    /// <summary>Runs the clips of the animators on its object every frame.</summary>
    internal sealed class AnimatorClock : MonoBehaviour
    {
        private void Update()
        {
            foreach (Animator animator in gameObject.GetComponents<Animator>()) animator.Advance(Time.deltaTime);
        }
    }
}
