using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requires a Collider on the object for the mouse events to fire.
/// </summary>
public class TextHighlight : MonoBehaviour
{
    // highlight the text in a lerp over time
    private void OnMouseOver()
    {
        // Cancels any ResetText still running, so the grow and shrink don't fight each other.
        StopAllCoroutines();

        // If the text is still able to be scaled to 1.5f
        if (transform.localScale.x <= 1.5f)
        {
            // Steps only on frames while the cursor is over the text; the lerp slows down as it
            // nears 1.5 and never quite reaches it.
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.5f, 1.5f, 1.5f), Time.deltaTime * 5);
        }
        Debug.Log("Mouse over");
    }

    // When the mouse exits the button
    private void OnMouseExit()
    {
        // The loop ends only once the scale drops below 1, but lerping toward 1 never does, so
        // this coroutine keeps running until mouse over stops it.
        StartCoroutine(ResetText(5));
        Debug.Log("Mouse exit");
    }

    // Coroutine that scales the text back to its original size
    IEnumerator ResetText(float speedModifier)
    {
        while (transform.localScale.x >= 1)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1f, 1f, 1f), Time.deltaTime * speedModifier);
            yield return new WaitForEndOfFrame();
        }
    }

    // Coroutine that scales the text up to highlight it
    IEnumerator HighlightText(float speedModifier)
    {
        while(transform.localScale.x <= 1.5f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.5f, 1.5f, 1.5f), Time.deltaTime * speedModifier);
            yield return new WaitForEndOfFrame();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
