/*
 * Fires the UnityEvent once on each frame the configured key is pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputFromKeyboard : MonoBehaviour
{
    public KeyCode tasto;
    public UnityEvent callback;

    void Update()
    {
        if (Input.GetKeyDown(tasto))
            callback?.Invoke();
    }
}
