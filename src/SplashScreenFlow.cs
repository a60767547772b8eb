/*
 * Keeps the splash background alive and loads the "Menu" scene, calling Unity's SceneManager by
 * full name because the project has its own SceneManager class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenFlow : MonoBehaviour
{
  [SerializeField]
  private GameObject Background;
  
  private void Start()
  {
    Object.DontDestroyOnLoad(this.Background);
    UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
  }
}
