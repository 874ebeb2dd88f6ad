/*
 * Loads Unity assets from Resources folders on demand and caches them by category, so each
 * distinct cache key is read once and later requests return the cached Object. Every
 * Get...Resources method builds a cache key, sometimes with a type prefix, and checks its
 * category's dictionary. On a miss it loads from that category's folder and stores the result,
 * then returns the dictionary entry. One lazily created static instance holds all caches.
 * ClearResourcesMap empties them, and Destroy drops the instance so the next GetInst starts with
 * empty caches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources 파일 로드 admin
/// </summary>
public class ResourcesManager
{
    /// <summary>
    /// One cache per asset category, keyed by the string each getter builds. A value can be null
    /// when Resources.Load found nothing, and that null stays cached.
    /// </summary>
    private Dictionary<string, Object> m_dMonstersMap;
    /// <summary>
    /// Item, buff and ad boxes share this cache. The ItemBoxObj_ and BuffBoxObj_ prefixes keep the
    /// first two apart, while ad boxes use the raw key.
    /// </summary>
    private Dictionary<string, Object> m_dBoxsMap;
    private Dictionary<string, Object> m_dMapPieceMap;
    private Dictionary<string, Object> m_dEtcsMap;
    private Dictionary<string, Object> m_dMissileMap;
    private Dictionary<string, Object> m_dMapMap;
    private Dictionary<string, Object> m_dCharactersMap;
    private Dictionary<string, Object> m_dBotsMap;
    /// <summary>
    /// Plain effects use the raw key here and explosions use an Explosion_ prefixed key.
    /// </summary>
    private Dictionary<string, Object> m_dEffectMap;
    private Dictionary<string, Object> m_dUIMap;
    private Dictionary<string, Object> m_dShelterRoomMap;

    /// <summary>
    /// Set by GetInst on first use and cleared by Destroy.
    /// </summary>
    private static ResourcesManager m_pInst;
    
    public ResourcesManager()
    {
        m_dMonstersMap = new Dictionary<string, Object>();
        m_dBoxsMap = new Dictionary<string, Object>();
        m_dMapPieceMap = new Dictionary<string, Object>();
        m_dEtcsMap = new Dictionary<string, Object>();
        m_dMissileMap = new Dictionary<string, Object>();
        m_dMapMap = new Dictionary<string, Object>();
        m_dCharactersMap = new Dictionary<string, Object>();
        m_dBotsMap = new Dictionary<string, Object>();
        m_dEffectMap = new Dictionary<string, Object>();
        m_dUIMap = new Dictionary<string, Object>();
        m_dShelterRoomMap = new Dictionary<string, Object>();
    }

    public static ResourcesManager GetInst()
    {
        if (m_pInst == null)
        {
            m_pInst = new ResourcesManager();
        }
        return m_pInst;
    }

    /// <summary>
    /// This only drops the static reference and does not clear the caches. Anyone still holding the
    /// old instance keeps its cached assets, and the next GetInst builds a fresh instance with
    /// empty maps.
    /// </summary>
    public void Destroy()
    {
        m_pInst = null;
    }

    /// <summary>
    /// After this, the next request for any key reloads from Resources. The dictionaries handed out
    /// by the Get...Map methods are these same objects, so callers see them emptied too.
    /// </summary>
    public void ClearResourcesMap()
    {
        m_dMonstersMap.Clear();
        m_dBoxsMap.Clear();
        m_dEtcsMap.Clear();
        m_dMapPieceMap.Clear();
        m_dMissileMap.Clear();
        m_dCharactersMap.Clear();
        m_dBotsMap.Clear();
        m_dEffectMap.Clear();
        m_dMapMap.Clear();
        m_dUIMap.Clear();
        m_dShelterRoomMap.Clear();
    }

    /// <summary>
    /// Returns the live dictionary, so any change a caller makes alters the cache itself.
    /// </summary>
    public Dictionary<string, Object> GetMonsterMap()
    {
        return m_dMonstersMap;
    }
    public Dictionary<string, Object> GetMapMap()
    {
        return m_dMapMap;
    }
    public Dictionary<string, Object> GetMapPieceMap()
    {
        return m_dMapPieceMap;
    }

    public Dictionary<string, Object> GetBoxMap()
    {
        return m_dBoxsMap;
    }

    public Dictionary<string, Object> GetCharacterMap()
    {
        return m_dCharactersMap;
    }

    public Dictionary<string, Object> GetShelterRoomMap()
    {
        return m_dShelterRoomMap;
    }

    public Object GetShelterRoomResources(string key)
    {
        if(!m_dShelterRoomMap.ContainsKey(key))
        {
            // Resources.Load returns null when no asset exists at the path. That null is stored,
            // so later calls return null without retrying until the maps are cleared.
            Object _pResources = Resources.Load("ShelterRoom/" + key);
            m_dShelterRoomMap.Add(key, _pResources);
        }

        return m_dShelterRoomMap[key];
    }

    public Object GetBotResources(string key)
    {
        // Example: key "A" becomes cache key "Bot_A" and loads "Bot/Bot_A".
        string resourceKey = "Bot_" + key;

        if (!m_dBotsMap.ContainsKey(resourceKey))
        {
            Object _pResources = Resources.Load("Bot/" + resourceKey);
            m_dBotsMap.Add(resourceKey, _pResources);
        }

        return m_dBotsMap[resourceKey];
    }

    public Object GetMapResources(string key)
    {
        if (!m_dMapMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Map/" + key);
            m_dMapMap.Add(key, pResources);
        }

        return m_dMapMap[key];
    }

    public Object GetMonsterResources(string key)
    {
        // Example: key "A" is cached as "Monster_A" and loaded from "Monster/Monster_A".
        string resourcesKey = "Monster_" + key;

        if (!m_dMonstersMap.ContainsKey(resourcesKey))
        {
            Object pResources = Resources.Load("Monster/" + resourcesKey);
            m_dMonstersMap.Add(resourcesKey, pResources);
        }

        return m_dMonstersMap[resourcesKey];
    }

    public Object GetCharacterResources(string key)
    {
        if (!m_dCharactersMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Obj/Character/" + key);
            m_dCharactersMap.Add(key, pResources);
        }

        return m_dCharactersMap[key];
    }

    public Object GetItemBoxResources(string key)
    {
        // Example: key "A" is cached as "ItemBoxObj_A" and loaded from "Obj/Box/ItemBoxObj_A".
        string resourcesKey = "ItemBoxObj_" + key;

        if (!m_dBoxsMap.ContainsKey(resourcesKey))
        {
            Object pResources = Resources.Load("Obj/Box/" + resourcesKey);
            m_dBoxsMap.Add(resourcesKey, pResources);
        }

        return m_dBoxsMap[resourcesKey];
    }
    public Object GetBuffBoxResources(string key)
    {
        string resourcesKey = "BuffBoxObj_" + key;

        if (!m_dBoxsMap.ContainsKey(resourcesKey))
        {
            Object pResources = Resources.Load("Obj/Box/" + resourcesKey);
            m_dBoxsMap.Add(resourcesKey, pResources);
        }

        return m_dBoxsMap[resourcesKey];
    }

    public object GetAdBoxResources(string key)
    {
        // The raw key serves as both the cache key and the file name under Obj/Box, so these
        // entries share the box cache with the prefixed item and buff entries.
        if (!m_dBoxsMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Obj/Box/" + key);
            m_dBoxsMap.Add(key, pResources);
        }

        return m_dBoxsMap[key];
    }

    /// <summary>
    /// The cache is keyed by thema and key, so the same key under two themas loads two pieces.
    /// </summary>
    public Object GetMapPieceResources(string thema, string key)
    {
        // Example: thema "T" and key "K" give cache key "T/K" and path "MapPiece/T/K".
        string resourcesKey = thema + "/" + key;

        if (!m_dMapPieceMap.ContainsKey(resourcesKey))
        {
            Object pResources = Resources.Load("MapPiece/" + resourcesKey);
            m_dMapPieceMap.Add(resourcesKey, pResources);
        }

        return m_dMapPieceMap[resourcesKey];
    }

    public Object GetEtcResources(string key)
    {
        if (!m_dEtcsMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Obj/Etc/" + key);
            m_dEtcsMap.Add(key, pResources);
        }

        return m_dEtcsMap[key];
    }

    public Object GetMissileResources(string key)
    {
        // Unlike the other prefixed getters, the cache uses the raw key while the path uses the
        // prefix. Key "A" is stored under "A" and loaded from "Obj/Missile/Missile_A".
        string resourcesKey = "Missile_" + key;

        if (!m_dMissileMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Obj/Missile/" + resourcesKey);
            m_dMissileMap.Add(key, pResources);
        }

        return m_dMissileMap[key];
    }

    public Object GetEffectResources(string key)
    {
        if (!m_dEffectMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("Effect/" + key);
            m_dEffectMap.Add(key, pResources);
        }

        return m_dEffectMap[key];
    }

    public Object GetExplosionResources(string key)
    {
        // The prefix keeps explosion entries apart from plain effect keys in the shared effect
        // cache, though the files come from Obj/Explosion rather than Effect.
        string resourcesKey = "Explosion_" + key;

        if (!m_dEffectMap.ContainsKey(resourcesKey))
        {
            Object pResources = Resources.Load("Obj/Explosion/" + resourcesKey);
            m_dEffectMap.Add(resourcesKey, pResources);
        }

        return m_dEffectMap[resourcesKey];
    }

    public Object GetUIResources(string key)
    {
        if (!m_dUIMap.ContainsKey(key))
        {
            Object pResources = Resources.Load("UI/" + key);
            m_dUIMap.Add(key, pResources);
        }

        return m_dUIMap[key];
    }

}
