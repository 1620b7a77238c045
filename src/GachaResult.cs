/*
 * Runs the result screen of a gacha draw and gates its buttons. Show fades in a backdrop and
 * restarts the Fase0 coroutine. Fase0 resets every element, raises and opens a new capsule, builds
 * the drawn racket through CreateRacket, and animates the labels, buttons and rarity stars in
 * timed steps. waitFlg stays true for the whole sequence, so Title and Retry clicks are ignored
 * until it ends. The share and camera buttons check only the screenshot dialog, so they work
 * during the reveal. FixedUpdate keeps spinning the racket's root on every physics step.
 */
using System.Collections;
using UnityEngine;

public class GachaResult : MonoBehaviour
{
	[SerializeField]
	private Scene_Gacha sceneGacha;
	[SerializeField]
	private GameObject active;
	// ラケットリスト
	[Header("ラケットリスト")]
	[SerializeField]
	private RacketListManager racketListManager;
	// ラケット
	private GameObject racketObj;

	// ラケット回転操作親オブジェクト
	[Header("ラケット回転操作ルート")]
	[SerializeField]
	private Transform rootRacketOperation;

	// カプセル位置
	[SerializeField]
	private GameObject capsulePos;
	// カプセルクラス
	private GachaCapsule capsule;
	[SerializeField]
	private GameObject effect;
	[SerializeField]
	private GameObject effectBack;
	[SerializeField]
	private GameObject title;
	[SerializeField]
	private GameObject color;
	[SerializeField]
	private GameObject racketName;
	[SerializeField]
	private GameObject racketRare;
	[SerializeField]
	private GameObject racketText;
	[SerializeField]
	private GameObject titleBt;
	[SerializeField]
	private GameObject retryBt;
	[SerializeField]
	private GameObject LineBt;
	[SerializeField]
	private GameObject TwitterBt;
	[SerializeField]
	private GameObject CameraBt;
	// ラケット名
	[Header("ラケット名テキスト")]
	[SerializeField]
	private TextMesh racketNameText;
	[SerializeField]
	private tk2dSprite backFade;
	// ラケットレアリティ
	[SerializeField]
	private GameObject[] rareStar;
	// メッセージ
	[SerializeField]
	private TextMesh racketMessage;
	// 待ち時間
	private bool waitFlg = true;

