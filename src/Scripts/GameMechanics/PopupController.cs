using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public static PopupController instance;

    public static float animtime = Constants.uiAnimTime;

    private const float FadeAlpha = 0.6f;

    public Image fade;
    public bool fadeClosable;

    private GameObject _popup;

    void Awake()
    {
        instance = this;
    }

    public void setPopup(GameObject popup)
    {
        _popup = popup;
    }

    public void open()
    {
        show(1f);
    }

    public void close()
    {
        hide(_popup);
    }

    public void popIn()
    {
        show(0f);
        StartCoroutine(scale(_popup, 0f, 1f, false));
    }

    public void popOut()
    {
        StartCoroutine(scale(_popup, 1f, 0f, true));
    }

    void show(float size)
    {
        _popup.transform.localScale = Vector3.one * size;
        _popup.SetActive(true);
        fade.gameObject.SetActive(true);
        fade.changeAlpha(FadeAlpha);
    }

    IEnumerator scale(GameObject popup, float from, float to, bool hideAtEnd)
    {
        for (float t = 0; t < animtime; t += Time.deltaTime)
        {
            popup.transform.localScale = Vector3.Lerp(Vector3.one * from, Vector3.one * to, t / animtime);
            yield return null;
        }

        popup.transform.localScale = Vector3.one * to;

        if (hideAtEnd)
            hide(popup);
    }

    void hide(GameObject popup)
    {
        popup.SetActive(false);
        fade.gameObject.SetActive(false);
    }
}
