/*
 * Keeps one level's progress across sessions and fits the camera to the level's ground. Init finds
 * the player and every Mover and LoopMover, and gives each an index-based name that serves as its
 * save id. It then loads saved state and sets the field of view. Saving and loading go through
 * FileData under the level name, as a DataState holding one StructState per object plus the
 * player's checkpoint point. Init must run before SaveState or ResetState, because they read the
 * lists, the player and the level name it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelState : MonoBehaviour
{
    /// <summary>
    /// Suffixes appended to the index give ids like "0_Mover" and "0_LoopMover". Because the
    /// suffixes differ, the two kinds never match each other's saved entries.
    /// </summary>
    public static readonly string NAME_MOVER = "_Mover";
    public static readonly string NAME_LOOPMOVER = "_LoopMover";
    private string _nameLevel;
    private Mover[] _moverList;
    private LoopMover[] _loopMoverList;
    private Transform _player;

    void Start()
    {
        _FixZoomCamera();
    }

    public void Init(string nameLevel)
    {
        _player = FindObjectOfType<PlayerState>().transform;
        _nameLevel = nameLevel;
        _moverList = GameObject.FindObjectsOfType<Mover>();
        _loopMoverList = GameObject.FindObjectsOfType<LoopMover>();
        // Ids come from each object's position in the array that FindObjectsOfType returns. Saved
        // entries map back to the right objects only when that order is the same on the next load.
        _RenameMover(_moverList); _RenameLoopMover(_loopMoverList);
        _LoadState();
        _FixZoomCamera();
    }

    void _FixZoomCamera()
    {
        try {
            // The size of the first child's mesh bounds is taken as the ground extent. With no
            // child, GetChild throws a UnityException, which the catch below handles.
            Vector3 size = this.transform.GetChild(0).GetComponent<MeshFilter>().mesh.bounds.size;
            float max = Mathf.Max(size.x, size.y, size.z);
            float distance = Vector3.Distance(Camera.main.transform.position, this.transform.position);
            // The field of view is twice the angle whose tangent is extent over camera distance,
            // plus 10 degrees. For extent 10 and distance 20, atan(0.5) is about 26.6 degrees,
            // giving roughly 63.1.
            CameraFollow.Instance.fieldOfView = 2.0f * Mathf.Atan( max / distance ) * Mathf.Rad2Deg + 10;
            if(CameraFollow.Instance.HasNewLevelFOVNotifier != null)
            {
                CameraFollow.Instance.HasNewLevelFOVNotifier();
            }
        } catch (UnityException) {
            Debugger.Instance.ShowLog("Can't locate ground to measure for camera zoom !");
        }
    }

    void _SaveState()
    {
        List<StructState> saveData = new List<StructState>();

        for(int i=0; i<_moverList.Length; i++)
        {
            StructState structState = new StructState();
            structState.id = _moverList[i].name;
            structState.countMove = _moverList[i]._saveCountMove;
            structState.isMoved = _moverList[i]._isMovedSaveMe;
            structState.pointSaveMeX = _moverList[i]._pointSaveMe.x;
            structState.pointSaveMeY = _moverList[i]._pointSaveMe.y;
            structState.pointSaveMeZ = _moverList[i]._pointSaveMe.z;
            saveData.Add(structState);
        }

        // LoopMover entries store only a point. Their countMove and isMoved keep the defaults 0
        // and false, and the load passes those back to SaveMe.
        for(int i=0; i<_loopMoverList.Length; i++)
        {
            StructState structState = new StructState();
            structState.id = _loopMoverList[i].name;
            structState.pointSaveMeX = _loopMoverList[i]._pointSaveMe.x;
            structState.pointSaveMeY = _loopMoverList[i]._pointSaveMe.y;
            structState.pointSaveMeZ = _loopMoverList[i]._pointSaveMe.z;
            saveData.Add(structState);
        }

        // Reading the existing file first keeps fields this method never sets, such as unLock. A
        // fresh DataState is used when no file exists.
        DataState dataState = FileData.LoadFile<DataState>(_nameLevel);
        if(dataState == null)
        dataState = new DataState();

        dataState.data = saveData;

        Vector3 pointSaveMePlayer = _player.GetComponent<PlayerState>()._pointSaveMe;
        dataState.pointPlayerX = pointSaveMePlayer.x;
        dataState.pointPlayerY = pointSaveMePlayer.y;
        dataState.pointPlayerZ = pointSaveMePlayer.z;

        FileData.SaveFile<DataState>(dataState, _nameLevel);
    }

    void _LoadState()
    {
        DataState dataState = FileData.LoadFile<DataState>(_nameLevel);
        // Nothing is restored when the file is absent or its list is null or empty, which is the
        // state ResetState leaves it in.
        if(dataState != null && dataState.data !=null && dataState.data.Count>0)
        {
            for(int i=0; i<dataState.data.Count; i++)
            {
                // Each entry is checked against both lists. At most one can match, and entries
                // matching neither are ignored.
                if(_getMoverWithID(dataState.data[i].id) != null)
                {
                    _getMoverWithID(dataState.data[i].id).SaveMe(dataState.data[i].isMoved, dataState.data[i].countMove, new Vector3(dataState.data[i].pointSaveMeX, dataState.data[i].pointSaveMeY, dataState.data[i].pointSaveMeZ));
                }

                if(_getLoopMoverWithID(dataState.data[i].id) != null)
                {
                    _getLoopMoverWithID(dataState.data[i].id).SaveMe(dataState.data[i].isMoved, dataState.data[i].countMove, new Vector3(dataState.data[i].pointSaveMeX, dataState.data[i].pointSaveMeY, dataState.data[i].pointSaveMeZ));
                }
            }

            StartCoroutine(_RestorePlayerPoint(dataState));
        }
    }

    IEnumerator _RestorePlayerPoint(DataState dataState)
    {
        // Waits one frame before placing the player, then also makes that point the player's
        // checkpoint.
        yield return null;
        _player.transform.position = new Vector3(dataState.pointPlayerX, dataState.pointPlayerY, dataState.pointPlayerZ);
        _player.GetComponent<PlayerState>()._pointSaveMe = _player.transform.position;
    }

    Mover _getMoverWithID(string id)
    {
        for(int i=0; i<_moverList.Length; i++)
        {
            if(_moverList[i].name == id)
            {
                return _moverList[i];
            }
        }
        return null;
    }

    LoopMover _getLoopMoverWithID(string id)
    {
        for(int i=0; i<_loopMoverList.Length; i++)
        {
            if(_loopMoverList[i].name == id)
            {
                return _loopMoverList[i];
            }
        }
        return null;
    }

    void _RenameMover(Mover[] moverList)
    {
        for(int i=0; i<moverList.Length; i++)
        {
            moverList[i].name = (i).ToString()+NAME_MOVER;
        }
    }

    void _RenameLoopMover(LoopMover[] LoopMoverList)
    {
        for(int i=0; i<LoopMoverList.Length; i++)
        {
            LoopMoverList[i].name = (i).ToString()+NAME_LOOPMOVER;
        }
    }

    void OnApplicationPause()
    {
    }

    void OnApplicationQuit()
    {
    }

    public void SaveState()
    {
        // Writes only while the game is Playing; the log line runs either way.
        if(GameManager.gameState == GameState.Playing)
        {
           _SaveState();
        }
        Debug.Log("Save");
    }

    public void ResetState(bool forced = false)
    {
        if(GameManager.gameState == GameState.Playing || forced)
        {
            DataState dataState = FileData.LoadFile<DataState>(_nameLevel);
            if(dataState != null)
            {
                // Clears only the object list, so unLock and the player point stay in the file.
                // The next load restores nothing because the list is null.
                dataState.data = null;
                FileData.SaveFile<DataState>(dataState, _nameLevel);
            }
        }
    }
}

[System.Serializable]
public class DataState
{
    public bool unLock;
    public List<StructState> data;
    public float pointPlayerX;
    public float pointPlayerY;
    public float pointPlayerZ;
}

[System.Serializable]
public class StructState
{
    public string id;
    public int countMove;
    public bool isMoved;
    public float pointSaveMeX;
    public float pointSaveMeY;
    public float pointSaveMeZ;
}
