/*
 * Serializable pair of world and level names; level names are parsed as integer level indices
 * elsewhere.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelData
{
  public string worldName;
  public string levelName;

  public LevelData(string worldName, string levelName)
  {
    this.worldName = worldName;
    this.levelName = levelName;
  }
}
