/*
 * Drives the opening screen of the gacha. Start costs PLAY_POINT and enters the game, or shows the
 * no-points message. Return goes back to the title scene. Tapping a racket or a capsule makes it
 * jump. Show slides the title down into place and then bobs it forever.
 */
using System.Collections;
using UnityEngine;

public class GachaTitle : MonoBehaviour
{
	[SerializeField]
    private Scene_Gacha sceneGacha;
	[SerializeField]
	private GameObject active;
	[SerializeField]
	private GameObject title;
	public GachaRacketObj racketObj1;
	public GachaRacketObj racketObj2;

	public void ClickStart()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		// For example, with a cost of 100 and 100 held, 100 is deducted and the game starts. With
		// 99 held, nothing is deducted and the no-points message is shown.
		if( this.sceneGacha.PLAY_POINT <= GameSaveData.GetHavePoint() ) {
			GameSaveData.ReduceHavePoint( this.sceneGacha.PLAY_POINT , true );
			this.sceneGacha.ToGame();
		}
		else {
			this.sceneGacha.menu.PlayPointNone();
		}
	}

	public void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT );
	}

	public void ClickObj1()
	{
		this.racketObj1.Jump();
	}
	public void ClickObj2()
	{
		this.racketObj2.Jump();
	}

	/// <summary>
	/// Matches capsules by their num field, not by array position. The first capsule with num 0
	/// jumps, and if none matches, nothing happens. ClickCapsule2 to ClickCapsule6 do the same for
	/// num 1 to 5.
	/// </summary>
	public void ClickCapsule1()
	{
		int no = 0;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}

		}
	}


	public void ClickCapsule2()
	{
		int no = 1;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}
			
		}
	}

	public void ClickCapsule3()
	{
		int no = 2;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}
			
		}
	}

	public void ClickCapsule4()
	{
		int no = 3;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}
			
		}
	}
		
		
	public void ClickCapsule5()
	{
		int no = 4;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}
			
		}
	}
		
		
	public void ClickCapsule6()
	{
		int no = 5;
		for( int i = 0; i < this.sceneGacha.capsuleList.capsule.Length ; i++ ) {
			if( this.sceneGacha.capsuleList.capsule[i].num == no ) {
				this.sceneGacha.capsuleList.capsule[i].Jump();
				break;
			}
			
		}
	}
	public void Show()
	{
		StartCoroutine( "_Show" );
	}
	/// <summary>
	/// If the root is already active, it waits one frame before restarting the animation.
	/// </summary>
	private IEnumerator _Show()
	{
		if( this.active.activeSelf == true ) {
			yield return null;
		}
		this.active.SetActive( true );
		this.title.transform.SetLocalPositionY( 800 );
		// Stops the ping-pong bob from an earlier Show, which would otherwise fight the new
		// slide-in.
		iTween.Stop( this.title , "move" );
		yield return new WaitForSeconds( 0.3f);
		// After a 0.3-second pause, the title slides from y 800 to 582 over 0.8 seconds. It then
		// bobs between 582 and 572 every 1.3 seconds without end.
		iTween.MoveTo( this.title , iTween.Hash (
			"y" , 582f ,
			"time" , 0.8f ,
			"islocal" , true ,
			"easetype" , iTween.EaseType.linear
		));
		yield return new WaitForSeconds( 0.8f);
		iTween.MoveTo( this.title , iTween.Hash (
			"y" , 572f ,
			"time" , 1.3f ,
			"islocal" , true ,
			"loopType" , iTween.LoopType.pingPong ,
			"easetype" , iTween.EaseType.easeInOutQuad
		));
	}

	public void Hide()
	{
		this.active.SetActive( false );
	}
}
