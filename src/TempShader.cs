/*
 * At Start, sets each active Renderer's material shader to the one Shader.Find returns for the
 * same name.
 */
using UnityEngine;

public class TempShader : MonoBehaviour {
	void Start() {
        Renderer[] ts = FindObjectsOfType<Renderer>();

        for (int i = 0; i < ts.Length; i++)
        {
            ts[i].material.shader = Shader.Find(ts[i].material.shader.name);
        }


	}
}
