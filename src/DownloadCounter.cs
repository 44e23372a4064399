/*
 * Reports this device to a server script: Start finds a NetworkManager under Controller.Instance
 * and waits one frame, then NuovoUtente starts a coroutine that waits delay seconds and sends a
 * GET with the manager's device_id as a query parameter. A missing manager, a negative id, any
 * request error or a reply equal to the id turns this component off. An empty URL or a WebGL build
 * skips the request and leaves the component enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System;
using Firebase;
using Firebase.RemoteConfig;

public class DownloadCounter : MonoBehaviour
{
    [Header("Inserire lo script php per scaricare il numero di utenze")]
    public string urlFilePHP;
    public float delay;
    private NetworkManager networkManager;

    private IEnumerator Start()
    {
        // The true argument makes the search include inactive children.
        networkManager = Controller.Instance.GetComponentInChildren<NetworkManager>(true);
        if (networkManager != null)
            yield return null;
        else
        {
            DisabilitaScript();
            yield break;
        }
        NuovoUtente();
    }

    private void NuovoUtente()
    {
        if(urlFilePHP != "" && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            StartCoroutine(ControllaNuovoUtente());
            IEnumerator ControllaNuovoUtente()
            {
                yield return new WaitForSeconds(delay);

                int deviceId;
                deviceId = networkManager.device_id;

                // A negative id sends no request and disables the script.
                if (deviceId >= 0)
                {
                    UnityWebRequest richiesta = UnityWebRequest.Get(urlFilePHP + "?device_id=" + deviceId);
                    yield return richiesta.SendWebRequest();

                    switch (richiesta.result)
                    {
                        case UnityWebRequest.Result.ConnectionError:
                        case UnityWebRequest.Result.DataProcessingError:
                        case UnityWebRequest.Result.ProtocolError:
                            Debug.LogError("Error: " + richiesta.error);
                            DisabilitaScript();
                            break;
                        case UnityWebRequest.Result.Success:
                            // Convert.ToInt32 throws on a non-numeric reply, which ends the
                            // coroutine without disabling the script.
                            int nuovoDeviceID = Convert.ToInt32(richiesta.downloadHandler.text);
                            Debug.Log("Device_ID: " + networkManager.device_id + ", Script_id: " + nuovoDeviceID);
                            // The script is disabled only when the server returns the same id; any
                            // other number leaves it enabled.
                            if (networkManager.device_id == nuovoDeviceID)
                                DisabilitaScript();
                            break;
                    }
                }
                else
                    DisabilitaScript();
            }
        }
    }

    private void DisabilitaScript()
    {
        enabled = false;
    }
}
