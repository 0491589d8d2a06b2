/*
 * Holds effect prefabs assigned in the inspector and publishes the last awakened instance through
 * the static Instance field.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	public static EffectManager Instance;

	public GameObject pointEndEffect;
	public GameObject dieEffect;
	public GameObject dieByWater;
	public GameObject dieByBullet;
	public GameObject fallGround;
	public GameObject effectUnlock;

	void Awake () {
		Instance = this;
	}
}
