/*
 * Component holding two inspector-set string arrays: closed and secret door prefabs.
 */
using UnityEngine;

public class DoorDefinitionScript : MonoBehaviour {
	public string[] ClosedDoorPrefabs;
	public string[] SecretDoorPrefabs;
}
