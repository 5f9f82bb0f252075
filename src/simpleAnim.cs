using System.Collections;
using UnityEngine;

/// <summary>
/// A one-shot animation, such as a door or a box opening: its sprites are shown once, in order.
/// </summary>
public class simpleAnim : MonoBehaviour
{
    public Sprite[] sprites;
    public float frameTime = 0.1f;

    public void startAnimation()
    {
        StartCoroutine(play());
    }

    public void restart()
    {
        StopAllCoroutines();
        showFrame(0);
    }

    private IEnumerator play()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            showFrame(i);
            yield return new WaitForSeconds(frameTime);
        }
    }

    private void showFrame(int index)
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && index < sprites.Length)
        {
            spriteRenderer.sprite = sprites[index];
        }
    }
}
