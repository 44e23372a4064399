/*
 * Waits three seconds in a Start coroutine and then finishes without doing anything else.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;

public class PrimissimaScena : MonoBehaviour
{
   IEnumerator Start()
   {
       yield return new WaitForSeconds (3);
   }


}
