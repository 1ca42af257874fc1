/*
 * Holds an enemy's near-miss flag and coin value and, at Start, finds its optional EffectCoinsNear
 * child.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public bool isNear = false;
	public int scoreNear = 10;
	private GameObject objEffectCoinsNear;

	void Start () {
		Transform effect = transform.FindChild ("EffectCoinsNear");
		if (effect != null) {
			objEffectCoinsNear = effect.gameObject;
		}
	}

	public GameObject GetObjEffectCoinsNear () {
		return objEffectCoinsNear;
	}
}
