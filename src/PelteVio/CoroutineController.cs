using UnityEngine;
using PelteVio.Core;

namespace PelteVio
{
    public class CoroutineController : DDOLSingleton<CoroutineController>
    {
    }
}
