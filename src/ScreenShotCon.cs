/*
 * Captures camera output as a Texture2D. The camera is rendered into a temporary screen-sized
 * RenderTexture, that texture is made active, a rectangle of pixels is read, and then the camera
 * and active target are restored. The latest result is kept in shotTex for GetShotTex. One path
 * writes a PNG under Application.dataPath. Another crops to the screen area between the LeftBottom
 * and RightTop objects and saves the PNG through PluginManager's share plugin once permission is
 * granted.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// A plain class, not a component, reached through a single instance created on first access.
/// </summary>
public class ScreenShotCon  {
    private Texture2D shotTex;
    private static ScreenShotCon _instance;
    public static ScreenShotCon instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScreenShotCon();
            }
            return _instance;
        }
    }
	
	public void CaptureScreenShot(Rect rect){
		CaptureByCamera(Camera.main, rect);
	}
	
    public Texture2D GetShotTex()
    {
        return shotTex;
    }

    /// <summary>
    /// mRect is in pixels of the screen-sized render texture, counted from its bottom-left corner
    /// as ReadPixels expects. The texture takes its size from mRect, so a 200 by 100 rect gives a
    /// 200 by 100 texture.
    /// </summary>
    public Texture2D CaptureByCamera(Camera cam,Rect mRect)
    {
        //创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        //临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        cam.targetTexture = rt;
        cam.Render();
        //激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        shotTex = new Texture2D((int)mRect.width,(int)mRect.height, TextureFormat.RGBA32, false);
        //要读取像素的区域  
        shotTex.ReadPixels(mRect, 0, 0);
        shotTex.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示  
        cam.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(rt);
        return shotTex;
    }
    public void CaptureByCamera(Camera cam, Rect mRect, string filename)
    {
        //创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        //临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        cam.targetTexture = rt;
        cam.Render();
        //激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
		shotTex = new Texture2D((int)mRect.width,(int)mRect.height, TextureFormat.RGBA32, false);
        //要读取像素的区域  
        shotTex.ReadPixels(mRect, 0, 0);
        shotTex.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示  
        cam.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(rt);
        //最后将这些纹理数据，成一个png图片文件  
        byte[] bytes = shotTex.EncodeToPNG();
        
        // Writes filename.png straight into Application.dataPath and overwrites any file with that
        // name.
        System.IO.File.WriteAllBytes(Application.dataPath + "/" + filename + ".png", bytes);
    }

    public void ShotTexSaveToPhoto(Camera cam, string filename)
    {
        //创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        //临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        cam.targetTexture = rt;
        cam.Render();
        //激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
		// Capture reads from RenderTexture.active. It must therefore run after rt is activated and
		// before the reset below.
		shotTex = Capture();

        //重置相关参数，以使用camera继续在屏幕上显示  
        cam.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(rt);

        byte[] bytes = shotTex.EncodeToPNG();

            // Assigned with =, so it replaces any earlier handler, and it must be set before
            // RequestPermission is called. The closure holds the PNG bytes and saves them only
            // when permission is granted.
            PluginManager.Instance.OnPermissionAction = (bool value) => {
                if (value) {
					PluginManager.Instance.sharePlugin.SaveImage(filename, bytes, bytes.Length);
                } else {
					if (Application.platform == RuntimePlatform.Android) {
            			 Debug.Log("ImageSaveFailed");
          				}
                }
            };
			PluginManager.Instance.RequestPermission ();
    }

    /// <summary>
    /// Renders the given camera first, but measures the crop rectangle through Camera.main, as
    /// Capture does.
    /// </summary>
    public Texture2D GetCaptureTex(Camera cam)
    {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        //临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        cam.targetTexture = rt;
        cam.Render();
        //激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;

        GameObject leftBottom = GameObject.Find("LeftBottom");
        GameObject rightTop = GameObject.Find("RightTop");

        Vector3 leftBottomPoint = Camera.main.WorldToScreenPoint(leftBottom.transform.position);
        leftBottomPoint.x = leftBottomPoint.x < 0 ? 0 : leftBottomPoint.x;
        leftBottomPoint.y = leftBottomPoint.y < 0 ? 0 : leftBottomPoint.y;

        Vector3 rightTopPoint = Camera.main.WorldToScreenPoint(rightTop.transform.position);

        float width = rightTopPoint.x > Screen.width ? Screen.width - leftBottomPoint.x : rightTopPoint.x - leftBottomPoint.x;
        float height = rightTopPoint.y > Screen.height ? Screen.height - leftBottomPoint.y : rightTopPoint.y - leftBottomPoint.y;

        Debug.Log("Ori: " + leftBottomPoint.x + ", " + leftBottomPoint.y + "width: " + width + " height: " + height);
        Debug.Log("Screen size: width " + Screen.width + " hegiht " + Screen.height);
        Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
        Rect rect = new Rect(leftBottomPoint.x, leftBottomPoint.y, width, height);
        tex.ReadPixels(rect, 0, 0, false);
        tex.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示  
        cam.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(rt);
		return tex;
    }

	/// <summary>
	/// Both marker objects must exist and be active, because GameObject.Find skips inactive ones.
	/// The lower-left corner is clamped to 0 and the far edges to the screen size. On a 1080 by
	/// 1920 screen, LeftBottom at (-20, 100) and RightTop at (1100, 1500) give x 0, y 100, width
	/// 1080 and height 1400.
	/// </summary>
	Texture2D Capture() {
		GameObject leftBottom = GameObject.Find("LeftBottom");
		GameObject rightTop = GameObject.Find("RightTop");

		Vector3 leftBottomPoint = Camera.main.WorldToScreenPoint(leftBottom.transform.position);
		leftBottomPoint.x = leftBottomPoint.x < 0 ? 0 : leftBottomPoint.x;
		leftBottomPoint.y = leftBottomPoint.y < 0 ? 0 : leftBottomPoint.y;

		Vector3 rightTopPoint = Camera.main.WorldToScreenPoint(rightTop.transform.position);

		float width = rightTopPoint.x > Screen.width ? Screen.width - leftBottomPoint.x : rightTopPoint.x - leftBottomPoint.x;
		float height = rightTopPoint.y > Screen.height ? Screen.height - leftBottomPoint.y : rightTopPoint.y - leftBottomPoint.y;

		Debug.Log("Ori: " + leftBottomPoint.x + ", " + leftBottomPoint.y + "width: " + width + " height: " + height);
		Debug.Log("Screen size: width " + Screen.width + " hegiht " + Screen.height);
		Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
		Rect rect = new Rect(leftBottomPoint.x, leftBottomPoint.y, width, height);
		tex.ReadPixels(rect, 0, 0, false);
		tex.Apply();

		return tex;
	}
}
