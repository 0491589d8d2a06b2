/*
 * Attaches a Character value, set in the Inspector or by code, to this object.
 */
using UnityEngine;

public class CharacterUI : MonoBehaviour {
    public Character info;
}
