/*
 * Base component for world objects. GenerateGameObj looks up the Trap or Box config by id, fetches
 * its world object from UnitContainer and attaches a TrapObj or ChestObj. It returns the component
 * without calling Init(id), so the caller must do that next.
 */
using UnityEngine;

public class GameBaseObj : MonoBehaviour
{
    public World TheWorld = null;
    public static GameBaseObj GenerateGameObj(GameObjectType type, int id)
    {
        GameBaseObj gameObj = null;
        switch (type)
        {
            case GameObjectType.Trap:
				FastBuf.Trap_config  tconfig = ConfigMgr.getInstance().getByEntry<FastBuf.Trap_config>(id);
				var tGameobj = UnitContainer.single.GetWorldObject(tconfig.Res1);
    	        gameObj = tGameobj.AddComponent<TrapObj>();
                break;
            case GameObjectType.Chest:
				FastBuf.Box_config  bconfig = ConfigMgr.getInstance().getByEntry<FastBuf.Box_config>(id);
				var bGameobj = UnitContainer.single.GetWorldObject(bconfig.Res);
        	    gameObj = bGameobj.AddComponent<ChestObj>();
				((ChestObj)gameObj).chestID = string.Format("box_{0}",id);
            	break;
            default:
                // For an unknown type, null is returned.
                GameDebug.LogError("Unknown GameObjectType " + (int)type + " on id " + id);
                break;
        }

        return gameObj;
    }
    public virtual void Init(int id)
    {
    }
}
