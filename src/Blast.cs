/*
 * On start, gives every child a random uniform scale between 0.15 and 0.3 and a random upward
 * Rigidbody2D velocity, scattering the pieces.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Blast : MonoBehaviour {

	// Use this for initialization
	void Start () {

        foreach (Transform child in this.transform)
        {
            float fScale = UnityEngine.Random.Range(0.15f, 0.3f);
            child.localScale = new Vector2(fScale, fScale);
            child.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-5.0f, 5.0f),UnityEngine.Random.Range(5.0f, 8.0f));
        }
	}
}
