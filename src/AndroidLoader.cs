using UnityEngine;

public class AndroidLoader : MonoBehaviour
{
	private string extPath=null;
	private bool alreadyLogged;

	private string obbMainPath=null;

	private bool downloadStarted;
	private bool fetchRequested;


	// Use this for initialization
	void Start()
	{
		Debug.Log ("Trabajamos con el OBB");
	}
	// Update is called once per frame
	void Update()
	{
		if (!alreadyLogged || obbMainPath == null)
		{
			extPath = GooglePlayDownloader.GetExpansionFilePath();

			if (extPath != null)
			{

				obbMainPath = GooglePlayDownloader.GetMainOBBPath(extPath);

				if (!alreadyLogged)
				{

					alreadyLogged = true;

					if (obbMainPath != null)
					{ //Can't hurt to try to load obb now?!?
						StartCoroutine(LoadOBB());

					}
				}

				//Can't find OBB file, try to download it via Google Play
				if (obbMainPath == null && !fetchRequested)
				{
					fetchRequested = true;
					GooglePlayDownloader.FetchOBB();
					StartCoroutine(LoadOBB());
				}
			}
		}
	}
	System.Collections.IEnumerator LoadOBB()
	{
		string mainPath;

		//poll to see if we have any obb's we can load
		do
		{
			yield return new WaitForSeconds(0.5F);
			mainPath = GooglePlayDownloader.GetMainOBBPath(extPath);

		} while (mainPath == null);

		if (!downloadStarted)
		{
			downloadStarted = true;
			string uri = "file://" + mainPath;
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;

			if (www.error != null)
			{
				Debug.Log(www.error);
				downloadStarted = false;
				StartCoroutine(LoadOBB());
				yield break;
			}

			//Load first level of the game.
			Application.LoadLevel("BootScene");
		}
	}
}
