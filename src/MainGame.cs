/*
 * Starts loading the scene at build index 1 asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainGame : MonoBehaviour
{
	public void GameStart()
	{
		SceneManager.LoadSceneAsync(1);
	}
}
