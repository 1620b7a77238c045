using UnityEngine;

public class ObjRotation : MonoBehaviour {

    public float fSpeed;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
		//エラー回避用記述
		if (!Scene_Challenge.IsDuringGame()) return;

		Vector3	euler = transform.eulerAngles;
        // Degrees per second are fSpeed times 50, so fSpeed 2 turns 100 degrees each second.
        euler.y += fSpeed * 50 * Time.deltaTime;
        if (euler.y >= 360.0f)
        {
            euler.y -= 360.0f;
        }
        else if (euler.y <= -360.0f)
        {
            euler.y += 360.0f;
        }
        transform.eulerAngles = euler;
    }
}
