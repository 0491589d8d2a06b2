/*
 * Serializable holder mapping string keys to price strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PurchaseData
{
  public Dictionary<string, string> prices;
}
