/*
 * Multiplies the current start size, so two calls with 2 make particles four times the size.
 */
using UnityEngine;

/// <summary>
/// パーティクルの大きさを倍率で変える
/// </summary>
public class ParticleScaler : MonoBehaviour
{
	public void SetStartSize(float _scale)
	{
		ParticleSystem particle = GetComponent<ParticleSystem>();
		particle.startSize = particle.startSize * _scale;
	}
}
