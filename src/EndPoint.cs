/*
 * Marks a level exit. At Start it spawns the end-point effect 3 units above itself and hides its
 * own mesh. NextLevel passes nextLevel to LevelManager and unlocks it under the key
 * "worldName.levelName".
 */
using UnityEngine;

public class EndPoint : MonoBehaviour 
{
	public LevelData nextLevel;
	void Start(){
		GenPointEndEffect();
	}
	public void NextLevel(){
        LevelManager.Instance.SetLevel(nextLevel);
        UnlockNextLevel();
	}

    public void UnlockNextLevel()
    {
        DataManager.instance.UnLockLevel(nextLevel.worldName + "." + nextLevel.levelName);
    }
	void GenPointEndEffect(){
		GameObject effect = Instantiate(EffectManager.Instance.pointEndEffect, new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z), transform.rotation);
		effect.transform.SetParent(transform);
		if(GetComponent<MeshRenderer>()!=null){
			GetComponent<MeshRenderer>().enabled = false;
		}
	}

}
