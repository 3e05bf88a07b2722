/*
 * Shows the latest saved screenshot in a RawImage and shares that same image file to QQ, WeChat
 * chat, WeChat Moments or Sina Weibo through ShareSDK. Awake hooks loadImageToUI to
 * ScreenshotManager's saving event. When that event fires, a coroutine waits for the end of the
 * frame, loads the file at ARInterface.PhotoPath and swaps it into shareTex. Start configures the
 * SDK and wires the buttons. Each share handler builds a content Hashtable whose image entry is
 * read from PhotoPath at click time, so it sends whatever path is current then. ShareResultHandler
 * receives every platform's result.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using cn.sharesdk.unity3d;
using System.IO;

public class ShareUI : MonoBehaviour
{
    /// <summary>
    /// Display target for the screenshot; this component owns its texture and destroys it when
    /// replacing it in loadImage and in OnDisable.
    /// </summary>
    public RawImage shareTex;
    public Button QQbtn;
    public Button WeChatSessionBtn;
    public Button WechatTimelineBtn;
    public Button SinaBlogBtn;
    public Button Cancel;
    void OnEnable()
    {
        
    }

    void Awake()
    {
        // Paired with the removal in OnDestroy, so the subscription spans the whole object
        // lifetime rather than each enable/disable cycle.
        ScreenshotManager.ScreenshotFinishedSaving += loadImageToUI;
    }

    void OnDestroy()
    {
        ScreenshotManager.ScreenshotFinishedSaving -= loadImageToUI;
    }

    void OnDisable()
    {
        // Frees the screenshot texture's memory; the reference is cleared right after so the
        // RawImage does not keep pointing at a destroyed object.
        Destroy(shareTex.texture);
        shareTex.texture = null;
    }

    public void removeSnapshot(){
        // Unlike OnDisable, this only drops the reference and leaves the texture itself alive.
        shareTex.texture = null;
    }

    // Use this for initialization
    void Start()
    {
        //Main controller must name APIConnection.
        ShareSDK.setCallbackObjectName("APIConnection");

        //initialize sharesdk app key
        ShareSDK.open("SHARESDK_APP_KEY");

        //add and set platform config
        Hashtable hashtable = new Hashtable();
        // The same table is passed for all three WeChat platform types, so they share one app id.
        hashtable.Add("app_id", "WECHAT_APP_ID");
        ShareSDK.setPlatformConfig(PlatformType.WeChat, hashtable);
        ShareSDK.setPlatformConfig(PlatformType.WeChatMoments, hashtable);
        ShareSDK.setPlatformConfig(PlatformType.WeChatFavorites, hashtable);

        Hashtable ht2 = new Hashtable();
        ht2.Add("app_id", "QQ_APP_ID");
        ShareSDK.setPlatformConfig(PlatformType.QQ, ht2);
        //add listener
        QQbtn.onClick.AddListener(OnQQBtnShare);
        WeChatSessionBtn.onClick.AddListener(OnWechatSessionBtnShare); //微信好友
        WechatTimelineBtn.onClick.AddListener(OnWechatTimelineBtnShare); // 微信朋友圈
        SinaBlogBtn.onClick.AddListener(OnSinaBlogBtnShare);
        // Cancel closes this panel by asking the UI manager to destroy the UI registered as
        // "ShareImageUI", rather than disabling the object here.
        Cancel.onClick.AddListener(() => { PelteVio.GalbevelUIManager.Instance.DestoryUI("ShareImageUI"); });
    }

    void OnQQBtnShare()
    {
        Debuger.Log(" come in  QQ ======");
        Hashtable content = new Hashtable();
        
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        string filePath = ARInterface.PhotoPath;
        content["image"] = filePath;
        content["title"] = "快看看我新布置的家！——瞄再买工具版";
        content["description"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["url"] = "http://www.shopapp.example";
        // The share type is passed as the string form of the enum's integer value, not as the enum
        // itself.
        content["type"] = Convert.ToString((int)ShareType.Image);
        
        //If the platform neet this field.Please set it or it will share fail.
        //For example Wechat、WechatMoments、QQ、QQZone、WechatFavorites.
        content["siteUrl"] = "http://www.shopapp.example";
        // The SDK reports success, failure or cancel for this share through ShareResultHandler.
        ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.QQ, content, result);
        Debuger.Log(" come in  QQ 11111111111111111======");
    }

    void OnWechatSessionBtnShare()
    {
        Hashtable content = new Hashtable();
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        string filePath = ARInterface.PhotoPath;
        content["image"] = filePath;
        content["title"] = "快看看我新布置的家！——瞄再买工具版";
        
        content["description"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["url"] = "http://www.shopapp.example";
        content["type"] = Convert.ToString((int)ShareType.Image);
        //If the platform neet this field.Please set it or it will share fail.
        //For example Wechat、WechatMoments、QQ、QQZone、WechatFavorites.
        content["siteUrl"] = "http://www.shopapp.example";
        // Sets the "site" entry, which the QQ handler does not set; otherwise the content matches
        // QQ's field for field.
        content["site"] = "ShareSDK";
        //result event
        ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChat, content, result);
    }

    void OnWechatTimelineBtnShare()
    {
        Hashtable content = new Hashtable();
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        string filePath = ARInterface.PhotoPath;
        content["image"] = filePath;
        content["title"] = "快看看我新布置的家！——瞄再买工具版";
        content["description"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["url"] = "http://www.shopapp.example";
        content["type"] = Convert.ToString((int)ShareType.Image);
        //If the platform neet this field.Please set it or it will share fail.
        //For example Wechat、WechatMoments、QQ、QQZone、WechatFavorites.
        content["siteUrl"] = "http://www.shopapp.example";
        content["site"] = "ShareSDK";
        //result event
        ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.WeChatMoments, content, result);
    }

    void OnSinaBlogBtnShare()
    {
        Hashtable content = new Hashtable();
        content["content"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        string filePath = ARInterface.PhotoPath;
        content["image"] = filePath;
        content["title"] = "快看看我新布置的家！——瞄再买工具版";
        content["description"] = "首款植入AR技术的互联网生活应用工具，瞄一瞄、按一按、比一比";
        content["url"] = "http://www.shopapp.example";
        content["type"] = Convert.ToString((int)ShareType.Image);
        //If the platform neet this field.Please set it or it will share fail.
        //For example Wechat、WechatMoments、QQ、QQZone、WechatFavorites.
        content["siteUrl"] = "http://www.shopapp.example";
        content["site"] = "ShareSDK";
        //result event
        ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
        ShareSDK.shareContent(PlatformType.SinaWeibo, content, result);
    }

    /// <summary>
    /// Shared callback for all four platforms; type identifies which one answered. Only a failure
    /// reaches the user on screen, while success and cancel are only printed.
    /// </summary>
    void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        print(" =============== ShareResultHandler");
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJson.jsonEncode(shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
            // The text shown to the user is the SDK's "error_msg" entry from the error table.
            string fail = error["error_msg"].ToString();

            // The message display runs as a coroutine started on this component, so it stops if
            // this object is destroyed first.
            StartCoroutine(MainUI.instance.SetObjFalse(ARInterface.instance.Wrong_code_news, ARInterface.instance.Wrong_code_newsText, fail ,1));

            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);

        }
        else if (state == ResponseState.Cancel)
        {

            print("cancel !");
        }
        
    }

    public void loadImageToUI(){
        StartCoroutine(loadImage());
    }

    IEnumerator loadImage(){
        Debuger.Log("ShareUI.loadImage:"+ARInterface.PhotoPath);
        // Defers reading the file until the end of the current frame.
        yield return new WaitForEndOfFrame();
        string fileName = ARInterface.PhotoPath;
        // When no file exists at the path, nothing changes and the previous image stays displayed.
        if (File.Exists(fileName))
        {
            Debuger.Log("File Exist local: " + fileName);
            // Loads the local file through WWW by prefixing the path with a file URL scheme.
            WWW www = new WWW("file:///" + fileName);
            yield return www;
            Texture2D tex = www.texture;
            // The old texture is destroyed before the new one is assigned, so repeated screenshots
            // do not pile up textures in memory.
            Destroy(shareTex.texture);
            shareTex.texture = tex;
            // Disposing the request after reading texture leaves the assigned texture in place.
            www.Dispose();
        }
    }
}
