/*
 * Downloads an image from a URL into the Image component on the same object and records progress
 * in loadState, which callers can poll. loadImage clears the previous sprite and state, cancels
 * any running download and checks its preconditions. It then starts the loadImageThread coroutine,
 * which turns the response into a sprite or falls back to the "shibai" sprite from Resources and
 * sets the final state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using PelteVio;

namespace Galbevel.Common
{
    public class ImageLoader : MonoBehaviour
    {
        private Image image;

        public LoadingState loadState;
        private float request_timeout = 60.0f;
        private float connect_timeout = 60.0f;

        public virtual void loadImage(string _url)
        {
            // Stopping every coroutine first makes a newer call cancel an older download, so a
            // slow earlier response cannot overwrite the newer image.
            StopAllCoroutines();
            if (image != null)
            {
                image.sprite = null;
            }
            loadState = LoadingState.NotStart;
            // Coroutines cannot be started on an inactive object, so the call gives up here and
            // loadState stays NotStart.
            if (!gameObject.activeInHierarchy)
            {
                Debuger.LogError("loadImage , not Active , return ! object Name: " + gameObject.name);
                return;
            }
            if (image == null)
            {
                image = GetComponent<Image>();
            }
            if (image == null)
            {
                loadState = LoadingState.LoadWithError;
                return;
            }
            // A null or empty URL shows the "imageloaderror" sprite and returns without setting an
            // error state, so loadState stays NotStart rather than LoadWithError.
            if (_url == null || _url.Equals(string.Empty))
            {
                image.sprite = Resources.Load<Sprite>("imageloaderror");
                Debuger.Log("LoadImage is null!");
                return;
            }
            loadState = LoadingState.Loading;
            StartCoroutine(loadImageThread(_url));
        }

        public virtual IEnumerator loadImageThread(string _url)
        {
            bool isDownLoadError = false;
            WWW www = new WWW(_url);

            yield return www;

            if (www.error != null)
            {
                Debuger.Log("Load icon error: " + www.error + " , _url:" + _url);
                www.Dispose();
                image.sprite = Resources.Load<Sprite>("shibai");
                isDownLoadError = true;
                loadState = LoadingState.LoadWithError;
            }
            if (!isDownLoadError)
            {
                if (www.isDone)
                {
                    Texture2D tex2 = www.texture;
                    // A downloaded texture of exactly 8 by 8 pixels is treated as a failed load,
                    // not as a real image.
                    if (tex2.width == 8 && tex2.height == 8)
                    {
                        image.sprite = Resources.Load<Sprite>("shibai");
                        isDownLoadError = true;
                        loadState = LoadingState.LoadWithError;
                        www.Dispose();
                    }
                    else
                    {
                        image.type = Image.Type.Simple;
                        // The sprite covers the whole texture, with its pivot at the bottom-left
                        // corner (0, 0).
                        image.sprite = Sprite.Create(tex2, new Rect(0.0f, 0.0f, tex2.width, tex2.height), new Vector2(0.0f, 0.0f));
                        loadState = LoadingState.Loaded;
                        www.Dispose();
                    }
                }
            }
            yield return null;
        }
    }
}
