/*
 * Copies the sprite and flipX from another SpriteRenderer onto this one in Update, LateUpdate and
 * FixedUpdate.
 */
using UnityEngine;

public class MirrorSprite : MonoBehaviour {

    public SpriteRenderer fromMe;
    SpriteRenderer spr;

    // Use this for initialization
    void Start () {
        spr = GetComponent<SpriteRenderer>();
    }
    
    // Update is called once per frame
    void Update () {
        spr.sprite = fromMe.sprite;
        spr.flipX = fromMe.flipX;
    }

    /// <summary>
    /// Copying again here picks up changes that other scripts make during Update in the same frame.
    /// </summary>
    void LateUpdate() { 
        spr.sprite = fromMe.sprite;
        spr.flipX = fromMe.flipX;
    }

    void FixedUpdate() {
        spr.sprite = fromMe.sprite;
        spr.flipX = fromMe.flipX;
    }
}
