/*
 * Captures the screen into a texture and shows it in a preview frame. Shot names the file and
 * starts CaptureScreen_GetTexture. That coroutine waits for the end of the frame, reads the
 * pixels, and writes a PNG or JPEG if the save folder exists. On Android it then asks the media
 * scanner to index the file. tex is shared between capture and Open, which turns it into the
 * preview sprite. saveDir is set only in Initialize, so Start must run before Shot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class GachaScreenShot : MonoBehaviour {

	public Scene_Gacha sceneGacha;
	public GameObject backFrame;
	public GameObject backFade;

	// 保存枚数
	[Header( "カウント" )]
	[SerializeField]
	public int count;
	/// <summary>
	/// Initialize does its work only while this is false.
	/// </summary>
	bool initFlg = false;

	// スプライト
	[Header( "スプライト" )]
	[SerializeField]
	public SpriteRenderer screenShotSprite;

	// 画像本体
	Texture2D tex;
	private string path;

	[Header( "保存先:Android" )]
	[SerializeField]
	public string saveDir_Android = "../../../../DCIM/Camera/";

	[Header( "保存先:iOS" )]
	[SerializeField]
	public string saveDir_iOS = "";

	[Header( "保存先:Editor" )]
	[SerializeField]
	public string saveDir_Editor = "/Users/devuser/Desktop";

	// 保存先
	string saveDir = "";

	[Header( "保存名" )]
	[SerializeField]
	public string saveName = "img_";

	[Header( "タイムスタンプ" )]
	[SerializeField]
	public string timeStampFormat = "yyyy_MM_dd_HH_mm_ss";	// MM : 月 , mm : 分
	public string timeStamp = "";

	// 描画する画像のサイズ
	[Header( "画像の縦幅" )]
	[SerializeField]
	public float ImageHeight = 480;

	void Start()
	{
		// A full-screen ARGB32 texture that Shot replaces with the caller's texture.
		tex = new Texture2D( Screen.width , Screen.height , TextureFormat.ARGB32, false );
		Initialize();
		this.backFrame.transform.localScale = new Vector3( 0f , 0f , 1f );
		// The preview starts hidden: the backdrop sits far below and the frame at scale 0.
		this.backFade.transform.localPosition = new Vector3( 0f , -1000f , 1f );
		this.backFade.SetActive( false );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// The counter reset, the timestamp and the choice of folder all depend on the platform. On
		// any platform other than Android, iOS or the editor, saveDir stays an empty string.
		if ( !initFlg ) {
			count = 0;
			timeStamp = DateTime.Now.ToString( timeStampFormat );	//日時取得
			// 機種ごとに分類
			if ( Application.platform == RuntimePlatform.Android ) {
				saveDir = GetExternalStorageDir();
			} else if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
				//iOSの場合
				saveDir = Application.persistentDataPath;
			} else if( Application.isEditor ) {
				saveDir = saveDir_Editor;
			}
		}
	}

	/// <summary>
	/// 画像保存
	/// </summary>
	public string Shot( ref Texture2D tex , string ImageFormat = "PNG" , int _x = 0 , int _y = 0 )
	{
		// "JPG" is normalised so that later format checks only need to compare against "JPEG".
		if( ImageFormat == "JPG" ) {
			ImageFormat = "JPEG";
		}
		// GetNextName increments count, so every call uses up a number even if nothing is saved.
		string imgPath = Path.Combine( saveDir , GetNextName( ImageFormat ) );

		this.tex = tex;

		// The file is written only if saveDir exists. The path is returned at once, before the
		// coroutine has captured or written anything.
		StartCoroutine( CaptureScreen_GetTexture( imgPath, Directory.Exists( saveDir ) , ImageFormat , _x , _y ) );

		return imgPath;
	}

	/// <summary>
	/// 画像保存 実処理
	/// </summary>
	public IEnumerator CaptureScreen_GetTexture( string path , bool save = true , string ImageFormat = "PNG" , int _x = 0 , int _y = 0 )
	{
		// ReadPixels has to run after the frame has finished rendering, which is why this wait
		// comes first.
		yield return new WaitForEndOfFrame();

		//キャプチャの取得
		if ( tex == null ) {
			tex = new Texture2D( Screen.width , Screen.height , TextureFormat.ARGB32 , false );
		}
		// Copies a rectangle the size of tex, starting at (_x, _y) on screen, into the texture's
		// origin.
		tex.ReadPixels( new Rect( _x , _y , tex.width, tex.height ) , 0 , 0 );
		tex.Apply();

		//保存
		if ( save ) {
			byte[] png;
			if ( ImageFormat == "JPEG" ) {
				png = tex.EncodeToJPG();
			} else {
				png = tex.EncodeToPNG();
			}
			File.WriteAllBytes( path , png );
			yield return 0;
			png = null;

			//撮影ファイルをスキャンする。
			if ( Application.platform == RuntimePlatform.Android ) ScanMedia( path , ImageFormat );
		}
	}

	/// <summary>
	/// 保存名の取得
	/// </summary>
	public string GetNextName( string ImageFormat = "PNG" )
	{
		// Replaces the [time] and [count] placeholders. For example, "img_[time]_[count]" with
		// count 3 in JPEG format becomes "img_" + the timestamp + "_3.jpg".
		string filename = saveName.Replace( "[time]" , timeStamp );
		filename = filename.Replace( "[count]" , count.ToString() );
		if( ImageFormat == "JPEG" ) {
			filename = filename + ".jpg";
		} else {
			filename = filename + ".png";
		}

		//1つ保存したのでインクリメントする
		count++;

		return filename;
	}

	/// <summary>
	/// 外部ストレージの保存先ディレクトリを返す
	/// </summary>
	public string GetExternalStorageDir()
	{
		// The inspector value is only the starting value. When the Java calls succeed, it is
		// replaced by the external storage root plus /DCIM/Camera/, and that directory is created
		// if it is missing.
		string DIR_PATH = saveDir_Android;
		using (AndroidJavaClass cls_Environment = new AndroidJavaClass("android.os.Environment")) 
		{
			using (AndroidJavaObject AJO_externalStorageDirectory 
			= cls_Environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
			{
				DIR_PATH
				= AJO_externalStorageDirectory.Call<string>("toString") + "/DCIM/Camera/";
				if (!System.IO.Directory.Exists(DIR_PATH))
					System.IO.Directory.CreateDirectory(DIR_PATH);
			}
		}
		return DIR_PATH;
	}
	
	/// <summary>
	/// スキャンさせてMediaImportしている。
	/// </summary>
	public void ScanMedia( string path, string ImageFormat = "PNG" )
	{
		// Gets the application context from UnityPlayer's current activity and calls
		// MediaScannerConnection.scanFile with the file path, a MIME type matching the format, and
		// no listener, so gallery apps can find the image.
		using (AndroidJavaClass cls_Parent = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			using ( AndroidJavaObject obj_Activity = cls_Parent.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				using (AndroidJavaObject Context = obj_Activity.Call<AndroidJavaObject>("getApplicationContext")) 
				{  
					using (AndroidJavaClass cls_Media = new AndroidJavaClass("android.media.MediaScannerConnection")) 
					{
						// publicメソッドスキャン開始
						if( ImageFormat == "JPEG" ) {
							cls_Media.CallStatic("scanFile",  
							                     new object[]{ Context, //aJavaObj 
								new string[]{path}, //path 
								new string[]{"image/jpeg"}, //mimeType 
								null
							});  
						}else{
							cls_Media.CallStatic("scanFile",  
							                     new object[]{ Context, //aJavaObj 
								new string[]{path}, //path 
								new string[]{"image/png"}, //mimeType 
								null 
							}); 
						}
					}  
				}
			} 
		}
	}

	public void SetTexturePath( string _path )
	{
		this.path = _path;
	}

	public void Open()
	{
		// The previous sprite is destroyed, so repeated opens keep only one preview sprite alive.
		if( this.screenShotSprite.sprite != null ) {
			Destroy( this.screenShotSprite.sprite );
		}
		if( this.tex == null ) {
			Debug.Log( "tex == null" );
		}
		this.screenShotSprite.sprite = Sprite.Create( this.tex , new Rect( 0 , 0 , this.tex.width , this.tex.height ) , new Vector2( 0.5f , 0.5f ) , 1f );
		// Scales the sprite to ImageHeight units tall at 1 pixel per unit. For example, a
		// 1920-pixel capture gives 480 / 1920 = 0.25.
		float ratio = this.ImageHeight / this.screenShotSprite.sprite.rect.height;
		this.screenShotSprite.transform.localScale = new Vector3( ratio , ratio , 1f );
		// isOpen reads whether backFade is active, so turning it on here marks the preview as
		// open.
		this.backFade.transform.localPosition = new Vector3( 0f , -175f , 1f );

		this.backFrame.transform.localPosition = Vector3.zero;
		this.backFrame.transform.localScale = new Vector3( 0f , 0f , 1f );
		iTween.Stop( this.backFrame , "scale" );
		// The preview opens while the game's time stands still, so it scales in on real time.
		iTween.ScaleTo( this.backFrame , iTween.Hash (
			"x" , 1 ,
			"y" , 1 ,
			"islocal" , true ,
			"time" , 0.3f ,
			"easetype" , iTween.EaseType.linear ,
			"ignoretimescale" , true
		) );
		this.backFade.SetActive( true );
	}

	public void Close()
	{
		// Stops any running scale-in first, so the shrink back to 0 starts from the current size.
		iTween.Stop( this.backFrame , "scale" );
		iTween.ScaleTo( this.backFrame , iTween.Hash (
			"x" , 0 ,
			"y" , 0 ,
			"time" , 0.3f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		this.backFade.SetActive( false );
	}

	public void ClickSocial()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		// Shares the path last set through SetTexturePath.
		SocialConnector.Share( "新たなクラブペンをゲット！" , "" , path );
	}

	public bool isOpen()
	{
		return this.backFade.activeSelf;
	}
}
