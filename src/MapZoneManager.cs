/*
 * Lazily created, scene-persistent registry of zone data. On first access, Get instantiates a
 * prefab whose Awake builds a table keyed by image ID. For each game-element image record it loads
 * the named atlas (cached per name), loads the matching prefab, initialises that prefab's ZoneInfo
 * and stores it. getZone and getCount read the table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// view对象管理
/// </summary>
public class MapZoneManager : MonoBehaviour
{
    public static MapZoneManager instance;
    private Hashtable zoneTable = new Hashtable();

    public static MapZoneManager Get {
        get {
            if (instance == null) {
                GameObject temp = Resources.Load("Prefabs/Game/ZoneDataController") as GameObject;
                temp = GameObject.Instantiate(temp) as GameObject;
                temp.name = "GameZoneCtl";
                instance = temp.GetComponent<MapZoneManager>();
                // DontDestroyOnLoad keeps the manager and its loaded table across scene loads.
                DontDestroyOnLoad(temp);
            }
            return instance;
        }
    }

    private void LoadZones() {
        Dictionary<string, UIAtlas> atlasCache = new Dictionary<string, UIAtlas>();
        UIAtlas uiAtlas;
        foreach (QDataGameElementImg lIconIMG in QGameDataMgr.Get.GetGameElementImgs()) {
            if (lIconIMG == null) {
                continue;
            }
            //暂时加一个缓存
            if (atlasCache.ContainsKey(lIconIMG.atlasName)) {
                uiAtlas = atlasCache[lIconIMG.atlasName];
            }
            else {
                uiAtlas = Resources.Load("Art/GameElements/" + lIconIMG.atlasName, typeof(UIAtlas)) as UIAtlas;
                // Misses are cached too, so a missing atlas is loaded only once; each of its
                // records is then skipped with an error.
                atlasCache[lIconIMG.atlasName] = uiAtlas;
            }
            if (uiAtlas == null) {
                Debug.LogError("Not found UIAtlas: The name is " + lIconIMG.atlasName);
                continue;
            }
            GameObject tIconPre = Resources.Load("Prefabs/Game/" + lIconIMG.imgID) as GameObject;
            if(tIconPre==null)continue;
            // The ZoneInfo comes from the loaded prefab asset, not from an instantiated copy.
            ZoneInfo zone = tIconPre.GetComponent<ZoneInfo>();
            // The third argument is the atlas name with "GameElementAtlas" removed, parsed as an
            // int. int.Parse throws if the rest is not a number.
            zone.initSpriteName(uiAtlas, lIconIMG.imgID,int.Parse(lIconIMG.atlasName.Replace("GameElementAtlas", string.Empty)));
            zone.init();
            // Hashtable.Add throws on a duplicate image ID, which ends the load loop.
            zoneTable.Add(lIconIMG.imgID, zone);
        }
    }

    private void Awake()
    {
        long time0 = TimeUTCUtils.UniversalTime;
        LoadZones();
        Debug.LogWarning("初始加载ZONE信息所需时间:" + (TimeUTCUtils.UniversalTime - time0));
    }

    /// <summary>
    /// 根据名称获取区域信息
    /// </summary>
    /// <param name="zName"></param>
    /// <returns></returns>
    public ZoneInfo getZone(String zName) {
        // Returns null for an unknown name, because the Hashtable indexer yields null and the cast
        // uses as.
        return zoneTable[zName] as ZoneInfo;
    }

    public int getCount {
        get { return zoneTable.Count; }
    }


    // Update is called once per frame
    void Update()
    {
	
    }
}
