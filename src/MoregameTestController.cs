using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class MoregameTestController : BaseView
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Waits 2 seconds so the sprite has had time to load before it is assigned.
	/// </summary>
	IEnumerator ShowSprite()
	{
		yield return new WaitForSeconds(2);
		Transform child = this.transform.Find("ChildIcon");
		if (child)
		{
			SpriteRenderer sp = child.GetComponent<SpriteRenderer>();

			if (sp)
			{
				// Throws if this key is not yet in loadedSprite.
				sp.sprite = loadedSprite["UI/Test/mg.png"];
			}
		}
	}
}
