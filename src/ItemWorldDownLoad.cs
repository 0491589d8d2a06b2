/*
 * An entry in the downloadable-world list. SetWorld stores the name and shows it in child 0's
 * Text; a click plays a sound, requests that world from LevelManager's server path and removes the
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemWorldDownLoad : MonoBehaviour 
{
    public string name;
    public void SetWorld(string name)
    {
        this.name = name;
        transform.GetChild(0).GetComponent<Text>().text = name;
    }

    public virtual void OnClick()
    {
        SoundManager.instance.PlayButtonClick();
        LevelManager.Instance.DownLoadAsset(LevelManager.Instance.pathServer, name);
        Destroy(gameObject);
    }
}
