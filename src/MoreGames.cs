/*
 * On Start, adds a click handler to the Goto button that opens VisitUrl through
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
public class MoreGames : MonoBehaviour
{
    public string VisitUrl;
    public Button Goto;
    void Start()
    {
        OpenMoregames();
    }

    public void OpenMoregames()
    {
        Goto.onClick.AddListener(() =>
        {
            Application.OpenURL(VisitUrl);
        });
    }
}
