/*
 * Loads audio clips and room or UI prefabs from Resources folders by name. Each call returns the
 * asset itself, or null when nothing exists at that path.
 */
using UnityEngine;

namespace DordeNex.Manager
{
    public class ResourceManager : BaseManager<ResourceManager>
    {
        public AudioClip LoadAudio(AudioType type , string name)
        {
            var path = "";
            switch (type)
            {
                case AudioType.BGM:
                    path = "BGM";
                    break;
                case AudioType.Effect:
                    path = "Effect";
                    break;
            }

            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Example: AudioType.Effect with "Door1" loads "Audio/Effect/Door1"; a type with no
            // case leaves the path empty and returns null above.
            return Resources.Load<AudioClip>("Audio/" + path + "/" + name);
        }

        public GameObject LoadRoom(string name)
        {
            string path = string.Concat("Prefabs/Rooms/", name);
            return Resources.Load<GameObject>(path);
        }
        public GameObject LoadUI(string name)
        {
            string path = string.Concat("Prefabs/UI/", name);
            return Resources.Load<GameObject>(path);
        }
    }

    /// <summary>
    /// Inside DordeNex.Manager this enum takes precedence over UnityEngine.AudioType, so
    /// AudioManager's AudioType.BGM refers to it.
    /// </summary>
    public enum AudioType
    {
        BGM,
        Effect,
    }
}
