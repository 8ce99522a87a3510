/*
 * Timed loading overlay: Show activates the object and starts a coroutine that hides it after
 * LoadingLife seconds, unless Stop has already hidden it and so halted the coroutine.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour
{
    public float LoadingLife = 20; // seconds

    public void Show()
    {
        gameObject.SetActive(true);
        StartCoroutine("LoadingProgress");
    }

    IEnumerator LoadingProgress ()
    {
        yield return new WaitForSeconds(LoadingLife);
        if(gameObject.activeSelf)
        {
            Stop();
        }
    }

    public void Stop()
    {
        gameObject.SetActive(false);
    }
}
