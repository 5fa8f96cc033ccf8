/*
 * Moves one shared emitter rect to the caller's anchored position, then bursts 30 coin or spark
 * particles there.
 */
using UnityEngine;
namespace EverydayReward{

public class PopupParticles : MonoBehaviour
{
	public ParticleSystem coins, sparks;
	public RectTransform rectTransform;

	public void EmitCoins(Vector2 _anchoredPosition)
	{
		rectTransform.anchoredPosition = _anchoredPosition;
		coins.Emit(30);
	}

	public void EmitSparks(Vector2 _anchoredPosition)
	{
		rectTransform.anchoredPosition = _anchoredPosition;
		sparks.Emit(30);
	}
}


}
