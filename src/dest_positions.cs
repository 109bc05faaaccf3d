/*
 * Holds the spots a soldier can run to; level_layout.load fills it with two.
 */
using UnityEngine;

public class dest_positions : MonoBehaviour {

	public Transform[] dest_pos;
}
