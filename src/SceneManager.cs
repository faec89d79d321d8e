/*
 * Scene loader for menu buttons: Play loads build index 1, ChangeScene loads any build index, and
 * Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SceneManager : MonoBehaviour
{
    [SerializeField] UnityEngine.SceneManagement.Scene gameScene;

    //----------------------//
    //----  Scene Loader ---//

    public void Play()
    {
        ChangeScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ChangeScene(int _scene)
    {
        // Fully qualified because this class's own name hides Unity's SceneManager.
        UnityEngine.SceneManagement.SceneManager.LoadScene(_scene);
    }




}
