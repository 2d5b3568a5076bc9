// Stand-in for the scene/screen manager package (SSSceneManager, SSController). Scenes are engine
// content and are not here, and none brings a controller, so Screen, PopUp and Close only record:
// the screen asked for and its data, the popup stack, the scenes preloaded and the loading
// overlay. OnSet, OnShow, OnHide and the onActive/onDeactive callbacks are not called. A screen
// built without a scene manager starts through OnStartWithoutSceneManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SSSceneManager : MonoBehaviour
{
    public class SceneRequest
    {
        public string sceneName;
        public object data;
    }

    public static SSSceneManager Instance { get; private set; }

    /// <summary>
    /// The screen shown first; set in the scene, or by the start.
    /// </summary>
    public string m_FirstSceneName;

    readonly List<SceneRequest> popUps = new List<SceneRequest>();
    readonly List<string> preloaded = new List<string>();

    public SceneRequest CurrentScreen { get; private set; }

    public IList<SceneRequest> PopUps
    {
        get { return popUps.AsReadOnly(); }
    }

    public IList<string> PreloadedScenes
    {
        get { return preloaded.AsReadOnly(); }
    }

    public bool IsLoadingShown { get; private set; }

    protected virtual void Awake()
    {
        Instance = this;
    }

    protected virtual void Start()
    {
        OnFirstSceneLoad();
    }

    protected virtual void OnFirstSceneLoad()
    {
        Screen(m_FirstSceneName);
    }

    /// <summary>
    /// Replaces the current screen, closing every popup.
    /// </summary>
    public void Screen(string sceneName, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        popUps.Clear();
        CurrentScreen = new SceneRequest { sceneName = sceneName, data = data };
    }

    public void PopUp(string sceneName, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        popUps.Add(new SceneRequest { sceneName = sceneName, data = data });
    }

    /// <summary>
    /// Closes the top popup, if any; onClosed runs once it is closed.
    /// </summary>
    public void Close(bool immediately = false, Action onClosed = null)
    {
        if (popUps.Count > 0)
        {
            popUps.RemoveAt(popUps.Count - 1);
        }
        if (onClosed != null)
        {
            onClosed();
        }
    }

    public void PreLoadScene(string sceneName)
    {
        if (!preloaded.Contains(sceneName))
        {
            preloaded.Add(sceneName);
        }
    }

    public void ShowLoading(float alpha = 0.5f, float minShowTime = 0f, Action onShown = null, float delay = 0f)
    {
        IsLoadingShown = true;
        if (onShown != null)
        {
            onShown();
        }
    }

    public void HideLoading(bool immediately = true)
    {
        IsLoadingShown = false;
    }

    /// <summary>
    /// The top popup, or else the screen.
    /// </summary>
    public string GetCurrentSceneName()
    {
        if (popUps.Count > 0)
        {
            return popUps[popUps.Count - 1].sceneName;
        }
        return CurrentScreen == null ? null : CurrentScreen.sceneName;
    }

    /// <summary>
    /// Goes back to the first screen.
    /// </summary>
    public void Reset()
    {
        preloaded.Clear();
        Screen(m_FirstSceneName);
    }
}

/// <summary>
/// Base of the screens and popups: the lifecycle they override. Without a scene manager, Start
/// calls OnStartWithoutSceneManager so a screen can run on its own.
/// </summary>
public class SSController : MonoBehaviour
{
    public bool IsCache { get; set; } = true;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        if (!SSSceneManager.Instance)
        {
            OnStartWithoutSceneManager();
        }
    }

    public virtual void OnSet(object data)
    {
    }

    public virtual void OnShow()
    {
    }

    public virtual void OnHide()
    {
    }

    public virtual void OnKeyBack()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void OnStartWithoutSceneManager()
    {
    }
}
