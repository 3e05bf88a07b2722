/*
 * Captures one Vuforia camera frame, crops the region under the on-screen scan rectangle and shows
 * it on a UI Image. getImageFromVuforia caches CameraDevice.Instance, tries to register a pixel
 * format and maps the ScanUiManger rectangle into camera pixels. It then starts a coroutine that
 * retries formats, waits for an image, copies the region through BarCodeDecoder, saves it and
 * assigns the sprite. cam must be set before either mapping overload runs, because both read it
 * without a null check.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;


public class TestCameraAccess : MonoBehaviour {

	Vuforia.CameraDevice cam;
	private Vuforia.Image.PIXEL_FORMAT m_PixelFormat =  Vuforia.Image.PIXEL_FORMAT.RGBA8888;
	/// <summary>
	/// Set true by the first successful SetFrameFormat; it skips registration in
	/// getImageFromVuforia and ends the coroutine's retry loop.
	/// </summary>
	private bool  m_RegisteredFormat = false;


	int camera_width;
	int camera_height;
	Rect camera_rect;
	Rect rect_in_screen;
	public UnityEngine.UI.Image _uiimage;
	
	private void Start ()
	{
		 m_PixelFormat =  Vuforia.Image.PIXEL_FORMAT.RGBA8888;
	}
	private void Update ()
	{
	}
	public  void getImageFromVuforia() {

		if (cam == null){
			cam = CameraDevice.Instance;
		}
		
		if (m_RegisteredFormat == false) {
			
			Debuger.Log("mPixelFormat is " + m_PixelFormat.ToString());
			m_RegisteredFormat = cam.SetFrameFormat (m_PixelFormat, true);
		}
		Debuger.Log("camera width :"+camera_width+" , height: "+camera_height);
		Rect _postion = getPositionFromScreenToCamera(ScanUiManger.instance.getScanRectPosition());
		// On iPhone the rectangle turns a quarter: x becomes camera_height - y - height, y becomes
		// x, and width and height swap. Elsewhere only y is mirrored, e.g. (475,75,150,112.5) with
		// camera_height 720 becomes (475,532.5,150,112.5).
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			camera_rect = new Rect(camera_height-_postion.y-_postion.height,_postion.x,_postion.height,_postion.width);
		}else{
			camera_rect = new Rect(_postion.x,camera_height - _postion.y-_postion.height,_postion.width,_postion.height);
		}
		
		Debuger.Log("camera_rect : "+camera_rect.ToString());

		StartCoroutine(getImageFromVuforiaThread());
	
	}
	/// <summary>
	/// Returns the centered camera region with the screen's aspect ratio; e.g. camera 1280x720 on a
	/// 1080x1920 screen: 607.5 is not above 1920, so scale 0.375, visible width 405, offset 875/2
	/// truncated to 437, giving (437,0,405,720).
	/// </summary>
	public Rect getPositionFromScreenToCamera(){
		float _width = Screen.width;
		float _height = Screen.height;
		camera_width = cam.GetVideoMode().width;
		camera_height = cam.GetVideoMode().height;
		// 计算缩小后的高度
		float scale_camera_height = _width *camera_height/camera_width;
		float scale = 0;
		if(scale_camera_height > _height){
			scale = camera_width /_width;
			float _scale_width = scale *_height;
			float camera_dif = camera_height - _scale_width;
			Debuger.Log("Height camera dif is : "+camera_dif);
			return new Rect(0,camera_dif*0.5f,camera_width,_scale_width);
		}else{
			scale = camera_height /_height;
			float _scale_width= scale *_width;
			float camera_dif = camera_width - _scale_width;
			Debuger.Log(" Width camera dif is : "+camera_dif);
			return new Rect((int)(camera_dif*0.5f),0,(int)_scale_width,camera_height);
		}
	}
	/// <summary>
	/// Scales a screen rectangle into camera pixels and shifts it by half the cropped margin; e.g.
	/// camera 1280x720, screen 1080x1920, rect (100,200,400,300): scale 0.375, margin 875, result
	/// (475,75,150,112.5). On iPhone the sizes swap first, so 720x1280 gives zero margin.
	/// </summary>
	public Rect getPositionFromScreenToCamera(Rect _rect){
		Debuger.Log("_rect: "+_rect.ToString());
		float _width = Screen.width;
		float _height = Screen.height;
		
		UnityEngine.Debug.Log("cam.GetVideoMode().height: "+cam.GetVideoMode().height+",cam.GetVideoMode().width: "+cam.GetVideoMode().width);
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			camera_width = cam.GetVideoMode().height;
			camera_height = cam.GetVideoMode().width;
		}else{
			camera_width = cam.GetVideoMode().width;
			camera_height = cam.GetVideoMode().height;
		}
		// 计算缩小后的高度
		float scale_camera_height = _width *camera_height/camera_width;
		float scale = 0;
		if(scale_camera_height > _height){
			scale = camera_width /_width;
			float _scale_width = scale *_height;
			float camera_dif = camera_height - _scale_width;
			Debuger.Log("Height camera dif is : "+camera_dif);
			return new Rect(_rect.x*scale,camera_dif*0.5f+_rect.y*scale,_rect.width*scale,_rect.height*scale);
		}else{
			scale = camera_height /_height;
			float _scale_width= scale *_width;
			float camera_dif = camera_width - _scale_width;
			Debuger.Log(" Width camera dif is : "+camera_dif);
			
			return new Rect(camera_dif*0.5f+_rect.x*scale,_rect.y*scale,_rect.width*scale,_rect.height*scale);
		}
	}
	IEnumerator getImageFromVuforiaThread(){

		// Tries RGB888, then RGBA8888, then GRAYSCALE; if all fail it waits a frame and starts
		// over, with no retry limit.
		while (!m_RegisteredFormat){
			m_PixelFormat = Vuforia.Image.PIXEL_FORMAT.RGB888;
			Debug.Log("mPixelFormat is " + m_PixelFormat.ToString());
			Vuforia.CameraDevice.Instance.SetFrameFormat(m_PixelFormat, false);
			if(!cam.SetFrameFormat(m_PixelFormat, true))
			{
				m_PixelFormat = Vuforia.Image.PIXEL_FORMAT.RGBA8888;
				if(!cam.SetFrameFormat(m_PixelFormat, true)){
					m_PixelFormat = Vuforia.Image.PIXEL_FORMAT.GRAYSCALE;
					if(cam.SetFrameFormat(m_PixelFormat, true)){
						Debug.Log("mPixelFormat is " + m_PixelFormat.ToString());
						m_RegisteredFormat = true;
					}
				}else{
					Debug.Log("mPixelFormat is " + m_PixelFormat.ToString());
					m_RegisteredFormat = true;
				}
			}
			else
			{
				Debug.Log("mPixelFormat is " + m_PixelFormat.ToString());
				m_RegisteredFormat = true;
			}

			yield return new WaitForEndOfFrame();

		}
		string iconname1 = "vuforiasnap1";
		yield return new WaitForEndOfFrame();
		Vuforia.Image image = cam.GetCameraImage(m_PixelFormat);
		
		// Polls once per frame until Vuforia returns an image, again without a limit.
		while(image == null){
			
			yield return new WaitForEndOfFrame();
			image = cam.GetCameraImage(m_PixelFormat);
		}
		yield return new WaitForEndOfFrame();
		
		
		// Starts at 2x2; the sprite below uses whatever size the texture has after the copy.
		Texture2D _test_Texture = new Texture2D(2, 2);
		BarCodeDecoder.vuforiaCopyCenterToTexture(image, _test_Texture,camera_rect);
		
		
		StaticFunctionList.SaveTextures(_test_Texture,iconname1);
		// 将裁剪出来的图片显示在UI中作为测试
		_uiimage.sprite = Sprite.Create(_test_Texture,new Rect(0,0,_test_Texture.width,_test_Texture.height),new Vector2(0.5f,0.5f));
	}
	public void getRectInScreen(){
		if(ScanUiManger.instance != null){
			rect_in_screen = ScanUiManger.instance.getScanRectPosition();
		}
	}
	/// <summary>
	/// Returns a new vertically mirrored texture: destination row i takes source row height-1-i, so
	/// with height 4, row 0 gets row 3. Null input gives null.
	/// </summary>
	public static Texture2D flipTexture(Texture2D otexture)
    {
        if(otexture == null)
            return null;
         
        int width = otexture.width;
        int height = otexture.height;
         
        Texture2D htexture = new Texture2D(otexture.width, otexture.height);
        for (int i=0; i<height; i++)
        {
            for (int j=0; j<width; j++)
            {
                htexture.SetPixel(j, i, otexture.GetPixel(j, height - 1 - i));
            }
        } 
        return htexture;     
    }
	
}
