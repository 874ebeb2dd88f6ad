/*
 * Holds collection reward data: theme and character reward lists set in the inspector, plus
 * per-entry progress parsed from server JSON. ParseServerData rebuilds the whole progress list
 * from an array, while ParseServerDataOne merges a single object into it by id. The one instance
 * is reached through Instance, which returns the manager registered in Awake or creates one on
 * first access; Awake also keeps it alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ChemiJson;
using ChemiProtocol;

public class CollectionRewardManager : MonoBehaviour {
    [SerializeField]
    public List<ThemaData> list_ThemaData = new List<ThemaData>();
    [SerializeField]
    public List<CharacterData> list_Character = new List<CharacterData>();
    [SerializeField]
    public List<CharacterCollectionData> list_ServerData = new List<CharacterCollectionData>();

    #region Singleton
    /// <summary>
    /// A manager placed in a scene registers itself in Awake; where none was placed, the first
    /// access creates a persistent one.
    /// </summary>
    private static CollectionRewardManager m_Instance = null;
    public static CollectionRewardManager Instance {
        get {
            if(m_Instance == null) {
                m_Instance = (new GameObject("CollectionRewardManager")).AddComponent<CollectionRewardManager>();
            }
            return m_Instance;
        }
    }
    #endregion
    /// <summary>
    /// Replaces the stored progress with the array's contents. Each element must be an object with
    /// srl, id, rewardComplete and a characterReward array. Every value is turned to text and read
    /// with int.Parse, so a missing key or a non-integer value throws. Because the list is cleared
    /// first, a throw partway leaves only the entries parsed before it.
    /// </summary>
    public void ParseServerData(JsonArrayCollection data) {
        list_ServerData.Clear();
        for(int i =0; i < data.Count; i ++) {
            JsonObjectCollection obj = (JsonObjectCollection)data[i];
            CharacterCollectionData tempdata = new CharacterCollectionData();
            tempdata.srl = int.Parse(obj["srl"].GetValue().ToString());
            tempdata.id = int.Parse(obj["id"].GetValue().ToString());
            tempdata.rewardComplete = int.Parse(obj["rewardComplete"].GetValue().ToString());

            JsonArrayCollection characterReward = (JsonArrayCollection)obj["characterReward"];
            tempdata.characterReward = new List<int>();
            for(int j = 0; j < characterReward.Count; j ++) {
                tempdata.characterReward.Add(int.Parse(characterReward[j].GetValue().ToString()));
            }
            list_ServerData.Add(tempdata);
        }
    }

    public void ParseServerDataOne(JsonObjectCollection data) {
        CharacterCollectionData serverData = new CharacterCollectionData();
        serverData.srl = int.Parse(data["srl"].GetValue().ToString());
        serverData.id = int.Parse(data["id"].GetValue().ToString());
        serverData.rewardComplete = int.Parse(data["rewardComplete"].GetValue().ToString());
        JsonArrayCollection characterReward = (JsonArrayCollection)data["characterReward"];
        serverData.characterReward = new List<int>();
        for(int j = 0; j < characterReward.Count; j ++) {
            serverData.characterReward.Add(int.Parse(characterReward[j].GetValue().ToString()));
        }
        // Merges by id. An unknown id is appended. Otherwise every stored entry with that id is
        // replaced by the new object, so an id held twice in the list is overwritten in both
        // places.
        CharacterCollectionData storedData = list_ServerData.Find(r=> r.id == serverData.id);
        if(storedData == null) {
            list_ServerData.Add(serverData);
        }
        else {
            for(int j = 0; j < list_ServerData.Count; j ++) {
                if(list_ServerData[j].id == serverData.id) {
                    list_ServerData[j] = serverData;
                }
            }
        }
    }

    /// <summary>
    /// Also runs inside AddComponent in the Instance getter, so a created manager is registered and
    /// marked DontDestroyOnLoad before the getter returns it. A later manager placed in a scene
    /// takes over m_Instance.
    /// </summary>
    void Awake() {
        m_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Init() {
        SubUtill.ShowLog("CollectionRewardManager 활성화");
    }


    [Serializable]
    public class ThemaData {
        public int id;
        public int reward_Type;//number
        public int reward_RefId; //number
        public int reward_Ref; //number
        public List<CharacterData> list_Character;
    }
    [Serializable]
    public class CharacterData {
        public int id;
        public int characterId; //number
        public int reward_Type;//number
        public int reward_RefId; //number
        public int reward_Ref; //number
    }

    [Serializable]
    public class CharacterCollectionData {
        public int srl;
        public int id;
        public List<int> characterReward;
        public int rewardComplete;
    }
}
