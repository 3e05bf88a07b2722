/*
 * Coroutine host whose shared instance comes from DDOLSingleton.Instance.
 */
using UnityEngine;

namespace PelteVio
{
    public class CoroutineController : DDOLSingleton<CoroutineController>
    {
    }
}