	/// <summary>
	/// Ignored while a screenshot dialog is open or while the reveal is still running. Otherwise it
	/// plays the button sound and loads the title scene with a fade out.
	/// </summary>
	public void ClickTitle()
	{
		if( SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() == true ) return;
		if( true == waitFlg ) return;
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT );
	}

	/// <summary>
	/// A retry costs PLAY_POINT. For example, with a cost of 100 and 250 held, 100 is deducted
	/// before ToRetry, leaving 150. With 50 held, nothing is deducted and the menu shows the
	/// no-points message.
	/// </summary>
	public void ClickRetry()
	{
		if( SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() == true ) return;
		if( true == waitFlg ) return;
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		if( this.sceneGacha.PLAY_POINT <= GameSaveData.GetHavePoint() ) {
			GameSaveData.ReduceHavePoint( this.sceneGacha.PLAY_POINT , true );
			this.sceneGacha.ToRetry();
		}
		else {
			this.sceneGacha.menu.PlayPointNone();
		}

	}

	public void ClickLine()
	{
		if( SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() == true ) return;

		// The share text is built around the name of the racket the scene drew, read through
		// GetRacketDataNum.
		PostShare.ToLINE( "新球拍「" + GameDataParams.GetRacketData( this.sceneGacha.GetRacketDataNum ).name + "」入手！" );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickTwitter()
	{
		if( SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() == true ) return;

		PostShare.ToTwitter( "新球拍「" + GameDataParams.GetRacketData( this.sceneGacha.GetRacketDataNum ).name + "」入手！" , "" );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	public void ClickCamera()
	{
		if( SingletonCustom<ScreenShotManager>.Instance.IsDialogFlg() == true ) return;

		// Only the dialog guard applies here, so a screenshot can be taken while the reveal is
		// still animating.
		this.sceneGacha.ScreenShot();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}


	/// <summary>
	/// Hides both effects until Fase0 turns them on, and fades the backdrop's alpha from 0 to 0.6
	/// over 0.6 seconds.
	/// </summary>
	public void Show()
	{
		this.active.SetActive( true );
		this.effect.SetActive( false );
		this.effectBack.SetActive( false );
		this.backFade.color = new Color( 1f , 1f , 1f , 0f );
		iTween.ColorTo( this.backFade.gameObject , iTween.Hash ( 
			"color" , new Color( 1f , 1f , 1f , 0.6f ) ,
			"time" , 0.6f ,
			"easetype" , iTween.EaseType.easeOutQuart
		) );
		// Started by string name, so StopCoroutine("Fase0") cancels an earlier reveal still waiting;
		// renaming the method silently breaks both calls.
		StopCoroutine( "Fase0" );
		StartCoroutine( "Fase0" );
	}

	public void Hide()
	{
		this.active.SetActive( false );
	}

	/// <summary>
	/// Takes 3.1 seconds in total: 1 + 0.7 + 0.2 + 0.2 + 0.4 + 0.2 + 0.2 + 0.2 seconds of waits
	/// before waitFlg is cleared.
	/// </summary>
	private IEnumerator Fase0()
	{
		// Reset here too, because Show can run again after the previous reveal.
		this.waitFlg = true;
		// 表示リセット
		iTween.Stop( this.title , "scale" );
		// Every element starts collapsed or off screen at x ±800, and the tweens below bring it to
		// its final place.
		this.title.transform.SetLocalScale( 0f , 0f , 1f );
		this.color.transform.SetLocalPositionX( 800 );
		this.racketName.transform.SetLocalPositionX( -800 );
		this.racketRare.transform.SetLocalPositionX( 800 );
		this.racketText.transform.SetLocalScale( 0f , 0f , 1f );
		this.racketText.transform.SetLocalScale( 0f , 0f , 1f );
		this.titleBt.transform.SetLocalScale( 0f , 0f , 1f );
		this.retryBt.transform.SetLocalScale( 0f , 0f , 1f );
		this.LineBt.transform.SetLocalScale( 0f , 0f , 1f );
		this.TwitterBt.transform.SetLocalScale( 0f , 0f , 1f );
		this.CameraBt.transform.SetLocalScale( 0f , 0f , 1f );
		// ガチャカプセルの作成
		if( null != this.capsule ) {
			Destroy( this.capsule.gameObject );
			this.capsule = null;
		}
		if( null != this.racketObj ) {
			Destroy( this.racketObj );
			this.racketObj = null;
		}
		// hitKindCapsule picks which capsule prefab to use, so it must be a valid index into
		// capsulePrefab.
		this.capsule = Instantiate<GachaCapsule>( this.sceneGacha.capsulePrefab[this.sceneGacha.hitKindCapsule] );
		this.capsule.transform.parent = this.capsulePos.transform;
		this.capsule.transform.localPosition = Vector3.zero;
		this.capsule.transform.localRotation = new Quaternion();
		// Kinematic so that physics does not pull the capsule away while the tween moves its
		// parent.
		this.capsule.GetComponent<Rigidbody>().isKinematic = true;
		// Rises from local y -5 to 17 over 1 second, matching the 1-second wait before Open.
		this.capsulePos.transform.SetLocalPositionY( -5f );
		iTween.MoveTo( this.capsulePos , iTween.Hash (
			"y" , 17f ,
			"time" , 1f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.easeOutQuart
		) );
		yield return new WaitForSeconds( 1f );
		this.capsule.Open();
		yield return new WaitForSeconds( 0.7f );
		this.effect.SetActive( true );
		this.effectBack.SetActive( true );

		//抽選したラケットを作成
		this.CreateRacket( this.sceneGacha.GetRacketDataNum , this.sceneGacha.GetRacketDataColor );
		this.racketNameText.text = GameDataParams.GetRacketData( this.sceneGacha.GetRacketDataNum ).name;
		yield return new WaitForSeconds( 0.2f );

		// 演出
		iTween.ScaleTo( this.title , iTween.Hash (
			"x" , 1f ,
			"y" , 1f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.easeOutBounce
		) );
		// The colour panel slides in only for a derived colour (COLOR_1 or COLOR_2); for the base
		// colour it stays off screen at x 800.
		if( sceneGacha.GetRacketDataColor != GameSaveData.RACKET_COLOR_TYPE.COLOR_0 ) {
			iTween.MoveTo( this.color , iTween.Hash (
				"x" , 187f ,
				"time" , 0.2f ,
				"islocal" , true ,
				"easetype" , iTween.EaseType.linear
			) );
		}
		iTween.MoveTo( this.racketName , iTween.Hash (
			"x" , -189f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		iTween.ScaleTo( this.racketText , iTween.Hash (
			"x" , 1f ,
			"y" , 1f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		iTween.ScaleTo( this.titleBt , iTween.Hash (
			"x" , 0.9f ,
			"y" , 0.9f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		iTween.ScaleTo( this.retryBt , iTween.Hash (
			"x" , 0.9f ,
			"y" , 0.9f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		yield return new WaitForSeconds( 0.2f );
		// After the 0.2-second wait, the three share buttons pop in on staggered delays of 0.2,
		// 0.4 and 0.5 seconds.
		iTween.ScaleTo( this.LineBt , iTween.Hash (
			"x" , 0.8f ,
			"y" , 0.8f ,
			"time" , 0.2f ,
			"delay" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		iTween.ScaleTo( this.TwitterBt , iTween.Hash (
			"x" , 0.8f ,
			"y" , 0.8f ,
			"time" , 0.2f ,
			"delay" , 0.4f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		iTween.ScaleTo( this.CameraBt , iTween.Hash (
			"x" , 0.8f ,
			"y" , 0.8f ,
			"time" , 0.2f ,
			"delay" , 0.5f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );

		this.sceneGacha.menu.Show();
		// Loops the title between scale 1 and 1.15 every second without end. Only the iTween.Stop
		// at the start of the next Fase0 ends it.
		iTween.ScaleTo( this.title , iTween.Hash (
			"x" , 1.15f ,
			"y" , 1.15f ,
			"time" , 1f ,
			"islocal" , true ,
			"loopType" , iTween.LoopType.pingPong ,
			"easetype" , iTween.EaseType.easeInOutQuad
		) );
		// レアリティ文
		iTween.MoveTo( this.racketRare , iTween.Hash (
			"x" , 189f ,
			"time" , 0.2f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		// All stars are hidden first, so a lower rarity on this draw leaves no stars from an
		// earlier one.
		for( int i = 0 ; i < this.rareStar.Length ; i++ ) {
			this.rareStar[i].transform.localScale = new Vector3( 0 , 0 , 1 );
		}
		yield return new WaitForSeconds( 0.4f );
		// Each star appears at scale 400 and shrinks to 40, like a stamp. The first star always
		// shows, the second at rarity 1 or higher and the third at 2 or higher. Rarity 1 gives two
		// stars. rareStar needs at least three entries.
		this.rareStar[0].transform.localScale = new Vector3( 400 , 400 , 1 );
		iTween.ScaleTo( this.rareStar[0] , iTween.Hash (
			"x" , 40f ,
			"y" , 40f ,
			"time" , 0.4f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		) );
		yield return new WaitForSeconds( 0.2f );
		if( 1 <= (int)GameDataParams.GetRacketData( this.sceneGacha.GetRacketDataNum ).rarity ) {
			this.rareStar[1].transform.localScale = new Vector3( 400 , 400 , 1 );
			iTween.ScaleTo( this.rareStar[1] , iTween.Hash (
				"x" , 40f ,
				"y" , 40f ,
				"time" , 0.4f ,
				"islocal" , true ,
				"easetype" , iTween.EaseType.linear
			) );
		}
		yield return new WaitForSeconds( 0.2f );
		if( 2 <= (int)GameDataParams.GetRacketData( this.sceneGacha.GetRacketDataNum ).rarity ) {
			this.rareStar[2].transform.localScale = new Vector3( 400 , 400 , 1 );
			iTween.ScaleTo( this.rareStar[2] , iTween.Hash (
				"x" , 40f ,
				"y" , 40f ,
				"time" , 0.4f ,
				"islocal" , true ,
				"easetype" , iTween.EaseType.linear
			) );
		}
		yield return new WaitForSeconds( 0.2f );
		this.waitFlg = false;
	}
	/// <summary>
	/// Resets the spin root to a fixed tilt, places the racket, recolours it, and pops the root in
	/// from scale 0 to 1 over 0.2 seconds. It also plays the result sound and sets the racket's
	/// message.
	/// </summary>
	public void CreateRacket( int _no , GameSaveData.RACKET_COLOR_TYPE _color )
	{
		// 回転ルートを初期化する
		this.rootRacketOperation.transform.SetEulerAngles( 10f , -10f , 35f );
		int no = _no;
		GameSaveData.RACKET_COLOR_TYPE color = _color;
		float yukidamaScale = 0.0045f;
		// ラケットオブジェクトが設定されていなかったら作る
		if( this.racketObj == null ) {
			// Instantiated only when no racket exists, so Fase0 has to clear racketObj first for a
			// new draw to show.
			this.racketObj = this.racketListManager.InstantiateObj<GameObject>( no , this.rootRacketOperation.transform.position , Quaternion.identity );
			this.racketObj.transform.parent = this.rootRacketOperation.transform;
			this.racketObj.transform.localScale = GameDataParams.GetRacketData( no ).selectScale * yukidamaScale;
		}
		this.racketObj.transform.eulerAngles = GameDataParams.GetRacketData( no ).eulerAngles;
		// Sinks the racket by 160 × 0.0045 = 0.72, then adds the per-racket offset at 0.007. For
		// example, an offset of (0, 10, 0) gives y = -0.72 + 0.07 = -0.65.
		this.racketObj.transform.localPosition = new Vector3( 0f , -160f * yukidamaScale , 0f ) + GameDataParams.GetRacketData( no ).selectOffset * 0.007f;
		this.racketObj.GetComponent<RacketScript>().ChangeColor( (int)color );
		this.rootRacketOperation.transform.localScale = Vector3.zero;
		iTween.ScaleTo( this.rootRacketOperation.gameObject, iTween.Hash(
			"x", 1 ,
			"y", 1 ,
			"z", 1 ,
			"time", 0.2f ,
			"easetype" , iTween.EaseType.linear
		));
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.GACHA_RESULT );
		this.racketMessage.text = GameDataParams.GetRacketData( no ).message;
	}

	private void FixedUpdate()
	{
		// Spins 40 degrees per second about the world up axis. Inside FixedUpdate, Unity returns
		// the fixed timestep from Time.deltaTime.
		this.rootRacketOperation.Rotate( Vector3.up * 40f * Time.deltaTime , Space.World );
	}
}
