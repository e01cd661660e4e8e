/*
 * Bobs a GameObject's y on a one-second sine wave, keeping x and z.
 */
using UnityEngine;

internal class Floater
{
	public GameObject gameObject;
	public float timer = .5f;
	
	const float bounceHeight = .0075f;
	const float speed = 1;
	
	public Floater(GameObject _gameObject)
	{
		gameObject = _gameObject;
	}
	
	public void Update()
	{
		timer -= Time.deltaTime * speed;
		if(timer < -1) timer += 1;

		// timer·360·π/180 equals timer·2π, so wrapping timer by 1 keeps the phase.
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Mathf.Sin(timer * 360 * Mathf.PI / 180) * bounceHeight, gameObject.transform.localPosition.z);
	}
}
