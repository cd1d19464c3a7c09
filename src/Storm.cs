/*
 * Shows a storm sprite for a given lifetime: it tweens to white and then flashes at random
 * intervals, then fades to transparent and deactivates itself.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class Storm : MonoBehaviour
{
	public Sprite NormalSprite;
	public Sprite FlashSprite;
	public float TimeFlash;
	private SpriteRenderer spriteRenderer;

	private void Awake() 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void SetTimeLife(float time)
	{
		Debug.Log("Storm time life = " + time);
		spriteRenderer.sprite = NormalSprite;
		// Flashing starts only after this half-second tween finishes. The lifetime timer below
		// starts at once.
		spriteRenderer.DOColor(Color.white, 0.5f).OnComplete(() => {
			StartCoroutine(IEPlayStormEffect());
		});
		StartCoroutine(SetDisable(time));
	}

	IEnumerator SetDisable(float time) 
	{
		yield return new WaitForSeconds(time);
		Color newColor = Color.white;
		newColor.a = 0;
		spriteRenderer.DOColor(newColor, 0.5f).OnComplete(() => {
			// Ends the endless flash loop, which would otherwise keep swapping sprites.
			StopAllCoroutines();
			gameObject.SetActive(false);
		});
	}

	IEnumerator IEPlayStormEffect()
	{
		while (true)
		{
			// The pause between flashes is a random float from 0 to 1.5 seconds.
			yield return new WaitForSeconds(Random.Range(0, 1.5f));
			spriteRenderer.sprite = FlashSprite;
			yield return new WaitForSeconds(TimeFlash);
			spriteRenderer.sprite = NormalSprite;
		}
	}
}
