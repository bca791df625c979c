/*
 * A test page with no setup: one second after its loading screen is removed, it loads "Map",
 * passing 0.
 */
using UnityEngine;
using System.Collections;

public class MapTestManager : GamePageManager
{	
	public static MapTestManager Instance;

	void Awake()
	{
		Instance = this;
	}

	protected override void Init()
	{
	}

	protected override void OnLoadingRemoved()
	{
		StartCoroutine (StartAnim ());
	}

	IEnumerator StartAnim()
	{
		yield return new WaitForSeconds (1);
		Loading.Create ("Map", 0);
	}
}
