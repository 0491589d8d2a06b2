/*
 * Serializable holder for one dictionary that maps string keys to values of any type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GameData
{
    public Dictionary<string, object> data;
}
