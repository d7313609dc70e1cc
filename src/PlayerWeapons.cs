using UnityEngine;

/// <summary>
/// On Fpsweapon. Holds the weapon objects, of which one is active.
/// </summary>
public class PlayerWeapons : MonoBehaviour {
	public GameObject[] weapons;

	public void SelectMyWeapon (int index) {
		for (int i = 0; i < weapons.Length; i++) {
			weapons [i].SetActive (i == index);
		}
	}
}
