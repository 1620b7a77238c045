/*
 * Runs each action whose flag is set whenever a collider tagged Ball, Object or Target enters this
 * trigger. The actions are: enable an ObjMove component, deactivate or activate object lists, move
 * objects onto this switch's position, and make an object fall. They run again on every qualifying
 * entry.
 */
using UnityEngine;

public class SwitchEvent : MonoBehaviour {

	//このスクリプトの説明
	//トリガー内にobjectが入ったら特定のscriptを起動するスクリプト
	//壊されるブロックを壊すオブジェクトに登録することでボールを可視化したり、ゴールを出現させたりできる

	//いろんな条件


	//スイッチ動く
	[SerializeField][Header("移動する")]bool onSwitchMoveFlag;
	[SerializeField][Header("移動するオブジェクトを指定")]GameObject onSwitchTargetMoveObj;

	//スイッチが消える
	[SerializeField][Header("消える")]bool onSwitchVanishFlag = false;
	[SerializeField][Header("消すオブジェクトを指定")]GameObject[] onSwitchTargetVanishObjs;

	//スイッチが出現
	[SerializeField][Header("出現させる")]bool onSwitchAppearanceFlag;
	[SerializeField][Header("出現させるオブジェクトを指定")]GameObject[] onSwitchTargetAppearanceObjs;

	//スイッチが座標を一致させる
	[SerializeField][Header("座標を一致させる")]bool onSwitchSomePositionFlag;
	[SerializeField][Header("同座標へ移動させるオブジェクトを指定")]GameObject[] onSwitchTargetSamePosObjs;

	//スイッチが倒れる
	[SerializeField][Header("倒れる")]bool onSwitchFallObj;
	[SerializeField][Header("-Z方向に倒す")]bool fallObjRight;
	[SerializeField][Header("+Z方向に倒す")]bool fallObjLeft;
	[SerializeField][Header("-X方向に倒す")]bool fallObjInnerPart;
	[SerializeField][Header("+X方向に倒す")]bool fallObjThisSide;
	[SerializeField][Header("倒すオブジェクトを指定")]GameObject onSwitchTargetFallObj;


	private ObjMove objMove;

	private void Start() {
		if( onSwitchMoveFlag ) {
			// objMove is fetched only when the move flag is set; OnTriggerEnter tests that flag
			// before touching objMove.
			objMove = onSwitchTargetMoveObj.GetComponent<ObjMove>();
		}
	}

	private void OnTriggerEnter( Collider _col ) {

		// Logs every entering collider, whatever its tag.
		Debug.Log( "_col = " + _col.gameObject.name );

		if( _col.tag == "Ball" || _col.tag == "Object" || _col.gameObject.tag == "Target" ) {

			//動くScriptを持っている処理
			if( onSwitchMoveFlag && objMove.enabled == false ) {
				objMove.enabled = true;
			}

			//スイッチが消える処理
			if( onSwitchVanishFlag ) {
				for( int i = 0; i < onSwitchTargetVanishObjs.Length; ++i ) {
					onSwitchTargetVanishObjs[i].SetActive( false );
				}
			}

			//スイッチが出る処理
			if( onSwitchAppearanceFlag ) {
				for( int i = 0; i < onSwitchTargetAppearanceObjs.Length; ++i ) {
					onSwitchTargetAppearanceObjs[i].SetActive( true );
				}
			}

			//スイッチが重なる処理
			if( onSwitchSomePositionFlag ) {
				for( int i = 0; i < onSwitchTargetSamePosObjs.Length; ++i ) {
					onSwitchTargetSamePosObjs[i].transform.position = this.transform.position;
				}
			}

			//スイッチが倒れる処理
			if( onSwitchFallObj ) {
				//倒れるオブジェクトにリジットが付いてなかったら
				if( onSwitchTargetFallObj.GetComponent<Rigidbody>() == null ) {
					//リジットを追加
					onSwitchTargetFallObj.AddComponent<Rigidbody>();
				} else {
					// Gives the target physics: a missing Rigidbody is added and an existing one
					// stops being kinematic, so gravity acts on it either way.
					onSwitchTargetFallObj.GetComponent<Rigidbody>().isKinematic = false;
					//今までIsKinematicにしてたのを解除する
				}

				//倒れる方向
				if( fallObjRight ) {
					// Each direction flag that is set tilts the object 15° about X or Z to start
					// it toppling; several set flags add their rotations together.
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 15.0f, 0, 0 ) );
				}
				if( fallObjLeft ) {
					onSwitchTargetFallObj.transform.Rotate( new Vector3( -15.0f, 0, 0 ) );
				}
				if( fallObjInnerPart ) {
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 0, 0,15.0f ) );
				}
				if( fallObjThisSide ) {
					onSwitchTargetFallObj.transform.Rotate( new Vector3( 0, 0, -15.0f ) );
				}
			}
		}
	}
}
