/*
 * Holds the tinted renderer and the ordered slots for placed splicing pieces.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_ClaySplicingController : MonoBehaviour {
    public Renderer render;
    public List<Transform> listSplicings;
}
