/*
 * Shows a speech balloon for a player with a line picked at random from BalloonTextData for a game
 * event. Show picks the text, maps the player to one of three balloon slots, sizes the sprite to
 * the text and hands off to BalloonMove. BalloonMove pops the balloon in, holds it, then hides it
 * on timers. The three serialized arrays are indexed together by slot, and Init collapses every
 * slot to zero scale.
 */
using UnityEngine;

public class Balloon : MonoBehaviourExtension {

	public enum Scene {
		POINT_GET = 0,
		POINT_LOSS = 1,
		MISS_RECEIVE = 2,
		WIN = 3,
		LOSE = 4,
	};

	public enum Type {
		FRONT_PLAYER = 0,
		BACK_PLAYER_SINGLE = 1,
		BACK_PLAYER_MULTI = 2,
	};

	[Header("吹き出しルートオブジェクト")]
	[SerializeField]
	private Transform[] arrayRootBalloon;
	[SerializeField]
	[Header("吹き出し画像")]
	private tk2dSlicedSprite[] arraySpBalloon;
	[SerializeField]
	[Header("吹き出しテキスト")]
	private TextMesh[] arrayText;

	private readonly float TEXT_BASE_SIZE = 72f;
	private readonly float TEXT_OFFSET = 38;

	public void Init() {
		//すべて拡大ずみ0で非表示状態
		for(int i = 0; i < arrayRootBalloon.Length; i++) {
			iTween.Stop(arrayRootBalloon[i].gameObject);
			arrayRootBalloon[i].SetLocalScale(0f, 0f);			
		}
	}

	public void Show(int _focus_player, Scene _scene) {
        string balloon_text = string.Empty;
		switch(_scene) {
        case Scene.POINT_GET:        balloon_text = BalloonTextData.PointGet[ UnityEngine.Random.Range( 0, BalloonTextData.PointGet.Length ) ];         break;
        case Scene.POINT_LOSS:       balloon_text = BalloonTextData.PointLoss[ UnityEngine.Random.Range( 0, BalloonTextData.PointLoss.Length ) ];       break;
        case Scene.WIN:              balloon_text = BalloonTextData.Win[ UnityEngine.Random.Range( 0, BalloonTextData.Win.Length ) ];                   break;
        case Scene.LOSE:             balloon_text = BalloonTextData.Lose[ UnityEngine.Random.Range( 0, BalloonTextData.Lose.Length ) ];                 break;
        case Scene.MISS_RECEIVE:     balloon_text = BalloonTextData.MissReceive[ UnityEngine.Random.Range( 0, BalloonTextData.MissReceive.Length ) ];   break;
		}

		// Player 1 uses slot 1 in single play and slot 2 in multi mode, matching the Type values;
		// player 0 always uses slot 0.
		if(_focus_player == 1 && GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI) {
			_focus_player = 2;	
		}

		// Scale is zeroed before activation. The width set below grows from 72 by 38 per character
		// and the height is kept, e.g. 4 characters give 72 + 38 * 4 = 224.
		arrayRootBalloon[_focus_player].SetLocalScale(0f, 0f);
		arrayRootBalloon[_focus_player].gameObject.SetActive(true);
		//表示テキストに合わせたサイズにセット
		arraySpBalloon[_focus_player].dimensions = new Vector2(TEXT_BASE_SIZE + TEXT_OFFSET * balloon_text.Length, arraySpBalloon[_focus_player].dimensions.y);
		  
	    arrayText[_focus_player].text = balloon_text;    	
		BalloonMove(_focus_player);
	}

	private void BalloonMove(int _idx) {
		arrayRootBalloon[_idx].SetLocalScale(0f, 0f);

		// The random 0–0.1 s start delay offsets balloons shown in the same frame, as AddPoint
		// does for both players.
		WaitAfterExec(Random.Range(0f, 0.1f), () => {
			//表示
			iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(
				iTween.PARAM_LIST.X, 1f,
				iTween.PARAM_LIST.Y, 1f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
			));

			// Both timers below start inside this callback, so the 0.1 s shrink runs from 1.4 s to
			// 1.5 s and the cleanup at 1.51 s comes after it.
			WaitAfterExec(1.4f, () => {
				//消去
				iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(
					iTween.PARAM_LIST.X, 0f,
					iTween.PARAM_LIST.Y, 0f,
					iTween.PARAM_LIST.TIME, 0.1f,
					iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart
				));
			});

			WaitAfterExec(1.51f, () => {
				iTween.Stop(arrayRootBalloon[_idx].gameObject);
				arrayRootBalloon[_idx].SetLocalScale(0f, 0f);
				arrayRootBalloon[_idx].gameObject.SetActive(false);
			});
		});
	}

}
