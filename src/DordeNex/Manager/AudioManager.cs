/*
 * Plays background music and sound effects from Resources clips, keeping one BGM object and one
 * object per effect name, each a child GameObject with an AudioSource. Stopped objects are
 * unparented and pushed onto a pool, which GetAudioGameObject draws from before it creates new
 * ones. Playback is skipped when a clip is missing or not yet loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DordeNex.Manager
{
    public class AudioManager : Singleton<AudioManager>
    {
        private GameObject bgm;
        /// <summary>
        /// Maps each effect name to its object, so replaying a name restarts its single source
        /// instead of layering a second copy.
        /// </summary>
        private readonly Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
        private readonly Stack<GameObject> pool = new Stack<GameObject>();

        private void Start()
        {
            // Because of the null-conditional call, no TimeStop listener is added if
            // SignalPoster.SP is null when Start runs.
            SignalPoster.SP?.AddListener("TimeStop", ()=> { PlayEffect("TimeStop"); });
        }

        private GameObject GetAudioGameObject(string name)
        {
            GameObject go;
            if (pool.Count > 0)
            {
                go = pool.Pop();
                // A pooled object keeps its previous AudioSource settings, so both play methods
                // check the clip name before reusing a clip.
                go.name = "audio_source_" + name;
            }
            else
            {
                go = new GameObject("audio_source_" + name, typeof(AudioSource));
            }

            go.transform.parent = transform;
            return go;
        }

        public void PlayBGM(string name, float vol, bool isLoop)
        {
            if(bgm == null)
            {
                bgm = GetAudioGameObject(name);
            }

            var source = bgm.GetComponent<AudioSource>();
            // A matching clip that is still playing keeps running, and the volume and loop
            // arguments are ignored. A paused source reports isPlaying as false, so asking for the
            // same name reloads the clip and restarts it from the beginning.
            if (source.clip != null && source.clip.length !=0 && source.clip.name == name && source.isPlaying)
            {
                //Prev play same clip and now is isPlaying , so no effect
                return;
            }
            var clip = BaseManager<ResourceManager>.Instance.LoadAudio(AudioType.BGM,name);
            if (clip == null || clip.loadState != AudioDataLoadState.Loaded)
            {
                return;
            }
            source.clip = clip;
            source.volume = vol;
            source.pitch = 1;
            source.loop = isLoop;
            source.Play();
        }

        public void StopBGM()
        {
            if(bgm == null)
            {
                return;
            }

            var source = bgm.GetComponent<AudioSource>();
            //使用暫停的時候不會去stop，會寫在這邊是為了可能單純整段暫停音樂的時候使用
            if (source.isPlaying)
            {
                source.Stop();
            }
            if(source.clip!=null)
                source.clip = null;

            // The object stays in the scene at root level until GetAudioGameObject reuses it.
            bgm.transform.parent = null;
            pool.Push(bgm);
            bgm = null;
        }

        public void PauseBGM()
        {
            if(bgm == null)
            {
                return;
            }

            var source = bgm.GetComponent<AudioSource>();
            source.Pause();
        }

        public void ResumeBGM()
        {
            if(bgm == null)
            {
                return;
            }

            var source = bgm.GetComponent<AudioSource>();
            source.UnPause();
        }

        public void PlayEffect(string audioName,float vol = 0.5f, bool loop = false)
        {
            GameObject go = null;
            if (effects.Count <= 0)
            {
                go = GetAudioGameObject(audioName);
                effects.Add(audioName, go);
            }
            else
            {
                //Replay effect
                foreach (var now in effects)
                {
                    if (now.Key == audioName)
                    {
                        // An entry whose AudioSource is gone is removed and recreated below.
                        // Breaking right after Remove means the enumerator never advances over the
                        // changed dictionary.
                        if(now.Value.GetComponent<AudioSource>() == null)
                        {
                            effects.Remove(audioName);
                            break;
                        }
                        else
                        {
                            go = now.Value;
                            break;
                        }
                    }
                }

            }
            if (go == null)
            {
                go = GetAudioGameObject(audioName);
                effects.Add(audioName, go);
            }
            var source = go.GetComponent<AudioSource>();
            AudioClip clip = null;
            // Settings are applied only when a clip is loaded. For example, PlayEffect("Door1",
            // 1f) after an earlier PlayEffect("Door1") reuses the cached clip and replays it at
            // the old 0.5 volume.
            if (source.clip != null && source.clip.length != 0 && source.clip.name == audioName)
            {
                clip = source.clip;
            }
            else
            {
                clip = BaseManager<ResourceManager>.Instance.LoadAudio(AudioType.Effect,audioName);
                // The clip is assigned before the load check, so a failed load leaves the source
                // with no clip while its entry stays in effects.
                source.clip = clip;
                source.volume = vol;
                source.pitch = 1;
                source.loop = loop;
            }
            if(clip == null || clip.loadState != AudioDataLoadState.Loaded)
            {
                return;
            }
            source.Play();

        }

        public void StopEffect(string name)
        {
            // Unknown names are ignored; unlike StopBGM, this keeps the clip on the pooled object.
            if (effects.ContainsKey(name))
            {
                var go = effects[name];
                var source = go.GetComponent<AudioSource>();
                source.Stop();
                go.transform.parent = null;
                pool.Push(go);
                effects.Remove(name);
            }
        }
    }
}
