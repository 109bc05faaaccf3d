/*
 * Carries a bullet's damage; level_layout.hit adds it only when given a value.
 */
using UnityEngine;

public class Damage : MonoBehaviour {

	public int damage;
}
