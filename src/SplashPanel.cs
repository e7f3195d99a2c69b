/*
 * Gates the first scene load behind a privacy policy. Until agreement is stored in PlayerPrefs,
 * the policy panel shows and a web view opens the policy page; Agreen saves the choice and starts
 * loading. Once the user has agreed, launches go straight to LoadScene. LoadScene makes sure the
 * SDK manager and SaveGameManager exist and has the SDK manager initialise saves before letting
 * Main activate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashPanel : MonoBehaviour
{
    bool isAgreePolicy;
    public GameObject Policy;

    GameObject webViewGameObject;

    private string url;//加载的url
    public RectTransform frame;

    string sceneName = "Main";

    bool IsAgreePolicy
    {
        get
        {
            // Reads the stored key, not the field, so agreement persists across launches; the
            // setter writes both.
            return PlayerPrefs.GetInt("AgreePolicy", 0) == 0 ? false : true;
        }
        set
        {
            isAgreePolicy = value;
            PlayerPrefs.SetInt("AgreePolicy", isAgreePolicy == false ? 0 : 1);
        }
    }

    void Awake()
    {
        if (!IsAgreePolicy)
        {
            Policy.SetActive(true);
            // The web view is built half a second later through Invoke.
            Invoke("addAgreement", 0.5f);
        }
        else
        {
            Policy.SetActive(false);
            if (Yodo1SDKManager.Instance == null)
            {
                GameObject manager = Instantiate(Resources.Load("Yodo1SDKManager")) as GameObject;
                manager.transform.SetParent(transform.parent);
            }

            Shader.WarmupAllShaders();
            StartCoroutine(LoadScene(sceneName));
        }
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    System.Collections.IEnumerator LoadScene(string name)
    {
        yield return new WaitForSeconds(0.1f);

        if (Yodo1SDKManager.Instance == null)
        {
            GameObject manager = Instantiate(Resources.Load("Yodo1SDKManager")) as GameObject;
            manager.transform.SetParent(transform.parent);
        }

        Shader.WarmupAllShaders();

        yield return new WaitForEndOfFrame();

        AsyncOperation async = SceneManager.LoadSceneAsync(name);
        // Activation is held back, so Main only activates after InitialSaveGameManager has run.
        async.allowSceneActivation = false;
        if (SaveGameManager.saveData == null)
        {
            GameObject saveGameManager = new GameObject("SaveGameManager");
            saveGameManager.AddComponent<SaveGameManager>();
        }

        yield return new WaitForEndOfFrame();

        Yodo1SDKManager.Instance.InitialSaveGameManager();

        async.allowSceneActivation = true;

        // Holds the coroutine until the scene load completes.
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public void Agreen()
    {
        IsAgreePolicy = true;
        Destroy(this.webViewGameObject);
        Policy.SetActive(false);
        StartCoroutine(LoadScene(sceneName));
    }

    public void Cancel()
    {
        Application.Quit();
    }

    void addAgreement()
    {
        // Reuses an existing WebView object if there is one; Agreen destroys it again.
        webViewGameObject = GameObject.Find("WebView");
        if (webViewGameObject == null)
        {
            webViewGameObject = new GameObject("WebView");
        }

        UniWebView webView = webViewGameObject.AddComponent<UniWebView>();
        webView.SetShowToolbar(true, false, true, false);


        webView.ReferenceRectTransform = frame;

        // Offline, the copy bundled in StreamingAssets is shown; otherwise the remote page.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            url = UniWebViewHelper.StreamingAssetURLForPath("privacypolicy.html");
        }
        else
        {
            url = "https://static.yodo1api.com/privacypolicy/en/privacypolicy.html";
        }

        webView.Load(url, false);
        webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }
}
