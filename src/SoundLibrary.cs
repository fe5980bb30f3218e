/*
 * At Awake, maps each group ID to its clips so GetClipFromName can return a random clip from a
 * named group, or null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundLibrary : MonoBehaviour {

    [System.Serializable]
    public class SoundGroup
    {
        public string groupID;
        public AudioClip[] group;
    }

    public SoundGroup[] soundGroups;

    Dictionary<string, AudioClip[]> groupDictionary = new Dictionary<string, AudioClip[]>();

    void Awake()
    {
        foreach(SoundGroup soundGroup in soundGroups)
        {
            // Dictionary.Add throws on a duplicate groupID.
            groupDictionary.Add(soundGroup.groupID, soundGroup.group);
        }
    }

    public AudioClip GetClipFromName(string name)
    {
        if(groupDictionary.ContainsKey(name))   
        {
            AudioClip[] sounds = groupDictionary[name];
            // Any index from 0 to Length-1 can be picked; an empty group makes this indexing
            // throw.
            return sounds[Random.Range(0, sounds.Length)];
        }
        return null;
    }

}
