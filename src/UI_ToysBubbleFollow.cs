/*
 * Keeps a sprite at the followed bubble's x and y, keeping its own z. It is transparent until the
 * bubble has grown and clears the flag once the bubble is inactive.
 */
using UnityEngine;

public class UI_ToysBubbleFollow : MonoBehaviour
{
    public UI_ToysBubble transformFollow;
  
    SpriteRenderer sprite;

    Vector3 vec;
    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        if (!transformFollow.isBeginFollow)
        {
            sprite.color = Color.clear;
            return;
        }
        if (!transformFollow.gameObject.activeSelf)
        {
            // With the flag reset, the next frame turns the sprite clear.
            transformFollow.isBeginFollow = false;
            return;
        }
        sprite.color = Color.white;
        vec = new Vector3(transformFollow.transform.position.x, transformFollow.transform.position.y, transform.position.z);
        transform.transform.position = vec;
    }
}
