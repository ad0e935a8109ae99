/*
 * Base MonoBehaviour for scene controllers. On Start it registers itself as the application's
 * current scene controller, creates an empty startup queue and runs the subclass's
 * initializeSceneStartup. Subclasses fill startupQue with coroutines; each startNextQueRoutine
 * call removes and starts one of them, so it must be called once per routine to drain the queue.
 * When it finds the queue empty, it clears isLoadingAssets and logs completion. loadScene loads
 * another scene asynchronously, and Update reports its progress to an optional callback.
 */
using Dradato.Commons.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dradato.Unity.Scene
{
    /// <summary>
    /// Handles the Startup of a Scene in a generic way.
    /// 
    /// </summary>
    /// <remarks>
    /// Note that this is an abstract MonoBehaviour class which needs to be connected 
    /// with a custom GameObject based on the concrete scene.
    /// 
    /// The Startup procedure is triggered from the Unity-Standard callback-method Start().
    /// 
    /// @see Start()
    /// </remarks>
    [DisallowMultipleComponent]
    public abstract class AbstractSceneController : MonoBehaviour
    {
        protected bool isInitialized;
        protected string sceneName;
        protected AsyncOperation asyncLoadScene;

        protected Action<string> loadingCallback;
        protected string loadingSceneName;

        protected List<IEnumerator> startupQue;
        protected IEnumerator currentCoroutine;

        protected bool isLoadingAssets;

        protected AbstractSceneController()
        {
        }

        public string SceneName
        {
            get { return sceneName; }
        }

        public IEnumerator CurrentCoroutine
        {
            get { return currentCoroutine; }
        }

        public bool IsLoadingAssets
        {
            get { return isLoadingAssets; }
        }

        protected virtual void Awake()
        {
            isInitialized = false;
        }

        protected virtual void Start()
        {
            if (!isInitialized)
            {
                ApplicationController.Instance.CurrentSceneController = this;
                startupQue = new List<IEnumerator>();
                // Start runs initialization only while isInitialized is false, so the subclass's
                // return value decides whether a later Start call would run it again.
                isInitialized = initializeSceneStartup();
            }
        }

        protected virtual void Update()
        {
            if (loadingCallback != null && asyncLoadScene != null)
            {
                // Progress goes from 0 to 1 and is scaled to percent, so 0.45 shows "45 %". While
                // activation is held back, it stops at 90.
                loadingCallback("loading [ " + loadingSceneName + " ] ...\n" + asyncLoadScene.progress * 100 + " %");
            }
        }

        protected abstract bool initializeSceneStartup();

        /// <summary>
        /// Sets the layer on the object and on all of its descendants, depth first; a null object
        /// is ignored.
        /// </summary>
        public static void setLayerRecursively(GameObject obj, int newLayer)
        {
            if (obj == null)
            {
                return;
            }
            obj.layer = newLayer;

            foreach (Transform child in obj.transform)
            {
                if (child == null)
                {
                    continue;
                }
                setLayerRecursively(child.gameObject, newLayer);
            }
        }

        protected void startNextQueRoutine()
        {
            if (startupQue.Count > 0)
            {
                isLoadingAssets = true;
                currentCoroutine = startupQue[0];
                // Remove deletes the first matching entry, which is the element at index 0 that
                // has just been taken.
                startupQue.Remove(startupQue[0]);
                StartCoroutine(currentCoroutine);
            }
            else
            {
                isLoadingAssets = false;
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "Loading Assets is finished.");
            }
        }

        /// <summary>
        /// Loads the scene asynchron
        /// </summary>
        protected IEnumerator loadScene(string scenename, Action<string> loadingCallback = null)
	    {
            ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "AbstractSceneController - loadScene " + scenename);

            // A null callback keeps any callback set earlier instead of clearing it.
            if (loadingCallback != null)
            {
                this.loadingCallback = loadingCallback;
            }

            loadingSceneName = scenename;
		    asyncLoadScene = SceneManager.LoadSceneAsync(loadingSceneName);

		    // Activation is held back, so Unity stops loading at progress 0.9 until it is allowed.
		    asyncLoadScene.allowSceneActivation = false;

		    // The loop waits one frame per pass until the data has loaded and only activation is
		    // left.
		    while (asyncLoadScene.progress < 0.9f)
		    {
                yield return null;
            }

            asyncLoadScene.allowSceneActivation = true;
            // Yielding the operation resumes only after the new scene has been activated.
            // LoadSceneAsync with no mode uses single mode, which unloads the current scene.
            yield return asyncLoadScene;
        }
    }
}
