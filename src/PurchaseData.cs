using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using System;

[Serializable]
public class PurchaseData
{
  public Dictionary<string, string> prices;
}
