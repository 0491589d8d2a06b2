/*
 * Loads and runs the game's levels. Init scans the persistent data folder for downloaded ".cr"
 * asset bundles and turns each one into a World whose level prefabs come from the bundle's assets.
 * LoadLevel then selects a world by name, creates its light and background sound, instantiates the
 * level prefab at the given index, records the level as the one being played through DataManager
 * and logs it to Analytic. Before and after each level is built, the static notifiers fire.
 * Bundles can be downloaded from a server by coroutine, and the server can be probed for world
 * files by HEAD requests.
 */
using System.Linq;
using System.Collections;
using System.Net;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// One playable world: its name matches the level data's worldName, and levels holds level prefabs
/// in index order.
/// </summary>
[Serializable]
public class World
{
  public string name;
  public AudioClip soundBackGround;
  public GameObject lightWorld;
  public List<GameObject> levels;
}

public class LevelManager : MonoBehaviour
{
  public static Notifier BeforeGeneratingLevel;
  public static Notifier AfterGeneratedLevel;

  public static LevelManager Instance;

  public static readonly string FILE_DATA_LEVEL_NAME = "LevelPlaying";

  public string pathLOCAL;
  public readonly string NAME_FILE = "world";
  public string pathServer = "http://levels.example/android";

  /// <summary>
  /// Level prefabs of the current world; it is empty until SetUpWorld finds a matching world, and
  /// GenLevel indexes into it.
  /// </summary>
  private List<GameObject> levels;
  [HideInInspector]
  public GameObject data;
  public GameObject lightGame;
  public List<World> worlds;

  public bool testLocal;

  public LevelData nextLevel;
  private GameObject _light;

  /// <summary>
  /// Upper-case label of the level being loaded, such as "W1L0".
  /// </summary>
  private string _loadingLevel;

  void Awake()
  {
    Instance = this;

  }

  public void Init()
  {
    pathServer = "http://levels.example/android/";
    pathLOCAL = Application.persistentDataPath + "/";

    // InitData depends on pathLOCAL being set just above.
    InitData();
    if(lightGame == null){
      lightGame = FindObjectOfType<Light>().gameObject;
    }
  }

  public void GenLevel(int index)
  {
    // An index past the end wraps to the first level, e.g. index 5 with 5 levels loads level 0.
    if (index >= levels.Count) {
      index = 0;
    }

    if (BeforeGeneratingLevel != null) {
      BeforeGeneratingLevel();
    }

    // Placed at the origin with the prefab's own rotation; the instance is kept in data so
    // ClearData can remove it.
    data = Instantiate(levels[index], Vector3.zero, levels[index].transform.rotation);

    if(AfterGeneratedLevel != null) {
      AfterGeneratedLevel();
    }
  }

  public void StartGame()
  {
    // An empty world or level name falls back to the level saved as playing.
    if(nextLevel.worldName == string.Empty || nextLevel.levelName == string.Empty)
    {
      LoadLevelPlaying();
      return;
    }

    LoadLevel(nextLevel.worldName,nextLevel.levelName);
  }

  public void ClearData()
  {
    if(data != null) {
      // Deactivating hides the level at once, since Destroy only takes effect at the end of the
      // frame.
      data.SetActive(false);
      Destroy(data);
      data = null;
      Resources.UnloadUnusedAssets();
    }
  }

  /// <summary>
  /// Destroys the previous world light first, so at most one light instance is kept in _light.
  /// </summary>
  private void SetInstantiatedLightmap(GameObject prefab)
  {
    ResetLight();
    _light = Instantiate(prefab);
  }

  public void ResetLight()
  {
    if(_light != null){
      Destroy(_light);
    }
  }

  public void DownLoadAsset(string url, string name)
  {
    StartCoroutine(GetAssetBundle(url, name));
  }

  IEnumerator GetAssetBundle(string url, string name)
  {
    var www = new WWW(url + name);

    yield return www;

    if(!string.IsNullOrEmpty(www.error))
    {
      print(www.error);
    }
    else
    {
      // The ".cr" extension is what _GetNamesFileData and InitData look for when loading worlds.
      SaveDownloadedAsset(www, pathLOCAL + name + ".cr");
    }
  }

  private void _SetData(List<GameObject> worldLevels)
  {
    Debugger.Instance.ShowLog("Set data from downloaded package:");
    levels = new List<GameObject>();

    foreach (GameObject item in worldLevels)
    {
      levels.Add (item);
    }
  }

  //-------Level Manager------
  private void _RemoveFileDuplicate(List<string> listA, List<string> listB_Remove)
  {
    for(int a = 0; a < listA.Count; a++)
    {
      for(int b = 0; b < listB_Remove.Count; b++)
      {
        if(listB_Remove[b] + ".cr" == listA[a])
        {
          listB_Remove.RemoveAt(b);
        }
      }
    }
  }

  /// <summary>
  /// Returns local file names with their ".cr" extension, or null if the folder cannot be read.
  /// </summary>
  private List<string> _GetNamesFileData()
  {
    try
    {
      DirectoryInfo dir = new DirectoryInfo(pathLOCAL);
      FileInfo[] info = dir.GetFiles("*.cr");

      List<string> _data = new List<string>();
      foreach (FileInfo f in info)
      {
        _data.Add(f.Name);
      }

      return _data;
    }
    catch(Exception ex)
    {
      Debugger.Instance.ShowLog(ex.ToString());
    }
    return null;
  }

