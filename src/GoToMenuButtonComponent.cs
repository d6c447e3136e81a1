/*
 * Makes the Button on this object load the scene named InitialScene when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoToMenuButtonComponent : MonoBehaviour
{
    private void Awake()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.LoadScene("InitialScene");
        });
    }
}
