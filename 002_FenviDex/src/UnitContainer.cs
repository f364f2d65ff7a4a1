/*
 * Instantiates unit, NPC, world-object and weapon prefabs fetched through CommonContainer's
 * GetBaseObjByBundle, and attaches personal weapons to hero objects. Get derives the prefab name
 * from the unit grade, instantiates it and parents a ShadowCircle child whose visibility follows
 * Info.QualityOfShadow. Awake also indexes the four inspector prefab arrays by lowercase name in
 * dicRes. IsExist reads that table, or dicUnitBundle when useBundle is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ContainerSys;
using Object = UnityEngine.Object;

public class UnitContainer : CommonContainer
{
    private static bool created = false;
    public static UnitContainer single = null;
    public string[] unitBundle = null;
    public bool useBundle = false;

    private Dictionary<string, GameObject> dicRes = new Dictionary<string, GameObject>();
    private Dictionary<string, KeyValuePair<string, string>> dicUnitBundle = new Dictionary<string, KeyValuePair<string, string>>();

    public GameObject[] hero;
    public GameObject[] monTiny;
    public GameObject[] monHuge;
    public GameObject[] etc;

    public GameObject GetWorldObject(string res)
    {
        // Each call returns a new instance, which RemoveWorldObject destroys.
        GameObject obj = ContainerMonitor.Instantiate<GameObject>(GetBaseObjByBundle(res, ".prefab", "WorldObject/", true, true) as GameObject);
        return obj;
    }

    public void RemoveWorldObject(GameObject obj)
    {
        GameObject.Destroy(obj);
    }

    public GameObject GetNPCObject(string res)
    {
        GameObject obj = ContainerMonitor.Instantiate<GameObject>(GetBaseObjByBundle(res, ".prefab", "NpcPrefabs/", true, true) as GameObject);
        return obj;
    }

    public GameObject GetWeapon(string res_name)
    {
        GameObject weapon = GetBaseObjByBundle(res_name,".prefab","WeaponPrefabs/",true,true) as GameObject;
        // A missing prefab logs an error and returns null.
        if(weapon == null)
        {
            GameDebug.LogError("Can not load '" + res_name + "'");
            return null;
        }
        GameObject go = ContainerMonitor.Instantiate<GameObject>(weapon);
        return go;
    }

    public GameObject GetWeaponEffect(string res_name)
    {
        GameObject weapon = GetBaseObjByBundle(res_name, ".prefab", "WeaponEffPrefabs/", true, true) as GameObject;
        if (weapon == null)
        {
            GameDebug.LogError("Can not load '" + res_name + "'");
        }
        GameObject go = ContainerMonitor.Instantiate<GameObject>(weapon);
        return go;
    }

    public GameObject Get(string nameUnit, int unitGrade = 1,bool isNew=false)
    {
        string res;
        string path;
        int index = 0;
        // Grades of 0 or less become 1 in both branches. In the old path, grade 3 reads ModelStep
        // from UnitGrade_config entry 3: a step of 0 keeps nameUnit, and a step of 2 gives
        // nameUnit_2 under UnitPrefabs/. In the new path, grade 3 gives nameUnit_role_3 under
        // UnitRolePrefabs/.
        if (!isNew)
        {
            if (unitGrade <= 0)
            {
                unitGrade = 1;
            }
            // The grade must exist in UnitGrade_config, because the result is dereferenced.
            var gradeCfg = ConfigMgr.getInstance().getByEntry<FastBuf.UnitGrade_config>(unitGrade);
            index = gradeCfg.ModelStep;
            res = (index == 0 ? nameUnit : nameUnit + "_" + index);
            path = "UnitPrefabs/";
        }
        else
        {
            if (unitGrade <= 0)
            {
                unitGrade = 1;
            }
            index = unitGrade;
            res = nameUnit + "_role_" + index;
            path = "UnitRolePrefabs/";
        }
        GameObject baseGo = GetBaseObjByBundle(res, ".prefab", path, true, true) as GameObject;
        if (baseGo == null)
        {
            GameDebug.LogError("Can not load '" + res + "'");
        }
        GameObject go = ContainerMonitor.Instantiate<GameObject>(baseGo);
        GameObject obj_c = ContainerMonitor.Instantiate<GameObject>(GetBaseObjByBundle("ShadowCircle", ".prefab", "UnitPrefabs/", true, true) as GameObject);
        // The shadow is parented to the unit, raised 0.1 above its origin, and shown only at
        // shadow quality 0 or 1.
        obj_c.transform.parent = go.transform;
        obj_c.transform.localPosition = new Vector3(0, 0.1f, 0);
        obj_c.SetActive(Info.QualityOfShadow == 0 || Info.QualityOfShadow == 1);
        obj_c.name = "ShadowCircle";
        return go;
    }
	
	public GameObject Get(string nameUnit,int unitGrade, int index, bool isNew=false)
    {
        string res = string.Empty;
        string path = string.Empty;
        // The name and folder are set only when isNew is true; index is used directly as the role
        // suffix.
        if (isNew)
        {
            res = nameUnit + "_role_" + index;
            path = "UnitRolePrefabs/";
        }
        GameObject baseGo = GetBaseObjByBundle(res, ".prefab", path, true, true) as GameObject;
        if (baseGo == null)
        {
            GameDebug.LogError("Can not load '" + res + "'");
        }
        GameObject go = ContainerMonitor.Instantiate<GameObject>(baseGo);
        GameObject obj_c = ContainerMonitor.Instantiate<GameObject>(GetBaseObjByBundle("ShadowCircle", ".prefab", "UnitPrefabs/", true, true) as GameObject);
        obj_c.transform.parent = go.transform;
        obj_c.transform.localPosition = new Vector3(0, 0.1f, 0);
        obj_c.SetActive(Info.QualityOfShadow == 0 || Info.QualityOfShadow == 1);
        obj_c.name = "ShadowCircle";
        return go;
    }
    #region 人物武器

    public void AddPersonaWeaponForHeroByUid(GameObject hero, PersonalEquip pe) 
    {
        int perWeaponId = -1;
        if (hero == null)
        {
            GameDebug.Log("AddPersonaWeaponForHeroByUid hero is null");
            return;
        }
        if (pe == null)
        {
            GameDebug.Log("AddPersonaWeaponForHeroByUid PersonalEquip is null ");
            return;
        }
        else
            perWeaponId = pe.EquipID;
        // The grade comes from Info.Dict, using the equip's total score, before delegating.
        int grade = Info.Dict.GetUnitPersonalEquipGrade(pe.EquipID, 
            Info.Dict.GetUnitPersonalTotalEquipScore(pe, 0));
        AddPersonaWeaponForHeroById(hero, perWeaponId, grade);

    }

    public void AddDefaultPersonalWeaponForHero(GameObject hero,short heroConfigID )
    {
        if (hero == null)
        {
            GameDebug.Log("AddPersonaWeaponForHeroByUid hero is null");
            return;
        }
        var heroConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(heroConfigID);
        if (heroConfig == null)
        {
            GameDebug.Log("AddDefaultPersonalWeaponForHeroByUi hero is null ");
            return;
        }
        var list = ConfigMgr.getInstance().getList<FastBuf.PerEquip_config>();
        // The default weapon is the config's Per0, applied at grade 0.
        int perWeaponId = heroConfig.Per0;
        AddPersonaWeaponForHeroById(hero, perWeaponId, 0);
    }

    public void AddPersonaWeaponForHeroByIdAndScore(GameObject hero, int perWeaponId, int perWeaponScore)
    {
        if (hero == null)
        {
            GameDebug.Log("AddPersonaWeaponForHeroById hero is null" + perWeaponId);
            return;
        }
        int grade = Info.Dict.GetUnitPersonalEquipGrade(perWeaponId, perWeaponScore);
        AddPersonaWeaponForHeroById(hero, perWeaponId, grade);
    }

    public void AddPersonaWeaponForHeroById(GameObject hero, int perWeaponId,int perScoreGrade)
    {
        if (hero == null)
        {
            GameDebug.Log("AddPersonaWeaponForHeroById hero is null" + perWeaponId);
            return;
        }
        // 检查数据
        if (perWeaponId > 0)
        {
       
            var component = hero.AddComponent(typeof(UnitWeaponChanger)) as UnitWeaponChanger;
            component.Init();
            component.ChangeWeapon(perWeaponId, perScoreGrade);
        }
    }
    #endregion

    public bool IsExist(string nameUnit)
    {
        // Lookups are lowercased because keys are stored lowercased.
        if (useBundle)
        {
            return dicUnitBundle.ContainsKey(nameUnit.ToLower());
        }
        else
        {
            return dicRes.ContainsKey(nameUnit.ToLower());
        }
    }

    void Awake()
    {
        if (created == true)
        {
            // Destroy is deferred, so a duplicate still fills its own dicRes below.
            Destroy(this.gameObject);
        }
        else
        {
            created = true;
            single = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }

        // Prefab names must be unique across all four arrays ignoring case, or Add throws.
        foreach (var iter in this.hero)
        {
            this.dicRes.Add(iter.name.ToLower(), iter);
	    }
        foreach (var iter in this.monTiny)
        {
            this.dicRes.Add(iter.name.ToLower(), iter);
        }
        foreach (var iter in this.monHuge)
        {
            this.dicRes.Add(iter.name.ToLower(), iter);
        }
        foreach (var iter in this.etc)
        {
            this.dicRes.Add(iter.name.ToLower(), iter);
        }
    }
}
