/*
 * Releases unused assets, then asks the running application to quit.
 */
using UnityEngine;
using PelteVio;

public class QuitApplication : MonoBehaviour
{
    public void QuitApp()
    {
        Resources.UnloadUnusedAssets ();
		//退出程序
		Application.Quit();
	}
}
