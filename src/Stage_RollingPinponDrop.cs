/*
 * Rotates this object by x, y and z degrees every frame. Each fallen stick in sticklist is moved
 * to this object's parent so it no longer turns with the object.
 */
using UnityEngine;

/// <summary>
/// ステージ68用
/// </summary>
public class Stage_RollingPinponDrop : MonoBehaviour
{
    public float x;
    public float y;
    public float z;

    public ChallengeObj[] sticklist;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(x, y, z);

        for (int i = 0; i < sticklist.Length; i++)
        {
            if (sticklist[i].IsFall())
            {
                sticklist[i].transform.parent = transform.parent;
            }
        }
    }
}
