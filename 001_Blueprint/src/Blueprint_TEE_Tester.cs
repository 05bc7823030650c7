/*
 * Empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;
using Blueprint.TEE;

public class Blueprint_TEE_Tester : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