  /// <summary>
  /// Probes world1, world2 and so on until the first missing file, stopping at 99999. Each probe is
  /// a blocking HEAD request with a 1200 ms timeout. The result lists only names not already
  /// present locally.
  /// </summary>
  private List<string> _GetNamesDataServer(string url)
  {
    List<string> _urlFilesServer = new List<string>();
    int maxFile = 99999;
    for(int i = 1; i <= maxFile; i++)
    {
      string pathFileCheck = url + NAME_FILE + i;
      if(_URLExists(pathFileCheck))
      {
        string nameFile = NAME_FILE + i;
        _urlFilesServer.Add(nameFile);
      }
      else
      {
        break;
      }
    }
    Debugger.Instance.DebugList(_urlFilesServer);
    _RemoveFileDuplicate(_GetNamesFileData(), _urlFilesServer);

    return _urlFilesServer;
  }

  private bool _URLExists(string url)
  {
    bool result = true;
    WebRequest webRequest = WebRequest.Create(url);
    webRequest.Timeout = 1200;
    webRequest.Method = "HEAD";

    // Any exception from the request, such as a timeout or an error status, counts as the URL not
    // existing.
    try
    {
      webRequest.GetResponse().Close();
    }
    catch
    {
      result = false;
    }

    return result;
  }

  public void SetUpWorld(string name)
  {
    if(worlds.Count > 0)
    {
      // An unknown world name leaves the current levels, light and sound unchanged.
      World world = worlds.Find(w => w.name == name);

      if(world != null)
      {
        if(world.lightWorld != null)
          SetInstantiatedLightmap(world.lightWorld);
        SoundManager.instance.SetSoundBackGround();
        _SetData(world.levels);
      }
    }
  }

  public void SetLevel(LevelData levelData)
  {
    nextLevel = levelData;
  }

  public void SaveDownloadedAsset(WWW www, string path)
  {
    File.WriteAllBytes(path, www.bytes);
    Debug.Log("Save Complete!" + path);
  }

	public void DeleteData()
	{
		// Removes every downloaded ".cr" bundle from the persistent data folder.
		foreach (string name in _GetNamesFileData())
			File.Delete (Path.Combine (pathLOCAL, name));
	}

  public void InitData()
  {
    // With testLocal set, the worlds assigned in the inspector are kept and nothing is read from
    // disk.
    if(!testLocal)
    {
      worlds = new List<World>();

      List<string> namesData = _GetNamesFileData();

      if(namesData.Count > 0)
      {
        for(int d = 0; d < namesData.Count; d++)
        {
          try
          {
            // A file that does not load as a bundle is skipped; any exception while reading it is
            // logged, and that world is not added.
            AssetBundle _package = AssetBundle.LoadFromFile(Path.Combine(pathLOCAL, namesData[d]));
            if(_package == null)
            continue;

            UnityEngine.Object[] _listData = _package.LoadAllAssets();

            World world = new World();
            world.levels = new List<GameObject>();
            world.name = _package.name;

            foreach(UnityEngine.Object obj in _listData)
            {
              // Each asset is cast to GameObject, so a bundle holding any other asset type throws,
              // and that world is lost.
              world.levels.Add((GameObject)obj);
            }

            worlds.Add(world);
            // Unloading with false releases the bundle but keeps the prefabs already loaded into
            // world.levels.
            _package.Unload(false);
          }
          catch(Exception ex)
          {
            Debugger.Instance.ShowLog(ex.ToString());
          }
        }
      }
    }
  }


  private void _SaveLevelPlaying(string playingWorld, string playingLevel)
  {
    if(Debug.isDebugBuild)
      Debug.Log(string.Format("[LevelManager] SavePlayingLevel: World={0} Level={1}", playingWorld, playingLevel));

    DataManager.instance.SetLevelPlaying(new LevelData(playingWorld, playingLevel));
  }

  public void LoadLevelPlaying()
  {
    LevelData levelPlaying = DataManager.instance.GetLevelPlaying();

    if(levelPlaying != null)
    {
      if(levelPlaying.worldName == string.Empty && levelPlaying.levelName == string.Empty)
      {
        // A blank save means a first run, so play starts at world w1, level index 0.
        levelPlaying.worldName = "w1";
        levelPlaying.levelName = "0";
      }

      Instance.SetLevel(levelPlaying);
      LoadLevel(levelPlaying.worldName,levelPlaying.levelName);
    }
  }

  public string LoadingLevel
  {
    get{return _loadingLevel;}
  }

  public void LoadLevel(string worldName, string levelName)
  {
    // Built from the 0-based level name: "w1" and "0" give "W1L0".
    _loadingLevel = string.Format("{0}L{1}", worldName, levelName).ToUpper();
    // The world must be set up first, because GenLevel reads the levels list that SetUpWorld
    // fills.
    SetUpWorld(worldName);
    GenLevel(int.Parse(levelName));

    _SaveLevelPlaying(worldName, levelName);
    // Analytics uses a 1-based label, so "w1" level "0" is logged as "W1L1".
    string level = (int.Parse(levelName) + 1).ToString();
    Analytic.instance.LevelStartLog(string.Format("{0}L{1}", worldName, level).ToUpper());
  }
}
